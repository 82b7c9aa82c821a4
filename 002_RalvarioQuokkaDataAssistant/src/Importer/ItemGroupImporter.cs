/*
 * Imports and exports item groups through ItemGroupSetupFacade, a property Ninject injects that
 * must be set before these methods run. A row's GroupName decides whether an existing group is
 * looked up or a new DTO is made, and a blank or absent name yields null from both. Export writes
 * every listed group to one sheet.
 */
using Npoi.Mapper;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.DataAssistant.Utils;

namespace Ralvario.Quokka.DataAssistant.Importer;

public class ItemGroupImporter : AbstractImporter<ItemGroupDTO>
{
    [Inject]
    public ItemGroupSetupFacade? ItemGroupSetupFacade { get; set; }

    protected override ItemGroupDTO? GetExistEntity(dynamic? data)
    {
        // A missing or null GroupName property leaves this empty, so null is returned below.
        string groupName = "";
        if (((object?)data).IsPropertyExist(nameof(ItemGroup.GroupName)))
        {
            if (data.GroupName != null)
            {
                groupName = data.GroupName.ToString();
            }
        }
        if (string.IsNullOrWhiteSpace(groupName)) { return null; }
        return ItemGroupSetupFacade!.Get(groupName);
    }

    protected override ItemGroupDTO? GetNewEntity(dynamic? data)
    {
        string groupName = "";
        if (((object?)data).IsPropertyExist(nameof(ItemGroup.GroupName)))
        {
            if (data.GroupName != null)
            {
                groupName = data.GroupName.ToString();
            }
        }
        if (string.IsNullOrWhiteSpace(groupName)) { return null; }
        // The new DTO starts empty, and the name read above is not copied into it.
        return new ItemGroupDTO();
    }

    protected override BooleanResult SaveEntity(ItemGroupDTO entityDTO, bool isNew)
    {
        BooleanResult booleanResult;
        if (isNew)
        {
            booleanResult = ItemGroupSetupFacade!.Add(entityDTO);
        }
        else
        {
            // The DTO's own GroupName is passed as the key of the group to update.
            booleanResult = ItemGroupSetupFacade!.Update(entityDTO, entityDTO.GroupName);
        }
        return booleanResult;
    }

    protected override string Validate(ItemGroupDTO entityDTO, int iRow)
    {
        // Every row passes, because the empty string means no error.
        return "";
    }

    public override int ExportData(string fileName, string sheetName, string? attachSheetName = null)
    {
        IEnumerable<ItemGroupDTO> eDto = ItemGroupSetupFacade!.List();
        Mapper mapService = new();
        mapService.Save(fileName, eDto, sheetName, false);
        // Returns how many groups were written.
        return eDto.Count();
    }
}
