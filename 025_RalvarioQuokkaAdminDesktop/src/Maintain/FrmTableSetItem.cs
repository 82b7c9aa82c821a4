/*
 * Edits one table on the shared FrmDataBase form: number, description, seats, page, button shape,
 * button size and a flag. Before the base load runs, the page list is filled from a second facade
 * and the shape list is filled from a fixed set of names. On update the table number is kept as
 * the old key and locked.
 */
using System;
using System.Windows.Forms;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;
using System.Linq;
using Ninject;

namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
    public class FrmTableSetItem : FrmDataBase<TableSetDTO, TableSetSetupFacade>
    {
        /// <summary>
        /// Used only to fill the page list; saving goes through the form's own TableSetSetupFacade.
        /// </summary>
        [Inject]
        public TablePageSetupFacade TablePageSetupFacade { get; set; }

        public FrmTableSetItem()
        {
            InitializeComponent();
        }

        public override void FormOnLoad()
        {
            cmbPage.DisplayMember = "Description";
            cmbPage.ValueMember = "PageNo";
            // Each page shows its description and yields its PageNo as value, ordered by page
            // number.
            cmbPage.DataSource = TablePageSetupFacade.List().OrderBy(x => x.PageNo).ToList();
            // Index is the ButtonShapeEnum value, which ButtonShapeIndex reads and writes.
            cmbShape.DisplayMember = "Text";
            cmbShape.ValueMember = "Index";
            // The position in this array gives the Index: Circular 0, Ellipse 1, Rectangle 2,
            // Rounded Rectangle 3, Rounded Square 4, Square 5, so reordering the names changes
            // which shape a stored value means.
            cmbShape.DataSource = new[] { "Circular", "Ellipse", "Rectangle", "Rounded Rectangle", "Rounded Square", "Square" }
                .Select((text, index) => new ComboBoxData { Index = index, Value = index.ToString(), Text = text }).ToList();
            // Base load runs last, so both lists already hold their items when it runs.
            base.FormOnLoad();
        }

        public override void SetUIState()
        {
            base.SetUIState();
            if (OpState == OpState.UPDATE)
            {
                // The table number is the key as loaded, and the box is made read-only, so an
                // update can't change a table's number.
                OldEntityKey = Entity.TableNo;
                this.txtTableNo.ReadOnly = true;
            }
        }

        #region Windows Form Designer generated code

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtTableNo;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtSeats;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cmbPage;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cmbShape;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtButtonWidth;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtButtonHeight;
        private System.Windows.Forms.CheckBox chkPropertyFlag;

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.txtTableNo = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtSeats = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cmbPage = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cmbShape = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtButtonWidth = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtButtonHeight = new System.Windows.Forms.TextBox();
            this.chkPropertyFlag = new System.Windows.Forms.CheckBox();
            this.panelControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.label1);
            this.panelControl1.Controls.Add(this.txtTableNo);
            this.panelControl1.Controls.Add(this.label2);
            this.panelControl1.Controls.Add(this.txtDescription);
            this.panelControl1.Controls.Add(this.label3);
            this.panelControl1.Controls.Add(this.txtSeats);
            this.panelControl1.Controls.Add(this.label4);
            this.panelControl1.Controls.Add(this.cmbPage);
            this.panelControl1.Controls.Add(this.label5);
            this.panelControl1.Controls.Add(this.cmbShape);
            this.panelControl1.Controls.Add(this.label6);
            this.panelControl1.Controls.Add(this.txtButtonWidth);
            this.panelControl1.Controls.Add(this.label7);
            this.panelControl1.Controls.Add(this.txtButtonHeight);
            this.panelControl1.Controls.Add(this.chkPropertyFlag);
            this.panelControl1.Size = new System.Drawing.Size(400, 279);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "Table No.:";
            // 
            // txtTableNo
            // 
            this.txtTableNo.Location = new System.Drawing.Point(140, 15);
            this.txtTableNo.Name = "txtTableNo";
            this.txtTableNo.Size = new System.Drawing.Size(240, 23);
            this.txtTableNo.TabIndex = 1;
            this.txtTableNo.Tag = "TableNo";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 51);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 15);
            this.label2.TabIndex = 2;
            this.label2.Text = "Description:";
            // 
            // txtDescription
            // 
            this.txtDescription.Location = new System.Drawing.Point(140, 47);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(240, 23);
            this.txtDescription.TabIndex = 3;
            this.txtDescription.Tag = "Description";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 83);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 15);
            this.label3.TabIndex = 4;
            this.label3.Text = "Seats:";
            // 
            // txtSeats
            // 
            this.txtSeats.Location = new System.Drawing.Point(140, 79);
            this.txtSeats.Name = "txtSeats";
            this.txtSeats.Size = new System.Drawing.Size(240, 23);
            this.txtSeats.TabIndex = 5;
            this.txtSeats.Tag = "Seats";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 115);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(100, 15);
            this.label4.TabIndex = 6;
            this.label4.Text = "Page:";
            // 
            // cmbPage
            // 
            this.cmbPage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPage.Location = new System.Drawing.Point(140, 111);
            this.cmbPage.Name = "cmbPage";
            this.cmbPage.Size = new System.Drawing.Size(240, 23);
            this.cmbPage.TabIndex = 7;
            this.cmbPage.Tag = "PageFlag";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 147);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(100, 15);
            this.label5.TabIndex = 8;
            this.label5.Text = "Button Shape:";
            // 
            // cmbShape
            // 
            this.cmbShape.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbShape.Location = new System.Drawing.Point(140, 143);
            this.cmbShape.Name = "cmbShape";
            this.cmbShape.Size = new System.Drawing.Size(240, 23);
            this.cmbShape.TabIndex = 9;
            this.cmbShape.Tag = "ButtonShapeIndex";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 179);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(100, 15);
            this.label6.TabIndex = 10;
            this.label6.Text = "Button Width:";
            // 
            // txtButtonWidth
            // 
            this.txtButtonWidth.Location = new System.Drawing.Point(140, 175);
            this.txtButtonWidth.Name = "txtButtonWidth";
            this.txtButtonWidth.Size = new System.Drawing.Size(240, 23);
            this.txtButtonWidth.TabIndex = 11;
            this.txtButtonWidth.Tag = "ButtonWidth";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(12, 211);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(100, 15);
            this.label7.TabIndex = 12;
            this.label7.Text = "Button Height:";
            // 
            // txtButtonHeight
            // 
            this.txtButtonHeight.Location = new System.Drawing.Point(140, 207);
            this.txtButtonHeight.Name = "txtButtonHeight";
            this.txtButtonHeight.Size = new System.Drawing.Size(240, 23);
            this.txtButtonHeight.TabIndex = 13;
            this.txtButtonHeight.Tag = "ButtonHeight";
            // 
            // chkPropertyFlag
            // 
            this.chkPropertyFlag.Location = new System.Drawing.Point(140, 239);
            this.chkPropertyFlag.Name = "chkPropertyFlag";
            this.chkPropertyFlag.Size = new System.Drawing.Size(240, 24);
            this.chkPropertyFlag.TabIndex = 14;
            this.chkPropertyFlag.Tag = "PropertyFlag";
            this.chkPropertyFlag.Text = "Is a table";
            // 
            // FrmTableSetItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 336);
            this.Name = "FrmTableSetItem";
            this.Text = "Table";
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
