namespace Ralvario.Quokka.Data.Service.Domain.Enums;

/// <summary>
/// Init is 2 and not 0, so a default value of 0 reads as Success.
/// </summary>
public enum PrinterTaskExecuteResult
{
    /// <summary>
    /// 执行成功
    /// </summary>
    Success = 0,

    /// <summary>
    /// 执行失败
    /// </summary>
    Fail = 1,

    /// <summary>
    /// 刚创建
    /// </summary>
    Init = 2
}
