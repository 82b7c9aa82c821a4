/*
 * Serves menu queries by passing each request to an injected MenuQueryFacade and wrapping the
 * result in RespMessage.Success. Most methods pass their arguments through unchanged. The
 * exceptions are ListMenuInstructionLinks, which adds a fixed flag, and OCListCurrentMenuItems,
 * which unpacks a request object. No method checks the facade result for null or failure, so
 * whatever the facade returns is reported as success and any exception it throws propagates. A
 * cache manager, key and lifetime are also defined as members of the class.
 */
using Newtonsoft.Json;
using Ralvario.Infrastructure.Common.Caching;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ninject;
using System.Collections.Generic;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Facade.Employee;
using Ralvario.Quokka.Facade.Product;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Facade.Response;

namespace Ralvario.Quokka.Handler;

public class ProductHandler : IRequestHandler
{
    [Inject]
    public MenuQueryFacade MenuQueryFacade { get; set; }

    /// <summary>
    /// Resolved from the static kernel on each read of the property instead of through property
    /// injection, so the kernel must already hold an IGeneralCacheManager binding.
    /// </summary>
    private IGeneralCacheManager GeneralCacheManager => StaticUtility.Kernel.Get<IGeneralCacheManager>();
    /// <summary>
    /// Key name and lifetime in minutes (10) for a menu cache entry, held as per-instance fields.
    /// </summary>
    private string CROUP_MENU_CACHE_KEY = "CROUP_MENU_CACHE_KEY";
    private int CROUP_MENU_CACHE_MINUTES = 10;

    public RespMessage<IEnumerable<MenuGroupDTO>> ListMenuGroups()
    {
        return RespMessage<IEnumerable<MenuGroupDTO>>.Success(MenuQueryFacade.ListMenuGroups());
    }

    public RespMessage<IEnumerable<MenuGroupDTO>> ListKtoMenuGroups()
    {
        return RespMessage<IEnumerable<MenuGroupDTO>>.Success(MenuQueryFacade.ListKtoMenuGroups());
    }

    public RespMessage<IEnumerable<MenuCategoryDTO>> ListMenuCategories()
    {
        return RespMessage<IEnumerable<MenuCategoryDTO>>.Success(MenuQueryFacade.ListMenuCategories());
    }

    /// <summary>
    /// groupCode and orderType are passed unchanged. Any validation of them is left to the facade.
    /// </summary>
    public RespMessage<IEnumerable<MenuCategoryDTO>> ListGroupMenuCategories(string groupCode, int orderType)
    {
        return RespMessage<IEnumerable<MenuCategoryDTO>>.Success(
            MenuQueryFacade.ListGroupMenuCategories(groupCode, orderType));
    }

    public RespMessage<MenuItemRelateDTO> GetMenuItemRelateInfo(string itemCode)
    {
        return RespMessage<MenuItemRelateDTO>.Success(MenuQueryFacade.GetMenuItemRelateInfo(itemCode));
    }

    /// <summary>
    /// The facade's bool is wrapped with BooleanResult.Value. A false result still travels inside a
    /// Success response, so callers must read the value itself.
    /// </summary>
    public RespMessage<BooleanResult> MenuItemSoldOut(ItemSoldOutReq req)
    {
        return RespMessage<BooleanResult>.Success(
            BooleanResult.Value(MenuQueryFacade.MenuItemSoldOut(req)));
    }

    public RespMessage<IEnumerable<MenuItemDTO>> ListCategoryCodeMenuItems(string category)
    {
        return RespMessage<IEnumerable<MenuItemDTO>>.Success((MenuQueryFacade.ListCategoryCodeMenuItems(category)));
    }

    public RespMessage<IEnumerable<MenuCategoryItemDTO>> ListGroupCategoryMenuItems(string groupCode, int orderType)
    {
        return RespMessage<IEnumerable<MenuCategoryItemDTO>>.Success((MenuQueryFacade.ListGroupCategoryMenuItems(groupCode, orderType)));
    }

    /// <summary>
    /// The second facade argument is fixed to false, so callers of this handler cannot choose it.
    /// </summary>
    public RespMessage<IEnumerable<InstructionLinkDTO>> ListMenuInstructionLinks(string itemCode)
    {
        return RespMessage<IEnumerable<InstructionLinkDTO>>.Success(
            MenuQueryFacade.ListMenuInstructionLinks(itemCode, false));
    }

    public RespMessage<SubmenuLinkHeadDTO> GetSubmenuLinks(string itemCode)
    {
        return RespMessage<SubmenuLinkHeadDTO>.Success(MenuQueryFacade.GetSubmenuLinks(itemCode));
    }

    public RespMessage<MenuItemHierarchyDTO> GetSubmenuLinkHierarchy(string itemCode)
    {
        return RespMessage<MenuItemHierarchyDTO>.Success(MenuQueryFacade.GetSubmenuLinkHierarchy(itemCode));
    }

    public RespMessage<MenuItemHierarchyRelateDTO> GetSubmenuLinkRelation(string itemCode)
    {
        return RespMessage<MenuItemHierarchyRelateDTO>.Success(MenuQueryFacade.GetSubmenuLinkRelation(itemCode));
    }

    public RespMessage<MenuItemDTO> GetMenuItem(string itemCode)
    {
        return RespMessage<MenuItemDTO>.Success(MenuQueryFacade.GetMenuItem(itemCode));
    }

    /// <summary>
    /// currentTime and menuGroups reach the facade as raw strings. Any parsing or splitting of them
    /// happens there.
    /// </summary>
    public RespMessage<IEnumerable<MenuCategoryItemDTO>> ListCurrentMenuItems(string currentTime, int orderType,
        string menuGroups)
    {
        return RespMessage<IEnumerable<MenuCategoryItemDTO>>.Success(
            MenuQueryFacade.ListCurrentMenuItems( currentTime,  orderType, menuGroups));
    }

    /// <summary>
    /// Reads CurrentTime, OrderType and MenuGroups straight from menuReq, so a null request throws
    /// NullReferenceException. It calls the facade's OC variant rather than ListCurrentMenuItems.
    /// </summary>
    public RespMessage<IEnumerable<MenuCategoryItemDTO>> OCListCurrentMenuItems(OCMenuReq menuReq)
    {
        return RespMessage<IEnumerable<MenuCategoryItemDTO>>.Success(
            MenuQueryFacade.OCListCurrentMenuItems( menuReq.CurrentTime,  menuReq.OrderType, menuReq.MenuGroups));
    }
    /// <summary>
    /// The facade already returns a BooleanResult, so there is no Value wrapping here, unlike
    /// MenuItemSoldOut.
    /// </summary>
    public RespMessage<BooleanResult> MenuItemStockControl(ItemStockControlReq req)
    {
        return RespMessage<BooleanResult>.Success(
            MenuQueryFacade.MenuItemStockControl(req));
    }
    
    public RespMessage<MenuItemDTO> GetMenuItemByBarcode(string barcode, int orderType)
    {
        return RespMessage<MenuItemDTO>.Success(MenuQueryFacade.GetMenuItemByBarcode(barcode, orderType));
    }
}
