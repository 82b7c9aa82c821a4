/*
 * Edit dialog base that derived forms extend by adding fields to panelControl1. On Load, Entity is
 * settled first, then FormOnLoad binds the controls and calls SetUIState, so overrides of either
 * see the final Entity. Save checks validation, then SaveEntity sends the record to the facade.
 * The dialog closes with OK only when the facade reports success; any failure shows a message and
 * keeps it open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Infrastructure.Platform.Winform;
using Ralvario.Quokka.Admin.Facade;

namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
    /// <summary>
    /// Detail dialog for one record of type D: the controls in panelControl1 name the property
    /// they edit in their Tag, and Save adds (NEW) or updates (UPDATE, under OldEntityKey) the
    /// record through the setup facade F.
    /// </summary>
    public class FrmDataBase<D, F> : Form where F : ISetupFacade<D>
    {
        /// <summary>
        /// Picks Add (NEW) or Update (any other state) in SaveEntity, and BROWSER hides Save.
        /// </summary>
        public OpState OpState { get; set; }

        /// <summary>
        /// Callers may set this before showing. With NEW a given instance is kept and edited in
        /// place; otherwise Load swaps in a mapped copy.
        /// </summary>
        public D Entity { get; set; }

        /// <summary>
        /// Key of the record being edited, set by the derived form in SetUIState; Update is sent
        /// under it, so a changed key renames the record.
        /// </summary>
        public string OldEntityKey { get; set; }

        public bool ExitButtonVisibile
        {
            get { return btnExit.Visible; }
            set { btnExit.Visible = value; }
        }

        public FrmDataBase() => InitializeComponent();

        /// <summary>
        /// Resolves F from the shared Ninject kernel on each call; override to hand in a different
        /// facade.
        /// </summary>
        public virtual ISetupFacade<D> GetSetupFacade()
        {
            return StaticUtility.Kernel.Get<F>();
        }

        private void FrmDataBase_Load(object sender, EventArgs e)
        {
            // When the form is opened in the designer, no entity is created and nothing is bound.
            if (this.DesignMode)
            {
                return;
            }
            // A new record starts empty; an edited one is a copy, so Exit leaves the list's row
            // untouched.
            if (Entity == null)
            {
                Entity = Activator.CreateInstance<D>();
            }
            else if (OpState != OpState.NEW)
            {
                Entity = EntityUtils.Mapper<D, D>(Entity);
            }
            // Runs only after Entity is final, so the bindings attach to the copy and not the
            // caller's object.
            FormOnLoad();
        }

        /// <summary>
        /// Derived forms fill their lists before calling this; the binding skips controls that
        /// already have a binding.
        /// </summary>
        public virtual void FormOnLoad()
        {
            new ControlBindingHelper<D>(errorProvider1).ControlDataBindings(this, Entity, OpState);
            // Called after binding, so overrides can read bound values such as the record key.
            SetUIState();
        }

        public virtual void SetUIState()
        {
            btnSave.Visible = OpState != OpState.BROWSER;
        }

        public virtual bool SaveEntity()
        {
            var facade = GetSetupFacade();
            // Update receives whatever OldEntityKey holds, and it stays null unless a derived
            // SetUIState sets it.
            BooleanResult result = OpState == OpState.NEW ? facade.Add(Entity) : facade.Update(Entity, OldEntityKey);
            if (!result.Result)
            {
                // DialogResult is left unchanged, so the dialog stays open for another try.
                MessageBox.Show(result.Message);
            }
            return result.Result;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Validating runs on every visible field first, which also pushes the last edit into
            // Entity.
            if (ValidationHelper.hasValidationErrors(Controls) || !ValidateChildren())
            {
                return;
            }
            try
            {
                if (SaveEntity())
                {
                    // Setting DialogResult closes a modal dialog and tells the caller to refresh.
                    DialogResult = DialogResult.OK;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the facade are shown and the dialog stays open.
                MessageBox.Show(ex.Message);
            }
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            // btnExit has CausesValidation off, so Exit works even while a field is invalid.
            DialogResult = DialogResult.Cancel;
        }

        #region Designer

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// panelControl1 is protected so derived forms place their fields in it; panelControl2
        /// holds the buttons, docked at the bottom.
        /// </summary>
        protected Panel panelControl1;
        protected Panel panelControl2;
        private Button btnSave;
        private Button btnExit;
        private ErrorProvider errorProvider1;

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
            this.components = new System.ComponentModel.Container();
            this.panelControl1 = new Panel();
            this.panelControl2 = new Panel();
            this.btnSave = new Button();
            this.btnExit = new Button();
            this.errorProvider1 = new ErrorProvider(this.components);
            this.panelControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            this.panelControl1.Dock = DockStyle.Fill;
            this.panelControl1.Location = new Point(0, 0);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new Size(484, 304);
            this.panelControl1.TabIndex = 0;
            // 
            // panelControl2
            // 
            this.panelControl2.Controls.Add(this.btnSave);
            this.panelControl2.Controls.Add(this.btnExit);
            this.panelControl2.Dock = DockStyle.Bottom;
            this.panelControl2.Location = new Point(0, 304);
            this.panelControl2.Name = "panelControl2";
            this.panelControl2.Size = new Size(484, 57);
            this.panelControl2.TabIndex = 1;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnSave.Location = new Point(292, 10);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(83, 38);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "Save";
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // btnExit
            // 
            this.btnExit.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnExit.CausesValidation = false;
            this.btnExit.Location = new Point(389, 10);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new Size(83, 38);
            this.btnExit.TabIndex = 1;
            this.btnExit.Text = "Exit";
            this.btnExit.Click += new EventHandler(this.btnExit_Click);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // FrmDataBase
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnExit;
            this.ClientSize = new Size(484, 361);
            this.Controls.Add(this.panelControl1);
            this.Controls.Add(this.panelControl2);
            this.Name = "FrmDataBase";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "FrmDataBase";
            this.Load += new EventHandler(this.FrmDataBase_Load);
            this.panelControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
