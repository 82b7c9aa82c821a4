/*
 * Edit form for one picture entry, built on FrmDataBase with PictureMetaSetupFacade. On load it
 * fills the type combo with two fixed items keyed by Index, then runs the base load. The path box
 * is read-only, so the Browse button is the only way to set the picture, and it writes the chosen
 * file to both the entity and the box. In update mode the MetaId is kept as OldEntityKey and its
 * box is locked.
 */
using System;
using System.Windows.Forms;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;
using System.Collections.Generic;

namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
    /// <summary>
    /// Edits one picture entry; a blank Id gets a new one from the facade on save.
    /// </summary>
    public class FrmPictureMetaItem : FrmDataBase<PictureMetaDTO, PictureMetaSetupFacade>
    {
        public FrmPictureMetaItem()
        {
            InitializeComponent();
        }

        public override void FormOnLoad()
        {
            // Index is the PictureMetaType value, which MetaTypeIndex reads and writes.
            cmbMetaType.DisplayMember = "Text";
            // SelectedValue is the int Index, 0 or 1. The Value strings are not used by this
            // binding.
            cmbMetaType.ValueMember = "Index";
            cmbMetaType.DataSource = new List<ComboBoxData>
            {
                new ComboBoxData { Index = 0, Value = "0", Text = "Second Screen Picture" },
                new ComboBoxData { Index = 1, Value = "1", Text = "SelfService Pad Cover Picture" }
            };
            base.FormOnLoad();
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // Cancelling leaves the entity and the box unchanged. The full path of the chosen file
            // is stored, and the dialog filter allows only png or jpg.
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                Entity.PicturePath = openFileDialog1.FileName;
                txtPicturePath.Text = openFileDialog1.FileName;
            }
        }

        public override void SetUIState()
        {
            base.SetUIState();
            // For an existing entry the current MetaId becomes the old key, and the Id box turns
            // read-only.
            if (OpState == OpState.UPDATE)
            {
                OldEntityKey = Entity.MetaId;
                this.txtMetaId.ReadOnly = true;
            }
        }

        #region Windows Form Designer generated code

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbMetaType;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtMetaId;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtSortCode;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtPicturePath;
        private System.Windows.Forms.CheckBox chkDisabled;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.cmbMetaType = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtMetaId = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtSortCode = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtPicturePath = new System.Windows.Forms.TextBox();
            this.chkDisabled = new System.Windows.Forms.CheckBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.panelControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.label1);
            this.panelControl1.Controls.Add(this.cmbMetaType);
            this.panelControl1.Controls.Add(this.label2);
            this.panelControl1.Controls.Add(this.txtMetaId);
            this.panelControl1.Controls.Add(this.label3);
            this.panelControl1.Controls.Add(this.txtSortCode);
            this.panelControl1.Controls.Add(this.label4);
            this.panelControl1.Controls.Add(this.txtPicturePath);
            this.panelControl1.Controls.Add(this.chkDisabled);
            this.panelControl1.Controls.Add(this.btnBrowse);
            this.panelControl1.Size = new System.Drawing.Size(480, 183);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "Type:";
            // 
            // cmbMetaType
            // 
            this.cmbMetaType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMetaType.Location = new System.Drawing.Point(140, 15);
            this.cmbMetaType.Name = "cmbMetaType";
            this.cmbMetaType.Size = new System.Drawing.Size(240, 23);
            this.cmbMetaType.TabIndex = 1;
            this.cmbMetaType.Tag = "MetaTypeIndex";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 51);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 15);
            this.label2.TabIndex = 2;
            this.label2.Text = "Id:";
            // 
            // txtMetaId
            // 
            this.txtMetaId.Location = new System.Drawing.Point(140, 47);
            this.txtMetaId.Name = "txtMetaId";
            this.txtMetaId.Size = new System.Drawing.Size(240, 23);
            this.txtMetaId.TabIndex = 3;
            this.txtMetaId.Tag = "MetaId";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 83);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 15);
            this.label3.TabIndex = 4;
            this.label3.Text = "Sort Code:";
            // 
            // txtSortCode
            // 
            this.txtSortCode.Location = new System.Drawing.Point(140, 79);
            this.txtSortCode.Name = "txtSortCode";
            this.txtSortCode.Size = new System.Drawing.Size(240, 23);
            this.txtSortCode.TabIndex = 5;
            this.txtSortCode.Tag = "SortCode";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 115);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(100, 15);
            this.label4.TabIndex = 6;
            this.label4.Text = "Picture File:";
            // 
            // txtPicturePath
            // 
            this.txtPicturePath.Location = new System.Drawing.Point(140, 111);
            this.txtPicturePath.Name = "txtPicturePath";
            this.txtPicturePath.ReadOnly = true;
            this.txtPicturePath.Size = new System.Drawing.Size(240, 23);
            this.txtPicturePath.TabIndex = 7;
            this.txtPicturePath.Tag = "PicturePath";
            // 
            // chkDisabled
            // 
            this.chkDisabled.Location = new System.Drawing.Point(140, 143);
            this.chkDisabled.Name = "chkDisabled";
            this.chkDisabled.Size = new System.Drawing.Size(240, 24);
            this.chkDisabled.TabIndex = 8;
            this.chkDisabled.Tag = "Disabled";
            this.chkDisabled.Text = "Disabled";
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(390, 110);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(75, 25);
            this.btnBrowse.TabIndex = 9;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "Image File(*.png;*.jpg)|*.png;*.jpg";
            // 
            // FrmPictureMetaItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(480, 240);
            this.Name = "FrmPictureMetaItem";
            this.Text = "Picture";
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
