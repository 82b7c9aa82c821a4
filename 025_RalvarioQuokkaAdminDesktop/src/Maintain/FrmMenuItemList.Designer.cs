namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
	partial class FrmMenuItemList
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.GroupBox groupControl1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox chkIncludeInstruction;
		private System.Windows.Forms.CheckBox chkIncludeInactive;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox cmbCategory;
		private System.Windows.Forms.ComboBox cmbGroup;
		private System.Windows.Forms.Button btnInstructionLink;
		private System.Windows.Forms.Button btnSubmenuLink;
		private System.Windows.Forms.Button btnRearrange;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.cmbCategory = new System.Windows.Forms.ComboBox();
			this.chkIncludeInstruction = new System.Windows.Forms.CheckBox();
			this.chkIncludeInactive = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.groupControl1 = new System.Windows.Forms.GroupBox();
			this.cmbGroup = new System.Windows.Forms.ComboBox();
			this.btnInstructionLink = new System.Windows.Forms.Button();
			this.btnSubmenuLink = new System.Windows.Forms.Button();
			this.btnRearrange = new System.Windows.Forms.Button();
			this.panelControl2.SuspendLayout();
			this.panelControl3.SuspendLayout();
			this.groupControl1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelControl1
			// 
			this.panelControl1.Size = new System.Drawing.Size(821, 445);
			// 
			// panelControl2
			// 
			this.panelControl2.Controls.Add(this.groupControl1);
			this.panelControl2.Location = new System.Drawing.Point(0, 445);
			this.panelControl2.Size = new System.Drawing.Size(821, 145);
			this.panelControl2.Controls.SetChildIndex(this.panelControl3, 0);
			this.panelControl2.Controls.SetChildIndex(this.groupControl1, 0);
			// 
			// panelControl3
			// 
			this.panelControl3.Controls.Add(this.btnRearrange);
			this.panelControl3.Controls.Add(this.btnSubmenuLink);
			this.panelControl3.Controls.Add(this.btnInstructionLink);
			this.panelControl3.Location = new System.Drawing.Point(0, 86);
			this.panelControl3.Controls.SetChildIndex(this.btnInstructionLink, 0);
			this.panelControl3.Controls.SetChildIndex(this.btnSubmenuLink, 0);
			this.panelControl3.Controls.SetChildIndex(this.btnRearrange, 0);
			// 
			// cmbCategory
			// 
			this.cmbCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbCategory.Location = new System.Drawing.Point(87, 60);
			this.cmbCategory.Name = "cmbCategory";
			this.cmbCategory.Size = new System.Drawing.Size(219, 20);
			this.cmbCategory.TabIndex = 11;
			// 
			// chkIncludeInstruction
			// 
			this.chkIncludeInstruction.Location = new System.Drawing.Point(352, 45);
			this.chkIncludeInstruction.Name = "chkIncludeInstruction";
			this.chkIncludeInstruction.Size = new System.Drawing.Size(147, 17);
			this.chkIncludeInstruction.TabIndex = 13;
			this.chkIncludeInstruction.Text = "Include Instruction Items";
			// 
			// chkIncludeInactive
			// 
			this.chkIncludeInactive.Location = new System.Drawing.Point(543, 45);
			this.chkIncludeInactive.Name = "chkIncludeInactive";
			this.chkIncludeInactive.Size = new System.Drawing.Size(188, 17);
			this.chkIncludeInactive.TabIndex = 14;
			this.chkIncludeInactive.Text = "Include Inactive Items";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(27, 63);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(59, 12);
			this.label1.TabIndex = 15;
			this.label1.Text = "Category:";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(15, 30);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(71, 12);
			this.label2.TabIndex = 16;
			this.label2.Text = "Menu Group:";
			// 
			// groupControl1
			// 
			this.groupControl1.Controls.Add(this.cmbGroup);
			this.groupControl1.Controls.Add(this.label1);
			this.groupControl1.Controls.Add(this.chkIncludeInstruction);
			this.groupControl1.Controls.Add(this.chkIncludeInactive);
			this.groupControl1.Controls.Add(this.label2);
			this.groupControl1.Controls.Add(this.cmbCategory);
			this.groupControl1.Dock = System.Windows.Forms.DockStyle.Top;
			this.groupControl1.Location = new System.Drawing.Point(0, 0);
			this.groupControl1.Name = "groupControl1";
			this.groupControl1.Size = new System.Drawing.Size(821, 86);
			this.groupControl1.TabIndex = 17;
			this.groupControl1.TabStop = false;
			this.groupControl1.Text = "Filter";
			// 
			// cmbGroup
			// 
			this.cmbGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbGroup.Location = new System.Drawing.Point(87, 27);
			this.cmbGroup.Name = "cmbGroup";
			this.cmbGroup.Size = new System.Drawing.Size(219, 20);
			this.cmbGroup.TabIndex = 17;
			this.cmbGroup.SelectedIndexChanged += new System.EventHandler(this.CmbGroup_SelectedIndexChanged);
			// 
			// btnInstructionLink
			// 
			this.btnInstructionLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnInstructionLink.Location = new System.Drawing.Point(359, 11);
			this.btnInstructionLink.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
			this.btnInstructionLink.Name = "btnInstructionLink";
			this.btnInstructionLink.Size = new System.Drawing.Size(129, 33);
			this.btnInstructionLink.TabIndex = 8;
			this.btnInstructionLink.Text = "Instruction Link";
			this.btnInstructionLink.Click += new System.EventHandler(this.btnInstructionLink_Click);
			// 
			// btnSubmenuLink
			// 
			this.btnSubmenuLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnSubmenuLink.Location = new System.Drawing.Point(492, 12);
			this.btnSubmenuLink.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
			this.btnSubmenuLink.Name = "btnSubmenuLink";
			this.btnSubmenuLink.Size = new System.Drawing.Size(102, 33);
			this.btnSubmenuLink.TabIndex = 9;
			this.btnSubmenuLink.Text = "Submenu Link";
			this.btnSubmenuLink.Click += new System.EventHandler(this.btnSubmenuLink_Click);
			// 
			// btnRearrange
			// 
			this.btnRearrange.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnRearrange.Location = new System.Drawing.Point(598, 12);
			this.btnRearrange.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
			this.btnRearrange.Name = "btnRearrange";
			this.btnRearrange.Size = new System.Drawing.Size(75, 33);
			this.btnRearrange.TabIndex = 10;
			this.btnRearrange.Text = "Save";
			this.btnRearrange.Click += new System.EventHandler(this.btnRearrange_Click);
			// 
			// FrmMenuItemList
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(821, 590);
			this.Name = "FrmMenuItemList";
			this.Text = "Menu Item Setup";
			this.panelControl2.ResumeLayout(false);
			this.panelControl3.ResumeLayout(false);
			this.groupControl1.ResumeLayout(false);
			this.groupControl1.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion
	}
}
