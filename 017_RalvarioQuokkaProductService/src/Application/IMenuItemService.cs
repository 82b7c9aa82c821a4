using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Product.Service.Application
{
    /// <summary>
    /// Service contract for menu items: lookups, renames, pictures, stock and sold-out state.
    /// </summary>
    public interface IMenuItemService : IBaseService<MenuItem>
    {
        /// <summary>
        /// Returns whether the item was saved instead of throwing on failure.
        /// </summary>
        public bool SaveMenu(MenuItem menuItem);

        /// <summary>
        /// The overloads named getSimpleByItemCode return a lighter item form than ListByItemCode,
        /// going by the name.
        /// </summary>
        IEnumerable<MenuItem> getSimpleByItemCode(IEnumerable<string> itemCodes);

        MenuItem getSimpleByItemCode(string itemCode);

        /// <summary>
        /// Returns a sequence for one item code, so more than one row may share a code.
        /// </summary>
        IEnumerable<MenuItem> ListByItemCode(string itemCode);


        /// <summary>
        /// 根据item code列表查询商品
        /// </summary>
        /// <param name="itemCodes"></param>
        /// <returns></returns>
        IEnumerable<MenuItem> ListByItemCodes(IEnumerable<string> itemCodes);

        /// <summary>
        /// 没有类别对应关系
        /// </summary>
        /// <param name="itemCodes"></param>
        /// <returns></returns>
        public IEnumerable<MenuItem> ListByItemCodesWithNoCategory(IEnumerable<string> itemCodes);  

        /// <summary>
        /// 获取Category下对应的商品目录
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        IEnumerable<MenuItem> ListCategoryMenuItems(string category);

        /// <summary>
        /// 查询指定菜单分类的商品信息
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        IEnumerable<MenuItem> ListCategoryCodeMenuItems(string category);


        /// <summary>
        /// 查询所有商品
        /// </summary>
        /// <returns></returns>
        IEnumerable<MenuItem> ListAllMenuItems();

        /// <summary>
        /// 统计符合指定分类的商品
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        int CountItemByCategory(string category);

        /// <summary>
        /// 统计指定备选组的菜单显示数量
        /// </summary>
        /// <param name="itemGroupName"></param>
        /// <returns></returns>
        int CountItemByItemGroup(string itemGroupName);

        /// <summary>
        /// 新的item group name更新复用菜单的名称
        /// </summary>
        /// <param name="groupName"></param>
        /// <param name="newGroupName"></param>
        void UpdateItemGroupName(string groupName, string newGroupName);

        /// <summary>
        /// 新的类别更新原来的复用菜单
        /// </summary>
        /// <param name="category"></param>
        /// <param name="newCategory"></param>
        void UpdateItemCategory(string category, string newCategory);

        /// <summary>
        /// 更新商品的main position属性
        /// </summary>
        /// <param name="itemCode"></param>
        /// <param name="mainPosition"></param>
        void UpdateItemMainPosition(string itemCode, int mainPosition);

        /// <summary>
        /// 更新商品的图片信息
        /// </summary>
        /// <param name="itemCode"></param>
        /// <param name="picturePath"></param>
        /// <param name="pictureCloudAddr"></param>
        void UpdateItemImageInfo(string itemCode, string picturePath, string pictureCloudAddr);

        /// <summary>
        /// 更新商品的图片信息(云端地址)
        /// </summary>
        /// <param name="itemCode"></param>
        /// <param name="pictureCloudAddr"></param>
        void UpdateItemCloudImageInfo(string itemCode, string pictureCloudAddr, string PricePictureCloudAddr1, string PricePictureCloudAddr2, string PricePictureCloudAddr3, string PricePictureCloudAddr4);

        /// <summary>
        /// 更新商品的售罄状态
        /// </summary>
        /// <param name="itemCode"></param>
        /// <param name="isSoldOut"></param>
        bool UpdateMenuItemSoldOut(string itemCode, bool isSoldOut, System.DateTime updateTime, bool SoldOutSyncFlag);

        IEnumerable<MenuItem> ListMenuItemByCategories(IEnumerable<string> categoryList);

        IEnumerable<MenuItem> ListAllInstruction();

        /// <summary>
        /// The quantity is decimal, so fractional stock is allowed; returns whether the update
        /// succeeded.
        /// </summary>
        bool UpdateMenuItemStock(MenuItem menuItem, decimal qty);

        MenuItem GetMenuItemByBarcode(string barcode);

        /// <summary>
        /// Returns the items flagged as recommended.
        /// </summary>
        IEnumerable<MenuItem> GetRecommended();

        /// <summary>
        /// Looks up one item by accounting account code; the repository also allows listing several
        /// items for a code.
        /// </summary>
        MenuItem GetMenuItemByAccountCode(string xeroAccountCode);
    }
}
