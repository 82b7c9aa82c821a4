/*
 * Models a batch edit of menu items: ItemCodes lists the items, and FieldInfo carries the field
 * values for them in one request. Most value fields are nullable, so a request can leave any of
 * them null.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    public class MenuItemBatchEditReq
    {
        public IList<string> ItemCodes { get; set; }

        public MenuItemBatchEditFieldReq FieldInfo { get; set; }
    }

    public class MenuItemBatchEditFieldReq
    {
        /// <summary>
        /// Being private, this property is visible only inside this class and is skipped by default
        /// by the common JSON serializers.
        /// </summary>
        private string XeroAccountCode { get; set; }
        public int? PrinterPort { get; set; }
        public int? PrinterPort1 { get; set; }
        public int? PrinterPort2 { get; set; }
        public int? PrinterPort3 { get; set; }
        public int? KitchenScreen1 { get; set; }
        public int? KitchenScreen2 { get; set; }
        public int? KitchenScreen3 { get; set; }
        public int? KitchenScreen4 { get; set; }
        public decimal? TaxRate { get; set; }
        public string Category { get; set; }
        public bool? Active { get; set; }
        public bool? Instruction { get; set; }
        public bool? Multiple { get; set; }
        public bool? OpenPrice { get; set; }
        public bool? AllowDiscount { get; set; }
        public bool? SubDescriptionSwap { get; set; }
        public bool? CanBeRedeemItem { get; set; }
        public string BorderColor { get; set; }
        public bool? OnlineStatus { get; set; }
        public bool? QRCodeStatus { get; set; }
        public bool? AllowGift { get; set; }
        /// <summary>
        /// Unlike its neighbours, this bool is not nullable, so it is never null and defaults to
        /// false when absent.
        /// </summary>
        public bool Recommended { get; set; }
        public bool? OtherChargeItem { get; set; }
        public bool? DoNotAutoEnterSubmenuPage { get; set; }
        public string BgColor { get; set; }
        public string ItemFontColor { get; set; }
        public string ItemTagCodes { get; set; }
    }
}
