/*
 * Base for order lines, holding item code, quantities, pricing and a Condition that classifies the
 * line as normal, sub-menu or instruction.
 */
using Ralvario.Quokka.Common.Enums;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Order.Service.Domain.Entity
{
    public abstract class AbstractOrderItem : AbstractBaseEntity
    {
        /// <summary>
        /// Each subclass supplies the quantity used for print jobs, and the printAll flag is passed
        /// to it unchanged.
        /// </summary>
        public abstract decimal GetPrintJobListQty(bool printAll);

        public string ItemCode { get; set; }
        public decimal Qty { get; set; }

        public decimal DraftQty { get; set; }

        public decimal Price { get; set; }
        public decimal PackagePrice { get; set; }
        public decimal Discount { get; set; }

        public ItemConditionEnum Condition { get; set; }

        public string CourseCode { get; set; }

        public int PriceSelect { get; set; }
        public string SpecialOrder { get; set; }

        /// <summary>
        /// Any condition other than Normal or SubMenu counts as an instruction, so an enum value
        /// added later is treated as an instruction by default.
        /// </summary>
        public bool IsInstruction()
        {
            if (Condition == ItemConditionEnum.Normal || Condition == ItemConditionEnum.SubMenu)
            {
                return false;
            }
            return true;
        }

        public bool IsSubMenu()
        {
            if (Condition == ItemConditionEnum.SubMenu)
            {
                return true;
            }
            return false;
        }
    }

    
}
