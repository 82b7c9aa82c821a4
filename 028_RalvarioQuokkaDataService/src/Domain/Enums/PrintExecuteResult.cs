namespace Ralvario.Quokka.Data.Service.Domain.Enums;

/// <summary>
/// Stored per message; values 1 to 3 come from the printer's own report, while 4 only means the
/// command was sent.
/// </summary>
public enum PrintExecuteResult
{
    /// <summary>
    /// 报文刚创建
    /// </summary>
    Init = 0,

    /// <summary>
    /// 打印机报告报文执行结果：执行成功
    /// </summary>
    PrintSuccess = 1,

    /// <summary>
    /// 打印机报告报文执行结果：执行后的成功了一部分数据
    /// </summary>
    PrintPatialSuccess = 2,

    /// <summary>
    /// 打印机报告报文执行结果：执行失败
    /// </summary>
    PrintFail = 3,

    /// <summary>
    /// 打印机报文已发送
    /// </summary>
    SentCmdSuccess = 4,

    /// <summary>
    /// 打印机报文不需要发送
    /// </summary>
    NoPrint = 5,

    /// <summary>
    /// Waiting for a print client to fetch it: the queue reads it as Init.
    /// </summary>
    UnFetch = Init,

    /// <summary>
    /// Fetched by a print client: saved as sent (the queue's PrintCompleted takes it from Init or
    /// PrintFail).
    /// </summary>
    Fetched = SentCmdSuccess,

    /// <summary>
    /// Dropped, with nothing to print or unable to print: saved as needing no print.
    /// </summary>
    Cancel = NoPrint
}
