namespace Ralvario.Infrastructure.Common.Enums
{
    /// <summary>
    /// None is 0, the unset default. All values are explicit, so stored numbers stay stable.
    /// </summary>
    public  enum SysDeployModelEnum
    {
        None = 0,
        /// <summary>
        /// 本地服务器常规运行
        /// </summary>
        LocalServerNormal = 1,


        /// <summary>
        /// 云端服务器常规运行
        /// </summary>
        CloudOnly = 2,



        /// <summary>
        /// 本地服务器暂停运行，云端有值时开关已开
        /// </summary>
        LocalServerPause = 3,
        Stopped = 4,
    }
}
