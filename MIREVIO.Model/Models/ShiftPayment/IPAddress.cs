/*
 * Maps a JSON object with the keys ip, geo-ip and API Help onto three string properties.
 */
using System.Text.Json.Serialization;

namespace MIREVIO.Model.Models.ShiftPayment
{
    public class IPAddress
    {
        /// <summary>
        /// These are System.Text.Json attributes, so only that serializer uses these key names.
        /// </summary>
        [JsonPropertyName("ip")]
        public string IP { get; set; }

        [JsonPropertyName("geo-ip")]
        public string GeoIP { get; set; }

        [JsonPropertyName("API Help")]
        public string APIHelp { get; set; }
    }
}
