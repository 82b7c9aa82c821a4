/*
 * Runs the menu setup and till code through a kernel from TestDb.Program and checks the results
 * each side reads back: items, categories, groups, tags, preset notes, sold-out and stock state,
 * and price tables. Every test starts from Program, which makes sure the PDRK category exists
 * before anything is added to it. Each test uses its own item, category and tag codes, and the
 * cloud test restores the RequestContext it changed.
 */
using System.Collections.Generic;
using System.Linq;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Quokka.Data.Repository.dbStructrue;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Facade.Product;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Online.Service.Application;
using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Enums;
using Ralvario.Quokka.Product.Service.Domain.Repository;
using Ralvario.Quokka.Product.Service.Domain.Respository;
using Xunit;

namespace Ralvario.Tests.Products
{
    public class ProductsTests
    {
        /// <summary>
        /// Builds an active item priced 12.5 that sits in the PDRK category, the one Program seeds.
        /// The barcode is null unless one is passed.
        /// </summary>
        private static MenuItemDTO Item(string code, string barcode = null) => new MenuItemDTO
        {
            ItemCode = code, Description1 = "Item " + code, Price = 12.5m, Active = true, BarCode = barcode,
            CategoryList = new List<CategorySimpleDTO> { new CategorySimpleDTO { Code = "PDRK", Category = "P-Drinks", OrderIndex = 3 } }
        };

        private static IKernel Program()
        {
            var kernel = TestDb.Program();
            // The category may already be there from an earlier call on the same database, so it
            // is saved only when missing. Saving it again would be refused as a reused code and
            // name.
            if (kernel.Get<IMenuCategoryService>().GetById("PDRK") == null)
                kernel.Get<MenuCategorySetupFacade>().SaveCategory(new MenuCategoryDTO { Code = "PDRK", Category = "P-Drinks", ShowOnPOSMenu = true });
            return kernel;
        }

        [Fact]
        public void AdminAddsAnItemWithItsCategoryAndThePosListsIt()
        {
            var kernel = Program();
            var admin = kernel.Get<MenuItemSetupFacade>();
            // Add hands back a result whose Result is true when the item is stored.
            Assert.True(admin.Add(Item("P100")).Result);

            var read = admin.Get("P100");
            Assert.Equal("P-Drinks", Assert.Single(read.CategoryList).Category);
            // The till looks items up by the category's name, "P-Drinks", not by its code.
            var listed = kernel.Get<MenuQueryFacade>().ListCategoryCodeMenuItems("P-Drinks");
            Assert.Contains(listed, x => x.ItemCode == "P100");
            // A category code or name already in use is refused.
            Assert.Throws<MessageException>(() => kernel.Get<MenuCategorySetupFacade>().SaveCategory(new MenuCategoryDTO { Code = "PDRK", Category = "Other" }));
            // The code POTH is new, so this refusal comes from the name clash alone.
            Assert.Throws<MessageException>(() => kernel.Get<MenuCategorySetupFacade>().SaveCategory(new MenuCategoryDTO { Code = "POTH", Category = "P-Drinks" }));
        }

        [Fact]
        public void TheTillsMenuListsTheItemsSetUpInTheAdminUnderTheirCategories()
        {
            var kernel = Program();
            kernel.Get<MenuGroupSetupFacade>().Add(new MenuGroupDTO { Code = "PMG4", Description = "Lunch" });
            var categories = kernel.Get<MenuCategorySetupFacade>();
            // The category is tied to group PMG4 through a group entry that carries only the code.
            categories.SaveCategory(new MenuCategoryDTO { Code = "PNDL", Category = "P-Noodles", Enable = true, MenuGroupList = new List<MenuGroupDTO> { new MenuGroupDTO { Code = "PMG4" } } });
            kernel.Get<ItemTagSetupFacade>().Add(new ItemTagDTO { Code = "PHOT", Description1 = "Hot" });
            var admin = kernel.Get<MenuItemSetupFacade>();
            var item = Item("P400");
            item.CategoryList = new List<CategorySimpleDTO> { new CategorySimpleDTO { Code = "PNDL", Category = "P-Noodles" } };
            item.ItemTagCodes = "PHOT";
            Assert.True(admin.Add(item).Result);

            // Assert.Single checks that PMG4 has exactly one category holding exactly one item,
            // P400.
            var menu = Assert.Single(kernel.Get<MenuQueryFacade>().ListGroupCategoryMenuItems("PMG4", 0));
            Assert.Equal("P400", Assert.Single(menu.MenuItems).ItemCode);
            // A batch edit that leaves ItemTagCodes out keeps the tags.
            admin.BatchUpdate(new MenuItemBatchEditReq { ItemCodes = new[] { "P400" }, FieldInfo = new MenuItemBatchEditFieldReq { Active = true } });
            Assert.Equal("PHOT", admin.Get("P400").ItemTagCodes);
            // For this category, CultureCategory comes back equal to the plain name.
            Assert.Equal("P-Noodles", Assert.Single(admin.ListCategoryMenuItems("P-Noodles")).CultureCategory);
            Assert.Contains(categories.ListRefer(), x => x.CategoryCode == "PNDL" && x.CultureCategory == "P-Noodles");
            // PDEL has no items, so the delete has nothing to get in its way.
            categories.SaveCategory(new MenuCategoryDTO { Code = "PDEL", Category = "P-Gone" });
            Assert.True(categories.Delete("PDEL").Result);
        }

        [Fact]
        public void OnTheCentreTagsListedByCodeAreTheMerchantsOwn()
        {
            // Program seeds PDRK before the deploy type is switched to Cloud.
            var kernel = Program();
            // The centre's own upgrade gives the tables their merchant and branch columns.
            TestDb.Use(DeployTypeEnum.Cloud);
            // The structure update runs after Use, so it applies the centre's layout with the
            // merchant and branch columns.
            SqliteUpdateStructrue.updateStructrue();
            try
            {
                // Two merchants on the centre keep a tag under the same code.
                var tags = kernel.Get<ItemTagSetupFacade>();
                // Adds that follow are stored under merchant m2, branch b2.
                RequestContext.SetValue("m2", "b2");
                Assert.True(tags.Add(new ItemTagDTO { Code = "PCLD", Description1 = "Theirs" }).Result);
                RequestContext.SetValue("m1", "b1");
                Assert.True(tags.Add(new ItemTagDTO { Code = "PCLD", Description1 = "Mine" }).Result);

                // The lookup runs with m1/b1 current, so only the row m1 added comes back,
                // although both rows share the code PCLD.
                var listed = kernel.Get<IItemTagService>().ListByCodes(new List<string> { "PCLD" });
                Assert.Equal("Mine", Assert.Single(listed).Description1);
            }
            finally
            {
                // Both PCLD rows are removed whatever the outcome, and the context is left on
                // m1/b1.
                TestDb.Exec("DELETE FROM itemtag WHERE Code = 'PCLD'");
                RequestContext.SetValue("m1", "b1");
            }
        }

        [Fact]
        public void NotesOfAGroupReachTheTillActiveAndASingleNoteIsKeptByItsBuzId()
        {
            var kernel = Program();
            // The group is added with two notes in the order Mild, then Hot, and neither note sets
            // Active.
            Assert.True(kernel.Get<PresetNoteGroupSetupFacade>().AddApi(new PresetNoteGroupDTO { NoteGroupCode = "PNG5", NoteGroupName1 = "Spice",
                Items = new List<PresetNoteDTO> { new PresetNoteDTO { Notes1 = "Mild" }, new PresetNoteDTO { Notes1 = "Hot" } } }).Result);
            var item = Item("P500");
            item.NoteGroupCode = "PNG5";
            kernel.Get<MenuItemSetupFacade>().Add(item);
            var till = kernel.Get<MenuQueryFacade>().GetMenuItemRelateInfo("P500").MenuNoteList;
            // The till gets the notes in the order they were added, and each one comes back
            // active.
            Assert.Equal(new[] { "Mild", "Hot" }, till.Select(x => x.Notes1));
            Assert.All(till, x => Assert.True(x.Active));

            // As the note routes and the admin desk call it: by BuzId, without the group.
            var notes = kernel.Get<PresetNotesSetupFacade>();
            // The note's BuzId, turned into a string, is the only key that Get, Update,
            // RefreshArrange and Delete receive.
            var key = notes.ListByGroup("PNG5").Single(x => x.Notes1 == "Hot").BuzId.ToString();
            Assert.Equal("Hot", notes.Get(key).Notes1);
            // The DTO carries the new text and the group code; the key picks which note changes.
            Assert.True(notes.Update(new PresetNotesDTO { NoteGroupCode = "PNG5", Notes1 = "Very hot" }, key).Result);
            notes.RefreshArrange(new[] { new ArrangeItemDTO { KeyCode = key, OrderIndex = 7 } });
            // Both the new text and the new OrderIndex, 7, are read back under the same key.
            Assert.Equal(("Very hot", 7), (notes.Get(key).Notes1, notes.Get(key).OrderIndex));
            Assert.True(notes.Delete(key).Result);
            // Once the note is deleted, Get returns null instead of throwing.
            Assert.Null(notes.Get(key));
        }

        [Fact]
        public void ItemCodesAndBarcodesAreChecked()
        {
            var admin = Program().Get<MenuItemSetupFacade>();
            Assert.True(admin.Add(Item("P200", "9300001")).Result);
            // The same barcode on another item, twice on one item, or a prefixed code without a number.
            Assert.Throws<MessageException>(() => admin.Add(Item("P201", "9300001")));
            var twice = Item("P202", "9300002");
            // BarCode2 repeats the item's own first barcode.
            twice.BarCode2 = "9300002";
            Assert.Throws<MessageException>(() => admin.Add(twice));
            // Per the comment above, "^A1" is a prefixed code without a number.
            Assert.Throws<MessageException>(() => admin.Add(Item("^A1")));
            // Adding an existing code again is refused without an exception.
            Assert.False(admin.Add(Item("P200", "9300001")).Result);
        }

        [Fact]
        public void SoldOutFlagAndEmptyStockBothCountAsSoldOut()
        {
            var kernel = Program();
            kernel.Get<MenuItemSetupFacade>().Add(Item("P300"));
            kernel.Get<MenuItemSetupFacade>().Add(Item("P301"));
            var menu = kernel.Get<MenuQueryFacade>();
            var repo = kernel.Get<IMenuItemRepository>();

            // P300 is only flagged as sold out. P301 gets stock control with 2 in stock, so it is
            // not sold out yet.
            Assert.True(menu.MenuItemSoldOut(new ItemSoldOutReq { ItemCode = "P300", IsSoldOut = true }));
            Assert.True(menu.MenuItemStockControl(new ItemStockControlReq { ItemCode = "P301", StockControl = true, StockQty = 2 }).Result);
            var soldOut = repo.GetSoldOutItems().Select(x => x.ItemCode).ToList();
            Assert.Contains("P300", soldOut);
            Assert.DoesNotContain("P301", soldOut);

            // Selling the last two brings the stock to 0; a copy read before that sale is stale and is refused.
            var service = kernel.Get<IMenuItemService>();
            // Both reads return the same row, with a StockQty of 2.
            var item = service.GetById("P301");
            var stale = service.GetById("P301");
            // Taking 2 from 2 leaves 0 in stock.
            Assert.True(service.UpdateMenuItemStock(item, -2));
            // The stale copy still shows 2, so this update is refused. The stock stays at 0 rather
            // than falling to -1.
            Assert.False(service.UpdateMenuItemStock(stale, -1));
            Assert.Equal(0m, service.GetById("P301").StockQty);
            // P301's sold-out flag was never set; stock control with a quantity of 0 is enough to
            // put it on the sold-out list.
            Assert.Contains("P301", repo.GetSoldOutItems().Select(x => x.ItemCode));

            Assert.True(menu.MenuItemSoldOut(new ItemSoldOutReq { ItemCode = "P300", IsSoldOut = false }));
            Assert.DoesNotContain("P300", repo.GetSoldOutItems().Select(x => x.ItemCode));
            // An item code with no matching item throws instead of returning false.
            Assert.Throws<MessageException>(() => menu.MenuItemSoldOut(new ItemSoldOutReq { ItemCode = "NOPE", IsSoldOut = true }));
        }

        [Fact]
        public void OnlyValidPriceTablesAreReadAndTheirListsSplit()
        {
            var kernel = Program();
            var repo = kernel.Get<IPriceTableConfigRepository>();
            // The item codes and channels are comma-separated strings. ItemTypes is stored but not
            // checked below.
            repo.Add(new PriceTableConfig { PriceTableCode = "PT1", PriceTableName = "Kiosk", PriceType = PriceTypeEnum.Fixed_Price, Amount = 1m, ItemCodes = "P100,P200", Channels = "2,3", ItemTypes = "1" });
            repo.Add(new PriceTableConfig { PriceTableCode = "PT2", PriceTableName = "Old", PriceType = PriceTypeEnum.Fixed_Price, Amount = 1m, ItemCodes = "P100" });
            // Once its status is set to 1, PT2 is expected to drop out of the list.
            repo.updateStatus("PT2", 1);

            var dtos = kernel.Get<IPriceTableConfigService>().ListPriceTableConfigDTOs();
            Assert.DoesNotContain(dtos, x => x.PriceTableCode == "PT2");
            var dto = Assert.Single(dtos, x => x.PriceTableCode == "PT1");
            // The codes are split on commas. Their order is not part of the check, so they are
            // sorted before comparing.
            Assert.Equal(new[] { "P100", "P200" }, dto.ItemCodes.OrderBy(x => x));
            // The channels "2,3" are parsed into the integers 2 and 3, in order.
            Assert.Equal(new[] { 2, 3 }, dto.Channels);
            // CategoryCodes was never set, so it stays null rather than becoming an empty list.
            Assert.Null(dto.CategoryCodes);
        }
    }
}
