/*
 * Edits a menu category whose group links are stored as one semicolon-separated code string. On
 * load the string is split and every menu group, ordered by code, is listed and ticked when its
 * code appears. On save the ticked groups become MenuGroupList, and SetGroupCodeByList is called
 * with that list in place. A new record is then passed to SaveCategory and its Result is returned,
 * while an edited record goes through the base save.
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
    /// <summary>
    /// Edits one category and the menu groups it is shown in; a new category goes through
    /// SaveCategory, which refuses a code or name already in use.
    /// </summary>
    public class FrmMenuCategoryItem : FrmDataBase<MenuCategoryDTO, MenuCategorySetupFacade>
    {
        /// <summary>
        /// Injected after construction, so it is used first in FormOnLoad.
        /// </summary>
        [Inject]
        public MenuGroupSetupFacade MenuGroupSetupFacade { get; set; }

        public FrmMenuCategoryItem()
        {
            InitializeComponent();
        }

        public override void FormOnLoad()
        {
            // A null code string is treated as empty. For example, "A;B" splits into A and B, and
            // groups A and B start checked.
            var codes = (Entity.MenuGroupCode ?? "").Split(';');
            clbGroups.DisplayMember = "Description";
            foreach (var group in MenuGroupSetupFacade.List().OrderBy(x => x.Code))
            {
                // Codes must match exactly, including case and spacing, for a group to start
                // checked.
                clbGroups.Items.Add(group, codes.Contains(group.Code));
            }
            base.FormOnLoad();
        }

        public override void SetUIState()
        {
            base.SetUIState();
            if (OpState == OpState.UPDATE)
            {
                // Records the code the category is stored under and locks the textbox so the key
                // stays fixed during the edit.
                OldEntityKey = Entity.Code;
                this.txtCode.ReadOnly = true;
            }
        }

        public override bool SaveEntity()
        {
            // Update relinks the category to exactly these groups.
            Entity.MenuGroupList = clbGroups.CheckedItems.Cast<MenuGroupDTO>().ToList();
            // The list must be set before this call, since it runs right after the checked groups
            // are assigned.
            Entity.SetGroupCodeByList();
            if (OpState == OpState.NEW)
            {
                // New categories skip the base save entirely, and the form reports SaveCategory's
                // Result as its outcome.
                return ((MenuCategorySetupFacade)GetSetupFacade()).SaveCategory(Entity).Result;
            }
            return base.SaveEntity();
        }

        #region Windows Form Designer generated code

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtCode;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtCategory;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtCategory1;
        private System.Windows.Forms.CheckBox chkEnable;
        private System.Windows.Forms.CheckBox chkShowOnMainMenu;
        private System.Windows.Forms.CheckBox chkShowOnPOSMenu;
        private System.Windows.Forms.CheckBox chkShowOnPhoneOrderMenu;
        private System.Windows.Forms.CheckBox chkShowOnSelfOrderMenu;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckedListBox clbGroups;

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.txtCode = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtCategory = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtCategory1 = new System.Windows.Forms.TextBox();
            this.chkEnable = new System.Windows.Forms.CheckBox();
            this.chkShowOnMainMenu = new System.Windows.Forms.CheckBox();
            this.chkShowOnPOSMenu = new System.Windows.Forms.CheckBox();
            this.chkShowOnPhoneOrderMenu = new System.Windows.Forms.CheckBox();
            this.chkShowOnSelfOrderMenu = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.clbGroups = new System.Windows.Forms.CheckedListBox();
            this.panelControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.label1);
            this.panelControl1.Controls.Add(this.txtCode);
            this.panelControl1.Controls.Add(this.label2);
            this.panelControl1.Controls.Add(this.txtCategory);
            this.panelControl1.Controls.Add(this.label3);
            this.panelControl1.Controls.Add(this.txtCategory1);
            this.panelControl1.Controls.Add(this.chkEnable);
            this.panelControl1.Controls.Add(this.chkShowOnMainMenu);
            this.panelControl1.Controls.Add(this.chkShowOnPOSMenu);
            this.panelControl1.Controls.Add(this.chkShowOnPhoneOrderMenu);
            this.panelControl1.Controls.Add(this.chkShowOnSelfOrderMenu);
            this.panelControl1.Controls.Add(this.label4);
            this.panelControl1.Controls.Add(this.clbGroups);
            this.panelControl1.Size = new System.Drawing.Size(400, 438);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "Code:";
            // 
            // txtCode
            // 
            this.txtCode.Location = new System.Drawing.Point(140, 15);
            this.txtCode.Name = "txtCode";
            this.txtCode.Size = new System.Drawing.Size(240, 23);
            this.txtCode.TabIndex = 1;
            this.txtCode.Tag = "Code";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 51);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 15);
            this.label2.TabIndex = 2;
            this.label2.Text = "Description1:";
            // 
            // txtCategory
            // 
            this.txtCategory.Location = new System.Drawing.Point(140, 47);
            this.txtCategory.Name = "txtCategory";
            this.txtCategory.Size = new System.Drawing.Size(240, 23);
            this.txtCategory.TabIndex = 3;
            this.txtCategory.Tag = "Category";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 83);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 15);
            this.label3.TabIndex = 4;
            this.label3.Text = "Description2:";
            // 
            // txtCategory1
            // 
            this.txtCategory1.Location = new System.Drawing.Point(140, 79);
            this.txtCategory1.Name = "txtCategory1";
            this.txtCategory1.Size = new System.Drawing.Size(240, 23);
            this.txtCategory1.TabIndex = 5;
            this.txtCategory1.Tag = "Category1";
            // 
            // chkEnable
            // 
            this.chkEnable.Location = new System.Drawing.Point(140, 111);
            this.chkEnable.Name = "chkEnable";
            this.chkEnable.Size = new System.Drawing.Size(240, 24);
            this.chkEnable.TabIndex = 6;
            this.chkEnable.Tag = "Enable";
            this.chkEnable.Text = "Active";
            // 
            // chkShowOnMainMenu
            // 
            this.chkShowOnMainMenu.Location = new System.Drawing.Point(140, 143);
            this.chkShowOnMainMenu.Name = "chkShowOnMainMenu";
            this.chkShowOnMainMenu.Size = new System.Drawing.Size(240, 24);
            this.chkShowOnMainMenu.TabIndex = 7;
            this.chkShowOnMainMenu.Tag = "ShowOnMainMenu";
            this.chkShowOnMainMenu.Text = "Show on main menu";
            // 
            // chkShowOnPOSMenu
            // 
            this.chkShowOnPOSMenu.Location = new System.Drawing.Point(140, 175);
            this.chkShowOnPOSMenu.Name = "chkShowOnPOSMenu";
            this.chkShowOnPOSMenu.Size = new System.Drawing.Size(240, 24);
            this.chkShowOnPOSMenu.TabIndex = 8;
            this.chkShowOnPOSMenu.Tag = "ShowOnPOSMenu";
            this.chkShowOnPOSMenu.Text = "Show on POS menu";
            // 
            // chkShowOnPhoneOrderMenu
            // 
            this.chkShowOnPhoneOrderMenu.Location = new System.Drawing.Point(140, 207);
            this.chkShowOnPhoneOrderMenu.Name = "chkShowOnPhoneOrderMenu";
            this.chkShowOnPhoneOrderMenu.Size = new System.Drawing.Size(240, 24);
            this.chkShowOnPhoneOrderMenu.TabIndex = 9;
            this.chkShowOnPhoneOrderMenu.Tag = "ShowOnPhoneOrderMenu";
            this.chkShowOnPhoneOrderMenu.Text = "Show on phone order menu";
            // 
            // chkShowOnSelfOrderMenu
            // 
            this.chkShowOnSelfOrderMenu.Location = new System.Drawing.Point(140, 239);
            this.chkShowOnSelfOrderMenu.Name = "chkShowOnSelfOrderMenu";
            this.chkShowOnSelfOrderMenu.Size = new System.Drawing.Size(240, 24);
            this.chkShowOnSelfOrderMenu.TabIndex = 10;
            this.chkShowOnSelfOrderMenu.Tag = "ShowOnSelfOrderMenu";
            this.chkShowOnSelfOrderMenu.Text = "Show on self order menu";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 275);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(100, 15);
            this.label4.TabIndex = 11;
            this.label4.Text = "Menu Groups:";
            // 
            // clbGroups
            // 
            this.clbGroups.Location = new System.Drawing.Point(140, 271);
            this.clbGroups.Name = "clbGroups";
            this.clbGroups.CheckOnClick = true;
            this.clbGroups.Size = new System.Drawing.Size(240, 150);
            this.clbGroups.TabIndex = 12;
            // 
            // FrmMenuCategoryItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 495);
            this.Name = "FrmMenuCategoryItem";
            this.Text = "Menu Category";
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
