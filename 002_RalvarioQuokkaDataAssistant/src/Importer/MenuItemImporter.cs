/*
 * Imports menu items from spreadsheet rows through the AbstractImporter hooks and exports them
 * back to a workbook. ImportData keeps any relation rows passed as attachData in a field, and
 * SaveEntity later reads that field. For each item, SaveEntity builds the category links from the
 * row's text, adds or updates the item through MenuItemSetupFacade, and then adds the relations
 * whose ItemCode matches. Validate checks the item's group and note-group codes against their
 * services.
 */
namespace Ralvario.Quokka.DataAssistant.Importer;

using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.DataAssistant.Models;
using Ralvario.Quokka.DataAssistant.Utils;
using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Quokka.Data.Service.Application;
using Ninject;
using Npoi.Mapper;

public class MenuItemImporter : AbstractImporter<MenuItemDTO>
{
    
    [Inject]
    public MenuItemSetupFacade MenuItemSetupFacade { get; set; }
    
    [Inject]
    public IMenuCategoryService MenuCategoryService { get; set; }
    
    [Inject]
    public IItemGroupService ItemGroupService { get; set; }
    
    [Inject]
    public IPresetNoteGroupService PresetNoteGroupService { get; set; }
    
    
    [Inject]
    public MenuItemRelationSetupFacade MenuItemRelationSetupFacade { get; set; }
    
    /// <summary>
    /// Holds the relation rows for the current ImportData call, or null when there are none;
    /// SaveEntity filters this per item.
    /// </summary>
    private IEnumerable<MenuItemRelationDTO> menuItemRelations = null;
    
    public override ImportResult ImportData(IList<RowInfo<object>> sheetData,object attachData = null)
    {
       
         // Cleared first so relations from an earlier import are not applied to this one.
         menuItemRelations = null;
        if(attachData != null )
        {
            // The "as" cast gives null when attachData is of another type, so relations are then
            // skipped without an error.
            menuItemRelations = attachData as  IEnumerable<MenuItemRelationDTO>;
        }
        return base.ImportData(sheetData,attachData);
    }

    /// <summary>
    /// A blank or missing ItemCode gives null; otherwise the facade lookup by code decides whether
    /// the item already exists.
    /// </summary>
    protected override MenuItemDTO? GetExistEntity(dynamic data)
    {
        var itemCode = "";
        if (DynamicUtils.IsPropertyExist(data, "ItemCode"))
        {
            if (data.ItemCode != null)
                itemCode = data.ItemCode.ToString();
        }
        
        if (string.IsNullOrWhiteSpace(itemCode))
        {
            return null;
        }
        return MenuItemSetupFacade.Get(itemCode);
    }

    /// <summary>
    /// Uses the same ItemCode check as GetExistEntity, so a row without a code gets no new entity
    /// either.
    /// </summary>
    protected override MenuItemDTO? GetNewEntity(dynamic data)
    {
        var itemCode = "";
        if (DynamicUtils.IsPropertyExist(data, "ItemCode"))
        {
            if (data.ItemCode != null)
                itemCode = data.ItemCode.ToString();
        }
        
        if (string.IsNullOrWhiteSpace(itemCode))
        {
            return null;
        }
        
        return new MenuItemDTO();
    }

    protected override BooleanResult SaveEntity(MenuItemDTO entityDTO, bool isNew)
    {
        // MenuItemCategorySort takes precedence over Category; when both are set, Category is
        // ignored.
        if (entityDTO.MenuItemCategorySort != null
            && entityDTO.MenuItemCategorySort.Length>0)
        {
            var categoryList = new List<CategorySimpleDTO>();
            
            var categorySorts = entityDTO.MenuItemCategorySort.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (var categorySort in categorySorts)
            {
                // For "A,1;B,2" this gives two links, category A with OrderIndex 1 and B with
                // OrderIndex 2. A part without exactly two pieces, such as "C", is skipped, and a
                // non-numeric sort such as "A,x" makes int.Parse throw.
                var pair = categorySort.Split(new[] { ',' },StringSplitOptions.RemoveEmptyEntries);
                if (pair.Length == 2)
                {
                    var category = pair[0];
                    var sort = int.Parse(pair[1]);

                    var categorySimpleDto = new CategorySimpleDTO()
                    {
                        Code = entityDTO.ItemCode,
                        Category = category,
                        OrderIndex = sort
                    };
                    categoryList.Add(categorySimpleDto);
                }
            }
            
            
            entityDTO.CategoryList = categoryList;
            
        }else if (!string.IsNullOrEmpty(entityDTO.Category))
        {
            var categoryList = new List<CategorySimpleDTO>();
            // For "A;B" this gives two links with the item's code and no order.
            var cs = entityDTO.Category.Split(new[] { ';' },StringSplitOptions.RemoveEmptyEntries);
            foreach (var categoryItem in cs)
            {
                // Without sort data each category is linked to the item code and no OrderIndex
                // is set.
                var categorySimpleDto = new CategorySimpleDTO()
                {
                    Code = entityDTO.ItemCode,
                    Category = categoryItem,
                };
                categoryList.Add(categorySimpleDto);
            }
            entityDTO.CategoryList = categoryList;
            
        }

        BooleanResult booleanResult;
        // Update is keyed by the DTO's own ItemCode, the same value GetExistEntity looked up.
        if (isNew)
        {
            booleanResult = MenuItemSetupFacade.Add(entityDTO);
        }
        else
        {
            booleanResult = MenuItemSetupFacade.Update(entityDTO, entityDTO.ItemCode);
        }

        
        
        IEnumerable<MenuItemRelationDTO>? relations = null;
        if (menuItemRelations != null)
        {
            
            // Matches ItemCode exactly, and AddList runs only when at least one relation matches;
            // its outcome is not part of the returned result.
            relations = menuItemRelations.Where(x => x.ItemCode == entityDTO.ItemCode);
            if (relations.Any())
            {
                MenuItemRelationSetupFacade.AddList(entityDTO.ItemCode, relations);
            }

        }
        
        
        // Returns only the result of the add or update.
        return booleanResult;
    }

    protected override string Validate(MenuItemDTO dbEntity, int iRow)
    {

        if (!string.IsNullOrWhiteSpace(dbEntity.ItemGroup))
        {
            var itemGroup = ItemGroupService.GetById(dbEntity.ItemGroup);
            if (itemGroup == null)
            {
                // Row index 0 is reported as "Row:2". Only the first failing check is returned.
                return $"Row:{(iRow+2).ToString()},ItemGroup [{dbEntity.ItemGroup}] is not exist";
            }
        }
        
        
        if (!string.IsNullOrWhiteSpace(dbEntity.NoteGroupCode))
        {
            var noteGroup = PresetNoteGroupService.GetById(dbEntity.NoteGroupCode);
            if (noteGroup == null)
            {
                return $"Row:{(iRow+2).ToString()},NoteGroupCode [{dbEntity.NoteGroupCode}] is not exist";
            }
        }

        // An empty string means the entity passed both checks.
        return "";
    }

    public override int ExportData(string fileName, string sheetName, string attachSheetName = null)
    {

        var data = MenuItemSetupFacade.MenuList();
        var mapper = new Mapper();
        // Menu items go to sheetName and relations to attachSheetName in the same file, in that
        // order.
        mapper.Save(fileName, data, sheetName, false, true);

        var relations =  MenuItemRelationSetupFacade.List();
        mapper.Save(fileName, relations, attachSheetName, false, true);
        
        // The count covers menu items only, not relations.
        return data.Count();
    }
    
    
}
