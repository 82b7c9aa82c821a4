/*
 * Edits one staff account and, on save, its menu rights. FormOnLoad lists each menu whose
 * FieldName names a bool member of AccessMenuDTO, ticked from the account's stored rights.
 * SaveEntity lets the base class save the account first, then sets each listed member from its
 * tick and sends the rights back through the facade.
 */
using System;
using System.Windows.Forms;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;
using System.Linq;

namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
    /// <summary>
    /// Edits one staff account and its menu rights. The account goes through the setup facade;
    /// the rights are the bool members of AccessMenuDTO named by the menus' FieldName.
    /// </summary>
    public class FrmAccessMenuItem : FrmDataBase<AccessUserInfoDTO, AccessMenuSetupFacade>
    {
        public FrmAccessMenuItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The base class's setup facade, cast to the type the form is declared with.
        /// </summary>
        private AccessMenuSetupFacade Facade
        {
            get { return (AccessMenuSetupFacade)GetSetupFacade(); }
        }

        public override void FormOnLoad()
        {
            // A new account has no stored rights yet, so every box starts unticked.
            var rights = OpState == OpState.NEW ? null : Facade.GetAccessMenu(Entity.StaffName);
            clbRights.DisplayMember = "MenuName";
            foreach (var menu in Facade.ListMenu())
            {
                // A null FieldName becomes an empty name, which matches no member. Such menus, and
                // menus naming a member that is not bool, are left out of the list.
                var property = typeof(AccessMenuDTO).GetProperty(menu.FieldName ?? "");
                if (property != null && property.PropertyType == typeof(bool))
                {
                    clbRights.Items.Add(menu, rights != null && (bool)property.GetValue(rights));
                }
            }
            base.FormOnLoad();
        }

        public override void SetUIState()
        {
            base.SetUIState();
            // When updating, the staff name is the key. It is kept as the old key and locked so it
            // cannot be changed.
            if (OpState == OpState.UPDATE)
            {
                OldEntityKey = Entity.StaffName;
                this.txtStaffName.ReadOnly = true;
            }
        }

        public override bool SaveEntity()
        {
            if (!base.SaveEntity())
            {
                return false;
            }
            // Read after the base save, so the rights belong to the account just saved. Members
            // with no listed menu keep these values.
            var rights = Facade.GetAccessMenu(Entity.StaffName);
            for (int i = 0; i < clbRights.Items.Count; i++)
            {
                var menu = (MenuDTO)clbRights.Items[i];
                // Unticked items are written as false, so every listed right is overwritten.
                typeof(AccessMenuDTO).GetProperty(menu.FieldName).SetValue(rights, clbRights.GetItemChecked(i));
            }
            Facade.UpdateAccessMenuRight(rights, Entity.StaffName);
            return true;
        }

        #region Windows Form Designer generated code

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtStaffName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtSecureCode;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtTelephone;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtMobile;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtAddress;
        private System.Windows.Forms.CheckBox chkSupervisor;
        private System.Windows.Forms.CheckBox chkAccountEnabled;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckedListBox clbRights;

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.txtStaffName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtSecureCode = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtTelephone = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtMobile = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtAddress = new System.Windows.Forms.TextBox();
            this.chkSupervisor = new System.Windows.Forms.CheckBox();
            this.chkAccountEnabled = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.clbRights = new System.Windows.Forms.CheckedListBox();
            this.panelControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.label1);
            this.panelControl1.Controls.Add(this.txtStaffName);
            this.panelControl1.Controls.Add(this.label2);
            this.panelControl1.Controls.Add(this.txtSecureCode);
            this.panelControl1.Controls.Add(this.label3);
            this.panelControl1.Controls.Add(this.txtTelephone);
            this.panelControl1.Controls.Add(this.label4);
            this.panelControl1.Controls.Add(this.txtMobile);
            this.panelControl1.Controls.Add(this.label5);
            this.panelControl1.Controls.Add(this.txtAddress);
            this.panelControl1.Controls.Add(this.chkSupervisor);
            this.panelControl1.Controls.Add(this.chkAccountEnabled);
            this.panelControl1.Controls.Add(this.label6);
            this.panelControl1.Controls.Add(this.clbRights);
            this.panelControl1.Size = new System.Drawing.Size(400, 406);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "Staff Name:";
            // 
            // txtStaffName
            // 
            this.txtStaffName.Location = new System.Drawing.Point(140, 15);
            this.txtStaffName.Name = "txtStaffName";
            this.txtStaffName.Size = new System.Drawing.Size(240, 23);
            this.txtStaffName.TabIndex = 1;
            this.txtStaffName.Tag = "StaffName";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 51);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 15);
            this.label2.TabIndex = 2;
            this.label2.Text = "Password:";
            // 
            // txtSecureCode
            // 
            this.txtSecureCode.Location = new System.Drawing.Point(140, 47);
            this.txtSecureCode.Name = "txtSecureCode";
            this.txtSecureCode.PasswordChar = '*';
            this.txtSecureCode.Size = new System.Drawing.Size(240, 23);
            this.txtSecureCode.TabIndex = 3;
            this.txtSecureCode.Tag = "SecureCode";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 83);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 15);
            this.label3.TabIndex = 4;
            this.label3.Text = "Telephone:";
            // 
            // txtTelephone
            // 
            this.txtTelephone.Location = new System.Drawing.Point(140, 79);
            this.txtTelephone.Name = "txtTelephone";
            this.txtTelephone.Size = new System.Drawing.Size(240, 23);
            this.txtTelephone.TabIndex = 5;
            this.txtTelephone.Tag = "Telephone";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 115);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(100, 15);
            this.label4.TabIndex = 6;
            this.label4.Text = "Mobile:";
            // 
            // txtMobile
            // 
            this.txtMobile.Location = new System.Drawing.Point(140, 111);
            this.txtMobile.Name = "txtMobile";
            this.txtMobile.Size = new System.Drawing.Size(240, 23);
            this.txtMobile.TabIndex = 7;
            this.txtMobile.Tag = "Mobile";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 147);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(100, 15);
            this.label5.TabIndex = 8;
            this.label5.Text = "Address:";
            // 
            // txtAddress
            // 
            this.txtAddress.Location = new System.Drawing.Point(140, 143);
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.Size = new System.Drawing.Size(240, 23);
            this.txtAddress.TabIndex = 9;
            this.txtAddress.Tag = "Address";
            // 
            // chkSupervisor
            // 
            this.chkSupervisor.Location = new System.Drawing.Point(140, 175);
            this.chkSupervisor.Name = "chkSupervisor";
            this.chkSupervisor.Size = new System.Drawing.Size(240, 24);
            this.chkSupervisor.TabIndex = 10;
            this.chkSupervisor.Tag = "Supervisor";
            this.chkSupervisor.Text = "Supervisor";
            // 
            // chkAccountEnabled
            // 
            this.chkAccountEnabled.Location = new System.Drawing.Point(140, 207);
            this.chkAccountEnabled.Name = "chkAccountEnabled";
            this.chkAccountEnabled.Size = new System.Drawing.Size(240, 24);
            this.chkAccountEnabled.TabIndex = 11;
            this.chkAccountEnabled.Tag = "AccountEnabled";
            this.chkAccountEnabled.Text = "Account enabled";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 243);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(100, 15);
            this.label6.TabIndex = 12;
            this.label6.Text = "Rights:";
            // 
            // clbRights
            // 
            this.clbRights.Location = new System.Drawing.Point(140, 239);
            this.clbRights.Name = "clbRights";
            this.clbRights.CheckOnClick = true;
            this.clbRights.Size = new System.Drawing.Size(240, 150);
            this.clbRights.TabIndex = 13;
            // 
            // FrmAccessMenuItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 463);
            this.Name = "FrmAccessMenuItem";
            this.Text = "User";
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
