/*
 * Shows item groups in a grid through the shared list base, with a single Group Name column of at
 * least 200 pixels, and sorts the rows by name after the base has loaded them.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;

namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
    public class FrmItemGroupList : FrmDataListBase<ItemGroupDTO, ItemGroupSetupFacade, FrmItemGroupItem>
    {
        public FrmItemGroupList()
        {
            InitializeComponent();
        }

        public override IEnumerable<GridColumnDef> InitColumnDefs()
        {
            var list = new List<GridColumnDef>();
            list.Add(new GridColumnDef { Caption = "Group Name", FieldName = nameof(ItemGroupDTO.GroupName), MinWidth = 200 });
            return list;
        }

        public override IEnumerable<ItemGroupDTO> ListDataFromStore()
        {
            // Sorting happens after the base load, so the grid is alphabetical by group name
            // whatever order the store returns. ToList fixes that order once.
            return base.ListDataFromStore().OrderBy(x => x.GroupName).ToList();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.panelControl1.Size = new Size(598, 348);
            this.AutoScaleDimensions = new SizeF(7F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(598, 428);
            this.Name = "FrmItemGroupList";
            this.Text = "Item Group Setup";
            this.ResumeLayout(false);
        }
    }
}
