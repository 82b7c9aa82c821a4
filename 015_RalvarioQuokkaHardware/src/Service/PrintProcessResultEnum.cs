namespace Ralvario.Quokka.Hardware.Service
{
    /// <summary>
    /// 打印结果状态码
    /// 0:打印成功，1:执行命令为空
    /// </summary>
    public enum PrintProcessResultEnum
    {
        Success = 0,
        SUCCESS = 0,
        EMPTY_CMD = 1,
        Failed = 2,
        Fail = 2,
        FAILED = 2,
        /// <summary>
        /// No printer is set up for the job.
        /// </summary>
        NoPrint = 3,
        /// <summary>
        /// The job has nothing that needs printing.
        /// </summary>
        NotNeed = 4
    }
}
