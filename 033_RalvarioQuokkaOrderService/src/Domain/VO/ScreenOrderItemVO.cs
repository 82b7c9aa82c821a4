using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Order.Service.Domain.VO
{
    /// <summary>
    /// An order line joined to its menu item's kitchen screens (KitchenScreen1 to 4 hold screen
    /// numbers, 0 for none), read before the line is sent to the screens.
    /// </summary>
    public class ScreenOrderItemVO
    {
        public string OrderNo { get; set; }

        public string ItemCode { get; set; }

        public bool CourseSendFlag { get; set; }

        public string CourseCode { get; set; }

        public ItemConditionEnum Condition { get; set; }

        public decimal Qty { get; set; }

        public int PriceSelect { get; set; }

        public string SpecialOrder { get; set; }

        public int KitchenScreen1 { get; set; }

        public int KitchenScreen2 { get; set; }

        public int KitchenScreen3 { get; set; }

        public int KitchenScreen4 { get; set; }

        public bool VoidFlag { get; set; }

        public bool SentToKitchen { get; set; }

        public int IDNo { get; set; }

        /// <summary>
        /// IDNo of the line a void line cancels.
        /// </summary>
        public int SourceIdNo { get; set; }

        /// <summary>
        /// Filled by ScreenOrderItemVORelationBuilder; not read from the database.
        /// </summary>
        public int PrintParentID { get; set; }

        public int TopLevelID { get; set; }

        public bool IsInstruction()
        {
            return Condition != ItemConditionEnum.Normal && Condition != ItemConditionEnum.SubMenu;
        }

        public bool IsSubMenu()
        {
            return Condition == ItemConditionEnum.SubMenu;
        }

        /// <summary>
        /// A new screen row with the line's order, item, quantity, price choice, condition and
        /// special order; the caller sets its ID, times and screens.
        /// </summary>
        public static KitchenScreen MapTo(ScreenOrderItemVO screenOrderItemVO)
        {
            return new KitchenScreen
            {
                OrderNo = screenOrderItemVO.OrderNo,
                ItemCode = screenOrderItemVO.ItemCode,
                Qty = screenOrderItemVO.Qty,
                PriceSelect = screenOrderItemVO.PriceSelect,
                Condition = screenOrderItemVO.Condition,
                SpecialOrder = screenOrderItemVO.SpecialOrder
            };
        }
    }
}
