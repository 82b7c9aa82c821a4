/*
 * Lists user groups and all access rights through UserGroupSetupFacade. Selecting a group fetches
 * it by name and ticks the rights it has marked Authorized. Save sends the typed name with every
 * right and its tick state; whether anything is selected in the group list decides between
 * updating that group and adding a new one. After a save or delete the list is reloaded, and the
 * saved group is selected again by name.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Ninject;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;

namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
    /// <summary>
    /// User groups: the group names on the left, the rights of the selected group on the right.
    /// A group is saved whole, its rights replaced by the ticked ones.
    /// </summary>
    public class FrmUserGroupList : Form
    {
        [Inject]
        public UserGroupSetupFacade UserGroupSetupFacade { get; set; }

        public FrmUserGroupList()
        {
            InitializeComponent();
        }

        private void FrmUserGroupList_Load(object sender, EventArgs e)
        {
            clbRights.DisplayMember = "MenuName";
            // The rights are loaded once; the checklist keeps the AccessRightDTO objects
            // themselves, so FieldName can be read back by index when showing and saving.
            foreach (var right in UserGroupSetupFacade.ListAccessRights())
            {
                clbRights.Items.Add(right);
            }
            // With no name given, nothing is selected and the form starts in the empty new-group
            // state.
            BindGroups(null);
        }

        private void BindGroups(string selectName)
        {
            lstGroups.DisplayMember = "GroupName";
            lstGroups.DataSource = UserGroupSetupFacade.ListGroupNames().ToList();
            // Binding a list box selects its first row, so the selection is cleared before the
            // wanted name is looked for.
            lstGroups.SelectedIndex = -1;
            foreach (UserGroupBriefDTO group in lstGroups.Items)
            {
                // Names are compared exactly; if several groups share the name, the last one stays
                // selected.
                if (group.GroupName == selectName)
                {
                    lstGroups.SelectedItem = group;
                }
            }
            // Called even when the selection did not change, so the name box and ticks always
            // match the reloaded list.
            ShowGroup();
        }

        private string SelectedGroupName
        {
            // Null when nothing is selected, which the save and delete handlers take to mean no
            // existing group.
            get { return (lstGroups.SelectedItem as UserGroupBriefDTO)?.GroupName; }
        }

        private void ShowGroup()
        {
            // The full group is fetched by name on every selection change.
            var group = SelectedGroupName == null ? null : UserGroupSetupFacade.GetUserGroup(SelectedGroupName);
            txtGroupName.Text = group?.GroupName ?? "";
            for (int i = 0; i < clbRights.Items.Count; i++)
            {
                var fieldName = ((AccessRightDTO)clbRights.Items[i]).FieldName;
                // A right is ticked only if the group has an entry with the same FieldName marked
                // Authorized; rights the group lacks and the no-group case both come out unticked.
                clbRights.SetItemChecked(i, group != null && group.Rights.Any(x => x.FieldName == fieldName && x.Authorized));
            }
        }

        private void lstGroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowGroup();
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            // Clearing the selection makes the next save add a group instead of updating one.
            lstGroups.SelectedIndex = -1;
            ShowGroup();
            txtGroupName.Focus();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            string name = txtGroupName.Text.Trim();
            // The name is trimmed first, so a name of only spaces is refused as well.
            if (name.Length == 0)
            {
                MessageBox.Show("Enter a group name.");
                return;
            }
            var req = new UserGroupReq
            {
                GroupName = name,
                Rights = Enumerable.Range(0, clbRights.Items.Count).Select(i => new AccessRightReq
                {
                    FieldName = ((AccessRightDTO)clbRights.Items[i]).FieldName,
                    Authorized = clbRights.GetItemChecked(i)
                }).ToList()
            };
            // With a group selected the save renames and replaces it, otherwise a new group is
            // added.
            if (SelectedGroupName != null)
            {
                UserGroupSetupFacade.UpdateUserGroup(SelectedGroupName, req);
            }
            else
            {
                UserGroupSetupFacade.AddUserGroup(req);
            }
            // Reloads the list and selects the saved group by its new name; after renaming A to B,
            // B is selected.
            BindGroups(name);
            MessageBox.Show("Save Success");
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Nothing happens without a selection, and the facade is called only after Yes.
            if (SelectedGroupName != null
                && DialogResult.Yes == MessageBox.Show("Are you sure you want to delete this record ?", "Confirm", MessageBoxButtons.YesNo))
            {
                UserGroupSetupFacade.DeleteUserGroup(SelectedGroupName);
                // After a delete no group is selected and the fields are cleared.
                BindGroups(null);
            }
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListBox lstGroups;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtGroupName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckedListBox clbRights;
        private System.Windows.Forms.Button btnNew;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnExit;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.lstGroups = new System.Windows.Forms.ListBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtGroupName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.clbRights = new System.Windows.Forms.CheckedListBox();
            this.btnNew = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "Groups:";
            // 
            // lstGroups
            // 
            this.lstGroups.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.lstGroups.Location = new System.Drawing.Point(12, 32);
            this.lstGroups.Name = "lstGroups";
            this.lstGroups.Size = new System.Drawing.Size(200, 380);
            this.lstGroups.TabIndex = 1;
            this.lstGroups.SelectedIndexChanged += new System.EventHandler(this.lstGroups_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(230, 12);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(90, 15);
            this.label2.TabIndex = 2;
            this.label2.Text = "Group Name:";
            // 
            // txtGroupName
            // 
            this.txtGroupName.Location = new System.Drawing.Point(330, 9);
            this.txtGroupName.Name = "txtGroupName";
            this.txtGroupName.Size = new System.Drawing.Size(250, 23);
            this.txtGroupName.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(230, 42);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(90, 15);
            this.label3.TabIndex = 4;
            this.label3.Text = "Rights:";
            // 
            // clbRights
            // 
            this.clbRights.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.clbRights.Location = new System.Drawing.Point(230, 62);
            this.clbRights.Name = "clbRights";
            this.clbRights.CheckOnClick = true;
            this.clbRights.Size = new System.Drawing.Size(350, 350);
            this.clbRights.TabIndex = 5;
            // 
            // btnNew
            // 
            this.btnNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnNew.Location = new System.Drawing.Point(12, 425);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new System.Drawing.Size(90, 35);
            this.btnNew.TabIndex = 6;
            this.btnNew.Text = "New";
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(300, 425);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(90, 35);
            this.btnSave.TabIndex = 7;
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelete.Location = new System.Drawing.Point(395, 425);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(90, 35);
            this.btnDelete.TabIndex = 8;
            this.btnDelete.Text = "Delete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnExit
            // 
            this.btnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExit.Location = new System.Drawing.Point(490, 425);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(90, 35);
            this.btnExit.TabIndex = 9;
            this.btnExit.Text = "Exit";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // FrmUserGroupList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(594, 472);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lstGroups);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtGroupName);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.clbRights);
            this.Controls.Add(this.btnNew);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnExit);
            this.Name = "FrmUserGroupList";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.FrmUserGroupList_Load);
            this.Text = "User Group Setup";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
