/*
 * Serves menu items through IMenuItemRepository and writes their category links through an
 * injected ICategoryMenuItemRepository. SaveMenu builds the links from CategoryNames first. It
 * then adds the item and replaces all of its links inside one UnitOfWork. The bulk renames list
 * the affected item codes and make one update call only when some are found. UpdateMenuItemStock
 * decides whether to set the sold-out sync flag before the repository applies the quantity.
 */
using Ninject;
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Repository;

namespace Ralvario.Quokka.Product.Service.Application.Impl
{
    public class MenuItemService:BaseService<MenuItem,IMenuItemRepository>,IMenuItemService
    {
        /// <summary>
        /// Lets SaveMenu write link rows inside the same UnitOfWork as the item itself.
        /// </summary>
        [Inject]
        public ICategoryMenuItemRepository CategoryMenuItemRepository { get; set; }

        public bool SaveMenu(MenuItem menuItem)
        {
            var categoryMenuItems = new List<CategoryMenuItem>();

            // One link is built per entry in CategoryNames, each carrying the item's ItemCode and
            // times taken from DateTime.Now.
            foreach (string c in menuItem.CategoryNames)
            {
                var categoryMenuItem = new CategoryMenuItem()
                {
                    Category = c,
                    ItemCode = menuItem.ItemCode,
                    CreatedAt = DateTime.Now,
                    UpdatedAt = DateTime.Now
                };

                categoryMenuItems.Add(categoryMenuItem);
            }

            using (var db = new UnitOfWork())
            {
                // The item goes through the base Add. Its old links are then deleted by item code
                // before the new ones are added, so the stored links are replaced rather than
                // merged.
                Add(menuItem);
                CategoryMenuItemRepository.RemoveByParentId(menuItem.ItemCode);
                foreach (var cmi in categoryMenuItems)
                {
                    CategoryMenuItemRepository.Add(cmi);
                }
                db.Complete();
            }
            // Always returns true; a failure shows up as an exception, not as false.
            return true;
        }

        public MenuItem getSimpleByItemCode(string itemCode)
        {
            return this.GetRepository().getSimpleByItemCode(itemCode);
        }
        
        public IEnumerable<MenuItem> getSimpleByItemCode(IEnumerable<string> itemCodes)
        {
            return this.GetRepository().getSimpleByItemCode(itemCodes);
        }

        public IEnumerable<MenuItem> ListByItemCode(string itemCode)
        {
            return this.GetRepository().ListByItemCode(itemCode);
        }

        public IEnumerable<MenuItem> ListByItemCodes(IEnumerable<string> itemCodes)
        {
            return this.GetRepository().ListByItemCodes(itemCodes);
        }

        public IEnumerable<MenuItem> ListByItemCodesWithNoCategory(IEnumerable<string> itemCodes)
        {
            return this.GetRepository().ListByItemCodesWithNoCategory(itemCodes);
        }

        public IEnumerable<MenuItem> ListCategoryMenuItems(string category)
        {
            return this.GetRepository().ListCategoryMenuItems(category);
        }
        
        public IEnumerable<MenuItem> ListCategoryCodeMenuItems(string categoryCode)
        {
            return this.GetRepository().ListCategoryCodeMenuItems(categoryCode);
        }

        public IEnumerable<MenuItem> ListAllMenuItems()
        {
            return this.GetRepository().ListAllMenuItems();
        }

        public int CountItemByCategory(string category)
        {
            return this.GetRepository().CountItemByCategory(category);
        }

        public int CountItemByItemGroup(string itemGroupName)
        {
            return this.GetRepository().CountItemByItemGroup(itemGroupName);
        }

        public void UpdateItemCategory(string category, string newCategory)
        {
            // The codes of items currently in the category are collected first, and
            // UpdateItemCategory is skipped when there are none.
            var itemCodes = this.GetRepository().ListItemCodeByCategoryName(category);
            if (itemCodes != null && itemCodes.Count() != 0)
            {
                this.GetRepository().UpdateItemCategory(itemCodes, newCategory);
            }
        }

        public void UpdateItemGroupName(string groupName, string newGroupName)
        {
            // Same pattern as UpdateItemCategory, keyed on the item group name.
            var itemCodes = this.GetRepository().ListItemCodeByItemGroup(groupName);
            if (itemCodes != null && itemCodes.Count() != 0)
            {
                this.GetRepository().UpdateItemGroupName(itemCodes, newGroupName);
            }
        }

        public void UpdateItemMainPosition(string itemCode, int mainPosition)
        {
            this.GetRepository().UpdateItemMainPosition(itemCode, mainPosition);
        }

        public bool UpdateMenuItemSoldOut(string itemCode, bool isSoldOut,DateTime updateTime,bool SoldOutSyncFlag)
        {
            // Returns true whatever the repository call does, unless that call throws.
            this.GetRepository().UpdateMenuItemSoldOut(itemCode, isSoldOut, updateTime, SoldOutSyncFlag);
            return true;
        }

        public void UpdateItemImageInfo(string itemCode, string picturePath, string pictureCloudAddr)
        {
            this.GetRepository().UpdateItemImageInfo(itemCode, picturePath, pictureCloudAddr);
        }

        public IEnumerable<MenuItem> ListMenuItemByCategories(IEnumerable<string> categoryList)
        {
            return this.GetRepository().ListMenuItemByCategories(categoryList);
        }

        public IEnumerable<MenuItem> ListAllInstruction()
        {
            return this.GetRepository().ListAllInstruction();
        }

        public bool UpdateMenuItemStock(MenuItem menuItem, decimal qty)
        {
            LogHelper.Info("UpdateMenuItemStock Itemcode: " + menuItem.ItemCode + ", StockControl: " + menuItem.StockControl.ToString() + ", OldStock: " + menuItem.StockQty.ToString() + ", HandleStock: " + qty.ToString());
            if (menuItem.StockControl)
            {
                // The check treats qty as added to StockQty, so a sale is negative. With stock
                // control on, StockQty 3 and qty -3 give 0, so the flag is set; StockQty 5 and qty
                // -2 give 3, so the flag is left as it was. StockQty 0 and qty 10 still set the
                // flag, because the old quantity is already zero or less. This method only ever
                // sets SoldOutSyncFlag and never clears it.
                if (menuItem.StockQty <= 0 || menuItem.StockQty + qty <= 0)
                {
                    menuItem.SoldOutSyncFlag = true;
                }
            }
            // StockQty is not changed here; the repository receives the item with the flag already
            // decided, plus qty.
            return this.GetRepository().UpdateMenuItemStock(menuItem, qty);
        }

        public MenuItem GetMenuItemByBarcode(string barcode)
        {
            return this.GetRepository().GetMenuItemByBarcode(barcode);
        }
        
        public IEnumerable<MenuItem> GetRecommended()
        {
            return this.GetRepository().GetRecommended();
        }

        public MenuItem GetMenuItemByAccountCode(string accountCode)
        {
            return this.GetRepository().GetMenuItemByAccountCode(accountCode);
        }

        public void UpdateItemCloudImageInfo(string itemCode, string pictureCloudAddr,string PricePictureCloudAddr1,string PricePictureCloudAddr2,string PricePictureCloudAddr3,string PricePictureCloudAddr4)
        {
            this.GetRepository().UpdateItemCloudImageInfo(itemCode, pictureCloudAddr, PricePictureCloudAddr1, PricePictureCloudAddr2, PricePictureCloudAddr3, PricePictureCloudAddr4);
        }
    }
}
