/*
 * Carries a menu item to the front end, with its flags, colours, prices and picture information.
 * Most members are plain storage. The picture URL properties are computed on every read: a cloud
 * address, if present, wins over a local file path, and the local path is Base64 encoded into an
 * image API query. PicturePath is write-once: its first assignment decides whether it holds an
 * encoded path or an empty string. The setters of the URL properties discard their input, so these
 * URLs are always derived from the underlying address and path fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Dtos
{
    public class MenuItemDTO
    {
        /// <summary>
        /// PriceList starts as an empty list so prices can be added without a null check; a caller
        /// can still replace it with null.
        /// </summary>
        public MenuItemDTO()
        {
            PriceList = new List<MenuItemPriceDTO>();
        }

        /// <summary>
        /// 菜品代码
        /// 例：D0001
        /// </summary>
        public string ItemCode { get; set; }

        public decimal TaxRate { get; set; }

        /// <summary>
        /// 菜品分类
        /// 例：Normal Items
        /// </summary>

        public string Category { get; set; }

        /// <summary>
        /// 开放价格
        /// </summary>
        public bool OpenPrice { get; set; }

        [Obsolete("暂保留多语言兼容前端")]
        public string Description1 { get; set; }

        [Obsolete("暂保留多语言兼容前端")]
        public string Description2 { get; set; }

        [Obsolete("暂保留多语言兼容前端")]
        public string ItemDescription1 { get; set; }

        [Obsolete("暂保留多语言兼容前端")]
        public string ItemDescription2 { get; set; }

        /// <summary>
        /// 重量默认值
        /// </summary>
        public decimal DefaultQty { get; set; }

        /// <summary>
        /// 只显示在子菜单页面
        /// </summary>
        public bool OnlyShowOnSubMenu { get; set; }

        /// <summary>
        /// 子类
        /// </summary>
        public bool SubCategory { get; set; }

        /// <summary>
        /// 自动弹出拼写说明键盘
        /// </summary>
        public bool AutoPopSpellInstructionKeyboard { get; set; }

        /// <summary>
        /// 价格可称
        /// </summary>
        public bool Scalable { get; set; }

        /// <summary>
        /// 售罄
        /// </summary>
        public bool SoldOut { get; set; }

        /// <summary>
        /// 按整单折扣
        /// </summary>
        public bool AllowDiscount { get; set; }

        /// <summary>
        /// 参与促销
        /// </summary>
        public bool PromotionItem { get; set; }

        /// <summary>
        /// 参与兑换
        /// </summary>
        public bool CanBeRedeemItem { get; set; }

        /// <summary>
        /// 其他收费
        /// </summary>
        public bool OtherChargeItem { get; set; }

        /// <summary>
        /// 推荐
        /// </summary>
        public bool Recommended { get; set; }

        /// <summary>
        /// MaxLength only takes effect when DataAnnotations validation runs; nothing in this class
        /// trims or enforces it.
        /// </summary>
        [MaxLength(255)]
        public string PricePicture1 { get; set; }

        [MaxLength(255)]
        public string PricePictureCloudAddr1 { get; set; }

        [MaxLength(255)]
        public string PricePicture2 { get; set; }

        [MaxLength(255)]
        public string PricePictureCloudAddr2 { get; set; }

        [MaxLength(255)]
        public string PricePicture3 { get; set; }

        [MaxLength(255)]
        public string PricePictureCloudAddr3 { get; set; }

        [MaxLength(255)]
        public string PricePicture4 { get; set; }

        [MaxLength(255)]
        public string PricePictureCloudAddr4 { get; set; }

        /// <summary>
        /// 背景颜色
        /// </summary>

        public string BgColor { get; set; }

        /// <summary>
        /// 菜品字体颜色
        /// </summary>
        public string ItemFontColor { get; set; }

        public IEnumerable<ItemTag> ItemTagList { get; set; }

        /// <summary>
        /// 价格图片地址1
        /// </summary>
        public string PricePictureUrl1
        {
            // A non-blank cloud address takes precedence. Otherwise a non-blank local path is
            // used, and if both are blank the result is an empty string, never null.
            get
            {
                if (!string.IsNullOrWhiteSpace(PricePictureCloudAddr1))
                {
                    // The cloud address is appended to a fixed host prefix as is, with no
                    // encoding.
                    return "https://res.cloudhost.example/" + PricePictureCloudAddr1;
                }
                if (!string.IsNullOrWhiteSpace(PricePicture1))
                {
                    // The raw local path is Base64 encoded without trailing padding so it can sit
                    // in the query string. For example, a whitespace-only PricePicture1 skips this
                    // branch and yields "".
                    return "~/api/image/menu-item-images?path=" + Base64Helper.Base64EncodeNoEqual(PricePicture1);
                }
                return "";
            }
            // Assigned values are discarded; the getter always recomputes the URL from
            // PricePictureCloudAddr1 and PricePicture1.
            set
            {
                //兼容前端
            }
        }

        /// <summary>
        /// 价格图片地址2
        /// </summary>
        public string PricePictureUrl2
        {
            // Same precedence as PricePictureUrl1, using the second cloud address and picture
            // path.
            get
            {
                if (!string.IsNullOrWhiteSpace(PricePictureCloudAddr2))
                {
                    return "https://res.cloudhost.example/" + PricePictureCloudAddr2;
                }
                if (!string.IsNullOrWhiteSpace(PricePicture2))
                {
                    return "~/api/image/menu-item-images?path=" + Base64Helper.Base64EncodeNoEqual(PricePicture2);
                }
                return "";
            }
            set
            {
                //兼容前端
            }
        }

        /// <summary>
        /// 价格图片地址3
        /// </summary>
        public string PricePictureUrl3
        {
            // Same precedence as PricePictureUrl1, using the third cloud address and picture path.
            get
            {
                if (!string.IsNullOrWhiteSpace(PricePictureCloudAddr3))
                {
                    return "https://res.cloudhost.example/" + PricePictureCloudAddr3;
                }
                if (!string.IsNullOrWhiteSpace(PricePicture3))
                {
                    return "~/api/image/menu-item-images?path=" + Base64Helper.Base64EncodeNoEqual(PricePicture3);
                }
                return "";
            }
            set
            {
                //兼容前端
            }
        }

        /// <summary>
        /// 价格图片地址4
        /// </summary>
        public string PricePictureUrl4
        {
            // Same precedence as PricePictureUrl1, using the fourth cloud address and picture
            // path.
            get
            {
                if (!string.IsNullOrWhiteSpace(PricePictureCloudAddr4))
                {
                    return "https://res.cloudhost.example/" + PricePictureCloudAddr4;
                }
                if (!string.IsNullOrWhiteSpace(PricePicture4))
                {
                    return "~/api/image/menu-item-images?path=" + Base64Helper.Base64EncodeNoEqual(PricePicture4);
                }
                return "";
            }
            set
            {
                //兼容前端
            }
        }

        private string ItemTagCodes;
        /// <summary>
        /// Holds the already encoded form of the picture path, or an empty string. It stays null
        /// only until the first assignment succeeds.
        /// </summary>
        private string picturePath;
        /// <summary>
        /// 图片地址
        /// </summary>
        public string PicturePath
        {
            get
            {
                return picturePath;
            }
            // Only the first assignment has effect. A blank value or a path with no file on disk
            // sets an empty string, and an existing file's path is stored Base64 encoded. Any
            // value assigned later is ignored because the field is no longer null.
            set
            {
                try
                {
                    // Example: assigning an existing file path stores its encoding, and a later
                    // assignment of another path leaves that encoding unchanged. Assigning null
                    // first stores "", which also locks the field.
                    if (picturePath == null)
                    {
                        // File.Exists is checked against the local file system at the moment of
                        // assignment, so the result depends on where this object is populated.
                        if (string.IsNullOrWhiteSpace(value) || !File.Exists(value))
                            picturePath = "";
                        else
                            picturePath = Base64Helper.Base64EncodeNoEqual(value);
                    }
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// When non-blank, this takes precedence over PicturePath in PictureUrl.
        /// </summary>
        public string PictureCloudAddr { get; set; }

        /// <summary>
        /// 图片地址
        /// </summary>
        public string PictureUrl
        {
            // PicturePath is already encoded by its setter, so unlike the PricePictureUrl getters
            // this one appends it without encoding it again.
            get
            {

                if (!string.IsNullOrWhiteSpace(PictureCloudAddr))
                {
                    return "https://res.cloudhost.example/" + PictureCloudAddr;
                }
                if (!string.IsNullOrWhiteSpace(PicturePath))
                {
                    return "~/api/image/menu-item-images?path=" + PicturePath;
                }
                // An empty result here covers a blank cloud address together with a picture path
                // that was blank or named a missing file.
                return "";
            }
            set
            {
                //兼容前端
            }
        }

        /// <summary>
        /// 菜品说明组代码
        /// 例：C0002
        /// </summary>

        public string NoteGroupCode { get; set; }

        /// <summary>
        /// [已弃用]多选
        /// </summary>
        public bool Multiple { get; set; }

        /// <summary>
        /// 允许复选，只允许出现在说明组中
        /// </summary>
        public bool Instruction { get; set; }

        /// <summary>
        /// 按钮边线颜色
        /// </summary>
        public string BorderColor { get; set; }

        /// <summary>
        /// 菜品类别代码
        /// 例：C0002
        /// </summary>
        public string CategoryCode { get; set; }

        public string CourseCode { get; set; }

        [Obsolete("暂保留多语言兼容前端")]
        public string Ingredients { get; set; }

        /// <summary>
        /// Prices for the item's price kinds; the constructor guarantees a non-null list only until
        /// a caller assigns this property.
        /// </summary>
        public IList<MenuItemPriceDTO> PriceList { get; set; }

        /// <summary>
        /// 关联说明
        /// </summary>
        public bool LinkInstruction { get; set; }

        /// <summary>
        /// 关联子菜单
        /// </summary>
        public bool LinkSubMenuItem { get; set; }

        /// <summary>
        /// 关联子菜单类别
        /// </summary>
        public bool LinkSubCategory { get; set; }

        /// <summary>
        /// 当前Culture的菜品描述
        /// </summary>
        public string CultureDescription { get; set; }

        /// <summary>
        /// 当前Culture的菜品内容
        /// </summary>
        public string CultureItemDescription { get; set; }

        /// <summary>
        /// 当前Culture的原料
        /// </summary>
        public string CultureIngredients { get; set; }

        /// <summary>
        /// 在內用菜單顯示
        /// </summary>
        public bool ShowOnDineInMenu { get; set; }

        /// <summary>
        /// 在外賣菜單顯示
        /// </summary>
        public bool ShowOnTakeawayMenu { get; set; }

        /// <summary>
        /// 在快速銷售菜單顯示
        /// </summary>
        public bool ShowOnQuickSaleMenu { get; set; }

        /// <summary>
        /// 在在线点餐菜单显示
        /// </summary>
        public bool ShowOnDeliveryMenu { get; set; }

        /// <summary>
        /// 在在线自提菜单显示
        /// </summary>
        public bool ShowOnPickupMenu { get; set; }

        /// <summary>
        /// 最多购买数量，其中0表示无限制
        /// </summary>
        public decimal MaximumQty { get; set; }

        /// <summary>
        /// 耗时菜单
        /// </summary>
        public bool TimeConsumingItem { get; set; }

        /// <summary>
        /// 默认
        /// </summary>
        public bool IsDefault { get; set; }

        /// <summary>
        /// Held separately from PriceList, and nothing in this class keeps the two in step.
        /// </summary>
        public MenuItemPriceDTO DefaultPrice { get; set; }

        /// <summary>
        /// 排序顺位
        /// </summary>
        public int OrderIndex { get; set; }

        /// <summary>
        /// 启用库存控制
        /// </summary>
        public bool StockControl { get; set; }

        /// <summary>
        /// 库存准备数量
        /// </summary>
        public decimal StockQty { get; set; }

        /// <summary>
        ///赠送功能
        /// </summary>
        public bool AllowGift { get; set; }

        /// <summary>
        /// 皮重
        /// </summary>
        public decimal TareWeight { get; set; }

        /// <summary>
        /// 不自动进入子菜单页面
        /// </summary>
        public bool DoNotAutoEnterSubmenuPage { get; set; }
    }
}
