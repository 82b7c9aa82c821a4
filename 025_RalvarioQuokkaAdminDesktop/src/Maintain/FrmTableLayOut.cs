/*
 * Loads every table page with its tables once, shows one page at a time as buttons placed at their
 * stored coordinates, and lets the user drag those buttons. Selecting a page rebuilds the buttons,
 * and each button carries its table DTO from _pages in Tag. Dragging writes the new place into
 * that DTO, so _pages is the single shared state between drawing, moving and saving. Save flattens
 * the tables of every page in _pages into position records and sends them in one call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Ninject;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;

namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
    /// <summary>
    /// Table layout: the tables of one page as buttons at their stored place and size; a button
    /// is moved by dragging it, and Save stores the places of every page.
    /// </summary>
    public class FrmTableLayOut : Form
    {
        /// <summary>
        /// Filled once on load; the drag handler edits the table DTOs inside it, and Save reads
        /// them back, so it holds all unsaved places across page switches.
        /// </summary>
        private IList<TablePageLayoutDTO> _pages;
        /// <summary>
        /// The point where the mouse went down, in the pressed button's own coordinates; every move
        /// is measured from it.
        /// </summary>
        private Point _dragStart;

        [Inject]
        public TableSetSetupFacade TableSetSetupFacade { get; set; }

        public FrmTableLayOut()
        {
            InitializeComponent();
        }

        private void FrmTableLayOut_Load(object sender, EventArgs e)
        {
            // Binding the list selects its first page, which raises SelectedIndexChanged and draws
            // that page's buttons.
            _pages = TableSetSetupFacade.ListTableInfo().ToList();
            cmbPage.DisplayMember = "Description";
            cmbPage.DataSource = _pages;
        }

        private void cmbPage_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Old buttons go first, so with no page selected the panel is left empty.
            panelLayout.Controls.Clear();
            var page = cmbPage.SelectedItem as TablePageLayoutDTO;
            if (page == null)
            {
                return;
            }
            foreach (var table in page.TableSets)
            {
                // Tag holds the table DTO itself, not a copy of its values, so a drag can write
                // straight back into _pages.
                var button = new Button
                {
                    Text = table.TableNo,
                    Tag = table,
                    Location = new Point(table.ButtonX, table.ButtonY),
                    Size = new Size(table.ButtonWidth, table.ButtonHeight)
                };
                button.MouseDown += TableButton_MouseDown;
                button.MouseMove += TableButton_MouseMove;
                panelLayout.Controls.Add(button);
            }
        }

        private void TableButton_MouseDown(object sender, MouseEventArgs e)
        {
            // e.Location is relative to the button, not the panel.
            _dragStart = e.Location;
        }

        private void TableButton_MouseMove(object sender, MouseEventArgs e)
        {
            // Only a drag with the left button held moves a table; plain mouse movement is
            // ignored.
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            var button = (Button)sender;
            // The new place is the button's place plus how far the mouse has moved from
            // _dragStart: a button at Left 100 pressed at X 10 and now at X 25 moves to 115, and a
            // result below 0 is held at 0.
            var table = (TableLayoutDTO)button.Tag;
            // Places are kept inside the page, counted from its top left corner.
            table.ButtonX = Math.Max(0, button.Left + e.X - _dragStart.X);
            table.ButtonY = Math.Max(0, button.Top + e.Y - _dragStart.Y);
            // The button takes the clamped DTO value, so what is shown matches what will be saved.
            button.Location = new Point(table.ButtonX, table.ButtonY);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Tables of every page are taken, not only the shown one, so moves made before
            // switching pages are saved too, along with the unchanged width and height.
            var positions = _pages.SelectMany(x => x.TableSets).Select(x => new TableLayoutPositionDTO
            {
                TableNo = x.TableNo,
                ButtonX = x.ButtonX,
                ButtonY = x.ButtonY,
                ButtonWidth = x.ButtonWidth,
                ButtonHeight = x.ButtonHeight
            }).ToList();
            TableSetSetupFacade.SaveTableLayouts(positions);
            MessageBox.Show("Save Success");
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbPage;
        private System.Windows.Forms.Panel panelLayout;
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
            this.label1 = new System.Windows.Forms.Label();
            this.cmbPage = new System.Windows.Forms.ComboBox();
            this.panelLayout = new System.Windows.Forms.Panel();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.panelLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(40, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "Page:";
            // 
            // cmbPage
            // 
            this.cmbPage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPage.Location = new System.Drawing.Point(60, 12);
            this.cmbPage.Name = "cmbPage";
            this.cmbPage.Size = new System.Drawing.Size(200, 23);
            this.cmbPage.TabIndex = 1;
            this.cmbPage.SelectedIndexChanged += new System.EventHandler(this.cmbPage_SelectedIndexChanged);
            // 
            // panelLayout
            // 
            this.panelLayout.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panelLayout.AutoScroll = true;
            this.panelLayout.Location = new System.Drawing.Point(12, 45);
            this.panelLayout.Name = "panelLayout";
            this.panelLayout.BackColor = System.Drawing.Color.White;
            this.panelLayout.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelLayout.Size = new System.Drawing.Size(776, 470);
            this.panelLayout.TabIndex = 2;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(603, 525);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(90, 35);
            this.btnSave.TabIndex = 3;
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnExit
            // 
            this.btnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExit.Location = new System.Drawing.Point(698, 525);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(90, 35);
            this.btnExit.TabIndex = 4;
            this.btnExit.Text = "Exit";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // FrmTableLayOut
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 572);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbPage);
            this.Controls.Add(this.panelLayout);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnExit);
            this.Name = "FrmTableLayOut";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.FrmTableLayOut_Load);
            this.Text = "Table Layout Setup";
            this.panelLayout.ResumeLayout(false);
            this.panelLayout.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
