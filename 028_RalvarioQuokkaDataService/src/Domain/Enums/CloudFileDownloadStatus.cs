namespace Ralvario.Quokka.Data.Service.Domain.Enums;

/// <summary>
/// State of a cloud file download. Init also covers a run that stopped with an error partway.
/// </summary>
public enum CloudFileDownloadStatus
{
    /// <summary>
    /// 未曾处理过,或者处理到一般出现错误
    /// </summary>
    Init = 0,

    /// <summary>
    /// 正在处理中
    /// </summary>
    Processing = 1,

    /// <summary>
    /// 处理完毕
    /// </summary>
    Success = 2,

    /// <summary>
    /// 最终失败
    /// </summary>
    Failed = 3,

    /// <summary>
    /// Retired, or downloaded and kept: out of the not-downloaded list (DownloadStatus in (0,1,3)).
    /// </summary>
    NOT_AVAILABLE = 4
}
