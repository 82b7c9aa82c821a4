/*
 * Runs an order-resync device command. A request scope puts the merchant and branch into
 * RequestContext for the whole run. The payload is then turned into a list of order numbers and
 * handed to OrderSyncRepushFacade for queuing. A SYNC_ORDER_BY_DAY command collects every distinct
 * order number dated on one day, capped at SyncOrderByDayMaxOrders, while any other command type
 * reads an explicit order_nos array. Each value returned passes through Finish, so the result
 * carries an EndTime on success, on a validation failure and on a caught exception.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common.Iot;
using Ralvario.Quokka.Facade.Sync;
using Ralvario.Quokka.Order.Service.Domain.Repository;

namespace Ralvario.Quokka.Facade.IoT
{
    /// <summary>
    /// Scopes RequestContext to one command: the constructor sets the merchant and branch and
    /// Dispose clears them, so repository calls made inside the using block see those values.
    /// </summary>
    internal sealed class DeviceCommandRequestScope : IDisposable
    {
        public DeviceCommandRequestScope(DeviceCommandMessage command)
        {
            // A blank id on the command falls back to the static config value. The constructor
            // throws only when both are blank, and ExecuteSyncAsync catches that and reports it as
            // the error message.
            var merchantId = FirstNonEmpty(command?.MerchantId, Ralvario.Quokka.Common.Config.QuokkaStaticConfig.MerchantId);
            var branchId = FirstNonEmpty(command?.BranchId, Ralvario.Quokka.Common.Config.QuokkaStaticConfig.BranchId);
            if (string.IsNullOrWhiteSpace(merchantId) || string.IsNullOrWhiteSpace(branchId))
            {
                throw new InvalidOperationException("MerchantId and BranchId are required for device command execution.");
            }

            RequestContext.SetValue(merchantId, branchId);
        }

        public void Dispose()
        {
            RequestContext.ClearValue();
        }

        private static string FirstNonEmpty(string primary, string fallback)
        {
            return string.IsNullOrWhiteSpace(primary) ? fallback : primary;
        }
    }

    public class OrderCommandOrchestrator
    {
        /// <summary>
        /// Checked after de-duplication: 5000 distinct orders pass, while 5001 fail with
        /// ORDER_COUNT_EXCEEDS_LIMIT and nothing is queued.
        /// </summary>
        public const int SyncOrderByDayMaxOrders = 5000;

        public async Task<DeviceCommandExecutionResult> ExecuteSyncAsync(DeviceCommandMessage command)
        {
            // Starts as FAILED so every early return reports failure; only the end of the try
            // block switches it to COMPLETED.
            var result = new DeviceCommandExecutionResult
            {
                CommandId = command.CommandId,
                Success = false,
                Status = "FAILED",
                StartTime = DateTime.Now
            };

            try
            {
                using (new DeviceCommandRequestScope(command))
                {
                var sync = StaticUtility.Kernel.Get<OrderSyncRepushFacade>();
                OrderSyncRepushResult repush;

                if ("SYNC_ORDER_BY_DAY".Equals(command.CommandType, StringComparison.OrdinalIgnoreCase))
                {
                    // A blank payload becomes an empty object, so it ends in "Invalid date in
                    // payload" just like a missing date, whereas malformed JSON throws and is
                    // caught below. The date must match yyyy-MM-dd exactly, so a value with a time
                    // part is rejected.
                    var payload = ParsePayload(command.PayloadJson);
                    var dateStr = payload?["date"]?.Value<string>();
                    if (string.IsNullOrWhiteSpace(dateStr)
                        || !DateTime.TryParseExact(dateStr, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
                    {
                        result.ErrorMessage = "Invalid date in payload";
                        return Finish(result);
                    }

                    var dateFrom = date.Date;
                    // Covers the whole day inclusively, from midnight through 23:59:59.999 of the
                    // same date.
                    var dateTo = date.Date.AddDays(1).AddMilliseconds(-1);
                    var orderHeadRepository = StaticUtility.Kernel.Get<IOrderHeadRepository>();
                    var allOrderNos = orderHeadRepository.ListOrderNosByOrderDate(dateFrom, dateTo)
                        .Distinct()
                        .ToList();
                    if (allOrderNos.Count > SyncOrderByDayMaxOrders)
                    {
                        result.ErrorMessage = "ORDER_COUNT_EXCEEDS_LIMIT";
                        return Finish(result);
                    }

                    repush = sync.EnqueueOrdersForEmuSync(allOrderNos);
                    result.ResultJson = JsonConvert.SerializeObject(new
                    {
                        orderCount = repush.OrderCount,
                        rowCounts = repush.RowCounts,
                        skippedOrderNos = repush.SkippedOrderNos
                    });
                }
                else
                {
                    // Every command type other than SYNC_ORDER_BY_DAY (compared ignoring case) is
                    // treated as an explicit order list.
                    var payload = ParsePayload(command.PayloadJson);
                    var examineObj = payload?["order_nos"];
                    var orderNOs = examineObj?.ToObject<List<string>>();
                    // An absent order_nos key and an empty array both produce the "order_nos is
                    // empty" error.
                    if (orderNOs == null || orderNOs.Count == 0)
                    {
                        result.ErrorMessage = "order_nos is empty";
                        return Finish(result);
                    }

                    repush = sync.EnqueueOrdersForEmuSync(orderNOs);
                    result.ResultJson = JsonConvert.SerializeObject(new
                    {
                        orderCount = repush.OrderCount,
                        rowCounts = repush.RowCounts,
                        skippedOrderNos = repush.SkippedOrderNos
                    });
                }

                result.Success = true;
                result.Status = "COMPLETED";
                }
            }
            catch (Exception ex)
            {
                // Only the exception message goes into the result; the full exception goes to the
                // log.
                result.ErrorMessage = ex.Message;
                LogHelper.Error("Order sync command failed", ex, "ExecuteSyncAsync", "");
            }

            return Finish(result);
        }

        /// <summary>
        /// Stamps EndTime and returns the same instance, so each exit can be written as a single
        /// return statement.
        /// </summary>
        private static DeviceCommandExecutionResult Finish(DeviceCommandExecutionResult result)
        {
            result.EndTime = DateTime.Now;
            return result;
        }

        private static JObject ParsePayload(string payloadJson)
        {
            return string.IsNullOrWhiteSpace(payloadJson) ? new JObject() : JObject.Parse(payloadJson);
        }
    }
}
