using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Enums;
using System.Collections.Generic;
using System;

namespace Ralvario.Quokka.Product.Service.Domain.Repository
{
    /// <summary>
    /// Repository for menu items.
    /// </summary>
    public interface IMenuItemRepository : IBaseRepository<MenuItem>
    {
        MenuItem getSimpleByItemCode(string itemCode);
        IEnumerable<MenuItem> getSimpleByItemCode(IEnumerable<string> itemCodes);

        IEnumerable<MenuItem> ListByItemCode(string itemCode);
        /// <summary>
        /// 根据item code列表查询商品信息
        /// </summary>
        /// <param name="itemCodes"></param>
        /// <returns></returns>
        IEnumerable<MenuItem> ListByItemCodes(IEnumerable<string> itemCodes);
        /// <summary>
        /// 没有类别对应关系
        /// </summary>
        /// <param name="itemCodes"></param>
        /// <returns></returns>
        IEnumerable<MenuItem> ListByItemCodesWithNoCategory(IEnumerable<string> itemCodes);
        /// <summary>
        /// 获取Category下对应的商品目录
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        IEnumerable<MenuItem> ListCategoryMenuItems(string category);

        /// <summary>
        /// 根据菜单分类获取商品目录
        /// </summary>
        /// <param name="categoryCode"></param>
        /// <returns></returns>
        IEnumerable<MenuItem> ListCategoryCodeMenuItems(string categoryCode);

        /// <summary>
        /// 查询所有商品
        /// </summary>
        /// <returns></returns>
        IEnumerable<MenuItem> ListAllMenuItems();

        /// <summary>
        /// 查询符合指定备选组的菜单商品列表
        /// </summary>
        /// <param name="itemGroup"></param>
        /// <returns></returns>
        IEnumerable<string> ListItemCodeByItemGroup(string itemGroup);

        /// <summary>
        /// 查询指定分组的菜单商品列表
        /// </summary>
        /// <param name="categoryName"></param>
        /// <returns></returns>
        IEnumerable<string> ListItemCodeByCategoryName(string categoryName);

        /// <summary>
        /// 统计指定Category商品的数量
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        int CountItemByCategory(string category);


        /// <summary>
        /// 统计属于备选组的菜单显示数量
        /// </summary>
        /// <param name="itemGroupName"></param>
        /// <returns></returns>
        int CountItemByItemGroup(string itemGroupName);

        /// <summary>
        /// 更新指定商品id的item group name
        /// </summary>
        /// <param name="itemCodes"></param>
        /// <param name="newGroupName"></param>
        void UpdateItemGroupName(IEnumerable<string> itemCodes, string newGroupName);

        /// <summary>
        /// 更新指定商品id的category name
        /// </summary>
        /// <param name="itemCodes"></param>
        /// <param name="newCategory"></param>
        void UpdateItemCategory(IEnumerable<string> itemCodes, string newCategory);

        /// <summary>
        /// 更新商品的main position属性
        /// </summary>
        /// <param name="itemCode"></param>
        /// <param name="mainPosition"></param>
        void UpdateItemMainPosition(string itemCode, int mainPosition);

        /// <summary>
        /// 更新菜单商品的售罄状态
        /// </summary>
        /// <param name="itemCode"></param>
        /// <param name="isSoldOut"></param>
        void UpdateMenuItemSoldOut(string itemCode, bool isSoldOut, System.DateTime updateTime, bool SoldOutSyncFlag);

        void UpdateMenuItemSoldOutSync(string itemCode, System.DateTime updateTime, bool soldOutSyncFlag);

        /// <summary>
        /// 更新商品的图片信息
        /// </summary>
        /// <param name="itemCode"></param>
        /// <param name="picturePath"></param>
        /// <param name="pictureCloudAddr"></param>
        void UpdateItemImageInfo(string itemCode, string picturePath, string pictureCloudAddr);

        IEnumerable<MenuItem> ListMenuItemByCategories(IEnumerable<string> categoryList);

        IEnumerable<MenuItem> ListAllInstruction();

        bool UpdateMenuItemStock(MenuItem menuItem, decimal qty);

        MenuItem GetMenuItemByBarcode(string barcode);

        /// <summary>
        /// Items whose sold-out change is still waiting to be synced.
        /// </summary>
        IEnumerable<MenuItem> SoldOutNeedToSync();

        IEnumerable<MenuItem> GetRecommended();

        MenuItem GetMenuItemByAccountCode(string accountCode);
        /// <summary>
        /// Several items may share an account code; GetMenuItemByAccountCode returns one.
        /// </summary>
        IEnumerable<MenuItem> ListByAccountCode(string xeroAccountCode);
        IEnumerable<MenuItem> GetSoldOutItems();

        /// <summary>
        /// 更新商品的图片信息(云端地址)
        /// </summary>
        /// <param name="itemCode"></param>
        /// <param name="pictureCloudAddr"></param>
        void UpdateItemCloudImageInfo(string itemCode, string pictureCloudAddr, string pricePictureCloudAddr1, string pricePictureCloudAddr2, string pricePictureCloudAddr3, string pricePictureCloudAddr4);

        /// <summary>
        /// Items whose stock change is still waiting to be synced.
        /// </summary>
        IEnumerable<MenuItem> StockNeedToSync();
    }
}
