/*
 * Edits one menu item on a two-tab form built on FrmDataBase, with MenuItemDTO as the entity.
 * FormOnLoad first fetches item groups and menu categories (narrowed by GroupCode when set), then
 * fills every lookup combo and binds the category and item-group combos to Entity, then runs the
 * base load and shows any stored picture. SetUIState adjusts the form to the operation state the
 * base reports: an update locks the item code, and a new item takes its tax rate from the first
 * profile and a default item group. On save, the names in Entity.Category are resolved against the
 * loaded categories into CategoryList before the base save runs. The picture button checks that
 * the chosen file loads as an image before storing its path.
 */
using Ninject;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Assembler;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
    public class FrmMenuItemItem : FrmDataBase<MenuItemDTO, Facade.MenuItemSetupFacade>
    {
        /// <summary>
        /// Filled in FormOnLoad and used twice: as the category combo's data source and, in
        /// SaveEntity, to turn category names into code/name pairs. It is null until FormOnLoad has
        /// run.
        /// </summary>
        private IEnumerable<MenuCategoryDTO> MenuCategoryList;

        /// <summary>
        /// Item groups from the facade, loaded in FormOnLoad and used as the item-group combo's
        /// data source.
        /// </summary>
        private IEnumerable<ItemGroupDTO> ItemGroupList;

        private System.ComponentModel.IContainer components;
        private TextBox txtCode;
        private Label label1;
        private Label label2;
        private TextBox txtPayment;
        private Label label4;
        private Label label3;
        private TextBox textEdit3;
        private CheckBox checkEdit2;
        private ErrorProvider dxErrorProvider1;
        private ComboBox cmbCategory;
        private TabControl xtraTabControl1;
        private TabPage xtraTabPage1;
        private GroupBox groupBox1;
        private TabPage xtraTabPage2;
        private GroupBox groupBox2;
        private TextBox textEdit9;
        private TextBox textEdit8;
        private TextBox textEdit7;
        private TextBox textEdit6;
        private TextBox textEdit5;
        private Label label14;
        private Label label13;
        private Label label12;
        private Label label11;
        private Label label10;
        private Label label9;
        private ComboBox cmbItemGroup;
        private Label label8;
        private TextBox textEdit4;
        private Label label7;
        private TextBox textEdit2;
        private Label label6;
        private TextBox textEdit1;
        private Label label5;
        private TextBox textEdit22;
        private TextBox textEdit23;
        private TextBox textEdit24;
        private TextBox textEdit25;
        private TextBox textEdit26;
        private TextBox textEdit27;
        private Label label17;
        private TextBox textEdit16;
        private TextBox textEdit17;
        private TextBox textEdit18;
        private TextBox textEdit19;
        private TextBox textEdit20;
        private TextBox textEdit21;
        private Label label16;
        private TextBox textEdit10;
        private TextBox textEdit11;
        private TextBox textEdit12;
        private TextBox textEdit13;
        private TextBox textEdit14;
        private TextBox textEdit15;
        private Label label15;
        private Label label21;
        private TextBox textEdit30;
        private Label label20;
        private TextBox textEdit29;
        private Label label19;
        private TextBox txtTaxRate;
        private Label label18;
        private GroupBox groupBox4;
        private ComboBox cmbScreen4;
        private ComboBox cmbScreen3;
        private ComboBox cmbScreen2;
        private ComboBox cmbScreen1;
        private GroupBox groupBox3;
        private ComboBox cmbPrinter4;
        private ComboBox cmbPrinter3;
        private ComboBox cmbPrinter2;
        /// <summary>
        /// The four printer combos carry the tags PrinterPort, PrinterPort1, PrinterPort2 and
        /// PrinterPort3, in order from cmbPrinter1 to cmbPrinter4. Each tag suffix is one below the
        /// combo's number, unlike the screen combos, whose KitchenScreen tags match their numbers.
        /// </summary>
        private ComboBox cmbPrinter1;
        private ComboBox cmbBorderColor;
        private Label label22;
        private TextBox textEdit32;
        private ComboBox cmbPrintJobListColor;
        private CheckBox checkEdit18;
        private CheckBox checkEdit17;
        private CheckBox checkEdit16;
        private CheckBox checkEdit15;
        private CheckBox checkEdit14;
        private CheckBox checkEdit13;
        private CheckBox checkEdit12;
        private CheckBox checkEdit11;
        private CheckBox checkEdit10;
        private CheckBox checkEdit9;
        private CheckBox checkEdit8;
        private CheckBox checkEdit7;
        private CheckBox checkEdit6;
        private CheckBox checkEdit5;
        private CheckBox checkEdit4;
        private CheckBox checkEdit3;
        private GroupBox groupBox5;
        private Button btnLoadPicture;
        private TextBox txtPicturePath;
        private Label label23;
        private PictureBox pictureItem;


        /// <summary>
        /// Category name supplied by the caller. When it is non-empty, BindCategoryList writes it
        /// into Entity.Category before binding, so it overrides what the entity held. Set it before
        /// FormOnLoad runs.
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// When non-empty, FormOnLoad lists categories through MenuCategoryService for this group
        /// code instead of taking every category from the facade.
        /// </summary>
        public string GroupCode { get; set; }

        /// <summary>
        /// Ninject fills these [Inject] properties after construction. They must be set before
        /// FormOnLoad or SetUIState uses them, or those calls fail on null.
        /// </summary>
        [Inject]
        public MenuCategorySetupFacade MenuCategorySetupFacade { get; set; }

        [Inject]
        public ItemGroupSetupFacade ItemGroupSetupFacade { get; set; }

        [Inject]
        public ProfileSetupFacade ProfileSetupFacade { get; set; }

        [Inject]
        public PresetNoteGroupSetupFacade PresetNoteGroupSetupFacade { get; set; }

        /// <summary>
        /// Returns MenuCategory domain entities rather than DTOs, so FormOnLoad maps its result to
        /// MenuCategoryDTO before storing it.
        /// </summary>
        [Inject]
        public IMenuCategoryService MenuCategoryService { get; set; }

        private RichTextBox txtIngredients;
        private OpenFileDialog openFileDialog1;
        private RichTextBox richTextBox2;
        private Label label25;
        private RichTextBox richTextBox1;
        private Label label24;

        private TextBox textEdit35;
        private TextBox textEdit34;
        private TextBox textEdit33;
        private TextBox textEdit28;
        private Label label27;

        private Label label26;
        private ComboBox cmbGroup;

        public FrmMenuItemItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs the base state handling first, then adds this form's rules. In UPDATE, the current
        /// item code is kept as OldEntityKey and the code box is locked. In NEW, defaults come from
        /// other setup data.
        /// </summary>
        public override void SetUIState()
        {
            base.SetUIState();
            if (OpState == OpState.UPDATE)
            {
                this.OldEntityKey = Entity.ItemCode;
                this.txtCode.ReadOnly = true;
            }
            else if (OpState == OpState.NEW)
            {
                // Only the first profile is read, and it is cast to ProfileSystemDTO, so the
                // list's first element must be of that type. An empty or null list leaves the tax
                // rate unchanged.
                var profileList = this.ProfileSetupFacade.List();
                if (profileList != null && profileList.Count() > 0)
                {
                    this.Entity.TaxRate = ((ProfileSystemDTO)profileList.First()).DefaultGSTRate;
                    txtTaxRate.Text = Entity.TaxRate.ToString();
                }

                // With no selected group, the first item group is chosen, and its shown name is
                // written straight into Entity.ItemGroup so the entity holds the same value the
                // combo shows. This needs at least one item group, because setting index 0 on an
                // empty combo throws.
                if (cmbItemGroup.SelectedIndex == -1)
                {
                    cmbItemGroup.SelectedIndex = 0;
                    Entity.ItemGroup = cmbItemGroup.Text;
                }
            }
        }

        /// <summary>
        /// The lists must be loaded before the Bind calls that use them. BindCategoryList and
        /// BindItemGroupList bind to Entity, so Entity must already exist. LoadPicture runs after
        /// base.FormOnLoad and reads Entity.PicturePath at that point.
        /// </summary>
        public override void FormOnLoad()
        {
            ItemGroupList = this.ItemGroupSetupFacade.List();
            if (!string.IsNullOrEmpty(GroupCode))
            {
                //Category is filtered by GroupCode if defined
                var catList = new List<MenuCategory>();
                catList = MenuCategoryService.ListByGroupCode(GroupCode).OrderBy(x => x.OrderIndex).ThenBy(x => x.Code).ToList();
                MenuCategoryList = EntityUtils.MapperList<MenuCategory, MenuCategoryDTO>(catList);

            }
            else
            {
                // Both branches sort by OrderIndex and then by Code, so categories with equal
                // OrderIndex show in code order.
                MenuCategoryList = this.MenuCategorySetupFacade.List().OrderBy(x => x.OrderIndex).ThenBy(x => x.Code).ToList();
            }
            BindNoteGroup();
            BindPrinters();
            BindKitchenScreens();
            BindCategoryList();
            BindItemGroupList();
            BindJobColorList();
            BindBorderColorList();
            base.FormOnLoad();
            LoadPicture();
        }

        /// <summary>
        /// The first combo takes the list directly, and the other three each get their own array
        /// copy. WinForms combos that share one data source object on a form share its current
        /// position, so picking a printer in one would move the others. With three printers,
        /// printerCount is 3 and three arrays of length 3 are filled.
        /// </summary>
        private void BindPrinters()
        {
            cmbPrinter1.DisplayMember = "Text";
            cmbPrinter1.ValueMember = "Index";
            cmbPrinter1.DataSource = PrinterAssembler.ComboPrinterList();
            int printerCount = PrinterAssembler.ComboPrinterList().Count;

            var datasource1 = new ComboBoxData[printerCount];
            PrinterAssembler.ComboPrinterList().CopyTo(datasource1);
            cmbPrinter2.DisplayMember = "Text";
            cmbPrinter2.ValueMember = "Index";
            cmbPrinter2.DataSource = datasource1;

            var datasource2 = new ComboBoxData[printerCount];
            PrinterAssembler.ComboPrinterList().CopyTo(datasource2);
            cmbPrinter3.DisplayMember = "Text";
            cmbPrinter3.ValueMember = "Index";
            cmbPrinter3.DataSource = datasource2;

            var datasource3 = new ComboBoxData[printerCount];
            PrinterAssembler.ComboPrinterList().CopyTo(datasource3);
            cmbPrinter4.DisplayMember = "Text";
            cmbPrinter4.ValueMember = "Index";
            cmbPrinter4.DataSource = datasource3;
        }

        /// <summary>
        /// Same scheme as BindPrinters: separate arrays for screens 2–4 so each combo keeps its own
        /// selection. Setting DataSource replaces the placeholder item the designer put into each
        /// combo.
        /// </summary>
        private void BindKitchenScreens()
        {
            cmbScreen1.DisplayMember = "Text";
            cmbScreen1.ValueMember = "Index";
            cmbScreen1.DataSource = KitchenScreenAssembler.ComboScreenList();
            int screenCount = KitchenScreenAssembler.ComboScreenList().Count();

            var datasource1 = new ComboBoxData[screenCount];
            KitchenScreenAssembler.ComboScreenList().CopyTo(datasource1);
            cmbScreen2.DisplayMember = "Text";
            cmbScreen2.ValueMember = "Index";
            cmbScreen2.DataSource = datasource1;

            var datasource2 = new ComboBoxData[screenCount];
            KitchenScreenAssembler.ComboScreenList().CopyTo(datasource2);
            cmbScreen3.DisplayMember = "Text";
            cmbScreen3.ValueMember = "Index";
            cmbScreen3.DataSource = datasource2;

            var datasource3 = new ComboBoxData[screenCount];
            KitchenScreenAssembler.ComboScreenList().CopyTo(datasource3);
            cmbScreen4.DisplayMember = "Text";
            cmbScreen4.ValueMember = "Index";
            cmbScreen4.DataSource = datasource3;
        }

        /// <summary>
        /// Both members are "Category", so the combo shows the category name and binds that same
        /// name to Entity.Category.
        /// </summary>
        private void BindCategoryList()
        {
            cmbCategory.DisplayMember = "Category";
            cmbCategory.ValueMember = "Category";
            cmbCategory.DataSource = MenuCategoryList;
            if (!string.IsNullOrEmpty(Category))
            {
                Entity.Category = Category;
            }
            // Added after DataSource is set and after any override from the Category property, so
            // the combo first selects the name held by Entity.
            cmbCategory.DataBindings.Add("SelectedValue", Entity, "Category");
        }

        private void BindItemGroupList()
        {
            cmbItemGroup.DisplayMember = "GroupName";
            cmbItemGroup.ValueMember = "GroupName";
            cmbItemGroup.DataSource = ItemGroupList;
            cmbItemGroup.DataBindings.Add("SelectedValue", Entity, "ItemGroup");
        }

        /// <summary>
        /// The value member is Index, so the bound JobListColor value is the integer 0 or 1, not
        /// the Value string.
        /// </summary>
        private void BindJobColorList()
        {
            IList<ComboBoxData> jobColorList = new List<ComboBoxData>();
            jobColorList.Add(new ComboBoxData { Index = 0, Value = "0", Text = "Print Job List in Black Color" });
            jobColorList.Add(new ComboBoxData { Index = 1, Value = "1", Text = "Print Job List in Red Color" });

            cmbPrintJobListColor.DisplayMember = "Text";
            cmbPrintJobListColor.ValueMember = "Index";
            cmbPrintJobListColor.DataSource = jobColorList;
        }

        /// <summary>
        /// The value member is Value, so BorderColor receives the hex string of the chosen entry.
        /// "None" stores an empty string.
        /// </summary>
        private void BindBorderColorList()
        {
            cmbBorderColor.DisplayMember = "Text";
            cmbBorderColor.ValueMember = "Value";
            IList<ComboBoxData> colorList = new List<ComboBoxData>();
            colorList.Add(new ComboBoxData { Index = 0, Value = "", Text = "None" });
            colorList.Add(new ComboBoxData { Index = 1, Value = "FF3701", Text = "Red" });
            colorList.Add(new ComboBoxData { Index = 2, Value = "4C90FF", Text = "Blue" });
            colorList.Add(new ComboBoxData { Index = 3, Value = "45A879", Text = "Green" });
            colorList.Add(new ComboBoxData { Index = 4, Value = "8267FF", Text = "Purple" });
            colorList.Add(new ComboBoxData { Index = 5, Value = "FFC464", Text = "Gold" });
            colorList.Add(new ComboBoxData { Index = 6, Value = "FF8662", Text = "Orange" });
            colorList.Add(new ComboBoxData { Index = 7, Value = "FF8BB1", Text = "Pink" });
            colorList.Add(new ComboBoxData { Index = 8, Value = "8E1102", Text = "DarkRed" });
            colorList.Add(new ComboBoxData { Index = 9, Value = "AE9990", Text = "SandyBrown" });
            colorList.Add(new ComboBoxData { Index = 10, Value = "31588D", Text = "DarkBlue" });
            colorList.Add(new ComboBoxData { Index = 11, Value = "AED85F", Text = "LawnGreen" });
            colorList.Add(new ComboBoxData { Index = 12, Value = "FAFA6F", Text = "Yellow" });
            cmbBorderColor.DataSource = colorList;
        }

        /// <summary>
        /// The file is opened once and disposed at once only to test that it loads as an image.
        /// Image.FromFile throws OutOfMemoryException for a file it cannot decode, and the handler
        /// then returns without changing PicturePath. No other exception is caught here.
        /// </summary>
        private void btnLoadPicture_Click(object sender, EventArgs e)
        {
            if (this.openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    using (Image.FromFile(openFileDialog1.FileName)) { }
                }
                catch (OutOfMemoryException)
                {
                    return;
                }
                Entity.PicturePath = openFileDialog1.FileName;
                LoadPicture();
            }
        }

        /// <summary>
        /// Does nothing when the path is blank or the file is gone, so any image already shown
        /// stays in place.
        /// </summary>
        private void LoadPicture()
        {
            if (!string.IsNullOrWhiteSpace(Entity.PicturePath) && File.Exists(Entity.PicturePath))
            {
                pictureItem.Image = Image.FromFile(Entity.PicturePath);
            }
        }

        /// <summary>
        /// ToList gives a new list, so inserting into it leaves the facade's data untouched. The
        /// "N/A" entry with an empty code lets an item have no note group and always sits first.
        /// </summary>
        private void BindNoteGroup()
        {
            cmbGroup.DisplayMember = "NoteGroupName1";
            cmbGroup.ValueMember = "NoteGroupCode";
            List<PresetNoteGroupDTO> PresetNoteGroupList = this.PresetNoteGroupSetupFacade.List().ToList();
            PresetNoteGroupList.Insert(0, new PresetNoteGroupDTO { NoteGroupCode = "", NoteGroupName1 = "N/A", NoteGroupName2 = "N/A" });

            cmbGroup.DataSource = PresetNoteGroupList;
        }

        /// <summary>
        /// Names without an exact match in MenuCategoryList are dropped. A null category becomes
        /// "", so only a category whose name is empty could match. For "Drinks;Cold", where only
        /// Drinks is loaded, CategoryList gets one entry. The result is the base save's result.
        /// </summary>
        public override bool SaveEntity()
        {
            // The facade links the item to the categories of CategoryList, which this form fills
            // from the category names it edits ("Drinks;Hot").
            var names = (Entity.Category ?? "").Split(';');
            Entity.CategoryList = MenuCategoryList.Where(x => names.Contains(x.Category)).Select(x => new CategorySimpleDTO { Code = x.Code, Category = x.Category }).ToList();
            if (base.SaveEntity())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Wired to Load in InitializeComponent but has no body. Loading work happens in
        /// FormOnLoad.
        /// </summary>
        private void FrmMenuItemItem_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Disposes the designer container, which holds the error provider, then lets the base form
        /// release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the General tab (codes, descriptions, the price grid, tax, printers, screens and
        /// option check boxes) and the Others tab (descriptions, picture and ingredients) inside
        /// panelControl1, which comes from the base form. Most inputs carry an entity property name
        /// in Tag. Several option controls are created hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.txtCode = new System.Windows.Forms.TextBox();
            this.txtPayment = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.textEdit3 = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.checkEdit2 = new System.Windows.Forms.CheckBox();
            this.dxErrorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.cmbCategory = new System.Windows.Forms.ComboBox();
            this.xtraTabControl1 = new System.Windows.Forms.TabControl();
            this.xtraTabPage1 = new System.Windows.Forms.TabPage();
            this.label27 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.cmbScreen4 = new System.Windows.Forms.ComboBox();
            this.cmbScreen3 = new System.Windows.Forms.ComboBox();
            this.cmbScreen2 = new System.Windows.Forms.ComboBox();
            this.cmbScreen1 = new System.Windows.Forms.ComboBox();
            this.cmbGroup = new System.Windows.Forms.ComboBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.cmbPrinter4 = new System.Windows.Forms.ComboBox();
            this.cmbPrinter3 = new System.Windows.Forms.ComboBox();
            this.cmbPrinter2 = new System.Windows.Forms.ComboBox();
            this.cmbPrinter1 = new System.Windows.Forms.ComboBox();
            this.cmbBorderColor = new System.Windows.Forms.ComboBox();
            this.label21 = new System.Windows.Forms.Label();
            this.textEdit30 = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.textEdit29 = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.txtTaxRate = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label26 = new System.Windows.Forms.Label();
            this.textEdit35 = new System.Windows.Forms.TextBox();
            this.textEdit34 = new System.Windows.Forms.TextBox();
            this.textEdit33 = new System.Windows.Forms.TextBox();
            this.textEdit28 = new System.Windows.Forms.TextBox();
            this.textEdit22 = new System.Windows.Forms.TextBox();
            this.textEdit23 = new System.Windows.Forms.TextBox();
            this.textEdit24 = new System.Windows.Forms.TextBox();
            this.textEdit25 = new System.Windows.Forms.TextBox();
            this.textEdit26 = new System.Windows.Forms.TextBox();
            this.textEdit27 = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.textEdit16 = new System.Windows.Forms.TextBox();
            this.textEdit17 = new System.Windows.Forms.TextBox();
            this.textEdit18 = new System.Windows.Forms.TextBox();
            this.textEdit19 = new System.Windows.Forms.TextBox();
            this.textEdit20 = new System.Windows.Forms.TextBox();
            this.textEdit21 = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.textEdit10 = new System.Windows.Forms.TextBox();
            this.textEdit11 = new System.Windows.Forms.TextBox();
            this.textEdit12 = new System.Windows.Forms.TextBox();
            this.textEdit13 = new System.Windows.Forms.TextBox();
            this.textEdit14 = new System.Windows.Forms.TextBox();
            this.textEdit15 = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.textEdit9 = new System.Windows.Forms.TextBox();
            this.textEdit8 = new System.Windows.Forms.TextBox();
            this.textEdit7 = new System.Windows.Forms.TextBox();
            this.textEdit6 = new System.Windows.Forms.TextBox();
            this.textEdit5 = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.cmbItemGroup = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.textEdit4 = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.textEdit2 = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.textEdit1 = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label22 = new System.Windows.Forms.Label();
            this.textEdit32 = new System.Windows.Forms.TextBox();
            this.cmbPrintJobListColor = new System.Windows.Forms.ComboBox();
            this.checkEdit18 = new System.Windows.Forms.CheckBox();
            this.checkEdit17 = new System.Windows.Forms.CheckBox();
            this.checkEdit16 = new System.Windows.Forms.CheckBox();
            this.checkEdit15 = new System.Windows.Forms.CheckBox();
            this.checkEdit14 = new System.Windows.Forms.CheckBox();
            this.checkEdit13 = new System.Windows.Forms.CheckBox();
            this.checkEdit12 = new System.Windows.Forms.CheckBox();
            this.checkEdit11 = new System.Windows.Forms.CheckBox();
            this.checkEdit10 = new System.Windows.Forms.CheckBox();
            this.checkEdit9 = new System.Windows.Forms.CheckBox();
            this.checkEdit8 = new System.Windows.Forms.CheckBox();
            this.checkEdit7 = new System.Windows.Forms.CheckBox();
            this.checkEdit6 = new System.Windows.Forms.CheckBox();
            this.checkEdit5 = new System.Windows.Forms.CheckBox();
            this.checkEdit4 = new System.Windows.Forms.CheckBox();
            this.checkEdit3 = new System.Windows.Forms.CheckBox();
            this.xtraTabPage2 = new System.Windows.Forms.TabPage();
            this.richTextBox2 = new System.Windows.Forms.RichTextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.btnLoadPicture = new System.Windows.Forms.Button();
            this.txtPicturePath = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.pictureItem = new System.Windows.Forms.PictureBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.txtIngredients = new System.Windows.Forms.RichTextBox();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dxErrorProvider1)).BeginInit();
            this.xtraTabControl1.SuspendLayout();
            this.xtraTabPage1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.xtraTabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureItem)).BeginInit();
            this.groupBox5.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.xtraTabControl1);
            this.panelControl1.Size = new System.Drawing.Size(821, 491);
            // 
            // panelControl2
            // 
            this.panelControl2.Location = new System.Drawing.Point(0, 491);
            this.panelControl2.Size = new System.Drawing.Size(821, 57);
            this.panelControl2.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "Code:";
            // 
            // txtCode
            // 
            this.txtCode.Location = new System.Drawing.Point(50, 15);
            this.txtCode.Name = "txtCode";
            this.txtCode.Size = new System.Drawing.Size(68, 21);
            this.txtCode.TabIndex = 0;
            this.txtCode.Tag = "ItemCode";
            // 
            // txtPayment
            // 
            this.txtPayment.Location = new System.Drawing.Point(206, 15);
            this.txtPayment.Name = "txtPayment";
            this.txtPayment.Size = new System.Drawing.Size(325, 21);
            this.txtPayment.TabIndex = 1;
            this.txtPayment.Tag = "Description1";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(120, 18);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(89, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "Description 1:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(0, 42);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(17, 12);
            this.label3.TabIndex = 5;
            this.label3.Tag = "";
            this.label3.Text = "1.";
            // 
            // textEdit3
            // 
            this.textEdit3.Location = new System.Drawing.Point(16, 39);
            this.textEdit3.Name = "textEdit3";
            this.textEdit3.Size = new System.Drawing.Size(68, 21);
            this.textEdit3.TabIndex = 6;
            this.textEdit3.Tag = "Price";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(11, 119);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(59, 12);
            this.label4.TabIndex = 7;
            this.label4.Text = "Category:";
            // 
            // checkEdit2
            // 
            this.checkEdit2.Location = new System.Drawing.Point(5, 15);
            this.checkEdit2.Name = "checkEdit2";
            this.checkEdit2.Size = new System.Drawing.Size(203, 17);
            this.checkEdit2.TabIndex = 0;
            this.checkEdit2.Tag = "Active";
            this.checkEdit2.Text = "Active item";
            // 
            // dxErrorProvider1
            // 
            this.dxErrorProvider1.ContainerControl = this;
            // 
            // cmbCategory
            // 
            this.cmbCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCategory.Items.AddRange(new object[] {
            "Do not linke to any device"});
            this.cmbCategory.Location = new System.Drawing.Point(66, 117);
            this.cmbCategory.Name = "cmbCategory";
            this.cmbCategory.Size = new System.Drawing.Size(124, 20);
            this.cmbCategory.TabIndex = 5;
            // 
            // xtraTabControl1
            // 
            this.xtraTabControl1.Controls.Add(this.xtraTabPage1);
            this.xtraTabControl1.Controls.Add(this.xtraTabPage2);
            this.xtraTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraTabControl1.Location = new System.Drawing.Point(0, 0);
            this.xtraTabControl1.Name = "xtraTabControl1";
            this.xtraTabControl1.SelectedIndex = 0;
            this.xtraTabControl1.Size = new System.Drawing.Size(821, 491);
            this.xtraTabControl1.TabIndex = 0;
            // 
            // xtraTabPage1
            // 
            this.xtraTabPage1.Controls.Add(this.label27);
            this.xtraTabPage1.Controls.Add(this.groupBox4);
            this.xtraTabPage1.Controls.Add(this.cmbGroup);
            this.xtraTabPage1.Controls.Add(this.groupBox3);
            this.xtraTabPage1.Controls.Add(this.cmbBorderColor);
            this.xtraTabPage1.Controls.Add(this.label21);
            this.xtraTabPage1.Controls.Add(this.textEdit30);
            this.xtraTabPage1.Controls.Add(this.label20);
            this.xtraTabPage1.Controls.Add(this.textEdit29);
            this.xtraTabPage1.Controls.Add(this.label19);
            this.xtraTabPage1.Controls.Add(this.txtTaxRate);
            this.xtraTabPage1.Controls.Add(this.label18);
            this.xtraTabPage1.Controls.Add(this.groupBox2);
            this.xtraTabPage1.Controls.Add(this.cmbItemGroup);
            this.xtraTabPage1.Controls.Add(this.label8);
            this.xtraTabPage1.Controls.Add(this.textEdit4);
            this.xtraTabPage1.Controls.Add(this.label7);
            this.xtraTabPage1.Controls.Add(this.textEdit2);
            this.xtraTabPage1.Controls.Add(this.label6);
            this.xtraTabPage1.Controls.Add(this.textEdit1);
            this.xtraTabPage1.Controls.Add(this.label5);
            this.xtraTabPage1.Controls.Add(this.groupBox1);
            this.xtraTabPage1.Controls.Add(this.txtCode);
            this.xtraTabPage1.Controls.Add(this.cmbCategory);
            this.xtraTabPage1.Controls.Add(this.label1);
            this.xtraTabPage1.Controls.Add(this.txtPayment);
            this.xtraTabPage1.Controls.Add(this.label4);
            this.xtraTabPage1.Controls.Add(this.label2);
            this.xtraTabPage1.Location = new System.Drawing.Point(4, 22);
            this.xtraTabPage1.Name = "xtraTabPage1";
            this.xtraTabPage1.Size = new System.Drawing.Size(813, 465);
            this.xtraTabPage1.TabIndex = 0;
            this.xtraTabPage1.Text = "General";
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(385, 119);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(71, 12);
            this.label27.TabIndex = 20;
            this.label27.Text = "Note Group:";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.cmbScreen4);
            this.groupBox4.Controls.Add(this.cmbScreen3);
            this.groupBox4.Controls.Add(this.cmbScreen2);
            this.groupBox4.Controls.Add(this.cmbScreen1);
            this.groupBox4.Location = new System.Drawing.Point(14, 405);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(572, 51);
            this.groupBox4.TabIndex = 13;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Send to Kitchen Screen";
            // 
            // cmbScreen4
            // 
            this.cmbScreen4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbScreen4.Items.AddRange(new object[] {
            "Do not linke to any device"});
            this.cmbScreen4.Location = new System.Drawing.Point(389, 21);
            this.cmbScreen4.Name = "cmbScreen4";
            this.cmbScreen4.Size = new System.Drawing.Size(118, 20);
            this.cmbScreen4.TabIndex = 3;
            this.cmbScreen4.Tag = "KitchenScreen4";
            // 
            // cmbScreen3
            // 
            this.cmbScreen3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbScreen3.Items.AddRange(new object[] {
            "Do not linke to any device"});
            this.cmbScreen3.Location = new System.Drawing.Point(265, 21);
            this.cmbScreen3.Name = "cmbScreen3";
            this.cmbScreen3.Size = new System.Drawing.Size(118, 20);
            this.cmbScreen3.TabIndex = 2;
            this.cmbScreen3.Tag = "KitchenScreen3";
            // 
            // cmbScreen2
            // 
            this.cmbScreen2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbScreen2.Items.AddRange(new object[] {
            "Do not linke to any device"});
            this.cmbScreen2.Location = new System.Drawing.Point(141, 21);
            this.cmbScreen2.Name = "cmbScreen2";
            this.cmbScreen2.Size = new System.Drawing.Size(118, 20);
            this.cmbScreen2.TabIndex = 1;
            this.cmbScreen2.Tag = "KitchenScreen2";
            // 
            // cmbScreen1
            // 
            this.cmbScreen1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbScreen1.Items.AddRange(new object[] {
            "Do not linke to any device"});
            this.cmbScreen1.Location = new System.Drawing.Point(16, 21);
            this.cmbScreen1.Name = "cmbScreen1";
            this.cmbScreen1.Size = new System.Drawing.Size(118, 20);
            this.cmbScreen1.TabIndex = 0;
            this.cmbScreen1.Tag = "KitchenScreen1";
            // 
            // cmbGroup
            // 
            this.cmbGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGroup.Location = new System.Drawing.Point(462, 117);
            this.cmbGroup.Name = "cmbGroup";
            this.cmbGroup.Size = new System.Drawing.Size(124, 20);
            this.cmbGroup.TabIndex = 21;
            this.cmbGroup.Tag = "NoteGroupCode";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.cmbPrinter4);
            this.groupBox3.Controls.Add(this.cmbPrinter3);
            this.groupBox3.Controls.Add(this.cmbPrinter2);
            this.groupBox3.Controls.Add(this.cmbPrinter1);
            this.groupBox3.Location = new System.Drawing.Point(14, 338);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(572, 51);
            this.groupBox3.TabIndex = 12;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Send to Kitchen Printer";
            // 
            // cmbPrinter4
            // 
            this.cmbPrinter4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPrinter4.Items.AddRange(new object[] {
            "Do not linke to any device"});
            this.cmbPrinter4.Location = new System.Drawing.Point(389, 21);
            this.cmbPrinter4.Name = "cmbPrinter4";
            this.cmbPrinter4.Size = new System.Drawing.Size(118, 20);
            this.cmbPrinter4.TabIndex = 3;
            this.cmbPrinter4.Tag = "PrinterPort3";
            // 
            // cmbPrinter3
            // 
            this.cmbPrinter3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPrinter3.Items.AddRange(new object[] {
            "Do not linke to any device"});
            this.cmbPrinter3.Location = new System.Drawing.Point(265, 21);
            this.cmbPrinter3.Name = "cmbPrinter3";
            this.cmbPrinter3.Size = new System.Drawing.Size(118, 20);
            this.cmbPrinter3.TabIndex = 2;
            this.cmbPrinter3.Tag = "PrinterPort2";
            // 
            // cmbPrinter2
            // 
            this.cmbPrinter2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPrinter2.Items.AddRange(new object[] {
            "Do not linke to any device"});
            this.cmbPrinter2.Location = new System.Drawing.Point(141, 21);
            this.cmbPrinter2.Name = "cmbPrinter2";
            this.cmbPrinter2.Size = new System.Drawing.Size(118, 20);
            this.cmbPrinter2.TabIndex = 1;
            this.cmbPrinter2.Tag = "PrinterPort1";
            // 
            // cmbPrinter1
            // 
            this.cmbPrinter1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPrinter1.Items.AddRange(new object[] {
            "Do not linke to any device"});
            this.cmbPrinter1.Location = new System.Drawing.Point(16, 21);
            this.cmbPrinter1.Name = "cmbPrinter1";
            this.cmbPrinter1.Size = new System.Drawing.Size(118, 20);
            this.cmbPrinter1.TabIndex = 0;
            this.cmbPrinter1.Tag = "PrinterPort";
            // 
            // cmbBorderColor
            // 
            this.cmbBorderColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBorderColor.Location = new System.Drawing.Point(480, 300);
            this.cmbBorderColor.Name = "cmbBorderColor";
            this.cmbBorderColor.Size = new System.Drawing.Size(100, 21);
            this.cmbBorderColor.TabIndex = 10;
            this.cmbBorderColor.Tag = "BorderColor";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(400, 303);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(89, 12);
            this.label21.TabIndex = 45;
            this.label21.Tag = "";
            this.label21.Text = "Border Color:";
            // 
            // textEdit30
            // 
            this.textEdit30.Location = new System.Drawing.Point(372, 301);
            this.textEdit30.Name = "textEdit30";
            this.textEdit30.Size = new System.Drawing.Size(53, 21);
            this.textEdit30.TabIndex = 9;
            this.textEdit30.Tag = "TareWeight";
            this.textEdit30.Visible = false;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(278, 303);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(95, 12);
            this.label20.TabIndex = 43;
            this.label20.Tag = "";
            this.label20.Text = "Tare weight(g):";
            this.label20.Visible = false;
            // 
            // textEdit29
            // 
            this.textEdit29.Location = new System.Drawing.Point(222, 300);
            this.textEdit29.Name = "textEdit29";
            this.textEdit29.Size = new System.Drawing.Size(53, 21);
            this.textEdit29.TabIndex = 8;
            this.textEdit29.Tag = "DefaultQty";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(119, 303);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(113, 12);
            this.label19.TabIndex = 41;
            this.label19.Tag = "";
            this.label19.Text = "Default Sales Qty:";
            // 
            // txtTaxRate
            // 
            this.txtTaxRate.Location = new System.Drawing.Point(56, 300);
            this.txtTaxRate.Name = "txtTaxRate";
            this.txtTaxRate.Size = new System.Drawing.Size(53, 21);
            this.txtTaxRate.TabIndex = 7;
            this.txtTaxRate.Tag = "TaxRate";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(2, 303);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(47, 12);
            this.label18.TabIndex = 39;
            this.label18.Tag = "";
            this.label18.Text = "GST(%):";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label26);
            this.groupBox2.Controls.Add(this.textEdit35);
            this.groupBox2.Controls.Add(this.textEdit34);
            this.groupBox2.Controls.Add(this.textEdit33);
            this.groupBox2.Controls.Add(this.textEdit28);
            this.groupBox2.Controls.Add(this.textEdit22);
            this.groupBox2.Controls.Add(this.textEdit23);
            this.groupBox2.Controls.Add(this.textEdit24);
            this.groupBox2.Controls.Add(this.textEdit25);
            this.groupBox2.Controls.Add(this.textEdit26);
            this.groupBox2.Controls.Add(this.textEdit27);
            this.groupBox2.Controls.Add(this.label17);
            this.groupBox2.Controls.Add(this.textEdit16);
            this.groupBox2.Controls.Add(this.textEdit17);
            this.groupBox2.Controls.Add(this.textEdit18);
            this.groupBox2.Controls.Add(this.textEdit19);
            this.groupBox2.Controls.Add(this.textEdit20);
            this.groupBox2.Controls.Add(this.textEdit21);
            this.groupBox2.Controls.Add(this.label16);
            this.groupBox2.Controls.Add(this.textEdit10);
            this.groupBox2.Controls.Add(this.textEdit11);
            this.groupBox2.Controls.Add(this.textEdit12);
            this.groupBox2.Controls.Add(this.textEdit13);
            this.groupBox2.Controls.Add(this.textEdit14);
            this.groupBox2.Controls.Add(this.textEdit15);
            this.groupBox2.Controls.Add(this.label15);
            this.groupBox2.Controls.Add(this.textEdit9);
            this.groupBox2.Controls.Add(this.textEdit8);
            this.groupBox2.Controls.Add(this.textEdit7);
            this.groupBox2.Controls.Add(this.textEdit6);
            this.groupBox2.Controls.Add(this.textEdit5);
            this.groupBox2.Controls.Add(this.label14);
            this.groupBox2.Controls.Add(this.label13);
            this.groupBox2.Controls.Add(this.label12);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Controls.Add(this.textEdit3);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Location = new System.Drawing.Point(14, 153);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(572, 141);
            this.groupBox2.TabIndex = 11;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Prices";
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(234, 19);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(53, 12);
            this.label26.TabIndex = 37;
            this.label26.Text = "Package ";
            // 
            // textEdit35
            // 
            this.textEdit35.Location = new System.Drawing.Point(235, 113);
            this.textEdit35.Name = "textEdit35";
            this.textEdit35.Size = new System.Drawing.Size(53, 21);
            this.textEdit35.TabIndex = 36;
            this.textEdit35.Tag = "PackagePrice3";
            // 
            // textEdit34
            // 
            this.textEdit34.Location = new System.Drawing.Point(235, 89);
            this.textEdit34.Name = "textEdit34";
            this.textEdit34.Size = new System.Drawing.Size(53, 21);
            this.textEdit34.TabIndex = 35;
            this.textEdit34.Tag = "PackagePrice2";
            // 
            // textEdit33
            // 
            this.textEdit33.Location = new System.Drawing.Point(235, 64);
            this.textEdit33.Name = "textEdit33";
            this.textEdit33.Size = new System.Drawing.Size(53, 21);
            this.textEdit33.TabIndex = 34;
            this.textEdit33.Tag = "PackagePrice1";
            // 
            // textEdit28
            // 
            this.textEdit28.Location = new System.Drawing.Point(235, 39);
            this.textEdit28.Name = "textEdit28";
            this.textEdit28.Size = new System.Drawing.Size(53, 21);
            this.textEdit28.TabIndex = 33;
            this.textEdit28.Tag = "PackagePrice";
            // 
            // textEdit22
            // 
            this.textEdit22.Location = new System.Drawing.Point(381, 113);
            this.textEdit22.Name = "textEdit22";
            this.textEdit22.Size = new System.Drawing.Size(112, 21);
            this.textEdit22.TabIndex = 28;
            this.textEdit22.Tag = "BarCode3";
            // 
            // textEdit23
            // 
            this.textEdit23.Location = new System.Drawing.Point(498, 113);
            this.textEdit23.Name = "textEdit23";
            this.textEdit23.Size = new System.Drawing.Size(68, 21);
            this.textEdit23.TabIndex = 29;
            this.textEdit23.Tag = "Cost3";
            // 
            // textEdit24
            // 
            this.textEdit24.Location = new System.Drawing.Point(292, 113);
            this.textEdit24.Name = "textEdit24";
            this.textEdit24.Size = new System.Drawing.Size(85, 21);
            this.textEdit24.TabIndex = 27;
            this.textEdit24.Tag = "SubDescription3";
            // 
            // textEdit25
            // 
            this.textEdit25.Location = new System.Drawing.Point(162, 113);
            this.textEdit25.Name = "textEdit25";
            this.textEdit25.Size = new System.Drawing.Size(68, 21);
            this.textEdit25.TabIndex = 26;
            this.textEdit25.Tag = "HappyHourPrice4";
            // 
            // textEdit26
            // 
            this.textEdit26.Location = new System.Drawing.Point(89, 113);
            this.textEdit26.Name = "textEdit26";
            this.textEdit26.Size = new System.Drawing.Size(68, 21);
            this.textEdit26.TabIndex = 25;
            this.textEdit26.Tag = "WeekendPrice3";
            // 
            // textEdit27
            // 
            this.textEdit27.Location = new System.Drawing.Point(16, 113);
            this.textEdit27.Name = "textEdit27";
            this.textEdit27.Size = new System.Drawing.Size(68, 21);
            this.textEdit27.TabIndex = 24;
            this.textEdit27.Tag = "Price3";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(0, 116);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(17, 12);
            this.label17.TabIndex = 32;
            this.label17.Tag = "";
            this.label17.Text = "4.";
            // 
            // textEdit16
            // 
            this.textEdit16.Location = new System.Drawing.Point(381, 89);
            this.textEdit16.Name = "textEdit16";
            this.textEdit16.Size = new System.Drawing.Size(112, 21);
            this.textEdit16.TabIndex = 22;
            this.textEdit16.Tag = "BarCode2";
            // 
            // textEdit17
            // 
            this.textEdit17.Location = new System.Drawing.Point(498, 89);
            this.textEdit17.Name = "textEdit17";
            this.textEdit17.Size = new System.Drawing.Size(68, 21);
            this.textEdit17.TabIndex = 23;
            this.textEdit17.Tag = "Cost2";
            // 
            // textEdit18
            // 
            this.textEdit18.Location = new System.Drawing.Point(292, 89);
            this.textEdit18.Name = "textEdit18";
            this.textEdit18.Size = new System.Drawing.Size(85, 21);
            this.textEdit18.TabIndex = 21;
            this.textEdit18.Tag = "SubDescription2";
            // 
            // textEdit19
            // 
            this.textEdit19.Location = new System.Drawing.Point(162, 89);
            this.textEdit19.Name = "textEdit19";
            this.textEdit19.Size = new System.Drawing.Size(68, 21);
            this.textEdit19.TabIndex = 20;
            this.textEdit19.Tag = "HappyHourPrice3";
            // 
            // textEdit20
            // 
            this.textEdit20.Location = new System.Drawing.Point(89, 89);
            this.textEdit20.Name = "textEdit20";
            this.textEdit20.Size = new System.Drawing.Size(68, 21);
            this.textEdit20.TabIndex = 19;
            this.textEdit20.Tag = "WeekendPrice2";
            // 
            // textEdit21
            // 
            this.textEdit21.Location = new System.Drawing.Point(16, 89);
            this.textEdit21.Name = "textEdit21";
            this.textEdit21.Size = new System.Drawing.Size(68, 21);
            this.textEdit21.TabIndex = 18;
            this.textEdit21.Tag = "Price2";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(0, 92);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(17, 12);
            this.label16.TabIndex = 25;
            this.label16.Tag = "";
            this.label16.Text = "3.";
            // 
            // textEdit10
            // 
            this.textEdit10.Location = new System.Drawing.Point(381, 64);
            this.textEdit10.Name = "textEdit10";
            this.textEdit10.Size = new System.Drawing.Size(112, 21);
            this.textEdit10.TabIndex = 16;
            this.textEdit10.Tag = "BarCode1";
            // 
            // textEdit11
            // 
            this.textEdit11.Location = new System.Drawing.Point(498, 64);
            this.textEdit11.Name = "textEdit11";
            this.textEdit11.Size = new System.Drawing.Size(68, 21);
            this.textEdit11.TabIndex = 17;
            this.textEdit11.Tag = "Cost1";
            // 
            // textEdit12
            // 
            this.textEdit12.Location = new System.Drawing.Point(292, 64);
            this.textEdit12.Name = "textEdit12";
            this.textEdit12.Size = new System.Drawing.Size(85, 21);
            this.textEdit12.TabIndex = 15;
            this.textEdit12.Tag = "SubDescription1";
            // 
            // textEdit13
            // 
            this.textEdit13.Location = new System.Drawing.Point(162, 64);
            this.textEdit13.Name = "textEdit13";
            this.textEdit13.Size = new System.Drawing.Size(68, 21);
            this.textEdit13.TabIndex = 14;
            this.textEdit13.Tag = "HappyHourPrice2";
            // 
            // textEdit14
            // 
            this.textEdit14.Location = new System.Drawing.Point(89, 64);
            this.textEdit14.Name = "textEdit14";
            this.textEdit14.Size = new System.Drawing.Size(68, 21);
            this.textEdit14.TabIndex = 13;
            this.textEdit14.Tag = "WeekendPrice1";
            // 
            // textEdit15
            // 
            this.textEdit15.Location = new System.Drawing.Point(16, 64);
            this.textEdit15.Name = "textEdit15";
            this.textEdit15.Size = new System.Drawing.Size(68, 21);
            this.textEdit15.TabIndex = 12;
            this.textEdit15.Tag = "Price1";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(0, 67);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(17, 12);
            this.label15.TabIndex = 18;
            this.label15.Tag = "";
            this.label15.Text = "2.";
            // 
            // textEdit9
            // 
            this.textEdit9.Location = new System.Drawing.Point(381, 39);
            this.textEdit9.Name = "textEdit9";
            this.textEdit9.Size = new System.Drawing.Size(112, 21);
            this.textEdit9.TabIndex = 10;
            this.textEdit9.Tag = "BarCode";
            // 
            // textEdit8
            // 
            this.textEdit8.Location = new System.Drawing.Point(498, 39);
            this.textEdit8.Name = "textEdit8";
            this.textEdit8.Size = new System.Drawing.Size(68, 21);
            this.textEdit8.TabIndex = 11;
            this.textEdit8.Tag = "Cost";
            // 
            // textEdit7
            // 
            this.textEdit7.Location = new System.Drawing.Point(292, 39);
            this.textEdit7.Name = "textEdit7";
            this.textEdit7.Size = new System.Drawing.Size(85, 21);
            this.textEdit7.TabIndex = 9;
            this.textEdit7.Tag = "SubDescription";
            // 
            // textEdit6
            // 
            this.textEdit6.Location = new System.Drawing.Point(162, 39);
            this.textEdit6.Name = "textEdit6";
            this.textEdit6.Size = new System.Drawing.Size(68, 21);
            this.textEdit6.TabIndex = 8;
            this.textEdit6.Tag = "HappyHourPrice1";
            // 
            // textEdit5
            // 
            this.textEdit5.Location = new System.Drawing.Point(89, 39);
            this.textEdit5.Name = "textEdit5";
            this.textEdit5.Size = new System.Drawing.Size(68, 21);
            this.textEdit5.TabIndex = 7;
            this.textEdit5.Tag = "WeekendPrice";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(498, 19);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(83, 12);
            this.label14.TabIndex = 5;
            this.label14.Text = "Expected Cost";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(381, 19);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(47, 12);
            this.label13.TabIndex = 4;
            this.label13.Text = "Barcode";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(290, 19);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(95, 12);
            this.label12.TabIndex = 3;
            this.label12.Text = "Sub-Description";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(158, 19);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(83, 12);
            this.label11.TabIndex = 2;
            this.label11.Text = "Special Price";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(87, 19);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(47, 12);
            this.label10.TabIndex = 1;
            this.label10.Text = "Weekend";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(14, 19);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(77, 12);
            this.label9.TabIndex = 0;
            this.label9.Text = "Normal Price";
            // 
            // cmbItemGroup
            // 
            this.cmbItemGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbItemGroup.Items.AddRange(new object[] {
            "Do not linke to any device"});
            this.cmbItemGroup.Location = new System.Drawing.Point(261, 117);
            this.cmbItemGroup.Name = "cmbItemGroup";
            this.cmbItemGroup.Size = new System.Drawing.Size(124, 20);
            this.cmbItemGroup.TabIndex = 6;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(190, 119);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(65, 12);
            this.label8.TabIndex = 19;
            this.label8.Text = "ItemGroup:";
            // 
            // textEdit4
            // 
            this.textEdit4.Location = new System.Drawing.Point(206, 84);
            this.textEdit4.Name = "textEdit4";
            this.textEdit4.Size = new System.Drawing.Size(325, 21);
            this.textEdit4.TabIndex = 4;
            this.textEdit4.Tag = "Description4";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(120, 85);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(89, 12);
            this.label7.TabIndex = 18;
            this.label7.Text = "Description 4:";
            // 
            // textEdit2
            // 
            this.textEdit2.Location = new System.Drawing.Point(206, 61);
            this.textEdit2.Name = "textEdit2";
            this.textEdit2.Size = new System.Drawing.Size(325, 21);
            this.textEdit2.TabIndex = 3;
            this.textEdit2.Tag = "Description3";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(120, 63);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(89, 12);
            this.label6.TabIndex = 16;
            this.label6.Text = "Description 3:";
            // 
            // textEdit1
            // 
            this.textEdit1.Location = new System.Drawing.Point(206, 38);
            this.textEdit1.Name = "textEdit1";
            this.textEdit1.Size = new System.Drawing.Size(325, 21);
            this.textEdit1.TabIndex = 2;
            this.textEdit1.Tag = "Description2";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(120, 40);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(89, 12);
            this.label5.TabIndex = 14;
            this.label5.Text = "Description 2:";
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.label22);
            this.groupBox1.Controls.Add(this.textEdit32);
            this.groupBox1.Controls.Add(this.cmbPrintJobListColor);
            this.groupBox1.Controls.Add(this.checkEdit18);
            this.groupBox1.Controls.Add(this.checkEdit17);
            this.groupBox1.Controls.Add(this.checkEdit16);
            this.groupBox1.Controls.Add(this.checkEdit15);
            this.groupBox1.Controls.Add(this.checkEdit14);
            this.groupBox1.Controls.Add(this.checkEdit13);
            this.groupBox1.Controls.Add(this.checkEdit12);
            this.groupBox1.Controls.Add(this.checkEdit11);
            this.groupBox1.Controls.Add(this.checkEdit10);
            this.groupBox1.Controls.Add(this.checkEdit9);
            this.groupBox1.Controls.Add(this.checkEdit8);
            this.groupBox1.Controls.Add(this.checkEdit7);
            this.groupBox1.Controls.Add(this.checkEdit6);
            this.groupBox1.Controls.Add(this.checkEdit5);
            this.groupBox1.Controls.Add(this.checkEdit4);
            this.groupBox1.Controls.Add(this.checkEdit3);
            this.groupBox1.Controls.Add(this.checkEdit2);
            this.groupBox1.Location = new System.Drawing.Point(591, 10);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(464, 447);
            this.groupBox1.TabIndex = 14;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Option";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(187, 291);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(83, 12);
            this.label22.TabIndex = 8;
            this.label22.Text = "(Gram) as Qty";
            this.label22.Visible = false;
            // 
            // textEdit32
            // 
            this.textEdit32.Location = new System.Drawing.Point(138, 288);
            this.textEdit32.Name = "textEdit32";
            this.textEdit32.Size = new System.Drawing.Size(49, 21);
            this.textEdit32.TabIndex = 7;
            this.textEdit32.Tag = "MeasureWeight";
            this.textEdit32.Visible = false;
            // 
            // cmbPrintJobListColor
            // 
            this.cmbPrintJobListColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPrintJobListColor.Location = new System.Drawing.Point(5, 218);
            this.cmbPrintJobListColor.Name = "cmbPrintJobListColor";
            this.cmbPrintJobListColor.Size = new System.Drawing.Size(183, 20);
            this.cmbPrintJobListColor.TabIndex = 0;
            this.cmbPrintJobListColor.Tag = "JobListColor";
            // 
            // checkEdit18
            // 
            this.checkEdit18.Location = new System.Drawing.Point(5, 173);
            this.checkEdit18.Name = "checkEdit18";
            this.checkEdit18.Size = new System.Drawing.Size(203, 17);
            this.checkEdit18.TabIndex = 19;
            this.checkEdit18.Tag = "OtherChargeItem";
            this.checkEdit18.Text = "Calculate other charge on this item";
            // 
            // checkEdit17
            // 
            this.checkEdit17.Location = new System.Drawing.Point(34, 419);
            this.checkEdit17.Name = "checkEdit17";
            this.checkEdit17.Size = new System.Drawing.Size(203, 17);
            this.checkEdit17.TabIndex = 18;
            this.checkEdit17.Tag = "OnlineOrderItem";
            this.checkEdit17.Text = "Online order item";
            this.checkEdit17.Visible = false;
            // 
            // checkEdit16
            // 
            this.checkEdit16.Location = new System.Drawing.Point(34, 397);
            this.checkEdit16.Name = "checkEdit16";
            this.checkEdit16.Size = new System.Drawing.Size(203, 17);
            this.checkEdit16.TabIndex = 17;
            this.checkEdit16.Tag = "QuantityFollowByPeopleCount";
            this.checkEdit16.Text = "Default quantity follow people count";
            this.checkEdit16.Visible = false;
            // 
            // checkEdit15
            // 
            this.checkEdit15.Location = new System.Drawing.Point(5, 151);
            this.checkEdit15.Name = "checkEdit15";
            this.checkEdit15.Size = new System.Drawing.Size(203, 17);
            this.checkEdit15.TabIndex = 16;
            this.checkEdit15.Tag = "CanBeRedeemItem";
            this.checkEdit15.Text = "Can be redeem item";
            // 
            // checkEdit14
            // 
            this.checkEdit14.Location = new System.Drawing.Point(5, 129);
            this.checkEdit14.Name = "checkEdit14";
            this.checkEdit14.Size = new System.Drawing.Size(203, 17);
            this.checkEdit14.TabIndex = 15;
            this.checkEdit14.Tag = "PromotionItem";
            this.checkEdit14.Text = "Promotion item (Can be reworded)";
            // 
            // checkEdit13
            // 
            this.checkEdit13.Location = new System.Drawing.Point(5, 106);
            this.checkEdit13.Name = "checkEdit13";
            this.checkEdit13.Size = new System.Drawing.Size(203, 17);
            this.checkEdit13.TabIndex = 14;
            this.checkEdit13.Tag = "SoldOut";
            this.checkEdit13.Text = "Currently item status in sold out";
            // 
            // checkEdit12
            // 
            this.checkEdit12.Location = new System.Drawing.Point(35, 375);
            this.checkEdit12.Name = "checkEdit12";
            this.checkEdit12.Size = new System.Drawing.Size(203, 17);
            this.checkEdit12.TabIndex = 13;
            this.checkEdit12.Tag = "TimeChargeItem";
            this.checkEdit12.Text = "Charge by time item";
            this.checkEdit12.Visible = false;
            // 
            // checkEdit11
            // 
            this.checkEdit11.Location = new System.Drawing.Point(35, 353);
            this.checkEdit11.Name = "checkEdit11";
            this.checkEdit11.Size = new System.Drawing.Size(203, 17);
            this.checkEdit11.TabIndex = 12;
            this.checkEdit11.Tag = "SubDescriptionSwap";
            this.checkEdit11.Text = "Print sub-description first on job list";
            this.checkEdit11.Visible = false;
            // 
            // checkEdit10
            // 
            this.checkEdit10.Location = new System.Drawing.Point(5, 39);
            this.checkEdit10.Name = "checkEdit10";
            this.checkEdit10.Size = new System.Drawing.Size(203, 17);
            this.checkEdit10.TabIndex = 1;
            this.checkEdit10.Tag = "Instruction";
            this.checkEdit10.Text = "Instruction item";
            // 
            // checkEdit9
            // 
            this.checkEdit9.Location = new System.Drawing.Point(5, 64);
            this.checkEdit9.Name = "checkEdit9";
            this.checkEdit9.Size = new System.Drawing.Size(203, 17);
            this.checkEdit9.TabIndex = 2;
            this.checkEdit9.Tag = "Multiple";
            this.checkEdit9.Text = "Multiple sales price";
            // 
            // checkEdit8
            // 
            this.checkEdit8.Location = new System.Drawing.Point(5, 195);
            this.checkEdit8.Name = "checkEdit8";
            this.checkEdit8.Size = new System.Drawing.Size(203, 17);
            this.checkEdit8.TabIndex = 3;
            this.checkEdit8.Tag = "OpenPrice";
            this.checkEdit8.Text = "OpenPrice";
            // 
            // checkEdit7
            // 
            this.checkEdit7.Location = new System.Drawing.Point(35, 266);
            this.checkEdit7.Name = "checkEdit7";
            this.checkEdit7.Size = new System.Drawing.Size(203, 17);
            this.checkEdit7.TabIndex = 4;
            this.checkEdit7.Tag = "Scalable";
            this.checkEdit7.Text = "Scalable item";
            this.checkEdit7.Visible = false;
            // 
            // checkEdit6
            // 
            this.checkEdit6.Location = new System.Drawing.Point(35, 331);
            this.checkEdit6.Name = "checkEdit6";
            this.checkEdit6.Size = new System.Drawing.Size(203, 17);
            this.checkEdit6.TabIndex = 11;
            this.checkEdit6.Tag = "AutoPopSpellInstructionKeyboard";
            this.checkEdit6.Text = "Auto pop spell instruction keyboard";
            this.checkEdit6.Visible = false;
            // 
            // checkEdit5
            // 
            this.checkEdit5.Location = new System.Drawing.Point(5, 87);
            this.checkEdit5.Name = "checkEdit5";
            this.checkEdit5.Size = new System.Drawing.Size(203, 17);
            this.checkEdit5.TabIndex = 10;
            this.checkEdit5.Tag = "OnlyShowOnSubMenu";
            this.checkEdit5.Text = "This item only show on sub menu";
            // 
            // checkEdit4
            // 
            this.checkEdit4.Location = new System.Drawing.Point(35, 309);
            this.checkEdit4.Name = "checkEdit4";
            this.checkEdit4.Size = new System.Drawing.Size(203, 17);
            this.checkEdit4.TabIndex = 9;
            this.checkEdit4.Tag = "AllowDiscount";
            this.checkEdit4.Text = "Allow discount for this item";
            this.checkEdit4.Visible = false;
            // 
            // checkEdit3
            // 
            this.checkEdit3.Location = new System.Drawing.Point(36, 288);
            this.checkEdit3.Name = "checkEdit3";
            this.checkEdit3.Size = new System.Drawing.Size(105, 17);
            this.checkEdit3.TabIndex = 5;
            this.checkEdit3.Tag = "WeightDivideMeasureAsQty";
            this.checkEdit3.Text = "Weight devide by";
            this.checkEdit3.Visible = false;
            // 
            // xtraTabPage2
            // 
            this.xtraTabPage2.Controls.Add(this.richTextBox2);
            this.xtraTabPage2.Controls.Add(this.label25);
            this.xtraTabPage2.Controls.Add(this.richTextBox1);
            this.xtraTabPage2.Controls.Add(this.label24);
            this.xtraTabPage2.Controls.Add(this.btnLoadPicture);
            this.xtraTabPage2.Controls.Add(this.txtPicturePath);
            this.xtraTabPage2.Controls.Add(this.label23);
            this.xtraTabPage2.Controls.Add(this.pictureItem);
            this.xtraTabPage2.Controls.Add(this.groupBox5);
            this.xtraTabPage2.Location = new System.Drawing.Point(4, 22);
            this.xtraTabPage2.Name = "xtraTabPage2";
            this.xtraTabPage2.Size = new System.Drawing.Size(813, 465);
            this.xtraTabPage2.TabIndex = 1;
            this.xtraTabPage2.Text = "Others";
            // 
            // richTextBox2
            // 
            this.richTextBox2.Location = new System.Drawing.Point(121, 136);
            this.richTextBox2.Name = "richTextBox2";
            this.richTextBox2.Size = new System.Drawing.Size(355, 103);
            this.richTextBox2.TabIndex = 52;
            this.richTextBox2.Tag = "ItemDescription2";
            this.richTextBox2.Text = "";
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(3, 136);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(119, 12);
            this.label25.TabIndex = 51;
            this.label25.Text = "Item Description 2:";
            // 
            // richTextBox1
            // 
            this.richTextBox1.Location = new System.Drawing.Point(121, 23);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.Size = new System.Drawing.Size(355, 106);
            this.richTextBox1.TabIndex = 50;
            this.richTextBox1.Tag = "ItemDescription1";
            this.richTextBox1.Text = "";
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(3, 26);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(119, 12);
            this.label24.TabIndex = 49;
            this.label24.Text = "Item Description 1:";
            // 
            // btnLoadPicture
            // 
            this.btnLoadPicture.Location = new System.Drawing.Point(382, 249);
            this.btnLoadPicture.Name = "btnLoadPicture";
            this.btnLoadPicture.Size = new System.Drawing.Size(93, 34);
            this.btnLoadPicture.TabIndex = 2;
            this.btnLoadPicture.Text = "Load Picture";
            this.btnLoadPicture.Click += new System.EventHandler(this.btnLoadPicture_Click);
            // 
            // txtPicturePath
            // 
            this.txtPicturePath.Location = new System.Drawing.Point(121, 263);
            this.txtPicturePath.Name = "txtPicturePath";
            this.txtPicturePath.ReadOnly = true;
            this.txtPicturePath.Size = new System.Drawing.Size(257, 21);
            this.txtPicturePath.TabIndex = 1;
            this.txtPicturePath.Tag = "PicturePath";
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(24, 249);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(197, 12);
            this.label23.TabIndex = 0;
            this.label23.Text = "Picture load path and file name:";
            // 
            // pictureItem
            // 
            this.pictureItem.Location = new System.Drawing.Point(121, 286);
            this.pictureItem.Name = "pictureItem";
            this.pictureItem.Size = new System.Drawing.Size(256, 145);
            this.pictureItem.TabIndex = 3;
            this.pictureItem.TabStop = false;
            this.pictureItem.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.txtIngredients);
            this.groupBox5.Location = new System.Drawing.Point(480, 11);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(291, 354);
            this.groupBox5.TabIndex = 0;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Ingredients";
            // 
            // txtIngredients
            // 
            this.txtIngredients.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtIngredients.Location = new System.Drawing.Point(3, 17);
            this.txtIngredients.Name = "txtIngredients";
            this.txtIngredients.Size = new System.Drawing.Size(285, 334);
            this.txtIngredients.TabIndex = 0;
            this.txtIngredients.Tag = "Ingredients";
            this.txtIngredients.Text = "";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // FrmMenuItemItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(821, 548);
            this.ExitButtonVisibile = true;
            this.Name = "FrmMenuItemItem";
            this.Text = "Menu Item";
            this.Load += new System.EventHandler(this.FrmMenuItemItem_Load);
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dxErrorProvider1)).EndInit();
            this.xtraTabControl1.ResumeLayout(false);
            this.xtraTabPage1.ResumeLayout(false);
            this.xtraTabPage1.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.xtraTabPage2.ResumeLayout(false);
            this.xtraTabPage2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureItem)).EndInit();
            this.groupBox5.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
