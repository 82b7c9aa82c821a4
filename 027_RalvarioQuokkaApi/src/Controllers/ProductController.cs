/*
 * Exposes menu catalogue queries and two POST updates, sold-out and stock control, as JSON under
 * api/product/{name}. Each name comes from the action's ActionName. Every action except the
 * barcode lookup passes its arguments straight to ProductHandler and returns its RespMessage
 * unchanged, so any filtering, validation or error result comes from the handler. The barcode
 * lookup first rejects an empty barcode, then strips stray whitespace before delegating.
 */
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using System.Security.Claims;
using Ralvario.Quokka.Api.Models;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Facade.Employee;
using Ralvario.Quokka.Handler;

namespace Ralvario.Quokka.Api.Controllers
{
    /// <summary>
    /// The [action] token is replaced by each ActionName, giving paths such as
    /// api/product/group-categories. ApiController binds simple parameters from the query string
    /// and complex ones from the body.
    /// </summary>
    [Route("api/product/[action]")]
    [ApiController]
    [AllowAnonymous]
    public class ProductController : AbstractController
    {
        /// <summary>
        /// Resolved from the Ninject kernel on each access; the kernel binding decides whether
        /// calls share one instance.
        /// </summary>
        ProductHandler ProductHandler => StaticUtility.Kernel.Get<ProductHandler>();

        /// <summary>
        /// groups and ktoGroups are separate endpoints, each calling its own handler method, though
        /// both return the same DTO shape.
        /// </summary>
        [HttpGet, ActionName("groups")]
        public RespMessage<IEnumerable<MenuGroupDTO>> ListMenuGroups()
        {
            return ProductHandler.ListMenuGroups();
        }

        [HttpGet, ActionName("ktoGroups")]
        public RespMessage<IEnumerable<MenuGroupDTO>> ListKtoMenuGroups()
        {
            return ProductHandler.ListKtoMenuGroups();
        }

        [HttpGet, ActionName("categories")]
        public RespMessage<IEnumerable<MenuCategoryDTO>> ListMenuCategories()
        {
            return ProductHandler.ListMenuCategories();
        }

        /// <summary>
        /// orderType is 0 when the query omits it. groupCode is passed on exactly as bound,
        /// including null when absent.
        /// </summary>
        [HttpGet, ActionName("group-categories")]
        public RespMessage<IEnumerable<MenuCategoryDTO>> ListGroupMenuCategories(string groupCode, int orderType = 0)
        {
            return ProductHandler.ListGroupMenuCategories(groupCode,orderType);
        }

        [HttpGet, ActionName("menu-item-relate")]
        public RespMessage<MenuItemRelateDTO> GetMenuItemRelateInfo(string itemCode)
        {
            return ProductHandler.GetMenuItemRelateInfo(itemCode);
        }

        /// <summary>
        /// The whole body is bound to ItemSoldOutReq and handed to the handler, which reports the
        /// outcome as a BooleanResult.
        /// </summary>
        [HttpPost, ActionName("menu-item-soldout")]
        public RespMessage<BooleanResult> MenuItemSoldOut([FromBody] Facade.Request.ItemSoldOutReq req) {
            return ProductHandler.MenuItemSoldOut(req);
        }

        [HttpGet, ActionName("category-menu-items")]
        public RespMessage<IEnumerable<MenuItemDTO>> ListCategoryCodeMenuItems(string category)
        {
            return ProductHandler.ListCategoryCodeMenuItems(category);
        }

        /// <summary>
        /// Takes the same groupCode and orderType pair as group-categories, with the same default
        /// of 0, but returns category items instead of categories.
        /// </summary>
        [HttpGet, ActionName("group-category-items")]
        public RespMessage<IEnumerable<MenuCategoryItemDTO>> ListGroupCategoryMenuItems(string groupCode, int orderType = 0)
        {
            return ProductHandler.ListGroupCategoryMenuItems(groupCode, orderType);
        }

        [HttpGet, ActionName("instruction-links")]
        public RespMessage<IEnumerable<InstructionLinkDTO>> ListMenuInstructionLinks(string itemCode)
        {
            return ProductHandler.ListMenuInstructionLinks(itemCode);
        }

        /// <summary>
        /// The three submenu endpoints take the same itemCode. They differ only in the handler
        /// method they call and the DTO shape they return: links, hierarchy, or relation.
        /// </summary>
        [HttpGet, ActionName("submenu-links")]
        public RespMessage<SubmenuLinkHeadDTO> GetSubmenuLinks(string itemCode)
        {
            return ProductHandler.GetSubmenuLinks(itemCode);
        }
        [HttpGet, ActionName("submenu-hierarchy")]
        public RespMessage<MenuItemHierarchyDTO> GetSubmenuLinkHierarchy(string itemCode)
        {
            return ProductHandler.GetSubmenuLinkHierarchy(itemCode);
        }

        [HttpGet, ActionName("submenu-link-relation")]
        public RespMessage<MenuItemHierarchyRelateDTO> GetSubmenuLinkRelation(string itemCode)
        {
            return ProductHandler.GetSubmenuLinkRelation(itemCode);
        }

        //++ MOD-84 Items in multiple menus +++
        [HttpGet, ActionName("menu-item")]
        public RespMessage<MenuItemDTO> GetMenuItem(string itemCode)
        {
            return ProductHandler.GetMenuItem(itemCode);
        }

        /// <summary>
        /// currentTime and menuGroups reach the handler as raw strings; nothing is parsed here.
        /// </summary>
        [HttpGet, ActionName("current-items")]
        public RespMessage<IEnumerable<MenuCategoryItemDTO>> ListCurrentMenuItems(string currentTime, int orderType, string menuGroups)
        {
            return ProductHandler.ListCurrentMenuItems(currentTime, orderType, menuGroups);
        }

        /// <summary>
        /// Like the sold-out update, the stock-control body is bound whole and passed on, and the
        /// result comes back as a BooleanResult.
        /// </summary>
        [HttpPost, ActionName("menu-stock-control")]
        public RespMessage<BooleanResult> MenuItemStockControl([FromBody] Facade.Request.ItemStockControlReq req)
        {
            return ProductHandler.MenuItemStockControl(req);
        }

        //获取菜品 6.27
        [HttpGet, ActionName("menu-item/barcode")]
        public RespMessage<MenuItemDTO> GetMenuItemByBarcode(string barcode, int orderType)
        {
            // The ActionName contains a slash, giving the path api/product/menu-item/barcode,
            // which is distinct from menu-item. A null or empty barcode throws MessageException
            // before anything is logged, but a barcode of only spaces passes this check.
            if (string.IsNullOrEmpty(barcode))
            {
                throw new MessageException(QuokkaMessageType.BarcodeIsEmpty, barcode);
            }
            // Logging both the raw and the cleaned value shows what the cleanup changed.
            LogHelper.Info("menu-item/barcode:" + barcode);

            // Trim(' ') removes spaces only at the ends, while the Replace calls remove every
            // newline, tab and carriage return anywhere. For example, " 12 3\t\r\n" becomes "12
            // 3", keeping the inner space. A barcode of only spaces reaches the handler as an
            // empty string.
            barcode = barcode.Trim(' ').Replace("\n", "").Replace("\t", "").Replace("\r", "");
            LogHelper.Info("trimed barcode:" + barcode);
            return ProductHandler.GetMenuItemByBarcode(barcode, orderType);

        }
        //++ MOD-84 Items in multiple menus +++
    }
}
