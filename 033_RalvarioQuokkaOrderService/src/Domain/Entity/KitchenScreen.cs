/*
 * Holds one item of an order for the kitchen screens, with twelve per-screen flags, send and done
 * times, and done and done-printed counts. GetPrintJobListQty returns the gap between the two
 * counts. SetKitchenScreenNumber turns on one screen flag per call, so the flags build up over
 * several calls.
 */
using System;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Order.Service.Domain.Entity
{
    [TableName("kitchenscreen")]
    public class KitchenScreen : AbstractBaseEntity
    {
        [IdField]
        public int ID { get; set; }
        /// <summary>
        /// OrderNo is the parent field, linking each row to its order, and many rows can share one
        /// OrderNo.
        /// </summary>
        [ParentIdField]
        public string OrderNo { get; set; }
        public string ItemCode { get; set; }
        public decimal Qty { get; set; }
        public int PriceSelect { get; set; }
        public ItemConditionEnum Condition { get; set; }
        public string SpecialOrder { get; set; }
        public bool Finished { get; set; }
        /// <summary>
        /// SetKitchenScreenNumber sets these by number, from 1 for KitchenScreenNumber1 up to 12
        /// for KitchenScreenNumber12.
        /// </summary>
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
        public DateTime SentDateTime { get; set; }
        public bool Locked { get; set; }
        public bool Resend { get; set; }
        public DateTime DoneDateTime { get; set; }
        public decimal DoneQty { get; set; }
        public decimal DonePrintedQty { get; set; }
        public DateTime ShouldNotifyTime { get; set; }
        public int ItemColor { get; set; }
        public string CourseCode { get; set; }
        public bool OnCall { get; set; }

        /// <summary>
        /// Returns DoneQty minus DonePrintedQty, or zero when they match. For example, DoneQty 5
        /// and DonePrintedQty 3 give 2. If DonePrintedQty is larger, the result is negative.
        /// </summary>
        public decimal GetPrintJobListQty()
        {
            if (DoneQty != DonePrintedQty)
            {
                return DoneQty - DonePrintedQty;
            }
            else
            {
                return decimal.Zero;
            }
        }

        /// <summary>
        /// Sets only the flag matching screenNumber to true, never clears any other, and does
        /// nothing for numbers outside 1 to 12. Calling with 3 and then 7 leaves both
        /// KitchenScreenNumber3 and KitchenScreenNumber7 set.
        /// </summary>
        public void SetKitchenScreenNumber(int screenNumber)
        {
            switch (screenNumber)
            {
                case 1:
                    KitchenScreenNumber1 = true;
                    break;
                case 2:
                    KitchenScreenNumber2 = true;
                    break;
                case 3:
                    KitchenScreenNumber3 = true;
                    break;
                case 4:
                    KitchenScreenNumber4 = true;
                    break;
                case 5:
                    KitchenScreenNumber5 = true;
                    break;
                case 6:
                    KitchenScreenNumber6 = true;
                    break;
                case 7:
                    KitchenScreenNumber7 = true;
                    break;
                case 8:
                    KitchenScreenNumber8 = true;
                    break;
                case 9:
                    KitchenScreenNumber9 = true;
                    break;
                case 10:
                    KitchenScreenNumber10 = true;
                    break;
                case 11:
                    KitchenScreenNumber11 = true;
                    break;
                case 12:
                    KitchenScreenNumber12 = true;
                    break;
            }
        }
    }
}
