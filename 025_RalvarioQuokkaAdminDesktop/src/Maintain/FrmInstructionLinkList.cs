/*
 * Loads all instruction groups of one menu item into _head once. Each cmbKind entry carries a
 * group DTO, and the grid binds straight to that group's Instructions list. Add, Remove and grid
 * edits therefore change _head in memory only. Save sends the whole head, and Exit drops anything
 * unsaved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ninject;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;

namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
    /// <summary>
    /// The instruction items linked to one menu item, one list for each kind (normal,
    /// substitution, conditional); Save replaces the item's whole set.
    /// </summary>
    public class FrmInstructionLinkList : Form
    {
        /// <summary>
        /// Holds every kind's group; all edits go here until Save.
        /// </summary>
        private InstructionLinkHeadDTO _head;

        /// <summary>
        /// Filled by property injection, and Load uses it at once, so it must be set before the
        /// form is shown.
        /// </summary>
        [Inject]
        public InstructionLinkSetupFacade InstructionLinkSetupFacade { get; set; }

        /// <summary>
        /// Must be set before Load; its ItemCode selects the links and becomes ItemCode of each new
        /// link.
        /// </summary>
        public MenuItemDTO MenuItem { get; set; }

        public FrmInstructionLinkList()
        {
            InitializeComponent();
        }

        private void FrmInstructionLinkList_Load(object sender, EventArgs e)
        {
            Text = "Instruction Link -- " + MenuItem.ItemCode;
            _head = InstructionLinkSetupFacade.GetMenuInstructionLinks(MenuItem.ItemCode);
            cmbInstruction.DisplayMember = "Description1";
            cmbInstruction.DataSource = InstructionLinkSetupFacade.ListMenuItems(true, "").OrderBy(x => x.ItemCode).ToList();
            // A kind missing from this map is shown as its number, for example kind 7 as "7".
            var kinds = new Dictionary<int, string>
            {
                { InstructionKind.Normal, "Normal" },
                { InstructionKind.Substitution, "Substitution" },
                { InstructionKind.Conditional, "Conditional" }
            };
            cmbKind.DisplayMember = "Key";
            // Groups are ordered by Kind. Setting DataSource selects the first entry, which raises
            // SelectedIndexChanged and fills the grid through BindLinks.
            cmbKind.DataSource = _head.InstructionGroups.OrderBy(x => x.Kind)
                .Select(x => new KeyValuePair<string, InstructionLinkGroupDTO>(kinds.ContainsKey(x.Kind) ? kinds[x.Kind] : x.Kind.ToString(), x)).ToList();
        }

        /// <summary>
        /// Null when nothing is selected, such as a head with no groups. A null Instructions list
        /// is replaced with an empty one so Add can append and the grid binds an empty list.
        /// </summary>
        private InstructionLinkGroupDTO CurrentGroup
        {
            get
            {
                var group = cmbKind.SelectedItem == null ? null : ((KeyValuePair<string, InstructionLinkGroupDTO>)cmbKind.SelectedItem).Value;
                if (group != null && group.Instructions == null)
                {
                    group.Instructions = new List<InstructionLinkDTO>();
                }
                return group;
            }
        }

        private void BindLinks()
        {
            // The reset forces the grid to re-read the plain List, which raises no change events;
            // without it, added or removed rows would not show.
            dgvLinks.DataSource = null;
            dgvLinks.DataSource = CurrentGroup?.Instructions;
        }

        private void cmbKind_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindLinks();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            var item = cmbInstruction.SelectedItem as InstructionMenuItemDTO;
            // Does nothing if no instruction or kind is selected. The same instruction added twice
            // gives two rows.
            if (item != null && CurrentGroup != null)
            {
                // Qty starts at 1 and Price is copied from the instruction when it is added; later
                // price changes are not picked up.
                CurrentGroup.Instructions.Add(new InstructionLinkDTO
                {
                    ItemCode = MenuItem.ItemCode,
                    Code = item.ItemCode,
                    Description1 = item.Description1,
                    Kind = CurrentGroup.Kind,
                    Qty = 1,
                    Price = item.Price
                });
                BindLinks();
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // MultiSelect is off, so at most one row is selected and its bound DTO is taken out of
            // the current group's list.
            if (dgvLinks.SelectedRows.Count > 0)
            {
                CurrentGroup.Instructions.Remove((InstructionLinkDTO)dgvLinks.SelectedRows[0].DataBoundItem);
                BindLinks();
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Every kind is sent at once; the form stays open and reports the result either way.
            var result = InstructionLinkSetupFacade.UpdateMenuInstructionLinks(_head);
            MessageBox.Show(result.Result ? "Save Success" : result.Message);
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region Windows Form Designer generated code

        private System.Windows.Forms.DataGridViewTextBoxColumn colCode;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDescription;
        /// <summary>
        /// Qty and Price are the only editable columns, and grid edits write into the bound
        /// InstructionLinkDTO objects in _head.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn colQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPrice;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbKind;
        private System.Windows.Forms.DataGridView dgvLinks;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cmbInstruction;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnSave;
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
            this.colCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCode.DataPropertyName = "Code";
            this.colCode.HeaderText = "Item Code";
            this.colCode.Name = "colCode";
            this.colCode.ReadOnly = true;
            this.colCode.Width = 90;
            this.colDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDescription.DataPropertyName = "Description1";
            this.colDescription.HeaderText = "Description";
            this.colDescription.Name = "colDescription";
            this.colDescription.ReadOnly = true;
            this.colDescription.Width = 220;
            this.colQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colQty.DataPropertyName = "Qty";
            this.colQty.HeaderText = "Qty";
            this.colQty.Name = "colQty";
            this.colQty.Width = 70;
            this.colPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPrice.DataPropertyName = "Price";
            this.colPrice.HeaderText = "Price";
            this.colPrice.Name = "colPrice";
            this.colPrice.Width = 80;
            this.label1 = new System.Windows.Forms.Label();
            this.cmbKind = new System.Windows.Forms.ComboBox();
            this.dgvLinks = new System.Windows.Forms.DataGridView();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbInstruction = new System.Windows.Forms.ComboBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLinks)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(40, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "Kind:";
            // 
            // cmbKind
            // 
            this.cmbKind.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbKind.Location = new System.Drawing.Point(60, 12);
            this.cmbKind.Name = "cmbKind";
            this.cmbKind.Size = new System.Drawing.Size(160, 23);
            this.cmbKind.TabIndex = 1;
            this.cmbKind.SelectedIndexChanged += new System.EventHandler(this.cmbKind_SelectedIndexChanged);
            // 
            // dgvLinks
            // 
            this.dgvLinks.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvLinks.AllowUserToAddRows = false;
            this.dgvLinks.AllowUserToDeleteRows = false;
            this.dgvLinks.AutoGenerateColumns = false;
            this.dgvLinks.Location = new System.Drawing.Point(12, 45);
            this.dgvLinks.Name = "dgvLinks";
            this.dgvLinks.BackgroundColor = System.Drawing.Color.White;
            this.dgvLinks.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvLinks.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colCode,
            this.colDescription,
            this.colQty,
            this.colPrice});
            this.dgvLinks.MultiSelect = false;
            this.dgvLinks.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvLinks.Size = new System.Drawing.Size(560, 320);
            this.dgvLinks.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label2.Location = new System.Drawing.Point(12, 384);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(80, 15);
            this.label2.TabIndex = 3;
            this.label2.Text = "Instruction:";
            // 
            // cmbInstruction
            // 
            this.cmbInstruction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbInstruction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmbInstruction.Location = new System.Drawing.Point(95, 380);
            this.cmbInstruction.Name = "cmbInstruction";
            this.cmbInstruction.Size = new System.Drawing.Size(250, 23);
            this.cmbInstruction.TabIndex = 4;
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnAdd.Location = new System.Drawing.Point(355, 374);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(70, 35);
            this.btnAdd.TabIndex = 5;
            this.btnAdd.Text = "Add";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnRemove.Location = new System.Drawing.Point(430, 374);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(70, 35);
            this.btnRemove.TabIndex = 6;
            this.btnRemove.Text = "Remove";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(387, 420);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(90, 35);
            this.btnSave.TabIndex = 7;
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnExit
            // 
            this.btnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExit.Location = new System.Drawing.Point(482, 420);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(90, 35);
            this.btnExit.TabIndex = 8;
            this.btnExit.Text = "Exit";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // FrmInstructionLinkList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 467);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbKind);
            this.Controls.Add(this.dgvLinks);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cmbInstruction);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnExit);
            this.Name = "FrmInstructionLinkList";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.FrmInstructionLinkList_Load);
            this.Text = "Instruction Link";
            ((System.ComponentModel.ISupportInitialize)(this.dgvLinks)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
