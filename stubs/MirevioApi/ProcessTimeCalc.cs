// Stand-in for the MIREVIO backend API (not in the source): computes api/ProcessTime/GetProcessTime
// from the store's schedule (OperationSetup.Schedule: Hours for pick-up types, Deliv1 for delivery),
// its holidays, its on/off switch, the prep minutes in Data/StoreRules.json and the store clock.
using System.Globalization;
using MIREVIO.Model.Models.OperationSetup;
using MIREVIO.Model.Models.ProcessTime;

namespace MirevioApi;

// Server-only store rules (Data/StoreRules.json): prep minutes per order type (Curbside as
// TakeOut, Hotel as Delivery), slot step, how many days ahead one may order, checkout time-out
// minutes, the delivery charge, and the guests a reservation slot holds and one table may have.
public class StoreRules
{
    public string DineIn { get; set; } = "15";
    public string TakeOut { get; set; } = "20";
    public string Delivery { get; set; } = "45";
    public int SlotMinutes { get; set; } = 15;
    public int LaterDays { get; set; } = 7;
    public int CheckoutTimeOut { get; set; } = 30;
    public string DeliveryCharge { get; set; } = "0.00";
    public int ReservationSeats { get; set; } = 40;
    public int ReservationMaxGuests { get; set; } = 12;
}

public class ProcessTimeCalc
{
    readonly OperationSetup setup;
    readonly StoreRules rules;
    readonly HashSet<DateTime> holidays;
    readonly DateTime now;

    public ProcessTimeCalc(OperationSetup setup, StoreRules rules, Holidays holidays, DateTime now)
    {
        this.setup = setup;
        this.rules = rules;
        this.holidays = HolidayDates(holidays);
        this.now = now;
    }

    // The store's local time: setting "StoreNow" (a fixed time for a test run), else now in
    // OperationSetup.TimeZone, else the machine's local time.
    public static DateTime StoreNow(IConfiguration configuration, OperationSetup setup)
    {
        if (DateTime.TryParse(configuration["StoreNow"], CultureInfo.InvariantCulture, DateTimeStyles.None, out var fixedNow))
        {
            return fixedNow;
        }
        if (!string.IsNullOrWhiteSpace(setup.TimeZone))
        {
            try
            {
                return TimeZoneInfo.ConvertTimeBySystemTimeZoneId(DateTime.UtcNow, setup.TimeZone);
            }
            catch (TimeZoneNotFoundException)
            {
            }
        }
        return DateTime.Now;
    }

    public static HashSet<DateTime> HolidayDates(Holidays holidays)
    {
        var dates = new HashSet<DateTime>();
        foreach (var text in holidays?.Date ?? new List<string>())
        {
            if (DateTime.TryParseExact(text, new[] { "MM/dd/yyyy", "yyyy-MM-dd" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
            {
                dates.Add(date.Date);
            }
        }
        return dates;
    }

    public ProcessTimes Compute()
    {
        var types = (setup.OperationTypes ?? "").Split(";;").Select(t => t.Trim()).ToList();
        bool on = setup.OnOffSwitch != "0";
        bool pickup = on && types.Any(t => t == "Dine In" || t == "Take Out" || t == "Curbside");
        bool delivery = on && types.Any(t => t == "Delivery" || t == "Hotel");
        int pickupPrep = Minutes(rules.TakeOut);
        int deliveryPrep = Minutes(rules.Delivery);
        var business = BusinessDate();

        var pickupToday = FirstSlot(business, false, pickupPrep);
        var deliveryToday = FirstSlot(business, true, deliveryPrep);
        var days = Enumerable.Range(0, rules.LaterDays + 1).Select(i => business.AddDays(i)).ToList();
        var pickupDay = days.FirstOrDefault(d => FirstSlot(d, false, pickupPrep) != null);
        var deliveryDay = days.FirstOrDefault(d => FirstSlot(d, true, deliveryPrep) != null);
        // The default "later" date has a slot for every kind of order the store takes, so the
        // client's slot list for it is never empty.
        var laterDay = days.FirstOrDefault(d => (!pickup || FirstSlot(d, false, pickupPrep) != null) && (!delivery || FirstSlot(d, true, deliveryPrep) != null));
        if (laterDay == default)
        {
            laterDay = pickupDay != default ? pickupDay : business;
        }

        return new ProcessTimes
        {
            DineIn = rules.DineIn,
            TakeOut = rules.TakeOut,
            Delivery = rules.Delivery,
            CurrentDate = Day(now),
            CurrentBusinessDate = Day(business),
            LastBusinessDate = Day(business.AddDays(-1)),
            CurrentTime = now.ToString("HH:mm", CultureInfo.InvariantCulture),
            ShowASAP = Flag(pickup && IsOpen(business, false)),
            ShowDelivASAP = Flag(delivery && IsOpen(business, true)),
            ShowLater = Flag(pickup && pickupDay != default),
            ShowDelivLater = Flag(delivery && deliveryDay != default),
            LaterDate = Day(laterDay),
            // The client reads LaterTime as the current business day's first slot, blank for none.
            LaterTime = pickupToday ?? "",
            LaterDelivDate = Day(deliveryDay != default ? deliveryDay : laterDay),
            LaterDelivTime = deliveryToday ?? "",
            MaxLaterDate = Day(business.AddDays(rules.LaterDays)),
        };
    }

    // Whether an order for this store-local time can be taken: the store is on and the time lies
    // in that day's window, closing time included as the client lists it (or in the previous
    // day's, past midnight).
    public bool CanOrderAt(DateTime when, bool delivery)
    {
        return setup.OnOffSwitch != "0" && new[] { when.Date, when.Date.AddDays(-1) }.Any(day =>
        {
            var window = Window(day, delivery);
            return window != null && when >= day + window.Value.Start && when <= day + window.Value.End;
        });
    }

    // Before the end of a window that ran past midnight, the business day is still yesterday.
    DateTime BusinessDate()
    {
        var yesterday = now.Date.AddDays(-1);
        var window = Window(yesterday, false);
        return window != null && window.Value.End > TimeSpan.FromDays(1) && now < yesterday + window.Value.End ? yesterday : now.Date;
    }

    bool IsOpen(DateTime business, bool delivery)
    {
        var window = Window(business, delivery);
        return window != null && now >= business + window.Value.Start && now < business + window.Value.End;
    }

    // The first order slot of a business day: opening time or now plus prep time, whichever is
    // later, rounded up to the slot step; null when none is left before closing.
    string FirstSlot(DateTime day, bool delivery, int prepMinutes)
    {
        var window = Window(day, delivery);
        if (window == null)
        {
            return null;
        }
        var earliest = day + window.Value.Start;
        if (now.AddMinutes(prepMinutes) > earliest)
        {
            earliest = now.AddMinutes(prepMinutes);
        }
        var step = Math.Max(1, rules.SlotMinutes);
        var minutes = Math.Ceiling((earliest - day).TotalMinutes / step) * step;
        var slot = day.AddMinutes(minutes);
        // The client lists slots up to the closing time, reading a closing "24:00" as 23:59.
        var closing = day + window.Value.End - (window.Value.End == TimeSpan.FromDays(1) ? TimeSpan.FromMinutes(1) : TimeSpan.Zero);
        return slot < closing ? slot.ToString("HH:mm", CultureInfo.InvariantCulture) : null;
    }

    // A day's opening and closing as offsets from its midnight; the closing is past 24:00 when
    // the window runs past midnight. Null when the store is closed that day.
    (TimeSpan Start, TimeSpan End)? Window(DateTime day, bool delivery)
    {
        if (holidays.Contains(day.Date))
        {
            return null;
        }
        var name = day.ToString("ddd", CultureInfo.InvariantCulture);
        var entry = setup.Schedule?.DayOfWeek?.FirstOrDefault(d => string.Equals(d.Day, name, StringComparison.OrdinalIgnoreCase));
        var parts = (delivery ? entry?.Deliv1 : entry?.Hours)?.Split('-');
        if (parts == null || parts.Length != 2)
        {
            return null;
        }
        var start = ClockTime(parts[0]);
        var end = ClockTime(parts[1]);
        if (start == null || end == null)
        {
            return null;
        }
        return (start.Value, end.Value > start.Value ? end.Value : end.Value + TimeSpan.FromDays(1));
    }

    // "HH:mm", where "24:00" is the end of the day.
    static TimeSpan? ClockTime(string text)
    {
        var parts = text.Trim().Split(':');
        if (parts.Length == 2 && int.TryParse(parts[0], out var hours) && int.TryParse(parts[1], out var minutes) && hours >= 0 && hours <= 24 && minutes >= 0 && minutes < 60)
        {
            return new TimeSpan(hours, minutes, 0);
        }
        return null;
    }

    static int Minutes(string text) => int.TryParse(text, out var minutes) ? minutes : 0;

    static string Day(DateTime date) => date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

    static string Flag(bool value) => value ? "1" : "0";
}
