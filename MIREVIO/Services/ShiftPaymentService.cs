/*
 * Calls the shift payment endpoints to preauthorize a client, record a payment log and load mobile
 * payment data. Those calls use the "balzorapi" client. A second named client, "IP", is used only
 * to read the caller's address from its root path. Non-200 replies become null, or an empty string
 * for the log call.
 */
using MIREVIO.Service.Abstractions;
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Security.Cryptography.X509Certificates;
using MIREVIO.Model.Models.ShiftPayment;
using System.Net.Http.Headers;

namespace MIREVIO.Services
{
    public class ShiftPaymentService : IShiftPaymentService
    {
        private readonly HttpClient _httpClient;
        private readonly HttpClient _httpUserClient;

        public ShiftPaymentService(IHttpClientFactory httpClientFactory)
        {
            _httpClient = httpClientFactory.CreateClient("balzorapi");
            // Separate "IP" registration, so the address lookup uses its own base address and
            // settings.
            _httpUserClient = httpClientFactory.CreateClient("IP");
        }

        public async Task<PreauthorizeClientResponceAPIModel> PreauthorizeClient(PreauthorizeClientRequestAPIModel model)
        {
            // The catch rethrows unchanged, so exceptions from the request or from JSON parsing
            // reach the caller with their stack intact.
            try
            {
                var response = await _httpClient.PostAsJsonAsync("api/ShiftPayment/PreauthorizeClient", model);
                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    return null;
                }
                else
                {
                    return await response.Content.ReadFromJsonAsync<PreauthorizeClientResponceAPIModel>();
                }

            }
            catch (Exception)
            {
                throw;
            }
            
        }

        public async Task<string> AddShiftPaymentLog(ShiftPaymentLogModel shiftPaymentLog)
        {
            var response = await _httpClient.PostAsJsonAsync("api/ShiftPayment/AddPaymentLog", shiftPaymentLog);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return string.Empty;
            }
            else
            {
                // The body is read as a JSON string, so it must be quoted text such as "\"abc\""
                // rather than raw characters.
                return await response.Content.ReadFromJsonAsync<string>();
            }
        }

        public async Task<IPAddress> GetUserIPAsync()
        {
            // Fetches the client's root path "/" and maps the JSON reply onto the IPAddress model.
            return await _httpUserClient.GetFromJsonAsync<IPAddress>("/");
        }

        public async Task<ShiftPaymentMobileModel> GetMobileShiftPayment(string mobileShiftPaymentId)
        {
            var response = await _httpClient.GetStringAsync("api/ShiftPayment/GetShiftPaymentDataMobile?mobileShiftPaymentId=" + mobileShiftPaymentId);
            // An empty body, as well as a missing one, returns null.
            if (!string.IsNullOrEmpty(response))
            {
                return JsonConvert.DeserializeObject<ShiftPaymentMobileModel>(response);
            }
            return null;
        }

    }
}
