/*
 * List form for table page records, which gets its list behavior from the generic base typed with
 * the DTO, facade and item form, and adds only its grid columns.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;


namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
    public partial class FrmTablePageList : FrmDataListBase<TablePageDTO, TablePageSetupFacade, FrmTablePageItem>
    {
        public FrmTablePageList()
        {
            // Applies the designer layout: panel sizes, client size and caption.
            InitializeComponent();
        }

        public override IEnumerable<GridColumnDef> InitColumnDefs()
        {
            List<GridColumnDef> list = new List<GridColumnDef>();

            // Column captions pair with field names PageNo and Description.
            list.Add(new GridColumnDef() { Caption = "Page No.", FieldName = "PageNo" });
            list.Add(new GridColumnDef() { Caption = "Description", FieldName = "Description" });

            return list;
        }
    }
}
