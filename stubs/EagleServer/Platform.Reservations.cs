using System.Globalization;
using System.Text.Json.Nodes;

namespace EagleServer;

/// <summary>
/// Table bookings: the merchant's reservation set-up (meal times, tables, tags, deposits), the
/// bookings customers and the branch make, and the branch's answers to them.
/// </summary>
public partial class Platform
{
    private const string Stamp = "yyyy-MM-dd HH:mm:ss";

    /// <summary>
    /// The merchant's set-up of the branch on the platform: setting (minPersons, maxPersons,
    /// cancelReserveHour, autoReceive), mealTimes (weekDay 0 every day or 1 Monday..7 Sunday,
    /// start, end "HH:mm", kind), tags (tagCode, tagName), tables (code, areaCode, minSeats,
    /// maxSeats, tagCode) and deposits (min persons, value, type). Ids are given here.
    /// </summary>
    public object SetUpReservations(string merchantId, string branchId, JsonNode body)
    {
        JsonArray Listed(string key)
        {
            var list = (body?[key] as JsonArray)?.DeepClone() as JsonArray ?? new JsonArray();
            foreach (var row in list.OfType<JsonObject>())
            {
                row["id"] = NextId().ToString();
                row["merchantId"] = merchantId;
                row["branchId"] = branchId;
                if (key == "mealTimes" || key == "tags") row["available"] ??= true;
                if (key == "tables") row["supportReserve"] ??= true;
            }
            return list;
        }
        lock (gate)
        {
            var branch = BranchOf(merchantId, branchId);
            branch.Setting = body?["setting"]?.DeepClone() as JsonObject;
            if (branch.Setting != null)
            {
                branch.Setting["id"] = NextId().ToString();
                branch.Setting["merchantId"] = merchantId;
                branch.Setting["branchId"] = branchId;
            }
            branch.MealTimes = Listed("mealTimes");
            branch.Tags = Listed("tags");
            branch.Tables = Listed("tables");
            branch.Deposits = Listed("deposits");
            return Ok(null, $"{branch.MealTimes.Count} meal times, {branch.Tables.Count} tables set.");
        }
    }

    private static Dictionary<string, object> Row(Reservation r, Branch branch)
    {
        var table = branch.Tables.FirstOrDefault(t => r.Holds(Str(t, "code")));
        var tag = branch.Tags.FirstOrDefault(t => Str(t, "id") == r.TagId?.ToString());
        return new()
        {
            ["merchantId"] = r.MerchantId, ["branchId"] = r.BranchId, ["reservationId"] = r.ReservationId.ToString(), ["orderNo"] = r.OrderNo,
            ["ddaBusinessId"] = r.DdaBusinessId, ["customerName"] = r.CustomerName, ["numberOfPeople"] = r.Persons, ["kind"] = r.Kind,
            ["mealTimeId"] = r.MealTimeId, ["bookingTimeStr"] = r.Start.ToString(Stamp), ["expireTimeStr"] = r.End.ToString(Stamp),
            ["memberCode"] = r.MemberCode, ["items"] = r.Tables, ["areaCode"] = Str(table, "areaCode"), ["areaName"] = Str(table, "areaName"),
            ["needDeposit"] = r.Deposit > 0, ["deposit"] = r.Deposit, ["source"] = r.Source, ["phone"] = r.Phone, ["email"] = r.Email,
            ["state"] = r.State, ["orderTime"] = r.OrderTime, ["tagCode"] = Str(tag, "tagCode"), ["tagName"] = Str(tag, "tagName"),
            ["latestDdaUpdateTime"] = r.LatestDdaUpdateTime, ["latestOrderUpdateTime"] = r.LatestOrderUpdateTime,
            ["cancelApplyStatus"] = r.State == 8 ? 1 : 0, ["refund"] = r.Refund, ["note"] = r.Note,
        };
    }

    private static bool Serves(JsonNode mealTime, DateTime date) =>
        Dec(Str(mealTime, "weekDay")) is var day && (day == 0 || day == (date.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)date.DayOfWeek));

    private static (DateTime Start, DateTime End) Window(JsonNode mealTime, DateTime date) =>
        (date + TimeSpan.Parse(Str(mealTime, "start") ?? "00:00"), date + TimeSpan.Parse(Str(mealTime, "end") ?? "23:59"));

    private static bool Fits(JsonNode table, int persons) =>
        Str(table, "supportReserve") != "false" && Dec(Str(table, "minSeats")) <= persons && Dec(Str(table, "maxSeats"), int.MaxValue) >= persons;

    private bool Booked(string merchantId, string branchId, string table, DateTime date, string mealTimeId, Reservation except = null) =>
        reservations.Any(r => r != except && r.Active && r.MerchantId == merchantId && r.BranchId == branchId
            && r.MealTimeId == mealTimeId && r.Start.Date == date && r.Holds(table));

    private static bool PersonsAllowed(Branch branch, int persons) =>
        branch.Setting == null || (persons >= Dec(Str(branch.Setting, "minPersons"), 1) && persons <= Dec(Str(branch.Setting, "maxPersons"), int.MaxValue));

    /// <summary>
    /// Makes a booking in a meal time of a day for its tables; a customer's booking without tables
    /// gets the first free table that fits, and pays the deposit the set-up asks for its size.
    /// </summary>
    private object Book(string merchantId, string branchId, int source, JsonNode body, List<string> tables)
    {
        var persons = (int)Dec(Str(body, "numberOfPeople"));
        var mealTimeId = Str(body, "mealTimeId");
        if (!DateTime.TryParseExact(Str(body, "mealDate"), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
            return Fail("mealDate (yyyy-MM-dd) is required.");
        var branch = BranchOf(merchantId, branchId);
        var mealTime = branch.MealTimes.FirstOrDefault(m => Str(m, "id") == mealTimeId);
        if (mealTime == null || !Serves(mealTime, date)) return Fail($"No meal time {mealTimeId} on {date:yyyy-MM-dd}.");
        if (persons < 1 || !PersonsAllowed(branch, persons)) return Fail($"Bookings for {persons} people are not taken.");
        var (start, end) = Window(mealTime, date);
        if (source != 3 && start <= DateTime.Now) return Fail("That meal time has begun.");
        tables = tables.Where(t => !string.IsNullOrEmpty(t)).ToList();
        if (tables.Count == 0 && source != 3)
        {
            var free = branch.Tables.FirstOrDefault(t => Fits(t, persons) && !Booked(merchantId, branchId, Str(t, "code"), date, mealTimeId));
            if (free == null && branch.Tables.Count > 0) return Fail("No table is free for that meal time.");
            if (free != null) tables.Add(Str(free, "code"));
        }
        var taken = tables.FirstOrDefault(t => Booked(merchantId, branchId, t, date, mealTimeId));
        if (taken != null) return Fail($"Table {taken} is booked for that meal time.");
        var reservation = new Reservation
        {
            MerchantId = merchantId, BranchId = branchId, ReservationId = NextId(), Source = source, Persons = persons,
            MealTimeId = mealTimeId, Kind = (int)Dec(Str(mealTime, "kind")), Start = start, End = end, Tables = string.Join(",", tables),
            TagId = Long(Str(body, "tagId")), CustomerName = Str(body, "customerName"), Phone = Str(body, "phone"), Email = Str(body, "email"),
            Note = Str(body, "note"), MemberCode = Str(body, "memberCode"), OrderTime = Now, LatestOrderUpdateTime = Now,
            Deposit = source == 3 ? 0 : branch.Deposits.Where(d => Dec(Str(d, "min")) <= persons).Select(d => Dec(Str(d, "value"))).DefaultIfEmpty(0).Max()
        };
        reservation.OrderNo = "RS" + reservation.ReservationId;
        reservations.Add(reservation);
        return Ok(new
        {
            merchantId, branchId, reservationId = reservation.ReservationId.ToString(), orderNo = reservation.OrderNo, orderTime = reservation.OrderTime,
            needDeposit = reservation.Deposit > 0, deposit = reservation.Deposit, autoReceive = Bool(Str(branch.Setting, "autoReceive"))
        }, $"Booking {reservation.OrderNo} for {reservation.Tables} at {start:yyyy-MM-dd HH:mm}.");
    }

    /// <summary>The branch books (TableOrderPlaceReq: tableCodeList, mealDate, mealTimeId, numberOfPeople, customer).</summary>
    public object BranchBooking(JsonNode body)
    {
        var tables = (body?["tableCodeList"] as JsonArray)?.Select(x => x?.ToString()).ToList() ?? new List<string>();
        lock (gate) return Book(Str(body, "merchantId"), Str(body, "branchId"), 3, body, tables);
    }

    /// <summary>The customer books: numberOfPeople, mealDate, mealTimeId, customerName, phone, email, tableCode (optional).</summary>
    public object CustomerBooking(string merchantId, string branchId, JsonNode body)
    {
        lock (gate) return Book(merchantId, branchId, 1, body, (Str(body, "tableCode") ?? "").Split(',').ToList());
    }

    private Reservation FindReservation(string merchantId, string branchId, string reservationId, string ddaBusinessId = null) =>
        reservations.FirstOrDefault(r => r.MerchantId == merchantId && r.BranchId == branchId
            && ((reservationId != null && r.ReservationId.ToString() == reservationId) || (ddaBusinessId != null && r.DdaBusinessId == ddaBusinessId)));

    /// <summary>What a cancel gives back: the deposit, when the meal is more than cancelReserveHour away.</summary>
    private static decimal RefundDue(Reservation r, Branch branch) =>
        r.Start - DateTime.Now > TimeSpan.FromHours((double)Dec(Str(branch.Setting, "cancelReserveHour"))) ? r.Deposit : 0;

    public object CustomerCancel(string merchantId, string branchId, string reservationId)
    {
        lock (gate)
        {
            var r = FindReservation(merchantId, branchId, reservationId);
            if (r == null) return Fail($"Booking {reservationId} not found.");
            if (!r.Active || r.State == 4) return Fail($"Booking {r.OrderNo} can no longer be cancelled.");
            r.State = 8;
            r.Refund = RefundDue(r, BranchOf(merchantId, branchId));
            r.LatestOrderUpdateTime = Now;
            return Ok(Row(r, BranchOf(merchantId, branchId)), $"Booking {r.OrderNo} cancelled, {r.Refund:0.00} back.");
        }
    }

    /// <summary>processType 1 closed (5-8), 2 open (1-4), 0 all; the other filters as the branch gives them.</summary>
    public object ListBookings(HttpRequest q)
    {
        string merchantId = Str(q, "merchantId"), branchId = Str(q, "branchId"), no = Str(q, "orderNo"), name = Str(q, "customerName"),
            phone = Str(q, "phone"), table = Str(q, "tableCode");
        long? source = Long(Str(q, "source")), state = Long(Str(q, "state"));
        var process = Long(Str(q, "processType")) ?? 0;
        var from = DateTime.TryParse(Str(q, "startBookingDate"), out var f) ? f : DateTime.MinValue;
        var to = DateTime.TryParse(Str(q, "endBookingDate"), out var t) ? t : DateTime.MaxValue;
        lock (gate)
        {
            var branch = BranchOf(merchantId, branchId);
            return Ok(Records(reservations.Where(r => r.MerchantId == merchantId && r.BranchId == branchId
                    && (no == null || r.OrderNo == no || r.DdaBusinessId == no) && (name == null || r.CustomerName?.Contains(name) == true)
                    && (phone == null || r.Phone?.Contains(phone) == true) && (table == null || r.Holds(table))
                    && (source == null || r.Source == source) && (state == null || r.State == state) && r.Start >= from && r.Start <= to
                    && (process == 0 || (process == 1) == (r.State >= 5)))
                .OrderBy(r => r.Start).Select(r => Row(r, branch))));
        }
    }

    public object BookingDetail(HttpRequest q)
    {
        lock (gate)
        {
            var r = FindReservation(Str(q, "merchantId"), Str(q, "branchId"), Str(q, "reservationId"), Str(q, "ddaBusinessId"));
            return r == null ? Fail($"Booking {Str(q, "reservationId") ?? Str(q, "ddaBusinessId")} not found.") : Ok(Row(r, BranchOf(r.MerchantId, r.BranchId)));
        }
    }

    /// <summary>
    /// The branch's word on a booking: 2 received, 3 confirmed, 4 arrived, 5 checked out, 6/7 refused
    /// or cancelled (refundAmountCent given back). On a booking the customer cancelled it only
    /// acknowledges the cancel.
    /// </summary>
    public object BookingStatus(JsonNode body)
    {
        var state = (int)Dec(Str(body, "state"));
        lock (gate)
        {
            var r = FindReservation(Str(body, "merchantId"), Str(body, "branchId"), Str(body, "reservationId"));
            if (r == null) return Fail($"Booking {Str(body, "reservationId")} not found.");
            if (r.State == 8)
            {
                r.CancelSeen = true;
                return Ok(null, $"Booking {r.OrderNo} was cancelled by the customer.");
            }
            if (!r.Active || state < 2 || state > 7) return Fail($"Booking {r.OrderNo} is in state {r.State}; state {state} is not possible.");
            r.State = state;
            r.DdaBusinessId = Str(body, "ddaBusinessId") ?? r.DdaBusinessId;
            r.Tables = Str(body, "tableNos") ?? r.Tables;
            r.LatestDdaUpdateTime = Long(Str(body, "latestDdaUpdateTime"));
            if (state >= 6) r.Refund = Dec(Str(body, "refundAmountCent")) / 100;
            return Ok(null, $"Booking {r.OrderNo} is in state {state}.");
        }
    }

    /// <summary>The branch changes a booking (TableOrderMsgReq): times, tables, people, contact.</summary>
    public object BookingChange(JsonNode body)
    {
        lock (gate)
        {
            var r = FindReservation(Str(body, "merchantId"), Str(body, "branchId"), Str(body, "reservationId"));
            if (r == null) return Fail($"Booking {Str(body, "reservationId")} not found.");
            if (!r.Active) return Fail($"Booking {r.OrderNo} is closed.");
            var start = DateTime.TryParse(Str(body, "startBookingDate"), out var s) ? s : r.Start;
            var tables = Str(body, "tableCode") ?? r.Tables;
            var taken = tables.Split(',').FirstOrDefault(t => Booked(r.MerchantId, r.BranchId, t, start.Date, r.MealTimeId, r));
            if (taken != null) return Fail($"Table {taken} is booked for that meal time.");
            r.Start = start;
            r.End = DateTime.TryParse(Str(body, "endBookingDate"), out var e) ? e : r.End;
            r.Tables = tables;
            r.Persons = (int)Dec(Str(body, "numberOfPeople"), r.Persons);
            r.CustomerName = Str(body, "customerName") ?? r.CustomerName;
            r.Phone = Str(body, "phone") ?? r.Phone;
            r.Email = Str(body, "email") ?? r.Email;
            r.Note = Str(body, "note") ?? r.Note;
            r.TagId = Long(Str(body, "tagId")) ?? r.TagId;
            r.LatestDdaUpdateTime = Long(Str(body, "latestDdaUpdateTime"));
            return Ok(null, $"Booking {r.OrderNo} changed.");
        }
    }

    /// <summary>Customers' bookings waiting, for a branch whose set-up takes them in automatically.</summary>
    public object AutoReceiveList(string merchantId, string branchId)
    {
        lock (gate)
        {
            var branch = BranchOf(merchantId, branchId);
            var auto = Bool(Str(branch.Setting, "autoReceive"));
            return Ok(Records(reservations.Where(r => auto && r.MerchantId == merchantId && r.BranchId == branchId && r.State == 1 && r.Source != 3)
                .Select(r => Row(r, branch))));
        }
    }

    /// <summary>Ids of the bookings customers cancelled that the branch has not yet answered.</summary>
    public object CustomerCancels(string merchantId, string branchId)
    {
        lock (gate)
        {
            return Ok(Records(reservations.Where(r => r.MerchantId == merchantId && r.BranchId == branchId && r.State == 8 && !r.CancelSeen)
                .Select(r => r.ReservationId.ToString())));
        }
    }

    public object Setting(string merchantId, string branchId)
    {
        lock (gate) return Ok(BranchOf(merchantId, branchId).Setting?.DeepClone());
    }

    public object Deposits(string merchantId, string branchId, string type)
    {
        lock (gate)
        {
            return Ok(Records(BranchOf(merchantId, branchId).Deposits.Where(d => type == null || Str(d, "type") == type)
                .Select(d => new { Id = Str(d, "id"), MerchantId = merchantId, BranchId = branchId, Min = (int)Dec(Str(d, "min")), Value = Dec(Str(d, "value")), Type = (int)Dec(Str(d, "type")) })));
        }
    }

    public object Tags(string merchantId, string branchId)
    {
        lock (gate) return Ok(Records(BranchOf(merchantId, branchId).Tags.Select(t => t.DeepClone())));
    }

    public object MealTime(string merchantId, string branchId, string mealTimeId)
    {
        lock (gate)
        {
            var mealTime = BranchOf(merchantId, branchId).MealTimes.FirstOrDefault(m => Str(m, "id") == mealTimeId);
            return mealTime == null ? Fail($"No meal time {mealTimeId}.") : Ok(mealTime.DeepClone());
        }
    }

    /// <summary>
    /// The meal times of the day; canReservation when the party size is taken, the meal has not
    /// begun and a table that fits is free. onlyOpen keeps just the bookable ones.
    /// </summary>
    public object ReserveTimes(HttpRequest q, bool onlyOpen)
    {
        string merchantId = Str(q, "merchantId"), branchId = Str(q, "branchId");
        var persons = (int)Dec(Str(q, "numberOfPeople"));
        if (!DateTime.TryParse(Str(q, "bookingDate"), out var date)) return Fail("bookingDate is required.");
        date = date.Date;
        lock (gate)
        {
            var branch = BranchOf(merchantId, branchId);
            var list = new List<JsonNode>();
            foreach (var mealTime in branch.MealTimes.Where(m => Serves(m, date)))
            {
                var open = Str(mealTime, "available") != "false" && PersonsAllowed(branch, persons) && Window(mealTime, date).Start > DateTime.Now
                    && (branch.Tables.Count == 0 || branch.Tables.Any(t => Fits(t, persons) && !Booked(merchantId, branchId, Str(t, "code"), date, Str(mealTime, "id"))));
                var row = mealTime.DeepClone();
                row["canReservation"] = open;
                if (open || !onlyOpen) list.Add(row);
            }
            return Ok(Records(list));
        }
    }

    public object TablePictures(string merchantId, string branchId, string areaCode)
    {
        lock (gate)
        {
            return Ok(Records(BranchOf(merchantId, branchId).Tables.Where(t => areaCode == null || Str(t, "areaCode") == areaCode).Select(t =>
            {
                var row = t.DeepClone();
                row["name"] ??= Str(t, "code");
                return row;
            })));
        }
    }

    /// <summary>
    /// The tables that fit the party (and carry the tag) in a meal time of a day: status 0 free,
    /// 1 booked, 2 locked by the branch (today only). ai: just the free ones.
    /// </summary>
    public object TableReserves(HttpRequest q, bool ai)
    {
        string merchantId = Str(q, "merchantId"), branchId = Str(q, "branchId"), mealTimeId = Str(q, "mealTimeId"), tagId = Str(q, "tagId");
        var persons = (int)Dec(Str(q, "numberOfPeople"));
        if (!DateTime.TryParse(Str(q, "bookDate"), out var date)) return Fail("bookDate is required.");
        date = date.Date;
        lock (gate)
        {
            var branch = BranchOf(merchantId, branchId);
            var tag = Str(branch.Tags.FirstOrDefault(t => Str(t, "id") == tagId), "tagCode");
            var tables = branch.Tables.Where(t => Fits(t, persons) && (tagId == null || tagId == "0" || Str(t, "tagCode") == tag)).Select(t =>
            {
                var code = Str(t, "code");
                var status = Booked(merchantId, branchId, code, date, mealTimeId) ? 1 : date == DateTime.Today && branch.Locks.ContainsKey(code) ? 2 : 0;
                return new { id = Str(t, "id"), tableCode = code, areaCode = Str(t, "areaCode"), status };
            }).ToList();
            return ai
                ? Ok(new { merchantId, branchId, currentTableInfo = tables.Where(t => t.status == 0).Select(t => new { t.id, t.tableCode, t.areaCode }).ToList() })
                : Ok(new { merchantId, branchId, reservationTableInfoList = tables });
        }
    }

    public object RefundDeposit(string merchantId, string branchId, string reservationId)
    {
        lock (gate)
        {
            var r = FindReservation(merchantId, branchId, reservationId);
            return r == null ? Fail($"Booking {reservationId} not found.")
                : Ok(new { reservationId, refundDeposit = r.State >= 6 ? r.Refund : RefundDue(r, BranchOf(merchantId, branchId)) });
        }
    }
}
