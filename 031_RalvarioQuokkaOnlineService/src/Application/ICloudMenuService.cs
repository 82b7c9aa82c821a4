namespace Ralvario.Quokka.Online.Service.Application
{
    /// <summary>
    /// 云菜单
    /// </summary>
    public interface ICloudMenuService
    {
        /// <summary>
        /// 通知eagle服务
        /// </summary>
        /// <param name="merchantId"></param>
        /// <param name="branchId"></param>
        /// <param name="version"></param>
        /// <returns></returns>
        bool notifyForEagle(string merchantId, string branchId, string version);
    }
}
