namespace Ralvario.Quokka.Online.Service.Application
{
    using Ralvario.Infrastructure.Common.Entities;
    using Ralvario.Quokka.Online.Service.Commands;

    /// <summary>
    /// Contract for forwarding sold-out, stock and table lock, merge and split requests for the
    /// current branch.
    /// </summary>
    public interface IOnlineSettingService
    {
        /// <summary>
        /// 菜品/规格售馨(上架/下架)
        /// </summary>
        /// <returns></returns>
        RespMessage<string> OnlineSoldOut(MenuSoldOutReq req);

        /// <summary>
        /// 锁台
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        RespMessage<string> TableLock(TableLockReq req);

        /// <summary>
        /// 并台
        /// </summary>
        /// <returns></returns>
        RespMessage<string> MergeTable(MergeTableReq req);

        /// <summary>
        /// 拆台
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        RespMessage<string> SplitTable(MergeTableReq req);

        /// <summary>
        /// 菜品/规格售馨(上架/下架)
        /// </summary>
        /// <returns></returns>
        RespMessage<string> SoldOutCheck(MenuSoldOutCheckReq req);

        /// <summary>
        /// 修改菜品日库存
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        RespMessage<string> MenuItemStockControl(OnlineMenuItemStockControlReq req);

        /// <summary>
        /// Syncs menu-item stock to the online side.
        /// </summary>
        RespMessage<string> OnlineSyncStock(MenuItemStockReq req);
    }
}
