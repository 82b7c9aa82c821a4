/*
 * Generic WinForms list screen that shows entities of type D in a read-only grid, with New, Edit,
 * Delete, Refresh and Exit buttons. When the form loads outside the designer, it builds grid
 * columns from InitColumnDefs and then binds the grid to the facade's List result. The facade and
 * the detail dialog are resolved through StaticUtility.Kernel each time they are needed. New and
 * Edit open the detail dialog modally, with an OpState and for Edit the selected entity, and
 * reload the grid only when it returns OK. Subclasses customise the screen by overriding the
 * virtual members.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade;

namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
    /// <summary>
    /// The constraints make F always usable as ISetupFacade&lt;D&gt; and U always usable as
    /// FrmDataBase&lt;D, F&gt;, so the "as" casts in the two getters below cannot change a resolved
    /// instance into null.
    /// </summary>
    public class FrmDataListBase<D, F, U> : Form where F : ISetupFacade<D> where U : FrmDataBase<D, F>
    {
        public virtual ISetupFacade<D> GetSetupFacade()
        {
            var facade = StaticUtility.Kernel.Get<F>() as ISetupFacade<D>;
            return facade;
        }


        public virtual FrmDataBase<D, F> GetDetailForm()
        {
            // A new kernel lookup runs on every call, so each New, Edit or browse action gets
            // whatever instance the kernel hands back at that moment.
            var form = StaticUtility.Kernel.Get<U>() as FrmDataBase<D, F>;
            return form; 
        }

        public DataGridView GetGridControl() { return dataGridView1; }


        public FrmDataListBase() => InitializeComponent();

        private void FrmDataListBase_Load(object sender, EventArgs e)
        {
            // The designer runs Load when it shows a derived form, so without this guard it would
            // try to resolve the facade and query data.
            if (!this.DesignMode)
            {
                OnLoadOperation();
            }
        }


        #region Toobal Operations

        private void btnAdd_Click(object sender, EventArgs e)
        {
            NewOperation();
        }

        /// <summary>
        /// Protected so subclasses can hide the New button on screens where adding records is not
        /// offered.
        /// </summary>
        protected void DisplayAddButton(bool show)
        {
            btnAdd.Visible = show;
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            EditOperation();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            DeleteOperation();
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            QuitOperation();
        }
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            RefreshOperation();
        }
        #endregion

        #region Grid Controller

        private void BuildColumns()
        {
            var columnDefs = InitColumnDefs();
            // With no definitions, AutoGenerateColumns keeps its default of true and binding
            // creates one column per public property of D.
            if ((columnDefs == null) || (columnDefs.Count() == 0)) { return; }

            dataGridView1.Columns.Clear();

            this.dataGridView1.ReadOnly = true;
            // From here on, only the defined columns appear, and each is filled through its
            // DataPropertyName.
            this.dataGridView1.AutoGenerateColumns = false;
            int colCount = 1;
            foreach (var columnDef in columnDefs)
            {
                DataGridViewColumn column = null;
                if (columnDef.ColumnType == GridColumnDef.ColumnTypeEnum.TextBox)
                {
                    column = new DataGridViewTextBoxColumn();
                }
                else if (columnDef.ColumnType == GridColumnDef.ColumnTypeEnum.CheckBox)
                {
                    column = new DataGridViewCheckBoxColumn();
                }

                column.HeaderText = columnDef.Caption;
                column.DataPropertyName = columnDef.FieldName;
                column.ReadOnly = true;

                // Columns are named by position: the first definition becomes _gridColumn1, the
                // third _gridColumn3.
                column.Name = "_gridColumn" + colCount.ToString();

                // A MinWidth of zero or less leaves the grid's own minimum width in place.
                if (columnDef.MinWidth > 0) { column.MinimumWidth = columnDef.MinWidth; }

                column.Visible = true;


                dataGridView1.Columns.Add(column);
                colCount++;

                // A column bound to "ForeColor" is kept in the grid but shrunk to two pixels, the
                // narrowest a grid column may be.
                if (columnDef.FieldName == "ForeColor")
                {
                    column.MinimumWidth = 2;
                    column.Width = 2;
                    Validate4RowColor(column);
                }

            }

        }






        private void Validate4RowColor(DataGridViewColumn foreColumn)
        {
        }



        #endregion

        #region 列表业务方法
        /// <summary>
        /// Override to list the grid columns. The base returns null, which makes BuildColumns leave
        /// the grid untouched.
        /// </summary>
        public virtual IEnumerable<GridColumnDef> InitColumnDefs()
        {
            return null;
        }


        #endregion


        #region 格子数据操作

        /// <summary>
        /// One facade List call per refresh. Override to filter or to load from elsewhere.
        /// </summary>
        public virtual IEnumerable<D> ListDataFromStore()
        {
            var facade = GetSetupFacade();

            return facade.List();
        }


        #endregion

        #region UI处理
        public virtual void OnLoadOperation()
        {
            // Columns must be in place before the DataSource is set, or auto-generation would
            // already have produced its own columns.
            BuildColumns();

            RefreshOperation();
        }


        public virtual void RefreshOperation()
        {
            IEnumerable<D> l = this.ListDataFromStore();

            this.dataGridView1.DataSource = l;
        }

        public virtual void NewOperation()
        {
           var f = GetDetailForm();
            f.OpState = OpState.NEW;

            // Cancelling the dialog leaves the grid as it was. Only OK reloads it.
            if (DialogResult.OK == f.ShowDialog())
            {
                RefreshOperation();
            }


        }

        public virtual void EditOperation()
        {
            // Does nothing when no row is selected. For a reference-type D, GetFocusedEntity
            // returns null in that case.
            if (GetFocusedEntity() != null)
            {
              var f = GetDetailForm();

                f.Entity = GetFocusedEntity();
                f.OpState = OpState.UPDATE;

                if (DialogResult.OK == f.ShowDialog())
                {
                    RefreshOperation();
                }


            }

        }

        public virtual void BrowerOperation()
        {
            if (GetFocusedEntity() != null)
            {
                var f = GetDetailForm();

                f.Entity = GetFocusedEntity();
                f.OpState = OpState.BROWSER;

                // Browse mode never changes data, so the dialog result is ignored and no refresh
                // follows.
                f.ShowDialog();
                   

            }
        }

        public virtual void DoubleClickGridOperation()
        {
            BrowerOperation();
        }

        public virtual void DeleteOperation()
        {
            // Because && short-circuits, no confirmation is shown when nothing is selected. Only a
            // Yes answer leads to the delete.
            if ((dataGridView1.SelectedRows.Count > 0)
                && (DialogResult.Yes == MessageBox.Show("Are you sure you want to delete this record ?",
                "Confirm", MessageBoxButtons.YesNo)))
            {
                // The selected row's bound object is passed straight to the facade, and the grid
                // is then reloaded from the store.
                D entity = (D)dataGridView1.SelectedRows[0].DataBoundItem;
                var facde = GetSetupFacade();
                facde.Delete(entity);
                RefreshOperation();

            }
        }



        public virtual void QuitOperation()
        {
            this.Close();
        }
        #endregion

        #region Binding DataGridView Event

        private void gridView1_DoubleClick(object sender, EventArgs e)
        {
            DoubleClickGridOperation();
        }


        public virtual void FocuseEntityChanged(D focusedEntity)
        {
        }


        public D GetFocusedEntity()
        {
            if (dataGridView1.SelectedRows.Count > 0)
            {
                // MultiSelect is off and selection is by full row, so SelectedRows holds at most
                // one row and index 0 is the chosen one.
                D entity = (D)dataGridView1.SelectedRows[0].DataBoundItem;

                return entity;
            }

            return default(D);
        }


        #endregion

        #region Designer

        private System.ComponentModel.IContainer components = null;
        private Button btnDelete;
        private Button btnEdit;
        private Button btnAdd;
        protected Panel panelControl1;
        private Button btnRefresh;
        private Button btnExit;
        private DataGridView dataGridView1;
        protected Panel panelControl2;
        protected Panel panelControl3;
        private FlowLayoutPanel flowLayoutPanel1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid fills panelControl1. panelControl2, docked to the bottom, holds panelControl3,
        /// where the action buttons flow from the left and Exit is anchored to the right.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnDelete = new Button();
            this.btnEdit = new Button();
            this.btnAdd = new Button();
            this.btnExit = new Button();
            this.panelControl1 = new Panel();
            this.dataGridView1 = new DataGridView();
            this.btnRefresh = new Button();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.panelControl2 = new Panel();
            this.panelControl3 = new Panel();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.panelControl1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.panelControl2.SuspendLayout();
            this.panelControl3.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.btnDelete.Location = new Point(210, 4);
            this.btnDelete.Margin = new Padding(12, 4, 4, 4);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new Size(83, 41);
            this.btnDelete.TabIndex = 2;
            this.btnDelete.Text = "Delete";
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.btnEdit.Location = new Point(111, 4);
            this.btnEdit.Margin = new Padding(12, 4, 4, 4);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new Size(83, 41);
            this.btnEdit.TabIndex = 1;
            this.btnEdit.Text = "Edit";
            this.btnEdit.Click += new EventHandler(this.btnEdit_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.btnAdd.Location = new Point(12, 4);
            this.btnAdd.Margin = new Padding(12, 4, 4, 4);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(83, 41);
            this.btnAdd.TabIndex = 0;
            this.btnAdd.Text = "New";
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            // 
            // btnExit
            // 
            this.btnExit.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnExit.Location = new Point(854, 14);
            this.btnExit.Margin = new Padding(4, 4, 4, 4);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new Size(83, 41);
            this.btnExit.TabIndex = 0;
            this.btnExit.Text = "Exit";
            this.btnExit.Click += new EventHandler(this.btnExit_Click);
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
            this.dataGridView1.BackgroundColor = Color.White;
            this.dataGridView1.BorderStyle = BorderStyle.Fixed3D;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Dock = DockStyle.Fill;
            this.dataGridView1.Location = new Point(0, 0);
            this.dataGridView1.Margin = new Padding(4, 4, 4, 4);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new Size(958, 658);
            this.dataGridView1.TabIndex = 1;
            this.dataGridView1.DoubleClick += new EventHandler(this.gridView1_DoubleClick);
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.dataGridView1);
            this.panelControl1.Dock = DockStyle.Fill;
            this.panelControl1.Location = new Point(0, 0);
            this.panelControl1.Margin = new Padding(4, 4, 4, 4);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new Size(958, 658);
            this.panelControl1.TabIndex = 8;
            // 
            // btnRefresh
            // 
            this.btnRefresh.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.btnRefresh.Location = new Point(309, 4);
            this.btnRefresh.Margin = new Padding(12, 4, 4, 4);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new Size(83, 41);
            this.btnRefresh.TabIndex = 3;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.Click += new EventHandler(this.btnRefresh_Click);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.flowLayoutPanel1.Controls.Add(this.btnAdd);
            this.flowLayoutPanel1.Controls.Add(this.btnEdit);
            this.flowLayoutPanel1.Controls.Add(this.btnDelete);
            this.flowLayoutPanel1.Controls.Add(this.btnRefresh);
            this.flowLayoutPanel1.Location = new Point(15, 11);
            this.flowLayoutPanel1.Margin = new Padding(4, 4, 4, 4);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(401, 56);
            this.flowLayoutPanel1.TabIndex = 1;
            // 
            // panelControl2
            // 
            this.panelControl2.Controls.Add(this.panelControl3);
            this.panelControl2.Dock = DockStyle.Bottom;
            this.panelControl2.Location = new Point(0, 658);
            this.panelControl2.Margin = new Padding(4, 4, 4, 4);
            this.panelControl2.Name = "panelControl2";
            this.panelControl2.Size = new Size(958, 80);
            this.panelControl2.TabIndex = 0;
            // 
            // panelControl3
            // 
            this.panelControl3.Controls.Add(this.flowLayoutPanel1);
            this.panelControl3.Controls.Add(this.btnExit);
            this.panelControl3.Dock = DockStyle.Bottom;
            this.panelControl3.Location = new Point(0, 6);
            this.panelControl3.Margin = new Padding(4, 4, 4, 4);
            this.panelControl3.Name = "panelControl3";
            this.panelControl3.Size = new Size(958, 74);
            this.panelControl3.TabIndex = 0;
            // 
            // FrmDataListBase
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(958, 738);
            this.Controls.Add(this.panelControl1);
            this.Controls.Add(this.panelControl2);
            this.Margin = new Padding(4, 4, 4, 4);
            this.Name = "FrmDataListBase";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "FrmDataListBase";
            this.Load += new EventHandler(this.FrmDataListBase_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.panelControl2.ResumeLayout(false);
            this.panelControl3.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
