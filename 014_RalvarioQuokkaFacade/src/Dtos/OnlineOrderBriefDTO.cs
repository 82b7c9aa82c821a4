/*
 * Presents an online order in brief for listing: its amounts, delivery and payment methods with
 * descriptions, receiver details, times stored as long values, and channel identifiers.
 * OrderMethod is derived from TableNo and DeliveryMethod on each read and cannot be set. copyTo
 * builds these DTOs from a record list of OrderBriefInfoDTO through EntityUtils.Mapper, then sets
 * OnlineOrderId from each source order's OrderSn.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Online.Service.Dommain.OnlineOrder;
using Ralvario.Quokka.Order.Service.Domain.Enums;

namespace Ralvario.Quokka.Facade.Dtos
{
    public class OnlineOrderBriefDTO
    {
        public string OnlineOrderId { get; set; }

        public decimal TotalAmount { get; set; }

        public int? DeliveryMethod { get; set; }

        public string DeliveryMethodDesc { get; set; }

        public decimal DeliveryFee { get; set; }

        public decimal PayAmount { get; set; }

        public int? PaymentMethod { get; set; }

        public string PaymentMethodDesc { get; set; }

        public int status { get; set; }

        public string statusDesc { get; set; }

        public string ReceiverName { get; set; }

        public string ReceiverPhone { get; set; }

        public string ReceiverPostCode { get; set; }

        public string ReceiverCity { get; set; }

        public string ReceiverProvince { get; set; }

        public string ReceiverDetailAddress { get; set; }

        public string Note { get; set; }

        public string PickupNo { get; set; }

        public long OrderTime { get; set; }

        public Nullable<long> PaymentTime { get; set; }

        public bool PaidFlag { get; set; }

        public string InvoiceNo { get; set; }

        public int OrderType { get; set; }
        public string OrderTypeDesc { get; set; }

        /// <summary>
        /// Classifies the order on each read from DeliveryMethod and TableNo, and ignores any
        /// assigned value.
        /// </summary>
        public OrderTypeEnum OrderMethod
        {
            get
            {
                OrderTypeEnum result = OrderTypeEnum.None;
                // Dine-in needs both a non-empty TableNo and DeliveryMethod 0; for example TableNo
                // "A1" with method 0 gives TableServiceDineIn. Method 0 without a table falls
                // through to None, because the later checks only match 1 or 2. A null
                // DeliveryMethod matches no branch and gives None.
                if ((!string.IsNullOrEmpty(TableNo)) && (DeliveryMethod == 0))
                {
                    result = OrderTypeEnum.TableServiceDineIn;
                }
                else if (DeliveryMethod == 1)
                {
                    // DeliveryMethod 1 gives pick-up whether or not a table is set; for example
                    // TableNo "A1" with method 1 still gives PhoneOrderPickUp.
                    result = OrderTypeEnum.PhoneOrderPickUp;
                }
                else if (DeliveryMethod == 2)
                {
                    result = OrderTypeEnum.PhoneOrderDelivery;
                }
                return result;
            }

            // Empty so the property can be written, for example by deserialization or mapping,
            // without error; the getter's derived value always wins.
            set { }
        }
        
        public int MealType { get; set; }
        public string TableNo { get; set; }

        public bool AutoTakeOrder { get; set; }

        public bool DdaReceivingStatus { get; set; }

        public string PickUpTime { get; set; }

        public Nullable<long> ExcRecvTime { get; set; }

        public Nullable<long> ExcDeliveryTime { get; set; }

        public string ChannelOrderId { get; set; }

        public string ChannelOrderDisplayId { get; set; }

        public string Channel { get; set; }

        public string RelatedBuzNo { get; set; }

        public string ExcRecvTimeDesc { get; set; }


        /// <summary>
        /// Converts each record in order and keeps the same count. Only RecordList is assigned on
        /// the new record, so any other members of ItemListRecord keep their defaults. A null
        /// argument or a null RecordList throws when the loop starts.
        /// </summary>
        public static ItemListRecord<OnlineOrderBriefDTO> copyTo(ItemListRecord<OrderBriefInfoDTO> lists)
        {
            ItemListRecord<OnlineOrderBriefDTO> result = new ItemListRecord<OnlineOrderBriefDTO>();
            List<OnlineOrderBriefDTO> tempOnlineOrderBriefDTOs = new List<OnlineOrderBriefDTO>();
            foreach (OrderBriefInfoDTO briefInfoDTO in lists.RecordList)
            {
                OnlineOrderBriefDTO tempOnlineOrderBriefDTO = EntityUtils.Mapper<OrderBriefInfoDTO, OnlineOrderBriefDTO>(briefInfoDTO);
                // Runs after mapping, so OnlineOrderId always ends up holding the source OrderSn,
                // whatever the mapper put there.
                tempOnlineOrderBriefDTO.OnlineOrderId = briefInfoDTO.OrderSn;
                tempOnlineOrderBriefDTOs.Add(tempOnlineOrderBriefDTO);
            }
            result.RecordList = tempOnlineOrderBriefDTOs;
            return result;
        }
    }
}
