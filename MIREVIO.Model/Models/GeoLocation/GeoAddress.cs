/*
 * Holds an address suggestion with description and place_id, and an address component with long
 * and short names and a list of type strings.
 */
using System.Collections.Generic;

namespace MIREVIO.Model.Models.GeoLocation
{
    public class GeoAddress
    {
        public string description { get; set; }
        public string place_id { get; set; }
    }

    public class GeoPlaceZipcode
    {
        public string long_name { get; set; }
        public string short_name { get; set; }
        public List<string> types { get; set; }
    }
}
