/*
 * Edits which other menu items are linked as sub-menu items under one menu item. On Load it reads
 * the link head for MenuItem through the facade, fills the combo with the other menu items, and
 * binds the head's detail list to the grid. Add and Remove change only that in-memory list; Save
 * sends the whole head back and reports the outcome. MenuItem and the injected facade must both be
 * set before the form loads.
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
    /// The sub-menu items linked to one menu item, in order; Save replaces the whole set.
    /// </summary>
    public class FrmSubmenuLinkList : Form
    {
        /// <summary>
        /// Working copy loaded once on Load; nothing is stored until Save.
        /// </summary>
        private SubmenuLinkHeadDTO _head;

        [Inject]
        public SubmenuLinkSetupFacade SubmenuLinkSetupFacade { get; set; }

        public MenuItemDTO MenuItem { get; set; }

        public FrmSubmenuLinkList()
        {
            InitializeComponent();
        }

        private void FrmSubmenuLinkList_Load(object sender, EventArgs e)
        {
            // Throws if MenuItem was not set before showing the form.
            Text = "Submenu Link -- " + MenuItem.ItemCode;
            _head = SubmenuLinkSetupFacade.GetSubmenuLinkHead(MenuItem.ItemCode);
            cmbMenuItem.DisplayMember = "ItemDesc";
            // The current item is left out so it cannot be linked to itself; the rest are sorted
            // by code.
            cmbMenuItem.DataSource = SubmenuLinkSetupFacade.ListMenuItems(false, "", null)
                .Where(x => x.ItemCode != MenuItem.ItemCode).OrderBy(x => x.ItemCode).ToList();
            BindLinks();
        }

        private void BindLinks()
        {
            // Clearing first makes the grid rebuild its rows from the changed list rather than
            // keep the old ones.
            dgvLinks.DataSource = null;
            dgvLinks.DataSource = _head.Items;
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Nothing is added when no item is selected or the selection is not a SubMenuItemDTO;
            // there is no duplicate check, so adding one item twice gives two rows.
            var item = cmbMenuItem.SelectedItem as SubMenuItemDTO;
            if (item != null)
            {
                // New links start with quantity 1, the item's own price and Choice ticked; the
                // editable grid columns write later changes back into this object.
                _head.Items.Add(new SubmenuLinkDetailDTO
                {
                    ItemCode = _head.ItemCode,
                    SubMenuCode = item.ItemCode,
                    CultureDescription = item.CultureDescription,
                    SalesQty = 1,
                    SalesPrice = item.Price,
                    ChoiceItem = true
                });
                BindLinks();
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (dgvLinks.SelectedRows.Count > 0)
            {
                // With MultiSelect off and full-row selection, index 0 is the single selected row,
                // and its bound item is the detail object in the list.
                _head.Items.Remove((SubmenuLinkDetailDTO)dgvLinks.SelectedRows[0].DataBoundItem);
                BindLinks();
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            var result = SubmenuLinkSetupFacade.UpdateSubmenuLink(_head);
            // On failure the facade's message is shown.
            MessageBox.Show(result.Result ? "Save Success" : result.Message);
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region Windows Form Designer generated code

        private System.Windows.Forms.DataGridViewTextBoxColumn colSubMenuCode;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDescription;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSalesQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSalesPrice;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colChoiceItem;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView dgvLinks;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbMenuItem;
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

        /// <summary>
        /// AutoGenerateColumns is off, so only these five columns show, bound by DataPropertyName.
        /// </summary>
        private void InitializeComponent()
        {
            this.colSubMenuCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSubMenuCode.DataPropertyName = "SubMenuCode";
            this.colSubMenuCode.HeaderText = "Item Code";
            this.colSubMenuCode.Name = "colSubMenuCode";
            this.colSubMenuCode.ReadOnly = true;
            this.colSubMenuCode.Width = 90;
            this.colDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDescription.DataPropertyName = "CultureDescription";
            this.colDescription.HeaderText = "Description";
            this.colDescription.Name = "colDescription";
            this.colDescription.ReadOnly = true;
            this.colDescription.Width = 200;
            this.colSalesQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSalesQty.DataPropertyName = "SalesQty";
            this.colSalesQty.HeaderText = "Qty";
            this.colSalesQty.Name = "colSalesQty";
            this.colSalesQty.Width = 60;
            this.colSalesPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSalesPrice.DataPropertyName = "SalesPrice";
            this.colSalesPrice.HeaderText = "Price";
            this.colSalesPrice.Name = "colSalesPrice";
            this.colSalesPrice.Width = 70;
            this.colChoiceItem = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colChoiceItem.DataPropertyName = "ChoiceItem";
            this.colChoiceItem.HeaderText = "Choice";
            this.colChoiceItem.Name = "colChoiceItem";
            this.colChoiceItem.Width = 60;
            this.dgvLinks = new System.Windows.Forms.DataGridView();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbMenuItem = new System.Windows.Forms.ComboBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLinks)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvLinks
            // 
            this.dgvLinks.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvLinks.AllowUserToAddRows = false;
            this.dgvLinks.AllowUserToDeleteRows = false;
            this.dgvLinks.AutoGenerateColumns = false;
            this.dgvLinks.Location = new System.Drawing.Point(12, 12);
            this.dgvLinks.Name = "dgvLinks";
            this.dgvLinks.BackgroundColor = System.Drawing.Color.White;
            this.dgvLinks.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvLinks.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colSubMenuCode,
            this.colDescription,
            this.colSalesQty,
            this.colSalesPrice,
            this.colChoiceItem});
            this.dgvLinks.MultiSelect = false;
            this.dgvLinks.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvLinks.Size = new System.Drawing.Size(560, 353);
            this.dgvLinks.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.Location = new System.Drawing.Point(12, 384);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 15);
            this.label1.TabIndex = 1;
            this.label1.Text = "Menu Item:";
            // 
            // cmbMenuItem
            // 
            this.cmbMenuItem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMenuItem.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmbMenuItem.Location = new System.Drawing.Point(95, 380);
            this.cmbMenuItem.Name = "cmbMenuItem";
            this.cmbMenuItem.Size = new System.Drawing.Size(250, 23);
            this.cmbMenuItem.TabIndex = 2;
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnAdd.Location = new System.Drawing.Point(355, 374);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(70, 35);
            this.btnAdd.TabIndex = 3;
            this.btnAdd.Text = "Add";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnRemove.Location = new System.Drawing.Point(430, 374);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(70, 35);
            this.btnRemove.TabIndex = 4;
            this.btnRemove.Text = "Remove";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(387, 420);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(90, 35);
            this.btnSave.TabIndex = 5;
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnExit
            // 
            this.btnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExit.Location = new System.Drawing.Point(482, 420);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(90, 35);
            this.btnExit.TabIndex = 6;
            this.btnExit.Text = "Exit";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // FrmSubmenuLinkList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 467);
            this.Controls.Add(this.dgvLinks);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbMenuItem);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnExit);
            this.Name = "FrmSubmenuLinkList";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.FrmSubmenuLinkList_Load);
            this.Text = "Submenu Link";
            ((System.ComponentModel.ISupportInitialize)(this.dgvLinks)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
