// Stand-in for the MIREVIO backend API (not in the source): the delivery-area endpoints
// api/SaveOrder/GetZipCodes, GetStreets, GetHotelAddresses and ValidateAddress, computed from
// Data/DeliverySetup.json (zip codes, streets, hotels and the delivery-zone polygon).
using System.Globalization;
using MIREVIO.Model.Models.DeliverySetup;
using MIREVIO.Model.Models.SaveOrder;

namespace MirevioApi;

public static class DeliveryApi
{
    public static void MapDeliveryApi(this WebApplication app, StoreData data)
    {
        // Parallel lists: entry i of each list belongs to zip code i ("City,ST" with no space).
        app.MapGet("api/SaveOrder/GetZipCodes", () =>
        {
            var zips = new ZipCodes();
            foreach (var zip in data.Read<DeliverySetup>("DeliverySetup").ZipCodeList ?? new List<ZipCodeList>())
            {
                zips.ZipCities.Add(zip.ZipCity);
                zips.ZipStates.Add(zip.ZipState);
                zips.ZipCodeList.Add(zip.Zipcode);
                zips.CitySateList.Add(zip.ZipCity + "," + zip.ZipState);
            }
            return StoreData.Reply(zips);
        });

        // FullStreetAddress ("Name,City,State") and ZipCodeList are parallel to Street.
        app.MapGet("api/SaveOrder/GetStreets", () =>
        {
            var streets = new Streets { Street = data.Read<DeliverySetup>("DeliverySetup").Streets?.Street ?? new List<Street>() };
            foreach (var street in streets.Street)
            {
                streets.FullStreetAddress.Add(street.Name + "," + street.City + "," + street.State);
                streets.ZipCodeList.Add(street.Zip);
            }
            return StoreData.Reply(streets);
        });

        app.MapGet("api/SaveOrder/GetHotelAddresses", () =>
            StoreData.Reply(data.Read<DeliverySetup>("DeliverySetup").Hotels?.Hotel ?? new List<Hotel>()));

        // requestData = "lat,long" of the chosen address; status 1 = inside the delivery zone.
        app.MapGet("api/SaveOrder/ValidateAddress", (string requestData) =>
        {
            var parts = (requestData ?? "").Split(',');
            if (parts.Length != 2 || !double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var lat)
                || !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var lng))
            {
                return StoreData.Reply(new ValidateAddress { status = 0, message = "The address could not be located. Please select a different location for delivery." });
            }
            var zone = data.Read<DeliverySetup>("DeliverySetup").coordinates?.point ?? new List<PointModel>();
            return StoreData.Reply(zone.Count < 3 || Inside(zone, lat, lng)
                ? new ValidateAddress { status = 1, message = "Address is in the delivery area." }
                : new ValidateAddress { status = 0, message = "Restaurant does not deliver to your location. Please select a different location for delivery." });
        });
    }

    // Ray casting: a point is inside when a ray from it crosses the polygon's edges an odd number of times.
    static bool Inside(List<PointModel> zone, double lat, double lng)
    {
        bool inside = false;
        for (int i = 0, j = zone.Count - 1; i < zone.Count; j = i++)
        {
            var a = zone[i];
            var b = zone[j];
            if ((a.lat > lat) != (b.lat > lat) && lng < (b.@long - a.@long) * (lat - a.lat) / (b.lat - a.lat) + a.@long)
            {
                inside = !inside;
            }
        }
        return inside;
    }
}
