using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Order.Service.Domain.Enums;

namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// Full order passed between page and service. Items is created lazily by AddItem, and
    /// CourseItems is rebuilt by ResetCourseInfo.
    /// </summary>
    public class OrderDTO
    {
        public OrderPortalInfoDTO OrderPortalInfoDTO;
        /// <summary>
        /// 使用过储值卡
        /// </summary>
        public bool UsedGiftCard;

        /// <summary>
        /// 订单编号
        /// 例：P000000001
        /// </summary>
        public string OrderNo { get; set; }

        /// <summary>
        /// 订单放单时间
        /// </summary>
        public DateTime? DueTime { get; set; }

        /// <summary>
        /// 订单日期
        /// </summary>
        public DateTime OrderDate { get; set; }

        /// <summary>
        /// 台号
        /// 例: A1
        /// </summary>
        public string TableNo { get; set; }

        /// <summary>
        /// 成人数
        /// </summary>
        public int Persons { get; set; }

        /// <summary>
        /// 小孩数
        /// </summary>
        public int Kids { get; set; }

        /// <summary>
        /// 销售订单总价(无GST)
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// GST
        /// </summary>
        public decimal GST { get; set; }

        /// <summary>
        /// 配送费
        /// </summary>
        public decimal DeliveryFee { get; set; }

        /// <summary>
        /// 下单员工
        /// </summary>
        public string OpName { get; set; }

        /// <summary>
        /// 下单机器编号
        /// </summary>
        public string MachineID { get; set; }

        /// <summary>
        /// 销售订单类型
        /// </summary>
        public OrderTypeEnum OrderType { get; set; }

        public SourceKindEnum SourceKind { get; set; }

        /// <summary>
        /// 附加折扣金额
        /// </summary>
        public decimal DollarDiscount { get; set; }

        /// <summary>
        /// 折扣金额类型，例:比率，金额
        /// </summary>
        public DiscountKindEnum DiscountKind { get; set; }

        /// <summary>
        /// 附加折扣的GST是否包含在数值内：true 包含，false 不包含
        /// </summary>
        public bool PriceIncludesGST { get; set; }

        /// <summary>
        /// 实行的GST比率
        /// </summary>
        public decimal CurrentGSTRate { get; set; }

        /// <summary>
        /// 服务费
        /// </summary>
        public decimal ServiceCharge { get; set; }

        /// <summary>
        /// 服务费比率（当前设置）
        /// </summary>
        public decimal ServiceChargeRate { get; set; }

        /// <summary>
        /// 服务费比率（当前实际使用）
        /// </summary>
        public decimal ManualServiceChargeRate { get; set; }

        /// <summary>
        /// 其他收费
        /// </summary>
        public decimal OtherCharge { get; set; }

        /// <summary>
        /// 其他收费比率
        /// </summary>
        public decimal OtherChargeRate { get; set; }

        /// <summary>
        /// 其他收费
        /// </summary>
        public decimal PackageCharge { get; set; }
        /// <summary>
        /// 总兑换积分
        /// </summary>
        public decimal TotalRedeemPoints { get; set; }
        /// <summary>
        /// 兑换积分
        /// </summary>
        public decimal RedeemPoints { get; set; }

        /// <summary>
        /// 折扣员工
        /// </summary>
        public string DiscountOperator { get; set; }

        /// <summary>
        /// 使用了预设折扣编号
        /// </summary>
        public string PresetDiscountCode { get; set; }

        /// <summary>
        /// 折扣描述
        /// </summary>
        public string PresetDiscountCodeName { get; set; }

        /// <summary>
        /// 兑换劵编号
        /// 例：P000000001
        /// </summary>
        public string VoucherID { get; set; }

        /// <summary>
        /// 兑换券折扣
        /// </summary>
        public decimal VoucherAmount { get; set; }

        /// <summary>
        /// 兑换券折扣
        /// </summary>
        public decimal VoucherDiscount { get; set; }

        /// <summary>
        /// 会员编号
        /// 例：P000000001
        /// </summary>
        public string MemberID { get; set; }

        /// <summary>
        /// 客户名称
        /// </summary>
        public string CustomerName { get; set; }

        /// <summary>
        /// 客户联系地址
        /// </summary>
        public string CustomerAddress { get; set; }

        /// <summary>
        /// 客户电话
        /// </summary>
        public string CustomerTelephone { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Notes { get; set; }

        /// <summary>
        /// 舍入金额
        /// </summary>
        public decimal DropFraction { get; set; }

        public decimal CurrentPointsAmount { get; set; }

        public decimal CurrentPoints { get; set; }

        /// <summary>
        /// Display text for each order type. Any other value, including EatIn, gives "".
        /// </summary>
        public string OrderTypeDesc
        {
            get
            {
                switch (OrderType)
                {
                    case OrderTypeEnum.TableServiceDineIn:
                        return "DineIn";
                    case OrderTypeEnum.PhoneOrderDelivery:
                        return "Delivery";
                    case OrderTypeEnum.PhoneOrderPickUp:
                        return "PickUp";
                    case OrderTypeEnum.PhoneOrderTakeaway:
                        return "Take away";
                    case OrderTypeEnum.QuickSaleTakeaway:
                        return "Quick Service";
                    default:
                        return "";
                }
            }
        }

        public bool OrderPrinted { get; set; }

        /// <summary>
        /// 服务员小费
        /// </summary>
        public decimal Tips { get; set; }

        /// <summary>
        /// 服务员
        /// </summary>
        public string ServicePerson { get; set; }

        /// <summary>
        /// 实付金额
        /// </summary>
        public decimal PaidAmount { get; set; }

        /// <summary>
        /// 发票编号
        /// </summary>
        public string InvoiceNo { get; set; }

        /// <summary>
        /// 附加费
        /// </summary>
        public decimal Surcharge { get; set; }

        /// <summary>
        /// 特定收费,单个订单只收一次费用
        /// </summary>
        public decimal SpecialCharge { get; set; }

        /// <summary>
        /// 订单管理保留单到这个时间
        /// </summary>
        public DateTime? HoldTime { get; set; }

        /// <summary>
        /// 是否挂单
        /// </summary>
        public bool PendingOrder { get; set; }

        /// <summary>
        /// 客人Id
        /// </summary>
        public long? GuestId { get; set; }

        /// <summary>
        /// 销售订单价格，不包括不可收费品
        /// </summary>
        public decimal SaleTotalAmount { get; set; }

        /// <summary>
        /// 应收金额
        /// </summary>
        public decimal SaleAmount { get; set; }

        /// <summary>
        /// 销售订单待付金额
        /// </summary>
        public decimal SalePaidAmount { get; set; }

        /// <summary>
        /// 剩余应收额(总应收额减去售卡与兑换券)
        /// </summary>
        public decimal SaleReceivableAmount { get; set; }

        /// <summary>
        /// 订单总计:包含全单折扣
        /// </summary>
        public decimal FullTotalAmount { get; set; }

        /// <summary>
        /// 整单所有单品（不含赠品）的折扣之和
        /// </summary>
        public decimal ItemDiscount { get; set; }

        /// <summary>
        /// 总折扣： ItemDiscount + 全单折扣
        /// </summary>
        public decimal TotalDiscount { get; set; }

        /// <summary>
        /// 整单单品（不含赠品）的兑换金额
        /// </summary>
        public decimal ItemExchangeRedeemPoints { get; set; }

        /// <summary>
        /// 订单促销金额
        /// </summary>
        public decimal FullPromotionAmount { get; set; }

        /// <summary>
        /// 优惠率： (ItemDiscount + 全单折扣 ) / FullTotalAmount
        /// </summary>
        public decimal DiscountRate { get; set; }

        public OrderPaymentStatusEnum PaymentStatus { get; set; }

        /// <summary>
        /// 是否吃完再付
        /// </summary>
        public bool? PayAfterDinner { get; set; }

        /// <summary>
        /// 已处理的押金
        /// </summary>
        public decimal PledgeProcessed { get; set; }

        /// <summary>
        /// 进行中的押金
        /// </summary>
        public decimal PledgeProcessing { get; set; }

        /// <summary>
        /// 线上订单编码
        /// </summary>
        public string OnlineOrderId { get; set; }

        public string ReserveNo { get; set; }

        /// <summary>
        /// 订单版本
        /// </summary>
        public string OrderVersion { get; set; }

        /// <summary>
        /// 团队编号
        /// </summary>
        public string TeamNo { get; set; }

        /// <summary>
        /// 团队台号
        /// </summary>
        public string TeamTables { get; set; }

        public bool RalvarioTOTableLocked { get; set; }
        public List<PaymentStatusDTO> UnfinishedPayments { get; set; }

        /// <summary>
        /// Builds one entry per distinct course code of the items, null included. A null Items
        /// leaves CourseItems as an empty list, not null.
        /// </summary>
        public void ResetCourseInfo()
        {
            IList<OrderCourseDTO> newOrderCourse = new List<OrderCourseDTO>();

            if (Items != null)
            {
                foreach (var courseCode in Items.Select(x => x.CourseCode).Distinct())
                {
                    // SendCompleted is computed over this course's items only. A course gets true
                    // only when every one of its items has CourseSendFlag true.
                    newOrderCourse.Add(new OrderCourseDTO { CourseCode = courseCode, SendCompleted = Items.Where(x => Equals(x.CourseCode, courseCode)).All(x => x.CourseSendFlag) });
                }
            }

            // Replaces the previous course list instead of merging into it.
            CourseItems = newOrderCourse;
        }

        public IList<OrderCourseDTO> CourseItems { get; set; }

        public IList<OrderItemDTO> Items { get; set; }

        /// <summary>
        /// Creates the list on first use, so adding to an order whose Items is null does not throw.
        /// </summary>
        public void AddItem(OrderItemDTO orderItem)
        {
            if (Items == null)
            {
                Items = new List<OrderItemDTO>();
            }
            Items.Add(orderItem);
        }

        /// <summary>
        /// Defaults to a fixed past moment, so an order that never sets it reads as already expired
        /// rather than as the default DateTime.
        /// </summary>
        public DateTime TableTimeUntil { get; set; } = DateTime.Parse("1970-12-30 00:00:00");
    }
}
