/*
 * A grid of setup buttons, where each one resolves a form from the shared Ninject kernel and shows
 * it as a modal dialog. On Load, the injected AdminAuthFacade fetches the access menu for the
 * logged-in user, and SetRights turns those flags into each button's Enabled state. The form has
 * to come from the kernel so that the facade is injected before Load runs.
 */
using Ninject;
using Ninject.Syntax;
using System;
using System.Windows.Forms;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Desktop.Maintain;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;

namespace Ralvario.Quokka.Admin.Desktop
{
    public partial class FrmAdminDesk : Form
    {
        /// <summary>
        /// Ninject sets this property only when the form is obtained from a kernel. If the form is
        /// created with new, the property stays null and FrmAdminDesk_Load throws a
        /// NullReferenceException.
        /// </summary>
        [Inject]
        public AdminAuthFacade AdminAuthFacade
        {
            get; set;
        }
        /// <summary>
        /// The designer never sets Enabled, so every button starts enabled until SetRights runs
        /// during Load.
        /// </summary>
        public FrmAdminDesk()
        {
            InitializeComponent();
        }

        /// <summary>
        /// OpState is set before ShowDialog so the dialog already knows it is creating a new record
        /// when it loads. ShowDialog blocks this form until the dialog closes.
        /// </summary>
        private void btnProfileSetup_Click(object sender, EventArgs e)
        {
            var profileItemForm = StaticUtility.Kernel.Get<FrmProfileItem>();
            profileItemForm.OpState = OpState.NEW;
            profileItemForm.ShowDialog();
        }

        /// <summary>
        /// This follows the same NEW-state pattern as profile setup, reusing the same variable name
        /// for a different form.
        /// </summary>
        private void btnPrintConditionSetup_Click(object sender, EventArgs e)
        {
            var profileItemForm = StaticUtility.Kernel.Get<FrmPrintConditionItem>();
            profileItemForm.OpState = OpState.NEW;
            profileItemForm.ShowDialog();
        }

        /// <summary>
        /// List forms are shown without setting an OpState, unlike the two item forms above.
        /// </summary>
        private void btnTablePageSetup_Click(object sender, EventArgs e)
        {
            var tablePageListForm = StaticUtility.Kernel.Get<FrmTablePageList>();
            tablePageListForm.ShowDialog();
        }

        private void btnTableInfomationSetup_Click(object sender, EventArgs e)
        {
            var tableInfoListForm = StaticUtility.Kernel.Get<FrmTableSetList>();
            tableInfoListForm.ShowDialog();
        }

        private void btnMenuItemSetup_Click(object sender, EventArgs e)
        {
            var menuItemListForm = StaticUtility.Kernel.Get<FrmMenuItemList>();
            menuItemListForm.ShowDialog();
        }

        private void btnMachineIDSetup_Click(object sender, EventArgs e)
        {
            var machineListForm = StaticUtility.Kernel.Get<FrmMachineList>();
            machineListForm.ShowDialog();
        }

        private void btnPaymentMethodSetup_Click(object sender, EventArgs e)
        {
            var paymentMethodListForm = StaticUtility.Kernel.Get<FrmPaymentMethodList>();
            paymentMethodListForm.ShowDialog();
        }

        private void btnCategorySetup_Click(object sender, EventArgs e)
        {
            var categoryItemListForm = StaticUtility.Kernel.Get<FrmMenuCategoryList>();
            categoryItemListForm.ShowDialog();
        }

        private void btnItemGroupSetup_Click(object sender, EventArgs e)
        {
            var itemGroupListForm = StaticUtility.Kernel.Get<FrmItemGroupList>();
            itemGroupListForm.ShowDialog();
        }

        private void btnMenuGroupSetup_Click(object sender, EventArgs e)
        {
            var menuGroupListForm = StaticUtility.Kernel.Get<FrmMenuGroupList>();
            menuGroupListForm.ShowDialog();
        }
        private void btnPrinterDeviceSetup_Click(object sender, EventArgs e)
        {
            var printerDeviceListForm = StaticUtility.Kernel.Get<FrmPrinterDeviceList>();
            printerDeviceListForm.ShowDialog();
        }

        private void btnUserManager_Click(object sender, EventArgs e)
        {
            var accessList = StaticUtility.Kernel.Get<FrmAccessMenuList>();
            accessList.ShowDialog();
        }

        private void btnUserGroup_Click(object sender, EventArgs e)
        {
            var userGroupList = StaticUtility.Kernel.Get<FrmUserGroupList>();
            userGroupList.ShowDialog();
        }

        private void btnCashDrawer_Click(object sender, EventArgs e)
        {
            var drawerDevice = StaticUtility.Kernel.Get<FrmDrawerDeviceList>();
            drawerDevice.ShowDialog();
        }
        private void btnPicture_Click(object sender, EventArgs e)
        {
            var picture = StaticUtility.Kernel.Get<FrmPictureMetaList>();
            picture.ShowDialog();
        }

        private void btnPresetNoteSetup_Click(object sender, EventArgs e)
        {
            var frmPresetNote = StaticUtility.Kernel.Get<FrmPresetNotesList>();
            frmPresetNote.ShowDialog();
        }

		private void btnExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

		/// <summary>
		/// DeskUtility.LoginUserName must already hold the signed-in user before this form loads,
		/// because the facade looks up rights by that name.
		/// </summary>
		private void FrmAdminDesk_Load(object sender, EventArgs e)
		{
			SetupAccessMenuDTO accessMenu = AdminAuthFacade.GetAccessMenu(DeskUtility.LoginUserName);

			SetRights(accessMenu);
		}

		/// <summary>
		/// Some flags gate more than one button. TableInformationSetupMenu drives both table
		/// buttons, and CategorySetupMenu drives the menu group, category and item group buttons.
		/// Supervisor alone gates terminal, cash drawer, picture and note setup. Printer device,
		/// user manager and user group accept either their own flag or Supervisor. For example,
		/// PrinterSetupMenu false with Supervisor true still enables printer setup. A null
		/// accessMenu throws on the first line.
		/// </summary>
		private void SetRights(SetupAccessMenuDTO accessMenu)
		{
			btnProfileSetup.Enabled = accessMenu.ProfileSetupMenu;
			btnTablePageSetup.Enabled = accessMenu.TableInformationSetupMenu;
			btnTableInfomationSetup.Enabled = accessMenu.TableInformationSetupMenu;
			btnPaymentMethodSetup.Enabled = accessMenu.PaymentsMethodSetupMenu;
			btnMenuGroupSetup.Enabled = accessMenu.CategorySetupMenu;
			btnCategorySetup.Enabled = accessMenu.CategorySetupMenu;
			btnItemGroupSetup.Enabled = accessMenu.CategorySetupMenu;
			btnMenuItemSetup.Enabled = accessMenu.MenuSetupMenu;
			btnMachineIDSetup.Enabled = accessMenu.Supervisor;
			btnPrinterDeviceSetup.Enabled = accessMenu.PrinterSetupMenu || accessMenu.Supervisor;
			btnPrintConditionSetup.Enabled = accessMenu.InvoiceConditionSetupMenu;
			btnUserManager.Enabled = accessMenu.UserManager || accessMenu.Supervisor;
			btnUserGroup.Enabled = accessMenu.UserGroupSetupAuthorized || accessMenu.Supervisor;
			btnCashDrawer.Enabled = accessMenu.Supervisor;
			btnPicture.Enabled = accessMenu.Supervisor;
			btnPresetNoteSetup.Enabled = accessMenu.Supervisor;
		}
	}
}
