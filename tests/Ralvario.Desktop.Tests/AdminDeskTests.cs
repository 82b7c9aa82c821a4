/*
 * Drives the admin desk's set-up screens the way a user does and checks that what goes in on a
 * screen comes back out of the facades, and the reverse, on a temporary SQLite database. Desk sets
 * the static settings on every call but builds the kernel, upgrades the schema and seeds data only
 * once per run. Drive then works through chains of modal dialogs: a WinForms timer hands each new
 * top-most form the next scripted step. AddAndReadBack captures the rows a list shows once its Add
 * dialog has closed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Ninject;
using Ralvario.Infrastructure.Common.Bus;
using Ralvario.Infrastructure.Common.Caching;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Desktop;
using Ralvario.Quokka.Admin.Desktop.Maintain;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Common.Events;
using Ralvario.Quokka.Facade.General;
using Ralvario.Quokka.Facade.Kernel;
using Xunit;

// The screens share one message loop and the program's static settings.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ralvario.Desktop.Tests
{
    /// <summary>
    /// The admin desk's set-up screens, used as a user does, on a database made as the program makes it.
    /// </summary>
    public class AdminDeskTests
    {
        /// <summary>
        /// One file for the whole run, named by a fresh Guid, so a new run never finds an earlier
        /// run's data; every test writes its rows into this same file.
        /// </summary>
        private static readonly string Db = Path.Combine(Path.GetTempPath(), "ralvario-desk-" + Guid.NewGuid().ToString("N") + ".db");
        /// <summary>
        /// Static, so kernel creation, the event subscription and the upgrade run once, while the
        /// settings above them are reapplied on every call.
        /// </summary>
        private static bool ready;

        /// <summary>
        /// As Program.Main: the site's database (brought up to date and seeded once), its merchant
        /// and branch, the kernel with the cache cleaning joined, and the supervisor signed in.
        /// </summary>
        private static IKernel Desk()
        {
            // These static settings must be in place before the kernel or any facade is first
            // resolved.
            QuokkaStaticConfig.DeployType = DeployTypeEnum.Merchant;
            StaticConfig.Settings = new AppSetting { DatabaseType = DatabaseTypeEnum.Sqlite, ConnectionString = "Data Source=" + Db, DeployType = DeployTypeEnum.Merchant };
            RequestContext.SetValue("m1", "b1");
            if (!ready)
            {
                InjectUtility.CreateKernel();
                // Subscribing only inside the ready guard keeps the cache cleaner from being
                // registered once per test.
                EventBus.Instance.Subscribe<CacheRelateDataChangedEvent>(StaticUtility.Kernel.Get<CleanCacheHandler>());
                // Structure first: the initial data check needs the tables the upgrade creates.
                StaticUtility.Kernel.Get<UpgradeFacade>().UpgradeStructure();
                StaticUtility.Kernel.Get<UpgradeFacade>().CheckInitialData();
                ready = true;
            }
            // Each test signs in again, and the login must succeed against the data the seeding
            // put there.
            Assert.True(StaticUtility.Kernel.Get<AdminAuthFacade>().Login("SUPERVISOR", "0000"));
            DeskUtility.LoginUserName = "SUPERVISOR";
            return StaticUtility.Kernel;
        }

        /// <summary>
        /// The true argument searches nested containers, and Single throws when no control or more
        /// than one has the name, so a renamed control fails the test at once.
        /// </summary>
        private static T Find<T>(Control form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        /// <summary>
        /// Runs start, which opens modal screens; each screen that comes to the top gets the next step.
        /// </summary>
        private static void Drive(Action start, params Action<Form>[] steps)
        {
            // One step per screen, in the order the screens are expected to come to the top.
            var queue = new Queue<Action<Form>>(steps);
            Form last = null;
            using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    // The last form in OpenForms is taken as the one on top, which is the newest
                    // modal dialog.
                    var top = Application.OpenForms.Cast<Form>().LastOrDefault();
                    // A form already given a step is skipped, so a step runs once per screen. A
                    // form that comes back on top after another closes differs from last and gets
                    // the next step.
                    if (top == null || top == last || queue.Count == 0) return;
                    last = top;
                    var step = queue.Dequeue();
                    // BeginInvoke lets the tick return before the step runs, since a step that
                    // opens another modal dialog blocks until that dialog closes.
                    top.BeginInvoke((Action)(() => step(top)));
                };
                timer.Start();
                // start blocks inside the modal dialogs' message loops, and those loops keep the
                // timer ticking.
                start();
            }
            // A leftover step means a screen the script expected never appeared.
            Assert.Empty(queue);
        }

        /// <summary>
        /// Clicks the list's Add, which returns once the dialog has closed and the list has reloaded
        /// (it reloads when the dialog returns OK); the rows the grid is then bound to are handed to
        /// read, and the list closes.
        /// </summary>
        private static void AddAndReadBack(Form list, Action<System.Collections.IEnumerable> read)
        {
            Find<Button>(list, "btnAdd").PerformClick();
            // The non-generic cast lets each caller cast the rows to its own DTO type.
            read((System.Collections.IEnumerable)Find<DataGridView>(list, "dataGridView1").DataSource);
            // Closing the list ends its modal loop, so Drive's start returns.
            list.Close();
        }

        [Fact]
        public void ACategoryAddedOnItsScreenIsReadBackFromTheDatabase()
        {
            var kernel = Desk();
            // The group has to exist before the category screen opens, or clbGroups would have
            // nothing to tick.
            Assert.True(kernel.Get<MenuGroupSetupFacade>().Add(new MenuGroupDTO { Code = "MGD", Description = "Desk lunch" }).Result);
            var desk = kernel.Get<FrmAdminDesk>();
            desk.Show();
            var setup = Find<Button>(desk, "btnCategorySetup");
            Assert.True(setup.Enabled);
            string[] listed = null;
            // Trace: the list gets AddAndReadBack, whose Add opens the item dialog, and that
            // dialog gets the second step. When it closes the list is on top again, but no steps
            // remain.
            Drive(setup.PerformClick,
                list => AddAndReadBack(list, codes => listed = codes.Cast<MenuCategoryDTO>().Select(x => x.Code).ToArray()),
                item =>
                {
                    Find<TextBox>(item, "txtCode").Text = "CTD";
                    Find<TextBox>(item, "txtCategory").Text = "Desserts";
                    Find<CheckBox>(item, "chkEnable").Checked = true;
                    var groups = Find<CheckedListBox>(item, "clbGroups");
                    // FindIndex gives -1 if MGD is missing, and SetItemChecked then throws.
                    groups.SetItemChecked(groups.Items.Cast<MenuGroupDTO>().ToList().FindIndex(g => g.Code == "MGD"), true);
                    Find<Button>(item, "btnSave").PerformClick();
                });
            desk.Dispose();

            Assert.Contains("CTD", listed);
            var saved = kernel.Get<MenuCategorySetupFacade>().List().Single(x => x.Code == "CTD");
            // The grid's code proves the list reloaded; the facade read proves the description,
            // enable flag and group link were saved.
            Assert.Equal(("Desserts", true, "MGD"), (saved.Category, saved.Enable, saved.MenuGroupCode));
        }

        [Fact]
        public void ARequiredOrTooLongFieldIsMarkedWithTheRulesMessageAndNothingIsSaved()
        {
            var payments = Desk().Get<PaymentMethodSetupFacade>();
            var form = StaticUtility.Kernel.Get<FrmPaymentMethodItem>();
            // The state is set before Show, so the form opens as a new entry.
            form.OpState = OpState.NEW;
            form.Show();
            var code = Find<TextBox>(form, "txtCode");
            // errorProvider1 is a private field of the generic base form, reached by reflection on
            // the closed base type. If it were renamed, GetField would return null and GetValue
            // would throw.
            var errors = (ErrorProvider)typeof(FrmDataBase<PaymentMethodDTO, PaymentMethodSetupFacade>)
                .GetField("errorProvider1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            Find<TextBox>(form, "txtPayment").Text = "Cheque";
            // PaymentMethodDTO.Code is [Required, MaxLength(3)]; spaces alone count as empty.
            foreach (var (text, message) in new[] { ("  ", "Required"), ("CHQX", "Max Length:3") })
            {
                code.Text = text;
                Find<Button>(form, "btnSave").PerformClick();
                Assert.Equal(message, errors.GetError(code));
                // A failed save leaves DialogResult unset, so the form stays open for the next
                // try.
                Assert.NotEqual(DialogResult.OK, form.DialogResult);
            }
            // Neither rejected attempt may have written a row.
            Assert.DoesNotContain(payments.List(), x => x.Payment == "Cheque");

            code.Text = "CHQ";
            Find<Button>(form, "btnSave").PerformClick();
            // A valid save clears the earlier message from the code box.
            Assert.Equal("", errors.GetError(code));
            Assert.Equal(DialogResult.OK, form.DialogResult);
            form.Dispose();
            Assert.Equal("Cheque", payments.List().Single(x => x.Code == "CHQ").Payment);
        }

        [Fact]
        public void TheMenuItemListShowsTheChosenGroupsCategoriesAndHidesInactiveAndInstructionItemsUntilTicked()
        {
            var kernel = Desk();
            kernel.Get<MenuGroupSetupFacade>().Add(new MenuGroupDTO { Code = "MGF", Description = "Desk fruit" });
            kernel.Get<MenuCategorySetupFacade>().SaveCategory(new MenuCategoryDTO { Code = "CTF", Category = "Fruit", Enable = true,
                MenuGroupList = new List<MenuGroupDTO> { new MenuGroupDTO { Code = "MGF" } } });
            var items = kernel.Get<MenuItemSetupFacade>();
            // F1 is an active plain item, F2 an inactive one, F3 an active instruction item, so
            // each box reveals exactly one more item.
            foreach (var (code, active, instruction) in new[] { ("F1", true, false), ("F2", false, false), ("F3", true, true) })
            {
                Assert.True(items.Add(new MenuItemDTO { ItemCode = code, Description1 = code, Active = active, Instruction = instruction,
                    CategoryList = new List<CategorySimpleDTO> { new CategorySimpleDTO { Category = "Fruit" } } }).Result);
            }
            var list = kernel.Get<FrmMenuItemList>();
            list.Show();
            var group = Find<ComboBox>(list, "cmbGroup");
            group.SelectedItem = group.Items.Cast<MenuGroupDTO>().Single(g => g.Code == "MGF");
            // Choosing the group fills the category box with that group's categories only.
            Assert.Equal(new[] { "Fruit" }, Find<ComboBox>(list, "cmbCategory").Items.Cast<MenuCategoryDTO>().Select(x => x.Category));
            // Sorted, so the grid's row order does not matter.
            Func<string[]> shown = () => ((IEnumerable<MenuItemDTO>)Find<DataGridView>(list, "dataGridView1").DataSource).Select(x => x.ItemCode).OrderBy(x => x).ToArray();
            // Trace: by default only F1 shows. Ticking inactive adds F2, and ticking instruction
            // then adds F3.
            Assert.Equal(new[] { "F1" }, shown());
            Find<CheckBox>(list, "chkIncludeInactive").Checked = true;
            Assert.Equal(new[] { "F1", "F2" }, shown());
            Find<CheckBox>(list, "chkIncludeInstruction").Checked = true;
            Assert.Equal(new[] { "F1", "F2", "F3" }, shown());
            list.Dispose();
        }

        [Fact]
        public void TheSecondValidationHelperReportsAnEmptyRequiredFieldOnAScreenAndNoneOnceItIsFilled()
        {
            using (var form = Desk().Get<FrmPaymentMethodItem>())
            {
                form.OpState = OpState.NEW;
                form.Show();
                Find<TextBox>(form, "txtPayment").Text = "Cheque";
                var code = Find<TextBox>(form, "txtCode");
                // Spaces count as empty for this helper too. Payment is filled, so only the code
                // decides the result.
                code.Text = "  ";
                Assert.True(ValidationHelper2.hasValidationErrors(form.Controls));
                code.Text = "CHQ";
                Assert.False(ValidationHelper2.hasValidationErrors(form.Controls));
            }
        }

        [Fact]
        public void ATerminalAddedOnItsScreenShowsInTheListAtOnce()
        {
            var kernel = Desk();
            var desk = kernel.Get<FrmAdminDesk>();
            desk.Show();
            string[] listed = null;
            Drive(Find<Button>(desk, "btnMachineIDSetup").PerformClick,
                list => AddAndReadBack(list, rows => listed = rows.Cast<MachineDTO>().Select(x => x.MachineID).ToArray()),
                item =>
                {
                    Find<TextBox>(item, "txtMachineID").Text = "T9";
                    Find<TextBox>(item, "txtDescription").Text = "Bar till";
                    // The terminals are a cached list, cleaned when one is written.
                    Find<Button>(item, "btnSave").PerformClick();
                });
            desk.Dispose();

            // The code in the grid shows the list picked up the new terminal without a restart.
            Assert.Contains("T9", listed);
            Assert.Equal("Bar till", kernel.Get<MachineSetupFacade>().List().Single(x => x.MachineID == "T9").Description);
        }

        [Fact]
        public void AnInstructionLinkSavedOnAnItemIsThereWhenTheItemIsOpenedAgain()
        {
            var kernel = Desk();
            kernel.Get<MenuGroupSetupFacade>().Add(new MenuGroupDTO { Code = "MGL", Description = "Desk grill" });
            kernel.Get<MenuCategorySetupFacade>().SaveCategory(new MenuCategoryDTO { Code = "CTL", Category = "Steaks", Enable = true,
                MenuGroupList = new List<MenuGroupDTO> { new MenuGroupDTO { Code = "MGL" } } });
            // L1 is the plain item the link is saved on; L9 is the instruction item offered in
            // cmbInstruction.
            foreach (var (code, instruction) in new[] { ("L1", false), ("L9", true) })
            {
                Assert.True(kernel.Get<MenuItemSetupFacade>().Add(new MenuItemDTO { ItemCode = code, Description1 = code, Active = true, Instruction = instruction,
                    CategoryList = new List<CategorySimpleDTO> { new CategorySimpleDTO { Category = "Steaks" } } }).Result);
            }
            var list = kernel.Get<FrmMenuItemList>();
            list.Show();
            var group = Find<ComboBox>(list, "cmbGroup");
            group.SelectedItem = group.Items.Cast<MenuGroupDTO>().Single(g => g.Code == "MGL");
            var open = Find<Button>(list, "btnInstructionLink");
            // Trace: the link screen picks L9, adds it and saves. Saving opens another screen,
            // which the second step closes. The link screen is then on top again and differs from
            // last, so the third step closes it.
            Drive(open.PerformClick,
                link =>
                {
                    var pick = Find<ComboBox>(link, "cmbInstruction");
                    pick.SelectedItem = pick.Items.Cast<InstructionMenuItemDTO>().Single(x => x.ItemCode == "L9");
                    Find<Button>(link, "btnAdd").PerformClick();
                    Find<Button>(link, "btnSave").PerformClick();
                },
                saved => saved.Close(),
                link => link.Close());
            string[] linked = null;
            // Reopening reloads the links, so the grid shows what was stored rather than what was
            // typed.
            Drive(open.PerformClick, link =>
            {
                linked = ((IEnumerable<InstructionLinkDTO>)Find<DataGridView>(link, "dgvLinks").DataSource).Select(x => x.Code).ToArray();
                link.Close();
            });
            list.Dispose();

            Assert.Equal(new[] { "L9" }, linked);
            Assert.Equal(3, kernel.Get<InstructionLinkSetupFacade>().ListMenuInstructionGroups("L1").Count());
        }
    }
}
