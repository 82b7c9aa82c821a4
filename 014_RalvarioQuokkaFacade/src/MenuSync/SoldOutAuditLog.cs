/*
 * Writes sold-out audit lines to the dedicated logsoldout logger. It records single set or clear
 * operations, snapshots of every sold-out item, and before/after differences of the sold-out set.
 * Each of these builds one text line and passes it to Write. If logging fails, the failure is
 * reported through LogHelper.Error instead of reaching the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.MenuSync
{
    public static class SoldOutAuditLog
    {
        public const string LoggerName = "logsoldout";

        /// <summary>
        /// Lines take the form "[EVENT] body"; a null message is written as an empty body.
        /// </summary>
        public static void Write(string eventType, string message)
        {
            try
            {
                LogHelper.CustomInfo(LoggerName, $"[{eventType}] {message ?? ""}");
            }
            catch (Exception ex)
            {
                LogHelper.Error("SoldOutAuditLog write failed: " + ex.Message, ex);
            }
        }

        public static void Op(string itemCode, bool isSoldOut, bool result, string extra = null)
        {
            // For example, itemCode A1 set sold out successfully with extra "src=x" gives
            // "itemCode=A1; action=SET_SOLDOUT; result=True; src=x".
            Write("OP", $"itemCode={itemCode}; action={(isSoldOut ? "SET_SOLDOUT" : "CLEAR_SOLDOUT")}; result={result}" + (string.IsNullOrEmpty(extra) ? "" : "; " + extra));
        }

        public static void Snapshot(string eventType, string context, IEnumerable<MenuItem> items)
        {
            // Null collections and null items are tolerated. Items are sorted by code ignoring
            // case, so repeated snapshots list codes in the same order.
            var sold = (items ?? Enumerable.Empty<MenuItem>())
                .Where(x => x != null && x.SoldOut)
                .OrderBy(x => x.ItemCode, StringComparer.OrdinalIgnoreCase)
                .ToList();
            Write(eventType, $"{context ?? ""}; soldOutCount={sold.Count}; items=[{FormatItems(sold)}]");
        }

        public static void Diff(string context, IEnumerable<MenuItem> before, IEnumerable<MenuItem> after)
        {
            // Codes are compared ignoring case, so A1 sold out before and a1 sold out after counts
            // as unchanged. Example: before {A,B} and after {b,C} give lost=[A] and gained=[C].
            var beforeCodes = new HashSet<string>(
                (before ?? Enumerable.Empty<MenuItem>()).Where(x => x != null && x.SoldOut).Select(x => x.ItemCode),
                StringComparer.OrdinalIgnoreCase);
            var afterCodes = new HashSet<string>(
                (after ?? Enumerable.Empty<MenuItem>()).Where(x => x != null && x.SoldOut).Select(x => x.ItemCode),
                StringComparer.OrdinalIgnoreCase);

            var lostSoldOut = beforeCodes.Where(c => !afterCodes.Contains(c)).OrderBy(x => x, StringComparer.OrdinalIgnoreCase).ToList();
            var newSoldOut = afterCodes.Where(c => !beforeCodes.Contains(c)).OrderBy(x => x, StringComparer.OrdinalIgnoreCase).ToList();

            Write("MENU_CONFIRM_DIFF",
                $"{context ?? ""}; beforeCount={beforeCodes.Count}; afterCount={afterCodes.Count}; "
                + $"lostCount={lostSoldOut.Count}; gainedCount={newSoldOut.Count}; "
                + $"lost=[{string.Join(",", lostSoldOut)}]; gained=[{string.Join(",", newSoldOut)}]");
        }

        private static string FormatItems(IList<MenuItem> items)
        {
            if (items == null || items.Count == 0)
            {
                return "";
            }
            return string.Join(" | ", items.Select(FormatOne));
        }

        private static string FormatOne(MenuItem x)
        {
            // A missing SoldOutUpdateTime prints as an empty value rather than a default date.
            return $"{x.ItemCode}:SoldOut={x.SoldOut},SyncFlag={x.SoldOutSyncFlag},StockCtrl={x.StockControl},StockQty={x.StockQty},UpdateTime={(x.SoldOutUpdateTime.HasValue ? x.SoldOutUpdateTime.Value.ToString("yyyy-MM-dd HH:mm:ss") : "")}";
        }
    }
}
