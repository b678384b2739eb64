/*
 * Holds an outcome, the time it was received and the same _links block parsed for authorizations.
 */
using Newtonsoft.Json;
using System;

namespace MIREVIO.Model.Models.WorldPay
{
    public class BasicDisbursementResponse
    {
        public string OutCome { get; set; }

        public DateTime ReceivedAt { get; set; }

        [JsonProperty("_links")]
        public Links Links { get; set; }
    }
}
