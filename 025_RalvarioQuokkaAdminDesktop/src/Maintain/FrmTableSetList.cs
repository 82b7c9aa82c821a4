/*
 * A list form for table sets: it supplies five grid columns to the generic list base and adds a
 * Layout Setup button. That button opens a layout dialog resolved through the Ninject kernel, then
 * refreshes the list once the dialog closes.
 */
using System;
using System.Collections.Generic;

using System.ComponentModel;

using System.Windows.Forms;

using Ninject;

using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;

using Ralvario.Infrastructure.Common.Utilities;

namespace Ralvario.Quokka.Admin.Desktop.Maintain {
    public class FrmTableSetList : FrmDataListBase<TableSetDTO, TableSetSetupFacade, FrmTableSetItem> {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button btnLayoutSetup;

        public FrmTableSetList() {
            InitializeComponent();
        }

        /// <summary>
        /// Columns are added in order; Property and Page read the descriptive PropertyFlagDesc and
        /// PageFlagDesc fields, not raw flag values.
        /// </summary>
        public override IEnumerable<GridColumnDef> InitColumnDefs() {
            List<GridColumnDef> columnDefs = new List<GridColumnDef>();

            columnDefs.Add(new GridColumnDef{
                Caption = "Table No.",
                FieldName = "TableNo"
            });

            columnDefs.Add(new GridColumnDef {
                Caption = "Description",
                FieldName = "Description"
            });

            columnDefs.Add(new GridColumnDef {
                Caption = "Seats",
                FieldName = "Seats"
            });

            columnDefs.Add(new GridColumnDef {
                Caption = "Property",
                FieldName = "PropertyFlagDesc"
            });

            columnDefs.Add(new GridColumnDef {
                Caption = "Page",
                FieldName = "PageFlagDesc"
            });

            return columnDefs;
        }

        /// <summary>
        /// Opens the table layout dialog and refreshes the list afterwards.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnLayoutSetup_Click(object sender, EventArgs e) {
            // Resolving through the kernel lets Ninject supply the dialog's dependencies.
            var f = StaticUtility.Kernel.Get<FrmTableLayOut>();
            // ShowDialog blocks until the dialog closes, so the refresh below runs only after
            // layout editing ends.
            f.ShowDialog();

            // Runs whatever the dialog's result.
            RefreshOperation();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing) {
            // Owned components are released only on explicit disposal, not from the finalizer
            // path.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Places the button in the inherited panelControl3; SetChildIndex 0 puts it at the front
        /// of that panel's z-order.
        /// </summary>
        private void InitializeComponent() {
            this.btnLayoutSetup = new System.Windows.Forms.Button();
            this.panelControl2.SuspendLayout();
            this.panelControl3.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            this.panelControl1.Size = new System.Drawing.Size(585, 273);
            // 
            // panelControl2
            // 
            this.panelControl2.Location = new System.Drawing.Point(0, 273);
            this.panelControl2.Size = new System.Drawing.Size(585, 94);
            // 
            // panelControl3
            // 
            this.panelControl3.Controls.Add(this.btnLayoutSetup);
            this.panelControl3.Location = new System.Drawing.Point(0, 35);
            this.panelControl3.Size = new System.Drawing.Size(585, 59);
            this.panelControl3.Controls.SetChildIndex(this.btnLayoutSetup, 0);
            // 
            // btnLayoutSetup
            // 
            this.btnLayoutSetup.Location = new System.Drawing.Point(362, 11);
            this.btnLayoutSetup.Name = "btnLayoutSetup";
            this.btnLayoutSetup.Size = new System.Drawing.Size(98, 33);
            this.btnLayoutSetup.TabIndex = 11;
            this.btnLayoutSetup.Text = "Layout Setup";
            this.btnLayoutSetup.Click += new System.EventHandler(this.btnLayoutSetup_Click);
            // 
            // FrmTableSetList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(585, 367);
            this.Name = "FrmTableSetList";
            this.Text = "Table Setup";
            this.panelControl2.ResumeLayout(false);
            this.panelControl3.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
