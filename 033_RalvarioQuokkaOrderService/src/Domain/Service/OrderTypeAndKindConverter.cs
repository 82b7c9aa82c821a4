using Ralvario.Quokka.Common;
using Ralvario.Quokka.Order.Service.Domain.Enums;

namespace Ralvario.Quokka.Order.Service.Domain.Service
{
    /// <summary>
    /// Maps between the order type shown to users and the stored bill kind.
    /// </summary>
    public class OrderTypeAndKindConverter
    {
        /// <summary>
        /// Dine-in is table service, quick-sale takeaway is quick sale, and every phone order type
        /// (takeaway, delivery, pickup) is a phone order; None falls back to table service.
        /// </summary>
        public static BillKindEnum ToBillKind(OrderTypeEnum orderType)
        {
            switch (orderType)
            {
                case OrderTypeEnum.PhoneOrderTakeaway:
                case OrderTypeEnum.PhoneOrderDelivery:
                case OrderTypeEnum.PhoneOrderPickUp:
                    return BillKindEnum.PhoneOrder;
                case OrderTypeEnum.QuickSaleTakeaway:
                    return BillKindEnum.QuickSale;
                default:
                    return BillKindEnum.TableService;
            }
        }

        /// <summary>
        /// Order type of a bill that stored none, for a bill kind alone.
        /// </summary>
        public static OrderTypeEnum ToBillType(BillKindEnum billKind)
        {
            return ToBillType(billKind, false, 0, SourceKindEnum.None);
        }

        /// <summary>
        /// A phone order is a delivery when flagged so, a (paid) pickup when it came in online and
        /// a takeaway otherwise; the member number does not change the type.
        /// </summary>
        public static OrderTypeEnum ToBillType(BillKindEnum billKind, bool delivery, int vipNo, SourceKindEnum sourceKind)
        {
            switch (billKind)
            {
                case BillKindEnum.QuickSale:
                    return OrderTypeEnum.QuickSaleTakeaway;
                case BillKindEnum.PhoneOrder:
                    if (delivery)
                    {
                        return OrderTypeEnum.PhoneOrderDelivery;
                    }
                    if (sourceKind == SourceKindEnum.Online || sourceKind == SourceKindEnum.AppOrder || sourceKind == SourceKindEnum.WeChatOrdr)
                    {
                        return OrderTypeEnum.PhoneOrderPickUp;
                    }
                    return OrderTypeEnum.PhoneOrderTakeaway;
                default:
                    return OrderTypeEnum.TableServiceDineIn;
            }
        }
    }
}
