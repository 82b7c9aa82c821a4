using System.Text.Json.Nodes;

namespace EagleServer;

/// <summary>Online orders and refund requests: what customers do and what the branch answers.</summary>
public partial class Platform
{
    private static Dictionary<string, object> Brief(OnlineOrder o) => new()
    {
        ["OrderId"] = o.OrderId, ["OrderSn"] = o.OrderSn, ["TotalAmount"] = o.TotalAmount,
        ["DeliveryMethod"] = o.DeliveryMethod, ["DeliveryFee"] = o.DeliveryFee, ["PayAmount"] = o.PayAmount,
        ["PaymentMethod"] = o.PaidFlag ? 1 : 0, ["PaymentMethodDesc"] = o.PaidFlag ? "Paid online" : "Pay at the branch",
        ["Status"] = o.Status, ["StatusDesc"] = OnlineOrder.StatusNames[o.Status],
        ["ReceiverName"] = o.ReceiverName, ["ReceiverPhone"] = o.ReceiverPhone, ["ReceiverPostCode"] = o.PostCode,
        ["ReceiverCity"] = o.City, ["ReceiverProvince"] = o.Province, ["ReceiverDetailAddress"] = o.Address,
        ["DetailAddress"] = o.Address, ["Note"] = o.Note, ["PickupNo"] = o.PickupNo, ["OrderTime"] = o.OrderTime,
        ["PaymentTime"] = o.PaidFlag ? o.OrderTime : null, ["PaidFlag"] = o.PaidFlag, ["InvoiceNo"] = o.InvoiceNo,
        ["MealType"] = o.MealType, ["AutoTakeOrder"] = o.AutoTakeOrder, ["SourceType"] = o.SourceType,
        ["DdaReceivingStatus"] = o.InvoiceNo != null, ["TableNo"] = o.TableNo,
    };

    private static Dictionary<string, object> Detail(OnlineOrder o)
    {
        var detail = Brief(o);
        detail["persons"] = o.Persons;
        detail["Gst"] = o.Gst;
        detail["PriceIncludesGST"] = true;
        detail["OrderVersion"] = o.OrderVersion;
        detail["ProductList"] = o.Items.Select(i => new
        {
            i.ItemId, i.IdNum, i.ProductCode, i.ProductDesc, i.Qty, i.Price, i.Amount, i.TaxRate, i.SpecialOrder,
            i.ReceivingStatus, PriceKind = 1, Condition = 0
        }).ToList();
        return detail;
    }

    private OnlineOrder FindOrder(string merchantId, string branchId, string orderSn) =>
        orders.FirstOrDefault(o => o.OrderSn == orderSn && o.MerchantId == merchantId && o.BranchId == branchId);

    /// <summary>
    /// The customer orders: items (productCode, productDesc, qty, price, taxRate, note), mealType,
    /// tableNo, persons, receiver and address, paid, autoTake, sourceType (2 online by default),
    /// deliveryFee. Sold-out items, items short of stock and locked tables are refused.
    /// </summary>
    public object CustomerOrder(string merchantId, string branchId, JsonNode body)
    {
        var items = body?["items"] as JsonArray;
        if (items == null || items.Count == 0) return Fail("An order needs at least one item.");
        var mealType = (int)Dec(Str(body, "mealType"), 3);
        if (mealType < 1 || mealType > 4) return Fail("mealType is 1 dine-in, 2 takeaway, 3 pick-up or 4 delivery.");
        var table = Str(body, "tableNo");
        if (mealType == 1 && table == null) return Fail("A dine-in order needs a table.");
        lock (gate)
        {
            var branch = BranchOf(merchantId, branchId);
            if (table != null && branch.Locks.TryGetValue(table, out var lockedBy)) return Fail($"Table {table} is locked by {lockedBy}.");
            var order = new OnlineOrder
            {
                MerchantId = merchantId, BranchId = branchId, CustomerId = Long(Str(body, "customerId")),
                ReceiverName = Str(body, "receiverName"), ReceiverPhone = Str(body, "receiverPhone"), Address = Str(body, "address"),
                PostCode = Str(body, "postCode"), City = Str(body, "city"), Province = Str(body, "province"), Note = Str(body, "note"),
                MealType = mealType, TableNo = table, Persons = (int)Dec(Str(body, "persons"), 1), SourceType = (int)Dec(Str(body, "sourceType"), 2),
                PaidFlag = Bool(Str(body, "paid")), AutoTakeOrder = Bool(Str(body, "autoTake")),
                DeliveryFee = mealType == 4 ? Dec(Str(body, "deliveryFee")) : 0, OrderTime = Now
            };
            foreach (var item in items)
            {
                var code = Str(item, "productCode");
                var qty = Dec(Str(item, "qty"), 1);
                if (code == null || qty <= 0) return Fail("Each item needs a productCode and a quantity above 0.");
                if (branch.SoldOut.Contains(code)) return Fail(code + " is sold out.");
                if (branch.Stock.TryGetValue(code, out var stock) && stock.Control && stock.Qty < qty) return Fail($"Only {stock.Qty} of {code} left.");
                order.Items.Add(new OnlineOrderItem
                {
                    ItemId = NextId().ToString(), ProductCode = code, ProductDesc = Str(item, "productDesc") ?? code,
                    Qty = qty, Price = Dec(Str(item, "price")), TaxRate = Dec(Str(item, "taxRate")), SpecialOrder = Str(item, "note")
                });
            }
            order.OrderId = NextId().ToString();
            order.OrderSn = "OL" + order.OrderId;
            if (table == null) order.PickupNo = (++branch.LastPickupNo).ToString();
            orders.Add(order);
            return Ok(Detail(order), "Order " + order.OrderSn + " placed.");
        }
    }

    /// <summary>processStatus 1 new, 2 in hand (accepted, prepared, out for delivery), 3 closed; 0 all.</summary>
    public object ListOrders(string merchantId, string branchId, HttpRequest query)
    {
        string sn = Str(query, "orderSn"), pickUpNo = Str(query, "pickUpNo");
        long? method = Long(Str(query, "orderMethod")), mealType = Long(Str(query, "mealType")), status = Long(Str(query, "orderStatus"));
        long process = Long(Str(query, "processStatus")) ?? 0, from = Long(Str(query, "startDate")) ?? 0, to = Long(Str(query, "endDate")) ?? long.MaxValue;
        lock (gate)
        {
            return Ok(Records(orders.Where(o => o.MerchantId == merchantId && o.BranchId == branchId
                    && (sn == null || o.OrderSn.Contains(sn)) && (pickUpNo == null || o.PickupNo == pickUpNo)
                    && (method == null || o.DeliveryMethod == method) && (mealType == null || o.MealType == mealType)
                    && (status == null || o.Status == status) && o.OrderTime >= from && o.OrderTime <= to
                    && (process == 0 || (process == 1 ? o.Status == 1 : process == 2 ? o.Status >= 2 && o.Status <= 4 : o.Status >= 5)))
                .OrderByDescending(o => o.OrderTime).Select(Brief)));
        }
    }

    public object OrderDetail(string merchantId, string branchId, string orderSn)
    {
        lock (gate)
        {
            var order = FindOrder(merchantId, branchId, orderSn);
            return order == null ? Fail($"Order {orderSn} not found.") : Ok(Detail(order));
        }
    }

    /// <summary>
    /// What waits for the branch: new orders (autoTake=0 leaves out those the customer left to be
    /// taken automatically) and accepted paid orders the branch has not yet reported paid.
    /// </summary>
    public object Todo(string merchantId, string branchId, HttpRequest query)
    {
        var autoTake = Str(query, "autoTake") != "0";
        lock (gate)
        {
            return Ok(Records(orders.Where(o => o.MerchantId == merchantId && o.BranchId == branchId
                    && ((o.Status == 1 && (autoTake || !o.AutoTakeOrder)) || (o.Status == 2 && o.PaidFlag && !o.BranchCredit)))
                .OrderBy(o => o.OrderTime).Select(Brief)));
        }
    }

    /// <summary>The branch took the order in: it becomes accepted under the branch's order number.</summary>
    public object Approve(JsonNode body)
    {
        lock (gate)
        {
            var order = FindOrder(Str(body, "merchantId"), Str(body, "branchId"), Str(body, "orderSn"));
            if (order == null) return Fail($"Order {Str(body, "orderSn")} not found.");
            if (order.Status > 2) return Fail($"Order {order.OrderSn} is {OnlineOrder.StatusNames[order.Status].ToLower()}.");
            foreach (var approved in body["approveItem"] as JsonArray ?? new JsonArray())
            {
                var item = order.Items.FirstOrDefault(i => i.ItemId == Str(approved, "onlineItemId"));
                if (item == null) continue;
                item.ReceivingStatus = true;
                item.IdNum = (int)Dec(Str(approved, "idNum"));
            }
            order.Status = 2;
            order.InvoiceNo = Str(body, "orderNo");
            return Ok(null, $"Order {order.OrderSn} accepted as {order.InvoiceNo}.");
        }
    }

    /// <summary>Reject: a new or accepted order is refused (6). Cancel: an order in hand is called off (7).</summary>
    public object RejectOrCancel(JsonNode body, bool reject)
    {
        lock (gate)
        {
            var order = FindOrder(Str(body, "merchantId"), Str(body, "branchId"), Str(body, "orderSn"));
            if (order == null) return Fail($"Order {Str(body, "orderSn")} not found.");
            if (reject ? order.Status > 2 : order.Status < 2 || order.Status > 4)
                return Fail($"Order {order.OrderSn} is {OnlineOrder.StatusNames[order.Status].ToLower()} and can't be {(reject ? "rejected" : "cancelled")}.");
            order.Status = reject ? 6 : 7;
            order.Reason = Str(body, "reason");
            return Ok(null, $"Order {order.OrderSn} {OnlineOrder.StatusNames[order.Status].ToLower()}.");
        }
    }

    /// <summary>actionType 1 prepared, 2 handed to delivery (delivery orders), 3 collected by the customer.</summary>
    public object ChangeStatus(string orderId, JsonNode body)
    {
        var action = (int)Dec(Str(body, "actionType"));
        lock (gate)
        {
            var order = orders.FirstOrDefault(o => o.OrderId == orderId);
            if (order == null) return Fail($"Order {orderId} not found.");
            var allowed = action switch
            {
                1 => order.Status == 2,
                2 => order.MealType == 4 && (order.Status == 2 || order.Status == 3),
                3 => order.Status >= 2 && order.Status <= 4,
                _ => false
            };
            if (!allowed) return Fail($"Order {order.OrderSn} is {OnlineOrder.StatusNames[order.Status].ToLower()}; action {action} is not possible.");
            order.Status = action == 1 ? 3 : action == 2 ? 4 : 5;
            return Ok(null, $"Order {order.OrderSn} {OnlineOrder.StatusNames[order.Status].ToLower()}.");
        }
    }

    /// <summary>The branch's state of the order: its number, version and whether it is paid.</summary>
    public object WholeMonitor(JsonNode body)
    {
        lock (gate)
        {
            var order = FindOrder(Str(body, "merchantId"), Str(body, "branchId"), Str(body, "orderSn"));
            if (order == null) return Fail($"Order {Str(body, "orderSn")} not found.");
            order.InvoiceNo = Str(body, "invoiceNo") ?? order.InvoiceNo;
            order.BranchVersion = Str(body, "orderVersion") ?? order.BranchVersion;
            order.BranchCredit = Bool(Str(body, "credit"));
            return Ok(null, $"Order {order.OrderSn} is {order.OrderVersion} at the branch.");
        }
    }

    public object CustomerAddresses(string customerId)
    {
        var id = Long(customerId);
        lock (gate)
        {
            return Ok(Records(orders.Where(o => id != null && o.CustomerId == id && o.Address != null)
                .GroupBy(o => o.Address).Select(g => g.Last())
                .Select(o => new { CustomerId = id, Consignee = o.ReceiverName, Mobile = o.ReceiverPhone, PostalCode = o.PostCode, o.Province, o.City, o.Address })));
        }
    }

    public object MarkTableUsed(JsonNode body)
    {
        var sns = (body?["onlineOrderSnList"] as JsonArray)?.Select(x => x?.ToString()).ToHashSet() ?? new HashSet<string>();
        lock (gate)
        {
            var used = orders.Where(o => o.MerchantId == Str(body, "merchantId") && o.BranchId == Str(body, "branchId") && sns.Contains(o.OrderSn)).ToList();
            used.ForEach(o => o.TableUsed = true);
            return Ok(used.Count.ToString(), used.Count + " orders' tables in use.");
        }
    }

    public object SourceTypes(JsonNode body)
    {
        var sns = (body?["onlineOrderSnList"] as JsonArray)?.Select(x => x?.ToString()).ToHashSet() ?? new HashSet<string>();
        lock (gate)
        {
            return Ok(Records(orders.Where(o => o.MerchantId == Str(body, "merchantId") && o.BranchId == Str(body, "branchId") && sns.Contains(o.OrderSn))
                .Select(o => new { OnlineOrderId = o.OrderSn, sourceType = o.SourceType })));
        }
    }

    /// <summary>The customer asks for money back: refund (at most what is paid and not yet refunded), reason, refundType.</summary>
    public object CustomerRefund(string merchantId, string branchId, string orderSn, JsonNode body)
    {
        var amount = Dec(Str(body, "refund"));
        lock (gate)
        {
            var order = FindOrder(merchantId, branchId, orderSn);
            if (order == null) return Fail($"Order {orderSn} not found.");
            var left = order.PayAmount - refunds.Where(r => r.Order == order).Sum(r => r.Refund);
            if (amount <= 0 || amount > left) return Fail($"Order {orderSn} has {left:0.00} left to refund.");
            var apply = new RefundApply
            {
                Id = NextId(), MerchantId = merchantId, BranchId = branchId, Order = order, Refund = amount,
                Reason = Str(body, "reason"), RefundType = (int)Dec(Str(body, "refundType"), 1), ApplyTime = Now
            };
            refunds.Add(apply);
            return Ok(new { apply.Id, apply.Refund }, $"Refund {apply.Id} of {amount:0.00} asked.");
        }
    }

    /// <summary>The refund requests the branch has not yet settled.</summary>
    public object RefundApplies(string merchantId, string branchId)
    {
        lock (gate)
        {
            return Ok(Records(refunds.Where(r => r.MerchantId == merchantId && r.BranchId == branchId && r.SyncLocalState == 0).Select(r => new
            {
                r.Id, OrderId = long.Parse(r.Order.OrderId), r.Order.OrderSn, Refund = r.Refund.ToString("0.00"), ApplyBy = r.Order.ReceiverName,
                r.ApplyTime, r.CheckedTime, r.Reason, r.RefundType
            })));
        }
    }

    public object RefundCallBack(string merchantId, JsonNode body)
    {
        var ids = (body?["applyIdList"] as JsonArray)?.Select(x => Long(x?.ToString())).ToHashSet() ?? new HashSet<long?>();
        lock (gate)
        {
            var settled = refunds.Where(r => r.MerchantId == merchantId && r.BranchId == Str(body, "branchId") && ids.Contains(r.Id)).ToList();
            foreach (var r in settled)
            {
                r.SyncLocalState = (int)Dec(Str(body, "syncLocalState"), 1);
                r.CheckedTime = Now;
            }
            return Ok(settled.Count.ToString(), settled.Count + " refunds settled.");
        }
    }

    /// <summary>New online orders and bookings waiting for the branch; partCnt counts those since requestDateTime.</summary>
    public object PendingSummary(JsonNode body)
    {
        string merchantId = Str(body, "merchantId"), branchId = Str(body, "branchId");
        var since = Long(Str(body, "requestDateTime")) ?? 0;
        lock (gate)
        {
            var newOrders = orders.Where(o => o.MerchantId == merchantId && o.BranchId == branchId && o.Status == 1).ToList();
            var newBookings = reservations.Where(r => r.MerchantId == merchantId && r.BranchId == branchId && r.State == 1).ToList();
            return Ok(new
            {
                bookingTable = new { allCnt = newBookings.Count, partCnt = newBookings.Count(r => r.OrderTime >= since) },
                onlineOrder = new { allCnt = newOrders.Count, partCnt = newOrders.Count(o => o.OrderTime >= since) }
            });
        }
    }
}
