namespace Ralvario.Quokka.Data.Service.Domain.Enums;

/// <summary>
/// Who drives the printing: an outside observer, PrintService, or the server.
/// </summary>
public enum PrintInvokeTypeEnum
{
    /// <summary>
    /// 异步  
    /// 由外部观察者 接收到Messi后的 直接打印
    /// </summary>
    Asynchronous = 0,

    /// <summary>
    /// 由PrintService进行同步
    /// </summary>
    Synchronization = 1,

    /// <summary>
    /// 由服务器端进行同步
    /// </summary>
    ServerSynchronization = 2,

    /// <summary>
    /// Queued for a print client, which fetches it (the queue reads Asynchronous jobs).
    /// </summary>
    BackEnd = Asynchronous,

    /// <summary>
    /// Built for the caller, which prints the commands itself.
    /// </summary>
    Normal = 3
}
