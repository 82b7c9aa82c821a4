/*
 * Lists the staff accounts in a grid, with FrmAccessMenuItem as the detail form and
 * AccessMenuSetupFacade for data. Only the columns and layout are set here.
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
    /// <summary>
    /// User manager: the staff accounts; each account's rights are edited in its detail form.
    /// </summary>
    public class FrmAccessMenuList : FrmDataListBase<AccessUserInfoDTO, AccessMenuSetupFacade, FrmAccessMenuItem>
    {
        public FrmAccessMenuList()
        {
            InitializeComponent();
        }

        public override IEnumerable<GridColumnDef> InitColumnDefs()
        {
            var list = new List<GridColumnDef>();
            // nameof ties each FieldName to an AccessUserInfoDTO member, so renaming a member
            // breaks the build instead of leaving a column empty. The two flags show as check
            // boxes.
            list.Add(new GridColumnDef { Caption = "Staff Name", FieldName = nameof(AccessUserInfoDTO.StaffName), MinWidth = 150 });
            list.Add(new GridColumnDef { Caption = "Supervisor", FieldName = nameof(AccessUserInfoDTO.Supervisor), ColumnType = GridColumnDef.ColumnTypeEnum.CheckBox });
            list.Add(new GridColumnDef { Caption = "Enabled", FieldName = nameof(AccessUserInfoDTO.AccountEnabled), ColumnType = GridColumnDef.ColumnTypeEnum.CheckBox });
            list.Add(new GridColumnDef { Caption = "Mobile", FieldName = nameof(AccessUserInfoDTO.Mobile), MinWidth = 120 });
            return list;
        }

        /// <summary>
        /// Sizes the base form's panelControl1 and the window.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.panelControl1.Size = new Size(598, 348);
            this.AutoScaleDimensions = new SizeF(7F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(598, 428);
            this.Name = "FrmAccessMenuList";
            this.Text = "User Manager";
            this.ResumeLayout(false);
        }
    }
}
