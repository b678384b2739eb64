// Stand-in for the MIREVIO backend API (not in the source): the store set-up endpoints
// api/ProcessTime/GetProcessTime, api/OperationSetup/GetSetupDataConfig, GetStoreHoliday
// and GetCheckoutTimeOut, computed from Data/OperationSetup.json, StoreRules.json
// and Holidays.json.
using System.Globalization;
using System.Text.Json;
using MIREVIO.Model.Models.OperationSetup;

namespace MirevioApi;

public static class SetupApi
{
    public static void MapSetupApi(this WebApplication app, StoreData data)
    {
        app.MapGet("api/ProcessTime/GetProcessTime", (HttpRequest request) =>
        {
            var setupNode = data.SetupNode(request);
            var setup = setupNode.Deserialize<OperationSetup>(StoreData.Json);
            var now = data.Now(setup);
            var times = new ProcessTimeCalc(setup, data.Read<StoreRules>("StoreRules"), data.Read<Holidays>("Holidays"), now).Compute();
            times.MenuUpdate = StoreData.Stamp(data.ReadText("Menu"));
            times.OperationUpdate = StoreData.Stamp(setupNode.ToJsonString());
            times.HolidayUpdate = StoreData.Stamp(data.ReadText("Holidays") + times.CurrentBusinessDate);
            times.CouponUpdate = StoreData.Stamp(data.ReadText("Promotions"));
            times.DeliveryUpdate = StoreData.Stamp(data.ReadText("DeliverySetup"));
            times.SuggestUpdate = StoreData.Stamp(data.ReadText("Suggestions"));
            return StoreData.Reply(times);
        });

        app.MapGet("api/OperationSetup/GetSetupDataConfig", (HttpRequest request) =>
            Results.Text(data.SetupNode(request).ToJsonString(StoreData.Json), "application/json"));

        // Closed dates from today on, as the client's date picker writes them (MM/dd/yyyy).
        app.MapGet("api/OperationSetup/GetStoreHoliday", (HttpRequest request) =>
        {
            var today = data.Now(data.Setup(request)).Date;
            var dates = ProcessTimeCalc.HolidayDates(data.Read<Holidays>("Holidays"))
                .Where(d => d >= today).OrderBy(d => d)
                .Select(d => d.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture)).ToList();
            return StoreData.Reply(new Holidays { Date = dates });
        });

        // A bare number of minutes: the client converts the raw text, so no JSON quotes.
        app.MapGet("api/OperationSetup/GetCheckoutTimeOut", () =>
            Results.Text(data.Read<StoreRules>("StoreRules").CheckoutTimeOut.ToString(CultureInfo.InvariantCulture), "text/plain"));
    }
}
