// Stand-in for the MIREVIO backend API (not in the source): api/Reservation/GetReservationSlots and
// RequestReservation. Tables are booked in 30-minute slots within the store's hours (Hours), each
// slot holding up to ReservationSeats guests (Data/StoreRules.json); bookings live in memory.
// Dates are yyyy-MM-dd (MM/dd/yyyy is read too), times HHmm (HH:mm is read too).
using System.Globalization;
using MIREVIO.Model.Models.OperationSetup;
using MIREVIO.Model.Models.Reservation;

namespace MirevioApi;

public static class ReservationApi
{
    public static void MapReservationApi(this WebApplication app, StoreData data)
    {
        // Guests booked per slot id.
        var booked = new Dictionary<string, int>();
        int confirmations = 0;
        // The free slots from an hour before to an hour after the time asked for.
        app.MapPost("api/Reservation/GetReservationSlots", (ReservationRequestData request, HttpRequest http) =>
        {
            var (setup, rules, clock, now) = Context(data, http);
            var asked = When(request?.RequestDate, request?.RequestTime);
            int.TryParse(request?.NoGuests, out var guests);
            var problem = Problem(asked, guests, rules, now);
            var slots = new Slots();
            for (int step = -2; problem == null && step <= 2; step++)
            {
                var slot = asked.Value.AddMinutes(30 * step);
                lock (booked)
                {
                    if (slot > now && clock.CanOrderAt(slot, false) && booked.GetValueOrDefault(Id(slot)) + guests <= rules.ReservationSeats)
                    {
                        slots.SlotList.Add(new Slot { Date = slot.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), Time = slot.ToString("HHmm", CultureInfo.InvariantCulture), SlotID = Id(slot), Alternate = step == 0 ? "0" : "1" });
                    }
                }
            }
            problem ??= slots.SlotList.Count == 0 ? "No table is free around that time. Please choose another time." : null;
            return StoreData.Reply(new ReservationResponse { Status = problem == null ? "Success" : "Fail", Reason = problem ?? "", Deposit = setup.ReservationDeposit ?? "0.00", Slots = slots });
        });

        app.MapPost("api/Reservation/RequestReservation", (ReservationModel booking, HttpRequest http) =>
        {
            var (_, rules, clock, now) = Context(data, http);
            var slot = DateTime.TryParseExact(booking?.SlotID, "yyyyMMdd-HHmm", CultureInfo.InvariantCulture, DateTimeStyles.None, out var s) ? s : When(booking?.RequestDate, booking?.RequestTime);
            int.TryParse(booking?.NoGuests, out var guests);
            var problem = Problem(slot, guests, rules, now) ?? (clock.CanOrderAt(slot.Value, false) ? null : "The restaurant is closed at that time.")
                ?? (string.IsNullOrWhiteSpace(booking.GuestName) || string.IsNullOrWhiteSpace(booking.PhoneNo) ? "Please give your name and phone number." : null);
            lock (booked)
            {
                problem ??= booked.GetValueOrDefault(Id(slot.Value)) + guests > rules.ReservationSeats ? "That time is no longer free. Please choose another time." : null;
                if (problem != null)
                {
                    return StoreData.Reply(new RequestReservationResponse { Reservation = new Reservation { Status = "Fail", Reason = problem } });
                }
                booked[Id(slot.Value)] = booked.GetValueOrDefault(Id(slot.Value)) + guests;
                var confirmation = new Confirmation { Number = "RES-" + ++confirmations, Date = slot.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), Time = slot.Value.ToString("HHmm", CultureInfo.InvariantCulture) };
                return StoreData.Reply(new RequestReservationResponse { Reservation = new Reservation { Status = "Success", Reason = "", Confirmation = confirmation } });
            }
        });
    }

    static (OperationSetup, StoreRules, ProcessTimeCalc, DateTime) Context(StoreData data, HttpRequest request)
    {
        var setup = data.Setup(request);
        var rules = data.Read<StoreRules>("StoreRules");
        var now = data.Now(setup);
        return (setup, rules, new ProcessTimeCalc(setup, rules, data.Read<Holidays>("Holidays"), now), now);
    }

    static string Problem(DateTime? when, int guests, StoreRules rules, DateTime now)
    {
        return when == null ? "Please choose a date and time."
            : guests < 1 || guests > rules.ReservationMaxGuests ? "Tables are for 1 to " + rules.ReservationMaxGuests + " guests."
            : when.Value.Date < now.Date || when.Value.Date > now.Date.AddDays(rules.LaterDays) ? "Tables can be booked up to " + rules.LaterDays + " days ahead." : null;
    }

    static DateTime? When(string date, string time)
    {
        var text = (date ?? "").Split('T')[0] + " " + (time ?? "").Replace(":", "");
        return DateTime.TryParseExact(text, new[] { "yyyy-MM-dd HHmm", "MM/dd/yyyy HHmm" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out var when) ? when : null;
    }

    static string Id(DateTime slot) => slot.ToString("yyyyMMdd-HHmm", CultureInfo.InvariantCulture);
}
