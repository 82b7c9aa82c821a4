/*
 * Wraps the reservation endpoints of the service found at
 * QuokkaStaticConfig.Settings.EagleServiceUrl. Each method builds a URL under /api/vs/ from that
 * setting, gathers its arguments into a dictionary or takes a request object, and hands them to a
 * new HttpHelper typed to the expected reply. Lookups use HTTPGet, while placing bookings,
 * updating order messages and statuses, and the pending summary use HTTPJsonPost. The class keeps
 * no state of its own, so calls can come in any order and the base URL is read again on every
 * call. BookingAccept is the one method built on another: it fills a status request and sends it
 * through UpdateTableOrderStatus.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Online.Service.Queries;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Online.Service.Dommain.TableReservation;
using Ralvario.Quokka.Online.Service.Dommain.OrderPendingSummary;
using Ralvario.Quokka.Online.Service.Application;

namespace Ralvario.Quokka.Crm.Service.Application.Impl
{
    public class BookTableService : IBookTableService
    {
        /// <summary>
        /// The type code is forwarded unchanged as an int alongside merchant and branch; nothing
        /// here checks its range.
        /// </summary>
        public RespMessage<ItemListRecord<DepositSettingDTO>> QueryDepositSetting(string merchantId, string branchId,int type)
        {
            var headerDic = new Dictionary<string, object>()
            {
                { "merchantId", merchantId },
                { "branchId", branchId }
                , { "type", type }
            };

            var url =  $"{QuokkaStaticConfig.Settings.EagleServiceUrl}/api/vs/reservations/deposit-setting";
            var http = new HttpHelper<ItemListRecord<DepositSettingDTO>>();
            return http.HTTPGet(url, headerDic);
        }
        
        /// <summary>
        /// Unlike most lookups here, the whole TableOrderListReq object is handed to HTTPGet
        /// instead of a dictionary, so which fields are sent depends on how HttpHelper turns that
        /// object into a request.
        /// </summary>
        public RespMessage<ItemListRecord<TableOrderListDTO>> GetTableOrderList(TableOrderListReq command)
        {
            
            var url = $"{QuokkaStaticConfig.Settings.EagleServiceUrl}/api/vs/reservations/client/order/list";
            var http = new HttpHelper<ItemListRecord<TableOrderListDTO>>();
            return http.HTTPGet(url, command);
        }
        
        public RespMessage<ReservationSettingDTO> QuerySettingInfo(string merchantId, string branchId)
        {
            var headerDic = new Dictionary<string, object>()
            {
                { "merchantId", merchantId },
                { "branchId", branchId }
            };

            var url =  $"{QuokkaStaticConfig.Settings.EagleServiceUrl}/api/vs/reservations/setting-info";
            var http = new HttpHelper<ReservationSettingDTO>();
            return http.HTTPGet(url, headerDic);
        }
        
        /// <summary>
        /// onlineNo is sent under the key reservationId and ddaNo under ddaBusinessId, the same
        /// pairing BookingAccept uses when it fills reservationId and ddaBusinessId on a status
        /// request.
        /// </summary>
        public RespMessage<TableOrderDetailDTO> GetTableOrderDetail(string merchantId, string branchId, string onlineNo, string ddaNo)
        {
            var headerDic = new Dictionary<string, object>()
            {
                { "merchantId", merchantId },
                { "branchId", branchId },
                { "reservationId", onlineNo },
                { "ddaBusinessId", ddaNo }
            };

            var url = $"{QuokkaStaticConfig.Settings.EagleServiceUrl}/api/vs/reservations/client/order/detail";
            var http = new HttpHelper<TableOrderDetailDTO>();
            return http.HTTPGet(url, headerDic);
        }

        /// <summary>
        /// Placing a booking sends the whole command as a JSON body rather than key-value pairs,
        /// and the placed-order DTO comes back wrapped in a RespMessage.
        /// </summary>
        public RespMessage<TableOrderPlacelDTO> PushBooking(TableOrderPlaceReq command)
        {
            var url = $"{QuokkaStaticConfig.Settings.EagleServiceUrl}/api/vs/reservations/place";
            var http = new HttpHelper<TableOrderPlacelDTO>();
            return http.HTTPJsonPost(url, command);
        }
        
        /// <summary>
        /// This method and UpdateTableOrderStatus both post their command as JSON through
        /// HttpHelper&lt;object&gt;, so no reply body is typed and callers get the outcome only as
        /// a ResponseMessage.
        /// </summary>
        public ResponseMessage UpdateTableOrderMsg(TableOrderMsgReq command)
        {

            var url =  $"{QuokkaStaticConfig.Settings.EagleServiceUrl}/api/vs/reservations/client/order/monitor";
            var http = new HttpHelper<object>();
            return http.HTTPJsonPost(url, command);
        }

        /// <summary>
        /// BookingAccept goes through this method, so changing its URL or request shape also
        /// changes how accepting a booking behaves.
        /// </summary>
        public ResponseMessage UpdateTableOrderStatus(TableOrderStatusReq command)
        {
            var url =  $"{QuokkaStaticConfig.Settings.EagleServiceUrl}/api/vs/reservations/client/order/status";
            var http = new HttpHelper<object>();
            return http.HTTPJsonPost(url, command);
        }

        public RespMessage<ItemListRecord<TableOrderReceivedListDTO>> GetReceivedList(string merchantId, string branchId)
        {
            var headerDic = new Dictionary<string, object>()
            {
                { "merchantId", merchantId },
                { "branchId", branchId }
            };

            var url =  $"{QuokkaStaticConfig.Settings.EagleServiceUrl}/api/vs/reservations/client/order/received-list";
            var http = new HttpHelper<ItemListRecord<TableOrderReceivedListDTO>>();
            return http.HTTPGet(url, headerDic);
        }

        /// <summary>
        /// Reuses TableOrderListDTO, the same item type as GetTableOrderList, so a change to that
        /// DTO affects both lists; only the endpoint differs (auto-received-list).
        /// </summary>
        public RespMessage<ItemListRecord<TableOrderListDTO>> GetTableAutoOrderList(string merchantId, string branchId)
        {
            var headerDic = new Dictionary<string, object>()
            {
                { "merchantId", merchantId },
                { "branchId", branchId }
            };

            var url =  $"{QuokkaStaticConfig.Settings.EagleServiceUrl}/api/vs/reservations/client/order/auto-received-list";
            var http = new HttpHelper<ItemListRecord<TableOrderListDTO>>();
            return http.HTTPGet(url, headerDic);
        }
        
        /// <summary>
        /// Each item in this list is a plain string rather than a DTO.
        /// </summary>
        public RespMessage<ItemListRecord<string>> GetH5CancelOrderList(string merchantId, string branchId)
        {
            var headerDic = new Dictionary<string, object>()
            {
                { "merchantId", merchantId },
                { "branchId", branchId }
            };

            var url =  $"{QuokkaStaticConfig.Settings.EagleServiceUrl}/api/vs/reservations/client/order/h5-cancel-list";
            var http = new HttpHelper<ItemListRecord<string>>();
            return http.HTTPGet(url, headerDic);
        }

        public RespMessage<ItemListRecord<TableAllMealTimeSettingDTO>> QueryAllReserveTime(string merchantId, string branchId, int numberOfPeople, string bookingDate)
        {
            var headerDic = new Dictionary<string, object>()
            {
                { "merchantId", merchantId },
                { "branchId", branchId },
                { "numberOfPeople", numberOfPeople},
                { "bookingDate",bookingDate },
            };

            // merchantId is sent twice, as a path segment and in the dictionary. This variant
            // calls the /client/ path and sends no source value, unlike QueryReserveTime.
            var url =  $"{QuokkaStaticConfig.Settings.EagleServiceUrl}/api/vs/reservations/client/{merchantId}/reserve-time";
            var http = new HttpHelper<ItemListRecord<TableAllMealTimeSettingDTO>>();
            return http.HTTPGet(url, headerDic);
        }
        
        public RespMessage<ItemListRecord<TableMealTimeSettingDTO>> QueryReserveTime(string merchantId, string branchId, int source, int numberOfPeople, string bookingDate)
        {
            var headerDic = new Dictionary<string, object>()
            {
                { "merchantId", merchantId },
                { "branchId", branchId },
                { "source", source },
                { "numberOfPeople", numberOfPeople},
                { "bookingDate",bookingDate },
            };

            // Differs from QueryAllReserveTime by the extra source value, the path without
            // /client/, and a reply of TableMealTimeSettingDTO items instead of
            // TableAllMealTimeSettingDTO.
            var url =  $"{QuokkaStaticConfig.Settings.EagleServiceUrl}/api/vs/reservations/{merchantId}/reserve-time";
            var http = new HttpHelper<ItemListRecord<TableMealTimeSettingDTO>>();
            return http.HTTPGet(url, headerDic);
        }

        /// <summary>
        /// mealTimeId is a long here, while QueryTableBookingStatus and QueryTableAiBooking take it
        /// as a string; all three send it under the same key.
        /// </summary>
        public RespMessage<TableMealTimeSettingDTO> GetMealTimeById(string merchantId, string branchId, long mealTimeId)
        {
            var headerDic = new Dictionary<string, object>()
            {
                { "merchantId", merchantId },
                { "branchId", branchId },
                { "mealTimeId", mealTimeId },
            };

            var url =  $"{QuokkaStaticConfig.Settings.EagleServiceUrl}/api/vs/reservations/meal-time/detail";
            var http = new HttpHelper<TableMealTimeSettingDTO>();
            return http.HTTPGet(url, headerDic);
        }

        /// <summary>
        /// reservationId is a long here, whereas GetTableOrderDetail passes it as a string under
        /// the same key.
        /// </summary>
        public RespMessage<TableRefundDepositResultDTO> QueryRefundDeposit(string merchantId, string branchId, long reservationId)
        {
            var headerDic = new Dictionary<string, object>()
            {
                { "merchantId", merchantId },
                { "branchId", branchId },
                { "reservationId", reservationId }
            };

            var url = $"{QuokkaStaticConfig.Settings.EagleServiceUrl}/api/vs/reservations/refund-deposit";
            var http = new HttpHelper<TableRefundDepositResultDTO>();
            return http.HTTPGet(url, headerDic);
        }

        public RespMessage<ItemListRecord<TableSetPictureDTO>> QueryTablePicture(string merchantId, string branchId, string areaCode)
        {
            var headerDic = new Dictionary<string, object>()
            {
                { "merchantId", merchantId },
                { "branchId", branchId }
            };
            // A null or empty areaCode leaves the key out entirely, so only merchant and branch
            // are sent.
            if (!string.IsNullOrEmpty(areaCode))
            {
                headerDic.Add("areaCode", areaCode);
            }
            var url = $"{QuokkaStaticConfig.Settings.EagleServiceUrl}/api/vs/reservations/client/table-picture";
            var http = new HttpHelper<ItemListRecord<TableSetPictureDTO>>();
            return http.HTTPGet(url, headerDic);
        }

        /// <summary>
        /// 桌位预约信息
        /// </summary>
        public RespMessage<TableBookingInfoDTO> QueryTableBookingStatus(string merchantId, string branchId, int numberOfPeople,string bookDate,string mealTimeId,long? tagId)
        {
            // bookDate and mealTimeId are passed on as the caller's strings; nothing here checks
            // their format.
            var headerDic = new Dictionary<string, object>()
            {
                { "merchantId", merchantId },
                { "branchId", branchId },
                { "numberOfPeople", numberOfPeople },
                { "bookDate", bookDate },
                { "mealTimeId", mealTimeId }
            };
            if (tagId.HasValue || tagId>0)
            {
                headerDic.Add("tagId", tagId);
            }

            var url = $"{QuokkaStaticConfig.Settings.EagleServiceUrl}/api/vs/reservations/client/table-reserves";
            var http = new HttpHelper<TableBookingInfoDTO>();
            return http.HTTPGet(url,headerDic);
        }
        
        /// <summary>
        /// 桌位预约AI调用
        /// </summary>
        public RespMessage<TableBookingAiInfoDTO> QueryTableAiBooking(string merchantId, string branchId, int numberOfPeople,string bookDate,string mealTimeId,long? tagId)
        {
            var headerDic = new Dictionary<string, object>()
            {
                { "merchantId", merchantId },
                { "branchId", branchId },
                { "numberOfPeople", numberOfPeople },
                { "bookDate", bookDate },
                { "mealTimeId", mealTimeId }
            };
            if (tagId.HasValue || tagId>0)
            {
                headerDic.Add("tagId", tagId);
            }

            // Builds the same dictionary as QueryTableBookingStatus; the two methods differ only
            // in endpoint (table-ai-reserves versus table-reserves) and reply type.
            var url = $"{QuokkaStaticConfig.Settings.EagleServiceUrl}/api/vs/reservations/client/table-ai-reserves";
            var http = new HttpHelper<TableBookingAiInfoDTO>();
            return http.HTTPGet(url,headerDic);
        }
        
        public RespMessage<ItemListRecord<TableTagInfoDTO>> QueryTags(string merchantId, string branchId)
        {
            var headerDic = new Dictionary<string, object>()
            {
                { "merchantId", merchantId },
                { "branchId", branchId }
            };
            var url = $"{QuokkaStaticConfig.Settings.EagleServiceUrl}/api/vs/reservations/tags";
            var http = new HttpHelper<ItemListRecord<TableTagInfoDTO>>();
            return http.HTTPGet(url, headerDic);
        }

        public RespMessage<OrderPendingSummaryDTO> OrderPendingSummary(string merchantId, string branchId, long requestDateTime)
        {
            var headerDic = new Dictionary<string, object>()
            {
                { "merchantId", merchantId },
                { "branchId", branchId },
                { "requestDateTime",requestDateTime }
            };
            // The only call here under /api/vs/client/online rather than /api/vs/reservations, and
            // the only one that posts a dictionary as its JSON body instead of a request object.
            var url = $"{QuokkaStaticConfig.Settings.EagleServiceUrl}/api/vs/client/online/order/pending-summary";
            var http = new HttpHelper<OrderPendingSummaryDTO>();
            return http.HTTPJsonPost(url, headerDic);
        }
        
        public bool BookingAccept(string merchantId, string branchId, long thirdBusId, string bookingNo,string operateBy)
        {
            // Accepting a booking is expressed as a status update, so no separate accept endpoint
            // is called.
            TableOrderStatusReq request = new TableOrderStatusReq();
            request.merchantId = merchantId;
            request.branchId = branchId;
            // The enum is cast to int, so the request carries the numeric value of
            // BookingState.Confirmed.
            request.state = (int)BookingState.Confirmed;
            // thirdBusId becomes reservationId and bookingNo becomes ddaBusinessId, the same keys
            // GetTableOrderDetail uses.
            request.reservationId = thirdBusId;
            request.operateBy = operateBy;
            request.ddaBusinessId = bookingNo;
            // Stamps the update with the current local time, converted to a long by DateUtils; the
            // unit of that long is whatever DateUtils produces.
            request.latestDdaUpdateTime = DateUtils.ConvertDateTimeToLong(DateUtils.LocalTime);
            
            // Only isSuccess() of the response is returned, so any message or payload from the
            // status call is dropped and callers see just true or false.
            return this.UpdateTableOrderStatus(request).isSuccess();
        }
    }
}
