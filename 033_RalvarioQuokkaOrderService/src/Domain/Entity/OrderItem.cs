/*
 * Maps a stored order line to the orderi table, split by MonthYY, keyed by IDNo and tied to its
 * head by OrderNo. Besides plain fields, it computes the line's starting amount from quantity and
 * price, and the quantity a job list should print. It also decides whether the line may go on a
 * job list given its course state, whether its business data differs from a BalanceItem, and its
 * price once the gift flag is applied.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using System;

namespace Ralvario.Quokka.Order.Service.Domain.Entity
{
    [TableName("orderi"), TableSplit(TableSplitAlgorithmEnum.MonthYY)]
    public class OrderItem: AbstractOrderItem
    {
        [IdField]
        public int IDNo { get; set; } // IDNo (Primary key)

        [ParentIdField]
        public string OrderNo { get; set; } // OrderNo (Primary key) (length: 20)

        public string SerialNo { get; set; } // SerialNo (length: 36)

        public string ParentSerialNo { get; set; } // ParentSerialNo (length: 36)

        public string ParentItemCode { get; set; } //ParentItemCode (length: 20)

        public string SourceSerialNo { get; set; } // SourceSerialNo (length: 36)

        public int SourceIdNo { get; set; } // SourceIdNo

        public string TopLevelSerialNo { get; set; } // TopLevelSerialNo (length: 36)

        public int LevelNo { get; set; } // LevelNo

        public decimal PaidQty { get; set; } // PaidQty

        public string SeatNumber { get; set; } // SeatNumber (length: 20)

        public decimal TaxRate { get; set; } // TaxRate

        public bool PrintFlag { get; set; } // PrintFlag

        public bool SentToKitchen { get; set; } // SentToKitchen

        public string VoidReason { get; set; } // VoidReason (length: 20)

        public bool CheckListPrinted { get; set; } // CheckListPrinted

        public bool VoidFlag { get; set; } // VoidFlag

        public bool AutoFlag { get; set; } // AutoFlag

        public string OrderOperator { get; set; } // OrderOperator (length: 20)

        public decimal OriginalPrice { get; set; } // OriginalPrice

        public string PresetDiscountCode { get; set; } // PresetDiscountCode (length: 20)

        public decimal OriginalQty { get; set; } // OriginalQty


        public bool ManuallyEnterWeight { get; set; } // ManuallyEnterWeight

        public bool RedeemItem { get; set; } // RedeemItem

        public decimal RedeemPoints { get; set; } // RedeemPoints

        /// <summary>
        /// 积分兑换的数量，前端会用这个更新IpadSyncClient的QtyX3保存
        /// </summary>
        public decimal PointsRedeemItemQty { get; set; } // PointsRedeemItemQty

        public bool CourseSendFlag { get; set; } // CourseSendFlag

        public bool CoursePrintFlag { get; set; } // CoursePrintFlag

        public bool OtherChargeItem { get; set; } // OtherChargeItem
        /// <summary>
        /// Price is a member price; OriginalPrice then keeps the non-member price.
        /// </summary>
        public bool UsedMemberPrice { get; set; } // UsedMemberPrice

        /// <summary>
        /// Marked as the field by which lines are ordered.
        /// </summary>
        [OrderByField]
        public int OrderIndex { get; set; } // OrderIndex

        public string OnlineItemId { get; set; } // OnlineItemId (length: 60)

        public DateTime? CreateAt { get; set; }

        public DateTime? BuzUpdateAt { get; set; }

        public string BatchNumber { get; set; }

        /// <summary>
        /// 打印时的up,上一次打印后的批次号
        /// </summary>
        public string LastBatchNumber { get; set; }

        public string ServiceName { get; set; }
        public string ServiceCode { get; set; }
        public string CategoryCode { get; set; }
        public bool GiftFlag { get; set; }
        public bool AllowGift { get; set; }
        public bool Scalable { get; set; }
        public decimal TareWeight { get; set; }
        /// <summary>
        /// 品项售出状态
        /// </summary>
        public ItemPendingStatus PendingFlag { get; set; }

        public DateTime? PendingEndAt { get; set; }

        /// <summary>
        /// 原单丢弃原因
        /// </summary>
        public string WasteInfo { get; set; }

        /// <summary>
        /// 下单频率
        /// </summary>
        public string OrderFrequency { get; set; }


        /// <summary>
        /// 品项频率
        /// </summary>
        public string ItemFrequency { get; set; }

        /// <summary>
        /// 品项分类
        /// </summary>
        public string Category { get; set; }

        #region 单据中不会增加的字段
        public int SIDNo { get; set; }

        public int TopLevelID { get; set; }

        public int PrintParentID { get; set; }
        #endregion


        /// <summary>
        /// Writes have no effect, because the setter drops its value. The getter rounds Qty times a
        /// price with DigitHelper.MoneyRounding, using OriginalPrice for redeem items and Price
        /// otherwise. For example, Qty 2 and Price 4.50 give 9.00, and the same line as a redeem
        /// item with OriginalPrice 6 gives 12.00.
        /// </summary>
        public decimal ItemInitialAmount {
            get{
                if (RedeemItem)
                {
                    return DigitHelper.MoneyRounding(Qty * OriginalPrice);
                }
                else
                {
                    return DigitHelper.MoneyRounding(Qty * Price);
                }
                               
            }set{
                
            }
        
        }

        /// <summary>
        /// With printAll, the whole Qty is printed; otherwise the result is Qty minus OriginalQty.
        /// For example, Qty 5 with OriginalQty 3 gives 2, and Qty 1 with OriginalQty 3 gives -2,
        /// since the difference is not clamped.
        /// </summary>
        public override decimal GetPrintJobListQty(bool printAll)
        {
            if (printAll)
            {
                return Qty;
            }
            //因为如果是新的独立出来的品项，OriginalQty为0
            return Qty - OriginalQty;
        }

        /// <summary>
        /// True when CourseSendFlag is set or CourseCode is null, empty or whitespace. A line with
        /// a course code whose course is not yet sent returns false.
        /// </summary>
        public bool CanPrintJobList()
        {
            if (CourseSendFlag
                ||
                string.IsNullOrWhiteSpace(CourseCode))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 加菜时比较单据品项数据是否修改(折扣、折价)
        /// </summary>
        /// <param name="balanceItem"></param>
        /// <returns></returns>
        public bool BuzDataChanged(BalanceItem balanceItem)
        {
            if ((balanceItem.Price != Price)
                || (balanceItem.PackagePrice != PackagePrice)
                || (balanceItem.Qty != Qty)
                || (balanceItem.RedeemItem != RedeemItem)
                || (balanceItem.Discount != Discount)
                || (balanceItem.TaxRate != TaxRate)
                || (balanceItem.Condition != Condition)
                || (balanceItem.PriceSelect != PriceSelect)
                || (balanceItem.VoidFlag != VoidFlag)
                || (balanceItem.GiftFlag != GiftFlag)
                )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A gift line counts at zero price, so Price 8 with GiftFlag set gives 0; any other line
        /// returns Price unchanged.
        /// </summary>
        public decimal GetRealPrice()
        {
            return GiftFlag?decimal.Zero:Price;
        }
    }
}
