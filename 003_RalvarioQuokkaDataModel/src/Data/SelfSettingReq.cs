namespace Ralvario.Quokka.DataModel.Data;

/// <summary>
/// Nullable flag lets a request omit EnableBeginMessage rather than send false.
/// </summary>
public class SelfSettingReq
{
    /// <summary>
    /// 是否启用开启消息
    /// </summary>
    public bool? EnableBeginMessage { get; set; }
    /// <summary>
    /// 开启消息
    /// </summary>
    public string BeginMessage { get; set; }
}
