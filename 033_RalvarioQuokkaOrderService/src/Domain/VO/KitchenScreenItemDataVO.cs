using System;
using System.Collections.Generic;
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Order.Service.Domain.VO
{
    /// <summary>
    /// A kitchen screen row joined to its menu item's descriptions. Qty is what is left to
    /// prepare (ordered less done) and ItemQty the ordered quantity.
    /// </summary>
    public class KitchenScreenItemDataVO
    {
        private List<int> kitchenScreens;

        public string OrderNo { get; set; }

        public string ItemCode { get; set; }

        public int ID { get; set; }

        /// <summary>
        /// The order line's IDNo, which is the row's ID.
        /// </summary>
        public int IDNo
        {
            get { return ID; }
        }

        public decimal Qty { get; set; }

        public decimal ItemQty { get; set; }

        public int PriceSelect { get; set; }

        public ItemConditionEnum Condition { get; set; }

        public string SpecialOrder { get; set; }

        public string Description1 { get; set; }

        public string Description2 { get; set; }

        public string Description3 { get; set; }

        public string Description4 { get; set; }

        public string SubDescription { get; set; }

        public string SubDescription1 { get; set; }

        public string SubDescription2 { get; set; }

        public string SubDescription3 { get; set; }

        public bool TimeConsumingItem { get; set; }

        public bool Finished { get; set; }

        public DateTime SentDateTime { get; set; }

        public decimal DoneQty { get; set; }

        public DateTime DoneDateTime { get; set; }

        public int ItemColor { get; set; }

        public string CourseCode { get; set; }

        public bool OnCall { get; set; }

        public bool KitchenScreenNumber1 { get; set; }
        public bool KitchenScreenNumber2 { get; set; }
        public bool KitchenScreenNumber3 { get; set; }
        public bool KitchenScreenNumber4 { get; set; }
        public bool KitchenScreenNumber5 { get; set; }
        public bool KitchenScreenNumber6 { get; set; }
        public bool KitchenScreenNumber7 { get; set; }
        public bool KitchenScreenNumber8 { get; set; }
        public bool KitchenScreenNumber9 { get; set; }
        public bool KitchenScreenNumber10 { get; set; }
        public bool KitchenScreenNumber11 { get; set; }
        public bool KitchenScreenNumber12 { get; set; }

        /// <summary>
        /// Filled by KitchenScreenItemDataRelationBuilder; not read from the database.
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
        /// Collects the numbers of the screens this row is routed to from its twelve flags.
        /// </summary>
        public void KithenScreenMap()
        {
            var flags = new[] { KitchenScreenNumber1, KitchenScreenNumber2, KitchenScreenNumber3, KitchenScreenNumber4,
                KitchenScreenNumber5, KitchenScreenNumber6, KitchenScreenNumber7, KitchenScreenNumber8,
                KitchenScreenNumber9, KitchenScreenNumber10, KitchenScreenNumber11, KitchenScreenNumber12 };
            kitchenScreens = new List<int>();
            for (int i = 0; i < flags.Length; i++)
            {
                if (flags[i])
                {
                    kitchenScreens.Add(i + 1);
                }
            }
        }

        /// <summary>
        /// Whether the row is routed to the screen; maps the flags first if that was not done.
        /// </summary>
        public bool IsKitchenScreen(int screenNumber)
        {
            if (kitchenScreens == null)
            {
                KithenScreenMap();
            }
            return kitchenScreens.Contains(screenNumber);
        }
    }
}
