/*
 * Forwards menu and table operations to the eagle service. Each method builds a URL whose path
 * holds the merchant and branch ids, read from RequestContext at call time, plus a fixed action
 * segment. It posts the request object as JSON through a new HttpHelper<string> and returns the
 * helper's RespMessage without inspecting it. Product actions go under dishes/product (soldOut,
 * soldOutCheck, stockControl, syncStock), and table actions go under dishes/table (lock, merge,
 * split). The class keeps no state between calls.
 */
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Common.Config;

namespace Ralvario.Quokka.Online.Service.Application.Impl
{
    using Ralvario.Quokka.Online.Service.Commands;

    public class OnlineSettingService : IOnlineSettingService
    {
        public RespMessage<string> OnlineSoldOut(MenuSoldOutReq req)
        {
            var url = string.Format(
                $"{QuokkaStaticConfig.Settings.EagleServiceUrl}/api/vs/client/dishes/product/{RequestContext.MerchantId}/{RequestContext.BranchId}/soldOut");

            var httpHelper = new HttpHelper<string>();

            return httpHelper.HTTPJsonPost(url, req);
        }

        public RespMessage<string> TableLock(TableLockReq req)
        {
            var url = string.Format(
                $"{QuokkaStaticConfig.Settings.EagleServiceUrl}/api/vs/client/dishes/table/{RequestContext.MerchantId}/{RequestContext.BranchId}/lock");

            var httpHelper = new HttpHelper<string>();

            return httpHelper.HTTPJsonPost(url, req);
        }

        public RespMessage<string> MergeTable(MergeTableReq req)
        {
            var url = string.Format(
                $"{QuokkaStaticConfig.Settings.EagleServiceUrl}/api/vs/client/dishes/table/{RequestContext.MerchantId}/{RequestContext.BranchId}/merge");

            var httpHelper = new HttpHelper<string>();

            return httpHelper.HTTPJsonPost(url, req);
        }

        /// <summary>
        /// Split takes the same MergeTableReq as MergeTable and differs from it only in the /split
        /// action segment of the URL.
        /// </summary>
        public RespMessage<string> SplitTable(MergeTableReq req)
        {
            var url = string.Format(
                $"{QuokkaStaticConfig.Settings.EagleServiceUrl}/api/vs/client/dishes/table/{RequestContext.MerchantId}/{RequestContext.BranchId}/split");

            var httpHelper = new HttpHelper<string>();

            return httpHelper.HTTPJsonPost(url, req);
        }

        /// <summary>
        /// Posts to soldOutCheck with its own request type, separate from the soldOut endpoint that
        /// OnlineSoldOut uses.
        /// </summary>
        public RespMessage<string> SoldOutCheck(MenuSoldOutCheckReq req)
        {
            var url = string.Format(
                $"{QuokkaStaticConfig.Settings.EagleServiceUrl}/api/vs/client/dishes/product/{RequestContext.MerchantId}/{RequestContext.BranchId}/soldOutCheck");

            var httpHelper = new HttpHelper<string>();

            return httpHelper.HTTPJsonPost(url, req);
        }

        public RespMessage<string> MenuItemStockControl(OnlineMenuItemStockControlReq req)
        {
            var url = string.Format(
                $"{QuokkaStaticConfig.Settings.EagleServiceUrl}/api/vs/client/dishes/product/{RequestContext.MerchantId}/{RequestContext.BranchId}/stockControl");

            var httpHelper = new HttpHelper<string>();

            return httpHelper.HTTPJsonPost(url, req);
        }

        /// <summary>
        /// Posts to syncStock, a different endpoint from the stockControl one that
        /// MenuItemStockControl uses.
        /// </summary>
        public RespMessage<string> OnlineSyncStock(MenuItemStockReq req)
        {
            var url = string.Format(
                $"{QuokkaStaticConfig.Settings.EagleServiceUrl}/api/vs/client/dishes/product/{RequestContext.MerchantId}/{RequestContext.BranchId}/syncStock");

            var httpHelper = new HttpHelper<string>();

            return httpHelper.HTTPJsonPost(url, req);
        }
    }
}
