namespace Ralvario.Quokka.DataModel.Data;

/// <summary>
/// Wraps a single task id in a request body for reprinting.
/// </summary>
public class ReprintReq
{
    /// <summary>
    /// 挂起的自动打印的任务Id
    /// </summary>
    public string taskId { get; set; }
    
}
