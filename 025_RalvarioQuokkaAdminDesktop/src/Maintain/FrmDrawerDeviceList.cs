/*
 * Lists cash drawer devices by specializing a generic list form over the drawer device DTO, its
 * setup facade and its item form, and supplies only the grid columns.
 */
using System.Collections.Generic;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;

namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
   public partial class FrmDrawerDeviceList : FrmDataListBase<DrawerDeviceDTO, DrawerDeviceSetupFacade, FrmDrawerDeviceItem>
   {
      public FrmDrawerDeviceList()
      {
         // Applies the designer layout, including the 598 by 428 client size and the window title.
         InitializeComponent();
      }

      /// <summary>
      /// Each call returns a new list of four columns, each pairing a Caption with a FieldName.
      /// </summary>
      public override IEnumerable<GridColumnDef> InitColumnDefs()
      {
         List<GridColumnDef> lsColumnDefs = new List<GridColumnDef>();
         lsColumnDefs.Add(new GridColumnDef() { Caption = "Drawer No.", FieldName = "DrawerNo" });
         lsColumnDefs.Add(new GridColumnDef() { Caption = "Pin Mode", FieldName = "PinModelDesc" });
         lsColumnDefs.Add(new GridColumnDef() { Caption = "Connect to", FieldName = "ConnectToNoDesc" });
         lsColumnDefs.Add(new GridColumnDef() { Caption = "Description", FieldName = "Description" });
         return lsColumnDefs;
      }
   }
}
