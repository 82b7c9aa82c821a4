/*
 * Manages instruction items, which are menu items flagged as instructions, through the generic
 * setup base, keeping their category links and listing them by category, by group or in full. On
 * add, a blank item code is filled from the MENU_ITEM_INS sequence before the base add, and that
 * code is then used as the key for CategoryMenuItem rows. Add and update rebuild the category
 * links by removing the links for the item code and adding one row per CategoryList entry, and
 * only after the base call reports success. Listing methods map MenuItem entities to
 * InstructionItemDTO and attach category data from MenuCategoryService.
 */
using Ninject;
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Infrastructure.Platform.Service.Sequence;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Infrastructure.Common.DDD;
    
namespace Ralvario.Quokka.Admin.Facade;

public class InstructionItemSetupFacade : BaseSetupFacade<IMenuItemService, InstructionItemDTO, MenuItem>, ISetupFacade<InstructionItemDTO>
{
    [Inject]
    public IMenuCategoryService MenuCategoryService { get; set; }

    [Inject]
    public ISequenceRepository SequenceRepository { get; set; }


    [Inject]
    public ICategoryMenuItemService CategoryMenuItemService { get; set; }

    /// <summary>
    /// Returns null when no item has this code; otherwise the item's categories are loaded
    /// separately and attached as CategorySimpleDTO entries.
    /// </summary>
    public InstructionItemDTO GetOne(string itemCode)
    {
        var item = Get(itemCode);
        if (item != null)
        {
            var itemCategoryList = this.MenuCategoryService.ListByItemCode(itemCode);
            var itemCategoryListDto = EntityUtils.MapperList<Ralvario.Quokka.Product.Service.Domain.Entity.MenuCategory, CategorySimpleDTO>(itemCategoryList).ToList();
            item.CategoryList = itemCategoryListDto;
        }
        return item;
    }

    public override BooleanResult Add(InstructionItemDTO setupDTO)
    {
        if (string.IsNullOrWhiteSpace(setupDTO.ItemCode))
        {
            // The separator in the generated code depends on deployment type: "^" for cloud, "_"
            // otherwise.
            if (QuokkaStaticConfig.DeployType == DeployTypeEnum.Cloud)
            {
                setupDTO.ItemCode = this.SequenceRepository.GetNextStringSequence("MENU_ITEM_INS", "^", 3);
            }
            else{
                setupDTO.ItemCode = this.SequenceRepository.GetNextStringSequence("MENU_ITEM_INS", "_", 3);
            }
        }

        var rsl = base.Add(setupDTO);
        if (rsl.Result)
        {
            // Links are touched only when a non-empty category list is sent, so an add with no
            // categories leaves any existing links for that code in place.
            if (setupDTO.CategoryList != null && setupDTO.CategoryList.Count() > 0)
            {
                this.CategoryMenuItemService.RemoveByParentId(setupDTO.ItemCode);
                foreach (var item in setupDTO.CategoryList)
                {
                    // Each link stores the category's OrderIndex and the current local time as
                    // both its creation and update time.
                    var catMenuItem = new CategoryMenuItem
                    {
                        Category = item.Category,
                        ItemCode = setupDTO.ItemCode,
                        OrderIndex = item.OrderIndex,
                        CreatedAt = DateUtils.LocalTime,
                        UpdatedAt = DateUtils.LocalTime
                    };
                    this.CategoryMenuItemService.Add(catMenuItem);
                }
            }
        }
        return rsl;
    }

    public override BooleanResult Update(InstructionItemDTO setupDTO, string entityKey, string parentId = null)
    {
        var menuItem = this.GetService().GetById(entityKey, parentId);
        var rsl = base.Update(setupDTO, entityKey, parentId);
        if (rsl.Result)
        {
            // Unlike Add, links are removed whenever the base update succeeds, so sending a null
            // or empty CategoryList clears all categories of the item; links are keyed by
            // setupDTO.ItemCode, not by entityKey.
            this.CategoryMenuItemService.RemoveByParentId(setupDTO.ItemCode);
            if (setupDTO.CategoryList != null && setupDTO.CategoryList.Count() > 0)
            {
                foreach (var item in setupDTO.CategoryList)
                {
                    var catMenuItem = new CategoryMenuItem
                    {
                        Category = item.Category,
                        ItemCode = setupDTO.ItemCode,
                        OrderIndex = item.OrderIndex,
                        CreatedAt = DateUtils.LocalTime,
                        UpdatedAt = DateUtils.LocalTime
                    };
                    this.CategoryMenuItemService.Add(catMenuItem);
                }
            }
        }

        return rsl;
    }

    public IEnumerable<InstructionItemDTO> ListCategoryInstructionItems(string category)
    {
        // Only items whose Instruction flag is true are kept from the category's menu items.
        var list = this.GetService().ListCategoryMenuItems(category).Where(x => x.Instruction == true);
        IList<InstructionItemDTO> rsl = new List<InstructionItemDTO>();
        foreach (var item in list)
        {
            var insDto = EntityUtils.Mapper<MenuItem, InstructionItemDTO>(item);
            rsl.Add(insDto);
        }

        return rsl;
    }

    public IEnumerable<InstructionItemDTO> ListGroupInstructionItems(string groupCode)
    {
        var menuItemService = this.GetService();
        var catLst = MenuCategoryService.ListByGroupCode(groupCode);
        // A group with no categories yields null rather than an empty sequence, so callers must
        // check for null.
        if(catLst == null || catLst.Count() == 0)
        {
            return null;
        }
        var list = menuItemService.ListMenuItemByCategories(catLst.Select(n=>n.Category)).Where(x => x.Instruction == true);
        IList<InstructionItemDTO> rsl = new List<InstructionItemDTO>();
        foreach (var item in list)
        {
            var insDto = EntityUtils.Mapper<MenuItem, InstructionItemDTO>(item);
            // CultureCategory is copied from the group category whose Code equals the item's
            // CategoryCode; with no match the DTO keeps its mapped value.
            var cat = catLst.FirstOrDefault(x => x.Code == item.CategoryCode);
            if(cat != null)
            {
                insDto.CultureCategory = cat.CultureCategory;
            }

            rsl.Add(insDto);
        }

        return rsl;
    }

    public void UpdateInstructionItemImage(string itemCode, ImageSaveResult imageSaveResult)
    {
        // Both the local file path and the network relative URL from the image save result are
        // stored on the item.
        this.GetService().UpdateItemImageInfo(itemCode, imageSaveResult.LocalFilePath, imageSaveResult.NetworkRelativeUrl);
    }

    public IEnumerable<InstructionItemDTO> ListInstructionItems()
    {
        var list = GetService().ListAllInstruction();

        IList<InstructionItemDTO> rsl = new List<InstructionItemDTO>();
        // Categories are fetched item by item, so this makes one ListByItemCode call per
        // instruction item.
        foreach (var item in list)
        {
            var insDto = EntityUtils.Mapper<MenuItem, InstructionItemDTO>(item);
            var itemCategoryList = this.MenuCategoryService.ListByItemCode(item.ItemCode);
            var itemCategoryListDto = EntityUtils.MapperList<Ralvario.Quokka.Product.Service.Domain.Entity.MenuCategory, CategorySimpleDTO>(itemCategoryList).ToList();
            insDto.CategoryList = itemCategoryListDto;
            rsl.Add(insDto);
        }

        return rsl;
    }
}
