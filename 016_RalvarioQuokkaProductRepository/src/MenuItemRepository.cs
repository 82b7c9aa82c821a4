/*
 * Reads and updates menu items with Dapper on top of a base repository. The SQL is built from the
 * base's table name and column list, joins items to categories through categorymenuitem when
 * category code, course code or order index is needed, and appends a GetMerSqlCon fragment for
 * each table alias involved. Every query opens its own connection in a using block and returns
 * Dapper's Query result, which is buffered by default, so rows are read before the connection is
 * disposed. Writes pass column names and an anonymous object of values to the base's UpdatePartial
 * helpers. The sold-out and stock methods all work on the SoldOut, SoldOutSyncFlag, StockControl
 * and StockQty columns.
 */
using System.Linq;
using Dapper;
using System.Collections.Generic;
using System;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Repository;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Product.Repository
{
    /// <summary>
    /// Menu item repository whose queries all use the item table under alias A, with
    /// categorymenuitem as C and category as B whenever categories are joined.
    /// </summary>
    public class MenuItemRepository : BaseRepository<MenuItem>, IMenuItemRepository
    {
        /// <summary>
        /// Overrides the base repository's column list for MenuItem. Dapper maps result columns
        /// onto MenuItem properties by matching names, so each entry must name both a real table
        /// column and a property.
        /// </summary>
        public override string[] ListColumns()
        {
            return new[]
            {
                "BarCode",
                "BarCode1",
                "BarCode2",
                "BarCode3",
                "ButtonColor",
                "FontColor",
                "Instruction",
                "Multiple",
                "Price1",
                "Price2",
                "Price3",
                "SubDescription",
                "SubDescription1",
                "SubDescription2",
                "SubDescription3",
                "PackagePrice",
                "PackagePrice1",
                "PackagePrice2",
                "PackagePrice3",
                "ItemCode",
                "Description1",
                "Description2",
                "Price",
                "TaxRate",
                "Active",
                "PrinterPort",
                "ItemDescription1",
                "ItemDescription2",
                "ItemDescription3",
                "ItemDescription4",
                "FontName",
                "FontSize",
                "FontBold",
                "FontItalic",
                "FontUnderline",
                "FontStrikeout",
                "AllowDiscount",
                "JobListColor",
                "OpenPrice",
                "PrinterPort1",
                "PrinterPort2",
                "HappyHourPrice1",
                "HappyHourPrice2",
                "HappyHourPrice3",
                "HappyHourPrice4",
                "DefaultQty",
                "SubDescriptionSwap",
                "MainPosition",
                "POSPosition",
                "KitchenScreenFontColor",
                "PrinterPort3",
                "ItemGroup",
                "NoteGroupCode",
                "OnlyShowOnSubMenu",
                "ButtonColor1",
                "FontName1",
                "FontColor1",
                "FontSize1",
                "FontBold1",
                "FontItalic1",
                "FontUnderline1",
                "FontStrikeout1",
                "PhoneOrderPosition",
                "AutoPopSpellInstructionKeyboard",
                "KitchenScreen1",
                "KitchenScreen2",
                "KitchenScreen3",
                "KitchenScreen4",
                "Scalable",
                "WeekendPrice",
                "WeekendPrice1",
                "WeekendPrice2",
                "WeekendPrice3",
                "PicturePath",
                "PictureCloudAddr",
                "Description3",
                "Description4",
                "TimeChargeItem",
                "SoldOut",
                "PromotionItem",
                "CanBeRedeemItem",
                "TareWeight",
                "Cost",
                "Cost1",
                "Cost2",
                "Cost3",
                "QuantityFollowByPeopleCount",
                "RedeemPoints",
                "OnlineOrderItem",
                "OtherChargeItem",
                "WeightDivideMeasureAsQty",
                "MeasureWeight",
                "BorderColor",
                "SubCategory",
                "MaximumQty",
                "TimeConsumingItem",
                "OnlineStatus",
                "QRCodeStatus",
                "OnlinePrice1",
                "OnlinePrice2",
                "OnlinePrice3",
                "OnlinePrice4",
                "OnlinePicturePath",
                "OnlinePictureCloudAddr",
                "OnlineDisplayName1",
                "OnlineDisplayName2",
                "StockControl",
                "StockQty",
                "DVersion",
                "AllowGift",
                "DoNotAutoEnterSubmenuPage",
                "SoldOutSyncFlag",
                "Recommended",
                "PricePicture1",
                "PricePictureCloudAddr1",
                "PricePicture2",
                "PricePictureCloudAddr2",
                "PricePicture3",
                "PricePictureCloudAddr3",
                "PricePicture4",
                "PricePictureCloudAddr4",
                "BgColor",
                "ItemFontColor",
                "XeroAccountCode",
                "XeroAccountId",
                "EnableRewardPoints",
                "PointsRedemptionMultiplier",
                "RequiredPoints1",
                "RequiredPoints2",
                "RequiredPoints3",
                "RequiredPoints4"
            };
        }

        
        /// <summary>
        /// Looks up one item by code with only the listed columns and no category join. It returns
        /// null when no row matches, and when several rows share the code the first one the
        /// database returns is taken, since there is no ORDER BY.
        /// </summary>
        public MenuItem getSimpleByItemCode(string itemCode)
        {
            using (var conn = GetDbConnection())
            {
                return conn.Query<MenuItem>($"select {GetColumns()} from {GetTableName()} where ItemCode = @ItemCode", new
                {
                    ItemCode = itemCode
                })
                .FirstOrDefault();
            }
        }

        /// <summary>
        /// Overload for many codes at once, again with only the listed columns and no category
        /// data.
        /// </summary>
        public IEnumerable<MenuItem> getSimpleByItemCode(IEnumerable<string> itemCodes)
        {         
            using (var conn = GetDbConnection())
            {
                // Dapper expands the IN @ItemCodes sequence into one parameter per element, so
                // itemCodes must be an enumerable of strings and not a single string.
                return conn.Query<MenuItem>($"select {GetColumns()} from {GetTableName()} where ItemCode IN @ItemCodes", new
                {
                    ItemCodes = itemCodes
                });
            }
        }
        
        /// <summary>
        /// Returns an item's full row together with its category's Code and CourseCode, which come
        /// back as CategoryCode and CourseCode.
        /// </summary>
        public IEnumerable<MenuItem> ListByItemCode(string itemCode)
        {
            using (var conn = GetDbConnection())
            {
                // The INNER JOIN gives one row per category link and drops items with no link. An
                // item linked to two categories comes back twice, and an item with none comes back
                // as an empty sequence. The LEFT JOIN keeps a link whose category row is missing,
                // leaving CategoryCode and CourseCode null. Each GetMerSqlCon fragment follows a
                // condition with nothing between them, so a fragment must bring its own connective
                // or be empty.
                return conn.Query<MenuItem>($"select A.*,B.Code as CategoryCode,B.CourseCode from {GetTableName()} A" +
                    $" INNER JOIN categorymenuitem C on C.ItemCode=A.ItemCode LEFT JOIN category B ON C.Category=B.Category where A.ItemCode = @ItemCode {GetMerSqlCon("A")} {GetMerSqlCon("B")} {GetMerSqlCon("C")}", new
                    {
                        ItemCode = itemCode
                    });
            }
        }
        /// <summary>
        /// Same query as ListByItemCode, but for a set of codes. Each item still yields one row per
        /// category link.
        /// </summary>
        public IEnumerable<MenuItem> ListByItemCodes(IEnumerable<string> itemCodes)
        {
            using (var conn = GetDbConnection())
            {
                return conn.Query<MenuItem>($"select A.*,B.Code as CategoryCode,B.CourseCode from {GetTableName()} A" +
                    $" INNER JOIN categorymenuitem C on C.ItemCode=A.ItemCode LEFT JOIN category" +
                    $" B ON C.Category=B.Category where A.ItemCode IN @ItemCodes {GetMerSqlCon("A")} {GetMerSqlCon("B")} {GetMerSqlCon("C")}", new
                    {
                        ItemCodes = itemCodes
                    });
            }
        }

        /// <summary>
        /// Skips the category join, so items with no categorymenuitem link are still returned, one
        /// row each, and CategoryCode stays unset.
        /// </summary>
        public IEnumerable<MenuItem> ListByItemCodesWithNoCategory(IEnumerable<string> itemCodes)
        {
            using (var conn = GetDbConnection())
            {
                return conn.Query<MenuItem>($"select A.* from {GetTableName()} A" +
                    $" where A.ItemCode IN @ItemCodes {GetMerSqlCon("A")}", new
                    {
                        ItemCodes = itemCodes
                    });
            }
        }

        /// <summary>
        /// Lists the items linked to one category, with the link's OrderIndex, sorted by the item's
        /// MainPosition.
        /// </summary>
        public IEnumerable<MenuItem> ListCategoryMenuItems(string category)
        {
            using (var conn = GetDbConnection())
            {
                // Putting C.Category = @Category in the ON clause of the INNER JOIN drops every
                // link to other categories, so each item appears once per matching link row.
                return conn.Query<MenuItem>($"select A.*,B.Code as CategoryCode,B.CourseCode,C.OrderIndex from {GetTableName()} A" +
                    $" INNER JOIN categorymenuitem C on C.ItemCode=A.ItemCode and C.Category =@Category" +
                    $" LEFT JOIN category B ON C.Category=B.Category where 1=1 {GetMerSqlCon("A")} {GetMerSqlCon("B")} {GetMerSqlCon("C")} ORDER BY A.MainPosition", new
                {
                    Category = category
                });
            }
        }

        /// <summary>
        /// Runs the same query as ListCategoryMenuItems, matching the category argument against
        /// categorymenuitem.Category.
        /// </summary>
        public IEnumerable<MenuItem> ListCategoryCodeMenuItems(string category)
        {
            using (var conn = GetDbConnection())
            {
                return conn.Query<MenuItem>($"select A.*,B.Code as CategoryCode,B.CourseCode,C.OrderIndex from {GetTableName()} A" +
                    $" INNER JOIN categorymenuitem C on C.ItemCode=A.ItemCode and C.Category=@Category" +
                    $" LEFT JOIN category B ON C.Category=B.Category where 1=1 {GetMerSqlCon("A")} {GetMerSqlCon("B")} {GetMerSqlCon("C")} ORDER BY A.MainPosition", new
                {
                    Category = category
                });
            }
        }

        /// <summary>
        /// WHERE 1=1 lets the merchant conditions filter rows rather than join into the LEFT JOIN.
        /// </summary>
        public IEnumerable<MenuItem> ListAllMenuItems()
        {
            // Lists every linked item once per category link, grouped by category and then by
            // MainPosition. An item in three categories appears three times, once under each.
            using (var conn = GetDbConnection())
            {
                return conn.Query<MenuItem>($"select A.*,B.Code as CategoryCode,B.CourseCode from {GetTableName()} A" +
                    $" INNER JOIN categorymenuitem C on C.ItemCode=A.ItemCode" +
                    $" LEFT JOIN category B ON C.Category=B.Category WHERE 1=1 {GetMerSqlCon("A")} {GetMerSqlCon("B")} {GetMerSqlCon("C")} ORDER BY C.Category,A.MainPosition");
            }
        }

        /// <summary>
        /// Returns only item codes. GetMerSqlCon is called without an alias here because the
        /// single-table query has no alias.
        /// </summary>
        public IEnumerable<string> ListItemCodeByItemGroup(string itemGroup)
        {
            using (var conn = GetDbConnection())
            {
                return conn.Query<string>($"select ItemCode from {GetTableName()} where ItemGroup =@ItemGroup {GetMerSqlCon()}", new
                {
                    ItemGroup = itemGroup
                });
            }
        }

        /// <summary>
        /// Item codes in one category. The comma join acts as an inner join, and the group by
        /// collapses duplicate link rows so each code appears once.
        /// </summary>
        public IEnumerable<string> ListItemCodeByCategoryName(string categoryName)
        {
            using (var conn = GetDbConnection())
            {
                return conn.Query<string>($"select A.ItemCode from {GetTableName()} A,categorymenuitem B where A.ItemCode = B.ItemCode AND B.Category =@Category {GetMerSqlCon("A")} {GetMerSqlCon("B")} group by A.ItemCode", new
                {
                    Category = categoryName
                });
            }
        }
        
        public int CountItemByCategory(string category)
        {
            using (var conn = GetDbConnection())
            {
                // Counts joined rows rather than distinct codes, so an item with two link rows to
                // the same category counts twice. A count query always yields one row, so the
                // result is 0 when nothing matches.
                return conn.Query<int>($"select count(*) from {GetTableName()} A,categorymenuitem B where A.ItemCode = B.ItemCode AND B.Category =@Category {GetMerSqlCon("A")} {GetMerSqlCon("B")}", new
                {
                    Category = category
                }).FirstOrDefault();
            }
        }

        /// <summary>
        /// Counts items whose ItemGroup equals the name. The result is 0 for an unknown group.
        /// </summary>
        public int CountItemByItemGroup(string itemGroupName)
        {
            using (var conn = GetDbConnection())
            {
                return conn.Query<int>($"select count(*) from {GetTableName()} where ItemGroup =@ItemGroup {GetMerSqlCon()}", new
                {
                    ItemGroup = itemGroupName
                }).FirstOrDefault();
            }
        }

        /// <summary>
        /// Sets the same ItemGroup on every listed item in one call to the base's multi-id update.
        /// </summary>
        public void UpdateItemGroupName(IEnumerable<string> itemCodes, string newGroupName)
        {
            UpdatePartialByIds(itemCodes, new[] { "ItemGroup" }, new
            {
                ItemGroup = newGroupName
            });
        }

        /// <summary>
        /// Writes the new value into a Category column of the item table for each listed code. That
        /// column is not among ListColumns, and the categorymenuitem links are left untouched.
        /// </summary>
        public void UpdateItemCategory(IEnumerable<string> itemCodes, string newCategory)
        {
            UpdatePartialByIds(itemCodes, new[] { "Category" }, new
            {
                Category = newCategory
            });
        }

        /// <summary>
        /// Changes only MainPosition, the key the category listings sort by.
        /// </summary>
        public void UpdateItemMainPosition(string itemCode, int mainPosition)
        {
            UpdatePartialById(itemCode, new[] { "MainPosition" }, new
            {
                MainPosition = mainPosition
            });
        }
        
        /// <summary>
        /// Records a sold-out change together with its time and the sync flag, so that
        /// SoldOutNeedToSync can later pick the item up when the flag is true.
        /// </summary>
        public void UpdateMenuItemSoldOut(string itemCode, bool isSoldOut, DateTime updateTime, bool soldOutSyncFlag)
        {
            UpdatePartialById(itemCode, new[] { "SoldOut", "SoldOutUpdateTime", "SoldOutSyncFlag" }, new
            {
                SoldOut = isSoldOut, SoldOutUpdateTime = updateTime, SoldOutSyncFlag = soldOutSyncFlag
            });
        }

        /// <summary>
        /// Updates the time and sync flag but leaves SoldOut as it is, for example to clear the
        /// flag once a change has been pushed.
        /// </summary>
        public void UpdateMenuItemSoldOutSync(string itemCode, DateTime updateTime, bool soldOutSyncFlag)
        {
            UpdatePartialById(itemCode, new[] { "SoldOutUpdateTime", "SoldOutSyncFlag" }, new
            {
                SoldOutUpdateTime = updateTime, SoldOutSyncFlag = soldOutSyncFlag
            });
        }

        /// <summary>
        /// Sets the local picture path and cloud address together. UpdateItemCloudImageInfo touches
        /// only cloud addresses.
        /// </summary>
        public void UpdateItemImageInfo(string itemCode, string picturePath, string pictureCloudAddr)
        {
            UpdatePartialById(itemCode, new[] { "PicturePath", "PictureCloudAddr" }, new
            {
                PicturePath = picturePath, PictureCloudAddr = pictureCloudAddr
            });
        }
        /// <summary>
        /// Lists items for several categories, sorted by category and then MainPosition, with each
        /// link's OrderIndex.
        /// </summary>
        public IEnumerable<MenuItem> ListMenuItemByCategories(IEnumerable<string> categoryList)
        {
            using (var conn = GetDbConnection())
            {
                // The derived table C filters categorymenuitem first and groups by ItemCode,
                // Category and OrderIndex, so identical link rows collapse into one.
                // GetMerSqlCon() has no alias inside it because it runs against the unaliased
                // inner table. categoryList.ToArray() materialises the input once for Dapper's IN
                // expansion.
                return conn.Query<MenuItem>($"select {GetColumns("A")},B.Code as CategoryCode,B.CourseCode,C.OrderIndex " +
                    $"from {GetTableName()} A INNER JOIN (select ItemCode,Category,OrderIndex from categorymenuitem C where Category in @Category {GetMerSqlCon()}" +
                    $"\r\n GROUP BY ItemCode, Category,OrderIndex) C on C.ItemCode=A.ItemCode " +
                    $"LEFT JOIN category B ON C.Category=B.Category WHERE 1=1 {GetMerSqlCon("A")} {GetMerSqlCon("B")} ORDER BY B.Category, A.MainPosition",
                    new
                    {
                        Category = categoryList.ToArray()
                    });
            }
        }
        /// <summary>
        /// Returns the items flagged with Instruction = 1.
        /// </summary>
        public IEnumerable<MenuItem> ListAllInstruction()
        {
            using (var conn = GetDbConnection())
            {
                return conn.Query<MenuItem>($"select {GetColumns()} from {GetTableName()} where Instruction = 1" +
                    $" {GetMerSqlCon()}");
            }
        }

        /// <summary>
        /// Adds qty to the StockQty already held in menuItem and raises DVersion by 0.01, passing
        /// the old DVersion to the versioned update and returning its result. For example, StockQty
        /// 10, qty -3 and DVersion 1.00 write StockQty 7 and DVersion 1.01. Because the new values
        /// come from menuItem and not from the database, the item passed in must be the row as last
        /// read. SoldOutSyncFlag is written back unchanged.
        /// </summary>
        public bool UpdateMenuItemStock(MenuItem menuItem, decimal qty)
        {
            using (var conn = GetDbConnection())
            {
                return UpdatePartialByIdWithVersion(menuItem.ItemCode, new[] { "StockQty", "SoldOutSyncFlag" }, new
                {
                    StockQty = (menuItem.StockQty + qty), SoldOutSyncFlag = menuItem.SoldOutSyncFlag, DVersion = menuItem.DVersion + 0.01m
                }, menuItem.DVersion);
            }
        }

        /// <summary>
        /// Finds an active item whose BarCode, BarCode1, BarCode2 or BarCode3 equals the scanned
        /// code.
        /// </summary>
        public MenuItem GetMenuItemByBarcode(string barcode)
        {
            using (var conn = GetDbConnection())
            {
                // If several items or category links match, the ORDER BY decides the result: the
                // row with the lowest category, then the lowest MainPosition, is returned. Null is
                // returned when nothing matches or the item has no category link. The merchant
                // fragments are inserted through string.Format placeholders {0} to {2}.
                return conn.Query<MenuItem>(string.Format(
                    @"select A.*,B.Code as CategoryCode,B.CourseCode from MenuItem A 
            INNER JOIN categorymenuitem C on C.ItemCode=A.ItemCode LEFT JOIN category B ON C.Category=B.Category 
            where(A.BarCode = @BarCode or A.BarCode1 = @BarCode or A.BarCode2 = @BarCode or A.BarCode3 = @BarCode) 
            and A.Active = 1 
                {0} {1} {2} ORDER BY C.Category,A.MainPosition", GetMerSqlCon("A"), GetMerSqlCon("B"), GetMerSqlCon("C")), new
                    {
                        BarCode = barcode
                    }).FirstOrDefault();
            }
        }

        /// <summary>
        /// Returns the first item with the given XeroAccountCode, or null. There is no ORDER BY, so
        /// which item wins among several is not fixed.
        /// </summary>
        public MenuItem GetMenuItemByAccountCode(string accountCode)
        {
            using (var conn = GetDbConnection())
            {
                return conn.Query<MenuItem>(
                    $"select {GetColumns()} from {GetTableName()} where XeroAccountCode = @XeroAccountCode {GetMerSqlCon()}",
                    new
                    {
                        XeroAccountCode = accountCode
                    }).FirstOrDefault();
            }
        }

        /// <summary>
        /// Items whose SoldOutSyncFlag is 1, meaning the ones UpdateMenuItemSoldOut marked with the
        /// flag set.
        /// </summary>
        public IEnumerable<MenuItem> SoldOutNeedToSync()
        {
            using (var conn = GetDbConnection())
            {
                return conn.Query<MenuItem>($"select {GetColumns()} from {GetTableName()} where SoldOutSyncFlag = 1" +
                                            $" {GetMerSqlCon()}");
            }
        }

        /// <summary>
        /// Like GetMenuItemByAccountCode, but returns all matching items with every table column
        /// through SELECT *, not just the listed ones.
        /// </summary>
        public IEnumerable<MenuItem> ListByAccountCode(string xeroAccountCode)
        {
            using (var conn = GetDbConnection())
            {
                return conn.Query<MenuItem>($"SELECT * FROM {GetTableName()} WHERE XeroAccountCode = @XeroAccountCode {GetMerSqlCon()}", new
                {
                    XeroAccountCode = xeroAccountCode
                });
            }
        }
        /// <summary>
        /// Items with Recommended = 1, listed columns only.
        /// </summary>
        public IEnumerable<MenuItem> GetRecommended()
        {
            using (var conn = GetDbConnection())
            {
                return conn.Query<MenuItem>($"select {GetColumns()} from {GetTableName()} where Recommended = 1" +
                                            $" {GetMerSqlCon()}");
            }
        }

        /// <summary>
        /// Treats an item as sold out when its flag is set or when it is stock-controlled with
        /// nothing left. For example, StockControl 1 with StockQty 0 is included even if SoldOut is
        /// 0, while StockControl 0 with StockQty -5 is not.
        /// </summary>
        public IEnumerable<MenuItem> GetSoldOutItems()
        {
            using (var conn = GetDbConnection())
            {
                // Both OR branches are bracketed so the merchant condition applies to each.
                return conn.Query<MenuItem>($"SELECT {GetColumns()} FROM {GetTableName()} WHERE (SoldOut = 1 OR " +
                                            $"(StockControl = 1 AND StockQty <= 0)) {GetMerSqlCon()}");
            }
        }

        /// <summary>
        /// Replaces the main and the four price-picture cloud addresses in one update, leaving
        /// PicturePath and the local PricePicture paths as they are.
        /// </summary>
        public void UpdateItemCloudImageInfo(string itemCode, string pictureCloudAddr, string pricePictureCloudAddr1,
            string pricePictureCloudAddr2, string pricePictureCloudAddr3, string pricePictureCloudAddr4)
        {
            UpdatePartialById(itemCode, new[] { "PictureCloudAddr", 
                "PricePictureCloudAddr1", "PricePictureCloudAddr2", "PricePictureCloudAddr3", "PricePictureCloudAddr4"
            }, new
            {
                PictureCloudAddr = pictureCloudAddr, PricePictureCloudAddr1 = pricePictureCloudAddr1,
                PricePictureCloudAddr2 = pricePictureCloudAddr2, PricePictureCloudAddr3 = pricePictureCloudAddr3, 
                PricePictureCloudAddr4 = pricePictureCloudAddr4
            });
        }

        /// <summary>
        /// Returns every stock-controlled item whatever its StockQty, not just those that changed.
        /// </summary>
        public IEnumerable<MenuItem> StockNeedToSync()
        {
            using (var conn = GetDbConnection())
            {
                return conn.Query<MenuItem>($"select {GetColumns()} from {GetTableName()} where StockControl = 1" +
                                            $" {GetMerSqlCon()}");
            }
        }
    }
}
