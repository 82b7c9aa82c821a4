/*
 * Exercises the POS admin facades, resolving each one from the Ninject kernel that TestDb.Program
 * returns; every test starts its own kernel. Refusals are checked in two forms: a facade throwing
 * MessageException, whose message Refusal returns, and a result object whose Result is false and
 * whose Message explains why. Where a test checks a listing, it filters by code prefix so that
 * only rows the test wrote are compared, ignoring any others the database holds.
 */
using System.Collections.Generic;
using System.Linq;
using Ninject;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Xunit;

namespace Ralvario.Tests.Admin
{
    public class AdminTests
    {
        /// <summary>
        /// Runs act and requires it to throw MessageException itself; any other exception, or none,
        /// fails the test. It returns the exception's message for comparison.
        /// </summary>
        private static string Refusal(System.Action act) => Assert.Throws<MessageException>(act).Message;

        [Fact]
        public void AMenuItemWithAnEmptyBadOrTakenFieldIsRefusedWithTheFacadesMessage()
        {
            var kernel = TestDb.Program();
            var items = kernel.Get<MenuItemSetupFacade>();
            // The Drinks category must exist before A1 is added with it in CategoryList.
            kernel.Get<MenuCategorySetupFacade>().SaveCategory(new MenuCategoryDTO { Code = "DR", Category = "Drinks" });
            // A code of only whitespace counts as empty.
            Assert.Equal("ItemCode is required", Refusal(() => items.Add(new MenuItemDTO { ItemCode = " " })));
            // Codes led by ^ ~ _ $ carry a number after the mark.
            Assert.Equal("ItemCode is invalid", Refusal(() => items.Add(new MenuItemDTO { ItemCode = "^A1" })));
            // The same barcode given twice within one item is refused, with the repeated value
            // named in the message.
            Assert.Equal("Barcode 900 is entered more than once", Refusal(() => items.Add(new MenuItemDTO { ItemCode = "A1", BarCode = "900", BarCode2 = "900" })));

            // A1 is stored with barcode 900, so later adds are checked against it.
            Assert.True(items.Add(new MenuItemDTO { ItemCode = "A1", Description1 = "Tea", BarCode = "900", Active = true,
                CategoryList = new List<CategorySimpleDTO> { new CategorySimpleDTO { Category = "Drinks" } } }).Result);
            // 900 was stored in A1's BarCode yet is caught here in BarCode1, so the check covers
            // the different barcode fields of other items.
            Assert.Equal("Barcode 900 is already used by another item", Refusal(() => items.Add(new MenuItemDTO { ItemCode = "A2", BarCode1 = "900" })));
            // An existing code is not thrown as MessageException but returned as Result false with
            // the EntityExist message.
            var again = items.Add(new MenuItemDTO { ItemCode = "A1", Description1 = "Tea" });
            Assert.Equal((false, QuokkaMessage.GetMessage(QuokkaMessageType.EntityExist)), (again.Result, again.Message));
            // Updating A3, which was never added, gives EntityNotExist in the same returned form.
            var missing = items.Update(new MenuItemDTO { ItemCode = "A3" }, "A3");
            Assert.Equal((false, QuokkaMessage.GetMessage(QuokkaMessageType.EntityNotExist)), (missing.Result, missing.Message));
        }

        [Fact]
        public void ASubMenuCodeTypedInTheAdminIsNotHandedOutAgain()
        {
            var kernel = TestDb.Program();
            // $002 is typed by hand, in the same form as the codes drawn automatically below.
            Assert.True(kernel.Get<MenuItemSetupFacade>().Add(new MenuItemDTO { ItemCode = "$002", Description1 = "Sauce", Active = true }).Result);
            // A sub-menu link added without a code draws the next "$" code.
            var link = kernel.Get<SubmenuLinkSetupFacade>().AddSubmenuLink(new SubmenuLinkHeadDTO { Description1 = "Sides", CategoryList = new List<CategorySimpleDTO>() });
            // Passing link.Message as the assertion message shows the facade's refusal text if the
            // drawn code clashed with $002.
            Assert.True(link.Result, link.Message);
        }

        [Fact]
        public void AMenuGroupListsOnlyTheSubCategoryLinksOfItsOwnCategories()
        {
            var kernel = TestDb.Program();
            var groups = kernel.Get<MenuGroupSetupFacade>();
            var categories = kernel.Get<MenuCategorySetupFacade>();
            var links = kernel.Get<SubmenuLinkSetupFacade>();
            // SL9 is the detail item that both sub-menu links list.
            kernel.Get<MenuItemSetupFacade>().Add(new MenuItemDTO { ItemCode = "SL9", Description1 = "Bread", Active = true });
            // Builds two groups, each with one category of the same name and one sub-category
            // link, headed SL1 or SL2, filed under that category.
            foreach (var (group, code, name, head) in new[] { ("SLG1", "SLC1", "SL-Soups", "SL1"), ("SLG2", "SLC2", "SL-Salads", "SL2") })
            {
                groups.Add(new MenuGroupDTO { Code = group, Description = name });
                categories.SaveCategory(new MenuCategoryDTO { Code = code, Category = name, MenuGroupList = new List<MenuGroupDTO> { new MenuGroupDTO { Code = group } } });
                Assert.True(links.AddSubmenuLink(new SubmenuLinkHeadDTO { ItemCode = head, Description1 = name, SubCategory = true,
                    CategoryList = new List<CategorySimpleDTO> { new CategorySimpleDTO { Category = name } },
                    Items = new List<SubmenuLinkDetailDTO> { new SubmenuLinkDetailDTO { SubMenuCode = "SL9" } } }).Result);
            }
            // SL1 is filed under SLC1, which belongs to SLG1, while SL2 belongs to SLG2 only, so
            // SL1 alone may be listed for SLG1.
            Assert.Equal(new[] { "SL1" }, links.ListGroupSubmenuLinkHead("SLG1", true).Select(x => x.ItemCode).Where(x => x.StartsWith("SL")));
        }

        [Fact]
        public void CategoriesAndGroupsKeepTheirCodesAndNamesUniqueAndLinkedGroupsStay()
        {
            var kernel = TestDb.Program();
            var categories = kernel.Get<MenuCategorySetupFacade>();
            var groups = kernel.Get<MenuGroupSetupFacade>();
            Assert.True(groups.Add(new MenuGroupDTO { Code = "MG7", Description = "Dinner" }).Result);
            // Linking CT70 to MG7 is what later blocks deleting the group.
            categories.SaveCategory(new MenuCategoryDTO { Code = "CT70", Category = "Noodles", MenuGroupList = new List<MenuGroupDTO> { new MenuGroupDTO { Code = "MG7" } } });
            // The same code with a new name is refused on the code; the next line sends a new code
            // with the same name, which is refused on the name, and CT71 is not saved.
            Assert.Equal("Category code:CT70 is exist", Refusal(() => categories.SaveCategory(new MenuCategoryDTO { Code = "CT70", Category = "Rice" })));
            Assert.Equal("Category:Noodles is exist", Refusal(() => categories.SaveCategory(new MenuCategoryDTO { Code = "CT71", Category = "Noodles" })));
            Assert.Null(categories.Get("CT71"));

            // Deleting a group that a category links to is refused, and the group is still there
            // afterwards.
            Assert.Equal("This item can not be delete that is used for category database.", Refusal(() => groups.Delete("MG7")));
            Assert.NotNull(groups.Get("MG7"));
            // The printer device has slots 1 to 14.
            var printer = kernel.Get<PrinterDeviceSetupFacade>().UpdateReq(new PrinterDeviceItemReq { PrinterNo = 15, ModelType = "Thermal", PortType = "NET", PortSetting = "127.0.0.1" }, 15);
            // Unlike the category and group refusals, the out-of-range printer number comes back
            // in the result rather than as an exception.
            Assert.Equal((false, "PrinterNo is out of range"), (printer.Result, printer.Message));
        }

        [Fact]
        public void AStaffMemberATablePageAndADrawerAreRenamedWithWhatPointsAtThem()
        {
            var kernel = TestDb.Program();
            var staff = kernel.Get<UserAccessSetupFacade>();
            // Renaming ANNA to ANNE moves the record, so the old name no longer finds it.
            Assert.True(staff.AddUserAccess(new UserAccessReq { StaffName = "ANNA", FirstName = "Anna", SecureCode = "1234" }).Result);
            Assert.True(staff.UpdateUserAccess("ANNA", new UserAccessReq { StaffName = "ANNE", FirstName = "Anne", SecureCode = "1234" }).Result);
            Assert.Null(staff.GetUserAccess("ANNA"));
            Assert.Equal("Anne", staff.GetUserAccess("ANNE").FirstName);

            var pages = kernel.Get<TablePageSetupFacade>();
            var tables = kernel.Get<TableSetSetupFacade>();
            Assert.True(pages.Add(new TablePageDTO { PageNo = 71, Description = "Patio" }).Result);
            // T71 points at page 71 through PageFlag.
            Assert.True(tables.Add(new TableSetDTO { TableNo = "T71", PageFlag = 71 }).Result);
            // The string "71" names the page to change; the DTO carries its new number, 72.
            Assert.True(pages.Update(new TablePageDTO { PageNo = 72, Description = "Patio" }, "71").Result);
            Assert.Null(pages.Get("71"));
            // Renumbering the page also moved T71's PageFlag from 71 to 72.
            Assert.Equal(("Patio", 72), (pages.Get("72").Description, tables.GetTableSetDTO("T71").PageFlag));

            var drawers = kernel.Get<DrawerDeviceSetupFacade>();
            Assert.True(drawers.Add(new DrawerDeviceDTO { DrawerNo = "D7", Enabled = true }).Result);
            // D7 becomes the default drawer before it is renamed.
            drawers.SaveDrawerSetting(new DrawerSettingDTO { DefaultDrawerNo = "D7" });
            Assert.True(drawers.Update(new DrawerDeviceDTO { DrawerNo = "D8", Enabled = true }, "D7").Result);
            var setting = drawers.GetDrawerSetting();
            // The default setting follows the rename to D8.
            Assert.Equal("D8", setting.DefaultDrawerNo);
            // Of the drawer numbers starting with D, D8 must be the only one, so D7 no longer
            // appears in the listing.
            Assert.Equal(new[] { "D8" }, setting.Items.Select(x => x.DrawerNo).Where(x => x.StartsWith("D")));
        }

    }
}
