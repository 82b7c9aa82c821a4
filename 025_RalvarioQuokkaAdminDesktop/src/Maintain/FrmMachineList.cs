/*
 * Shows terminals in a grid through the shared list base, with five columns: ID, description,
 * type, default printer and the Disabled flag. Unlike the item group list, it does not override
 * the data load, so rows keep whatever order the base returns.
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
    public class FrmMachineList : FrmDataListBase<MachineDTO, MachineSetupFacade, FrmMachineItem>
    {
        public FrmMachineList()
        {
            InitializeComponent();
        }

        public override IEnumerable<GridColumnDef> InitColumnDefs()
        {
            var list = new List<GridColumnDef>();
            list.Add(new GridColumnDef { Caption = "Terminal ID", FieldName = nameof(MachineDTO.MachineID), MinWidth = 120 });
            list.Add(new GridColumnDef { Caption = "Description", FieldName = nameof(MachineDTO.Description), MinWidth = 150 });
            list.Add(new GridColumnDef { Caption = "Type", FieldName = nameof(MachineDTO.MachineType) });
            list.Add(new GridColumnDef { Caption = "Default Printer", FieldName = nameof(MachineDTO.DefaultPrinter) });
            // ColumnType CheckBox makes the Disabled flag render as a tick box rather than as
            // text.
            list.Add(new GridColumnDef { Caption = "Disabled", FieldName = nameof(MachineDTO.Disabled), ColumnType = GridColumnDef.ColumnTypeEnum.CheckBox });
            return list;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.panelControl1.Size = new Size(598, 348);
            this.AutoScaleDimensions = new SizeF(7F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(598, 428);
            this.Name = "FrmMachineList";
            this.Text = "Terminal Setup";
            this.ResumeLayout(false);
        }
    }
}
