namespace Ralvario.Quokka.Handler.Scheduler
{
    /// <summary>
    /// Where a job runs: JobRunModelRule.AllowDeploy checks Cloud and OnlyLocal against the
    /// deployment; AbstractJob leaves LocalFirst work to branches that run a local server.
    /// </summary>
    public enum JobRunModelEnum
    {
        /// <summary>
        /// 仅本地服务器运行
        /// </summary>
        OnlyLocal = 1,

        /// <summary>
        /// 本地优先：云端只处理没有正常运行本地服务器的分行
        /// </summary>
        LocalFirst = 2,

        /// <summary>
        /// 本地与云端都运行
        /// </summary>
        Both = 3,

        /// <summary>
        /// 仅云端运行
        /// </summary>
        Cloud = 4,
    }
}
