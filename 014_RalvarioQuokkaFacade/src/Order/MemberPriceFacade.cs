/*
 * Writes member-grade prices onto the lines of an order that is neither paid nor printed, and
 * undoes them. ApplyMemberPrice checks each submitted line against the grade's configured price
 * for that line's price kind. It keeps the pre-member price in OriginalPrice and stores the summed
 * saving on the order head. ClearMemberPrice restores OriginalPrice on flagged lines and zeroes
 * the saving. Both methods finish by rebuilding the panel through OrderQueryFacade, so the caller
 * sees the state just written.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Ninject;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Repository;

namespace Ralvario.Quokka.Facade.Order
{
    /// <summary>
    /// Member-pricing write path: applies or clears a customer's member grade prices
    /// on an unpaid order.
    /// </summary>
    public class MemberPriceFacade
    {
        [Inject]
        public IOrderItemRepository OrderItemRepository { get; set; }

        [Inject]
        public IOrderHeadRepository OrderHeadRepository { get; set; }

        [Inject]
        public IMenuItemMemberPriceRepository MenuItemMemberPriceRepository { get; set; }

        [Inject]
        public OrderQueryFacade OrderQueryFacade { get; set; }

        /// <summary>
        /// Recompute Price/OriginalPrice/UsedMemberPrice from the submitted ids, then rebuild
        /// the panel. Validation and mismatch failures are thrown to the caller.
        /// </summary>
        public OrderPanelDTO ApplyMemberPrice(ApplyMemberPriceReq req)
        {
            if (req == null || string.IsNullOrEmpty(req.OrderNo) || req.Items == null || req.Items.Count == 0)
            {
                throw new ArgumentException("ApplyMemberPriceReq is invalid (missing OrderNo or Items).");
            }

            var orderHead = OrderHeadRepository.GetById(req.OrderNo);
            if (orderHead == null)
            {
                throw new InvalidOperationException("Order not found: " + req.OrderNo);
            }
            // A PaymentStatus above zero, or a printed order, blocks the change; ClearMemberPrice
            // applies the same guard.
            if (orderHead.PaymentStatus > 0 || orderHead.OrderPrinted)
            {
                throw new InvalidOperationException(
                    "Order " + req.OrderNo + " is already paid/printed; cannot apply member price.");
            }

            var gradePrices = MenuItemMemberPriceRepository.ListByGrade(req.MemberGradeId)
                ?? new List<MenuItemMemberPrice>();
            // ToDictionary throws if the grade lists the same item code twice. A null list becomes
            // empty, so any line asking for member price then fails in the lookup below.
            var byItem = gradePrices.ToDictionary(p => p.MenuItemCode, p => p);

            var idNos = req.Items.Select(x => x.IDNo).ToList();
            // Rows are keyed by IDNo; a submitted IDNo that is not returned for this order makes
            // the loop throw.
            var rows = OrderItemRepository.ListByIdNos(req.OrderNo, idNos).ToList();
            var rowByKey = rows.ToDictionary(x => x.IDNo, x => x);

            decimal totalSavings = 0m;
            var dirty = new List<OrderItem>();

            // All checks happen in this loop before any write, so a thrown error leaves every row
            // and the order head unchanged.
            foreach (var patch in req.Items)
            {
                if (!rowByKey.TryGetValue(patch.IDNo, out var row))
                {
                    throw new InvalidOperationException(
                        $"OrderItem not found: OrderNo={req.OrderNo}, IDNo={patch.IDNo}");
                }

                // Void lines, and patches that do not ask for member price, are skipped without
                // being touched; removing the flag is left to ClearMemberPrice.
                if (row.VoidFlag || !patch.UsedMemberPrice)
                {
                    continue;
                }

                if (!byItem.TryGetValue(row.ItemCode, out var mp))
                {
                    throw new InvalidOperationException(
                        $"No member-price configured for ItemCode={row.ItemCode}, GradeId={req.MemberGradeId}.");
                }

                var configured = mp.PriceForKind(row.PriceSelect);
                if (!configured.HasValue)
                {
                    throw new InvalidOperationException(
                        $"No member-price for ItemCode={row.ItemCode}, PriceSelect={row.PriceSelect}.");
                }

                // The tolerance is inclusive: a configured 4.00 accepts a submitted 3.99 or 4.01
                // but rejects 3.98.
                if (Math.Abs(configured.Value - patch.Price) > 0.01m)
                {
                    throw new InvalidOperationException(
                        $"Submitted Price {patch.Price} mismatches configured {configured.Value} " +
                        $"for ItemCode={row.ItemCode}.");
                }

                // On a line already at member price, OriginalPrice still holds the pre-member
                // price, so reapplying keeps it rather than recording the current member price as
                // the original. Example: Price 5.00 unflagged, configured 4.00 and Qty 3 give
                // OriginalPrice 5.00, Price 4.00 and a saving of 3.00.
                var originalForSavings = row.UsedMemberPrice && row.OriginalPrice > 0
                    ? row.OriginalPrice
                    : row.Price;
                row.OriginalPrice = originalForSavings;
                row.Price = configured.Value;
                row.UsedMemberPrice = true;

                totalSavings += (originalForSavings - configured.Value) * row.Qty;
                dirty.Add(row);
            }

            foreach (var row in dirty)
            {
                OrderItemRepository.UpdateById(row, row.SIDNo.ToString(), true, req.OrderNo);
            }

            // The saving is replaced, not added to, with the total over the lines flagged in this
            // request.
            orderHead.MemberSavings = totalSavings;
            OrderHeadRepository.UpdateById(orderHead, orderHead.OrderNo, null);

            return OrderQueryFacade.GetOrderPanel(req.OrderNo);
        }

        /// <summary>
        /// Restore default prices on a still-unpaid order and clear the member flags.
        /// </summary>
        public OrderPanelDTO ClearMemberPrice(string orderNo)
        {
            if (string.IsNullOrEmpty(orderNo))
            {
                throw new ArgumentException("orderNo is required.");
            }

            var orderHead = OrderHeadRepository.GetById(orderNo);
            if (orderHead == null)
            {
                throw new InvalidOperationException("Order not found: " + orderNo);
            }
            if (orderHead.PaymentStatus > 0 || orderHead.OrderPrinted)
            {
                throw new InvalidOperationException(
                    "Order " + orderNo + " is already paid/printed; cannot clear member price.");
            }

            // Every line is rewritten, including lines that were never member priced.
            // OriginalPrice stays on the row and is copied back only when the line is flagged and
            // the value is positive.
            var rows = OrderItemRepository.ListByParentId(orderNo).ToList();
            foreach (var row in rows)
            {
                if (row.UsedMemberPrice && row.OriginalPrice > 0)
                {
                    row.Price = row.OriginalPrice;
                }
                row.UsedMemberPrice = false;
                OrderItemRepository.UpdateById(row, row.SIDNo.ToString(), true, orderHead.OrderNo);
            }

            orderHead.MemberSavings = 0;
            OrderHeadRepository.UpdateById(orderHead, orderHead.OrderNo, null);

            return OrderQueryFacade.GetOrderPanel(orderNo);
        }
    }
}
