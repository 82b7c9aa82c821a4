/*
 * Checks the server's wiring and several facades against the kernel that TestDb.Program() returns.
 * It checks that every job and handler the server runs, along with what they take from the kernel,
 * can be built with all injected properties filled, and how assemblers map a menu item's sizes and
 * option groups. It also checks how organisation settings are stored per branch and feed the
 * request context, and how bill and go-with print jobs are built for network printers and handed
 * out when printing is left to the client. Tests that change static settings or add printers put
 * them back in finally blocks.
 */
using System.Collections.Generic;
using System.Linq;
using Ninject;
using Quartz;
using Ralvario.Infrastructure.Common.Caching;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Quokka.Facade.Assemblers;
using Ralvario.Quokka.Facade.Crm;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Facade.General;
using Ralvario.Quokka.Facade.MenuSync;
using Ralvario.Quokka.Facade.OCConfig;
using Ralvario.Quokka.Facade.OnlineOrder;
using Ralvario.Quokka.Facade.Order;
using Ralvario.Quokka.Facade.Payment;
using Ralvario.Quokka.Facade.Print;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Facade.Settings;
using Ralvario.Quokka.Facade.Sync;
using Ralvario.Quokka.Facade.Version;
using Ralvario.Quokka.Handler.Scheduler;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Hardware.Service;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Xunit;
using Dtos = Ralvario.Quokka.Admin.Facade.Dtos;

namespace Ralvario.Tests.Facade
{
    public class FacadeTests
    {
        /// <summary>Printer 1 as the admin desk sets it up: a network thermal printer at 127.0.0.1.</summary>
        internal static void SetUpNetworkPrinter(IKernel kernel)
        {
            var setup = kernel.Get<PrinterDeviceSetupFacade>();
            // The device-wide values are saved first; UpdateReq then configures printer 1, its
            // second argument naming the same number as PrinterNo.
            setup.SavePrinterDevice(new Dtos.PrinterDeviceDTO { DefaultPrinterIDNo = 1, FeedLinesBeforeCut = 3, FeedLinesBeforePringJob = 0 });
            // PortType NET with an address in PortSetting; the bill test reads this printer back
            // as NET_HPRT at 127.0.0.1.
            Assert.True(setup.UpdateReq(new Dtos.PrinterDeviceItemReq { PrinterNo = 1, PrinterName = "Counter", Thermal = true, ModelType = "Thermal", PortType = "NET", PortSetting = "127.0.0.1" }, 1).Result);
        }

        [Fact]
        public void EveryContractTheServersJobsAndHandlersUseResolvesFromTheKernel()
        {
            var kernel = TestDb.Program();
            // Takes every public concrete class under a Ralvario.Quokka.Handler namespace in the
            // assembly of AbstractJob that is a Quartz IJob or whose name ends in Handler.
            var served = typeof(AbstractJob).Assembly.GetTypes().Where(t => t.IsPublic && t.IsClass && !t.IsAbstract
                && t.Namespace != null && t.Namespace.StartsWith("Ralvario.Quokka.Handler")
                && (typeof(IJob).IsAssignableFrom(t) || t.Name.EndsWith("Handler"))).ToList();
            // A known job in the list shows the filter matched jobs at all, so an empty scan
            // cannot pass.
            Assert.Contains(typeof(JobListCompensationJob), served);
            // What the jobs take from the kernel while they run.
            served.AddRange(new[] { typeof(AccountSalesFacade), typeof(ChannelPaymentFacade), typeof(CheckOutForCrmFacade), typeof(ClientVersionFacade),
                typeof(IGeneralCacheManager), typeof(Ralvario.Quokka.DataSync.Service.IPushCenterService), typeof(ISyncBusDataTableService),
                typeof(ISysParameterService), typeof(InitializeSyncFacade), typeof(KitchenScreenFacade), typeof(LicenseFacade), typeof(MenuSyncDealFacade),
                typeof(MerchantFacade), typeof(OCFacade), typeof(OnlineOrderFacade), typeof(PrintJobListFacade), typeof(SyncCloudConfigFacade),
                typeof(SyncOnlineOrderSourceTypeFacade), typeof(SyncPriceTableConfigFacade), typeof(TableReservationFacade), typeof(TrackingSyncFacade) });
            var failed = new List<string>();
            foreach (var type in served)
            {
                try
                {
                    // A type the kernel cannot build throws; its message is kept and the loop goes
                    // on to the next type.
                    var instance = kernel.Resolve(type, null);
                    // A property marked with InjectAttribute that is still null after resolution
                    // counts as a failure too.
                    foreach (var p in instance.GetType().GetProperties().Where(p => p.IsDefined(typeof(InjectAttribute), true) && p.GetValue(instance) == null))
                        failed.Add(type.Name + "." + p.Name + " left empty");
                }
                catch (System.Exception e)
                {
                    failed.Add(type.Name + ": " + e.Message);
                }
            }
            // One assertion over the whole list, so its message names every type and property that
            // failed.
            Assert.True(failed.Count == 0, string.Join("\n", failed));
        }

        [Fact]
        public void AssemblersListOnlyTheSizesAndOptionGroupsAnItemHas()
        {
            // Size 1 is described as Large; size 2's description is only a space, which is what
            // drops it from the list.
            var item = new MenuItem { ItemCode = "S1", Price = 5m, HappyHourPrice1 = 4m, SubDescription1 = "Large", Price1 = 7m, HappyHourPrice2 = 6m, SubDescription2 = " ", Price2 = 9m };
            // Without Multiple only the base price is listed.
            Assert.Single(MenuItemAssemler.MapperMenuItem(item).PriceList);
            item.Multiple = true;
            var prices = MenuItemAssemler.MapperMenuItem(item).PriceList;
            // Worked through: kind 0 is the base price 5, kind 1 is Large at 7, and size 2 at 9 is
            // left out for its blank description.
            Assert.Equal(new[] { 0, 1 }, prices.Select(x => x.PriceKind));
            Assert.Equal(new[] { 5m, 7m }, prices.Select(x => x.Price));
            // A size takes the happy hour price one number on: size 1 reads HappyHourPrice2.
            Assert.Equal(new[] { 4m, 6m }, prices.Select(x => x.HappyHourPrice));

            // Three link groups of kinds 1, 2 and 3, one sub group SG1, and instructions of kinds
            // 1, 2 and 2; kind 3 has no instruction, so its group is dropped.
            var groups = InstructionlinkGroupAssembler.MapperInstructionlinkGroupList(
                new List<InstructionLinkGroup> { new InstructionLinkGroup { Kind = 1, SubGroupCode = "SG1" }, new InstructionLinkGroup { Kind = 2 }, new InstructionLinkGroup { Kind = 3 } },
                new[] { new SubItemGroup { SubGroupCode = "SG1", SubGroupName1 = "Sauces", SubGroupName2 = "Salsas" } },
                new[] { new InstructionLinkDTO { Kind = 1 }, new InstructionLinkDTO { Kind = 2 }, new InstructionLinkDTO { Kind = 2 } });
            Assert.Equal(new[] { 1, 2 }, groups.Select(x => x.Kind));
            // Group kind 1 takes both names from the sub group whose code it carries.
            Assert.Equal("Sauces", groups[0].SubGroupName1);
            Assert.Equal("Salsas", groups[0].SubGroupName2);
            // Group kind 2 has no sub group code and comes back with an empty code and the name
            // Option2.
            Assert.Equal(("", "Option2"), (groups[1].SubGroupCode, groups[1].SubGroupName1));
            // Both kind 2 instructions land in that group.
            Assert.Equal(2, groups[1].InstructionItems.Count);
        }

        [Fact]
        public void OrgSettingsAreKeptPerBranchAndTheDefaultContextNeedsTheHostsIds()
        {
            var kernel = TestDb.Program();
            var orgs = kernel.Get<IOrganizationSettingService>();
            // Counted before, so later counts show how many settings were added.
            int before = orgs.ListAll(false).Count();
            // Without a merchant id nothing is stored.
            OrgSettingManager.AddOrgSetting(null, "b9", "t1", SysDeployModelEnum.LocalServerNormal);
            Assert.Equal(before, orgs.ListAll(false).Count());

            OrgSettingManager.AddOrgSetting("m9", "b9", "t1", SysDeployModelEnum.LocalServerNormal);
            // GetById takes the branch first, then the merchant.
            var stored = orgs.GetById("b9", "m9");
            // The deploy model passed in is not used: a setting is written as cloud only.
            Assert.Equal(SysDeployModelEnum.CloudOnly, stored.SysDeployModel);
            Assert.Equal("t1", BranchContext.GetSystemToken("m9", "b9"));
            // Adding again for the same branch replaces the token and adds no second setting, as
            // the count after it shows.
            OrgSettingManager.AddOrgSetting("m9", "b9", "t2", SysDeployModelEnum.CloudOnly);
            Assert.Equal("t2", BranchContext.GetSystemToken("m9", "b9"));
            Assert.Equal(before + 1, orgs.ListAll(false).Count());
            // A token of only a space is answered with null.
            Assert.Null(OrgSettingManager.ValidateOrgSetting("m9", "b9", " ", SysDeployModelEnum.CloudOnly));
            // A token the merchant service does not confirm leaves the branch on the token it had.
            StaticConfig.Settings.ServiceUrl = "http://127.0.0.1:" + StandIn.FreePort();
            // ValidateOrgSetting throws MessageException for t3 here, and the token kept for the
            // branch stays t2.
            Assert.Throws<MessageException>(() => OrgSettingManager.ValidateOrgSetting("m9", "b9", "t3", SysDeployModelEnum.CloudOnly));
            Assert.Equal("t2", BranchContext.GetSystemToken("m9", "b9"));

            // The static ids are saved so the finally block can restore them.
            var (merchant, branch) = (QuokkaStaticConfig.MerchantId, QuokkaStaticConfig.BranchId);
            try
            {
                QuokkaStaticConfig.MerchantId = null;
                // With no merchant id in the static config, the default context is not set up and
                // false is returned.
                Assert.False(OrgSettingManager.InitDefaultOrgSetting());
                (QuokkaStaticConfig.MerchantId, QuokkaStaticConfig.BranchId) = ("m9", "b9");
                Assert.True(OrgSettingManager.InitDefaultOrgSetting());
                // Once set up, the request context carries the configured merchant and branch ids.
                Assert.Equal(("m9", "b9"), (RequestContext.MerchantId, RequestContext.BranchId));
            }
            finally
            {
                (QuokkaStaticConfig.MerchantId, QuokkaStaticConfig.BranchId) = (merchant, branch);
                // The request context is set to m1 and b1 again, since the setup above moved it to
                // m9 and b9.
                RequestContext.SetValue("m1", "b1");
            }
        }

        /// <summary>
        /// The server sends to a network printer on the fixed port 9100, so the bill is taken the way
        /// a printing client takes it: built for the printer and handed out, not sent.
        /// </summary>
        [Fact]
        public void ABillForAnOrderIsBuiltForTheNetworkPrinterAndHandedOutOnce()
        {
            var kernel = TestDb.Program();
            SetUpNetworkPrinter(kernel);
            // ClientPrint lives on the shared static settings object, so its value is kept and put
            // back in finally.
            var settings = QuokkaStaticConfig.Settings;
            bool clientPrint = settings.ClientPrint;
            settings.ClientPrint = true;
            try
            {
                // A category is saved first, then item B1 at 6.00 filed under it; two of it make
                // the 12.00 order.
                kernel.Get<MenuCategorySetupFacade>().SaveCategory(new Dtos.MenuCategoryDTO { Code = "SP", Category = "Soups" });
                Assert.True(kernel.Get<MenuItemSetupFacade>().Add(new Dtos.MenuItemDTO { ItemCode = "B1", Description1 = "Soup", Price = 6m,
                    CategoryList = new List<Dtos.CategorySimpleDTO> { new Dtos.CategorySimpleDTO { Category = "Soups" } } }).Result);
                var orderNo = kernel.Get<BalanceFacade>().Balance(new BalanceReq { TableNo = "21", Persons = 1, OpName = "Ann", MachineID = "RalvarioPos1",
                    SourceKind = SourceKindEnum.POS, OpFrom = SourceKindEnum.POS, OrderType = OrderTypeEnum.TableServiceDineIn, Amount = 12m,
                    Items = new List<BalanceItem> { new BalanceItem { ItemCode = "B1", Qty = 2, Price = 6m } } }).OrderNo;
                var print = kernel.Get<PrintFacade>();
                // OrderPrint's message is passed to the assertion so a refusal shows why.
                var sent = print.OrderPrint(new OrderPrintReq { JobKind = PrintJobKindEnum.PrintBill, OrderNo = orderNo, PrintAll = true, MachineID = "RalvarioPos1", OpName = "Ann" });
                Assert.True(sent.Result, sent.Message);
                // Filtering by order number and job kind must find exactly the one bill job.
                var job = Assert.Single(print.ListJobs(new PrintJobQuery { BusinessNo = orderNo, JobKind = (int)PrintJobKindEnum.PrintBill, Take = 10 }));

                var resp = print.GetActiveAsyncPrintJob(job.JobId, false);
                // The first fetch of the job hands it out as one job with one item for printer 1.
                Assert.Equal(PrintProcessResultEnum.Success, resp.Result);
                var item = Assert.Single(Assert.Single(resp.Jobs).Items);
                Assert.Equal(("127.0.0.1", PrinterTypeEnum.NET_HPRT), (item.Printer.PortSetting, item.Printer.PrinterType));
                // The printer commands are joined into one text to search for the bill's lines.
                string text = string.Concat(item.Commands.Select(x => x.CmdText));
                // The line as a customer reads it: the menu's description, then quantity, price and amount.
                Assert.Contains("\nSoup ", text);
                Assert.Contains("2 X ", text);
                // Two at 6.00 give the 12.00 amount searched for.
                Assert.Contains("12.00", text);
                // A job that was handed out is not handed out again.
                Assert.Equal(PrintProcessResultEnum.NotNeed, print.GetActiveAsyncPrintJob(job.JobId, false).Result);
                // Handing the bill out also marks the order as printed.
                Assert.True(kernel.Get<IOrderService>().GetOrderByOrderNo(orderNo).OrderPrinted);
            }
            finally
            {
                settings.ClientPrint = clientPrint;
                // Printer 1 is deleted whatever the outcome, undoing SetUpNetworkPrinter.
                kernel.Get<PrinterDeviceSetupFacade>().Delete("1");
            }
        }

        [Fact]
        public void AGoWithSlipGoesToEveryKitchenPrinterOfTheOrdersItems()
        {
            var kernel = TestDb.Program();
            var setup = kernel.Get<PrinterDeviceSetupFacade>();
            // Device-wide values first, then printers 1 Grill and 2 Bar, both taking go-with
            // messages.
            setup.SavePrinterDevice(new Dtos.PrinterDeviceDTO { DefaultPrinterIDNo = 1, FeedLinesBeforeCut = 3, FeedLinesBeforePringJob = 0 });
            foreach (var (no, name) in new[] { (1, "Grill"), (2, "Bar") })
                Assert.True(setup.UpdateReq(new Dtos.PrinterDeviceItemReq { PrinterNo = no, PrinterName = name, Thermal = true, ModelType = "Thermal", PortType = "NET",
                    PortSetting = "127.0.0.1", GoWithMessage = true }, no).Result);
            var settings = QuokkaStaticConfig.Settings;
            bool clientPrint = settings.ClientPrint;
            settings.ClientPrint = true;
            try
            {
                kernel.Get<MenuCategorySetupFacade>().SaveCategory(new Dtos.MenuCategoryDTO { Code = "GW", Category = "Go with" });
                // Item G1 prints on port 1 and G2 on port 2, so the order's two items name both
                // printers.
                foreach (var (code, port) in new[] { ("G1", 1), ("G2", 2) })
                    Assert.True(kernel.Get<MenuItemSetupFacade>().Add(new Dtos.MenuItemDTO { ItemCode = code, Description1 = code, Price = 5m, PrinterPort = port,
                        CategoryList = new List<Dtos.CategorySimpleDTO> { new Dtos.CategorySimpleDTO { Category = "Go with" } } }).Result);
                var orderNo = kernel.Get<BalanceFacade>().Balance(new BalanceReq { TableNo = "23", Persons = 1, OpName = "Ann", MachineID = "RalvarioPos1",
                    SourceKind = SourceKindEnum.POS, OpFrom = SourceKindEnum.POS, OrderType = OrderTypeEnum.TableServiceDineIn, Amount = 10m,
                    Items = new List<BalanceItem> { new BalanceItem { ItemCode = "G1", Qty = 1, Price = 5m }, new BalanceItem { ItemCode = "G2", Qty = 1, Price = 5m } } }).OrderNo;
                var print = kernel.Get<PrintFacade>();
                Assert.True(print.OrderPrint(new OrderPrintReq { JobKind = PrintJobKindEnum.PrintGoWithMessage, OrderNo = orderNo, PrintAll = true, MachineID = "RalvarioPos1", OpName = "Ann" }).Result);
                // One go-with job is queued for the whole order, not one per printer.
                var job = Assert.Single(print.ListJobs(new PrintJobQuery { BusinessNo = orderNo, JobKind = (int)PrintJobKindEnum.PrintGoWithMessage, Take = 10 }));

                var resp = print.GetActiveAsyncPrintJob(job.JobId, false);
                Assert.Equal(PrintProcessResultEnum.Success, resp.Result);
                var slips = Assert.Single(resp.Jobs).Items;
                // The one job holds a slip per printer; names are sorted so the check does not
                // rest on item order.
                Assert.Equal(new[] { "Bar", "Grill" }, slips.Select(x => x.Printer.PrinterName).OrderBy(x => x));
                // Every slip names table 23 after GO WITH TABLE.
                Assert.All(slips, x => Assert.Contains("GO WITH TABLE: 23", string.Concat(x.Commands.Select(c => c.CmdText))));
            }
            finally
            {
                settings.ClientPrint = clientPrint;
                // Both printers are removed whatever the outcome.
                setup.Delete("1");
                setup.Delete("2");
            }
        }
    }
}
