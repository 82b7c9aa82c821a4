/*
 * Lists menu groups in a grid form built on FrmDataListBase, supplying the grid's two columns and
 * the rows sorted by code.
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
    public class FrmMenuGroupList : FrmDataListBase<MenuGroupDTO, MenuGroupSetupFacade, FrmMenuGroupItem>
    {
        private IContainer components;

        public FrmMenuGroupList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each FieldName comes from nameof, so renaming a MenuGroupDTO property updates the column
        /// binding or fails to compile.
        /// </summary>
        public override IEnumerable<GridColumnDef> InitColumnDefs()
        {
            var list = new List<GridColumnDef>();
            list.Add(new GridColumnDef { Caption = "Code", FieldName = nameof(MenuGroupDTO.Code) });
            list.Add(new GridColumnDef { Caption = "Description", FieldName = nameof(MenuGroupDTO.Description) });
            return list;
        }
        public override IEnumerable<MenuGroupDTO> ListDataFromStore()
        {
            // Sorts the base rows by Code in ascending order; ToList runs the sort once here
            // instead of on each enumeration.
            return base.ListDataFromStore().OrderBy(x => x.Code).ToList();
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes components only when called from Dispose and it is not null.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmMenuGroupList));
            this.SuspendLayout();
            this.panelControl1.Size = new Size(598, 348);
            this.AutoScaleDimensions = new SizeF(7F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(598, 428);
            this.Name = "FrmMenuGroupList";
            this.Text = "Menu Group Setup";
            this.ResumeLayout(false);
        }
    }
}
