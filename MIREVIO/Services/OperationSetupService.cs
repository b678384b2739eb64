/*
 * Loads restaurant operation settings for the client and interprets schedules held in them. Most
 * methods fetch JSON from relative api/OperationSetup endpoints through the named "balzorapi"
 * HttpClient. Contacts are instead read as XML from a repository URL, which comes from setup JSON
 * cached in browser local storage under "OperationSetup". Two helpers work purely on an already
 * loaded schedule: one formats a weekday's hours as 12-hour text, and one classifies an order time
 * into a meal period. Failures are handled unevenly: some methods catch errors and return null or
 * a fallback, while others let HTTP exceptions reach the caller.
 */
using Blazored.LocalStorage;
using MIREVIO.Model.Models.OperationSetup;
using MIREVIO.Service.Abstractions;
using Newtonsoft.Json;
using System.Net.Http.Json;
using System.Xml.Serialization;
using DayOfWeek = MIREVIO.Model.Models.OperationSetup.DayOfWeek;

namespace MIREVIO.Services
{
    public class OperationSetupService : IOperationSetupService
    {
        private readonly HttpClient _httpClient;
        private readonly ILocalStorageService _localStorage;

        public OperationSetupService(IHttpClientFactory httpClientFactory, ILocalStorageService localStorage)
        {
            // The API calls below use relative paths such as "api/OperationSetup/...", so they
            // resolve only if the "balzorapi" named client is configured with a base address.
            _httpClient = httpClientFactory.CreateClient("balzorapi");
            _localStorage = localStorage;
        }

        public async Task<Model.Models.OperationSetup.OperationSetup> GetOperationSetup()
        {
            return null;
        }

        public async Task<SecuredOperationSetup> GetSecuredOperationSetup()
        {
            var response = await _httpClient.GetStringAsync("api/OperationSetup/GetSecuredOperationSetup");

            if (response != null)
            {
                return JsonConvert.DeserializeObject<SecuredOperationSetup>(response);
            }
            return null;
        }

        public string GetRestaurantTimings(Model.Models.OperationSetup.OperationSetup operationSetup, DateTime selectedDate)
        {
            // DayOfWeek.ToString() yields English names, so for example Monday becomes "Mon" here.
            var selectedDay = selectedDate.DayOfWeek.ToString().Substring(0, 3);
            // Matches the weekday by its first three letters, ignoring case, so a schedule entry
            // such as "Mon" or "MON" matches Monday. If no entry matches, an empty string is
            // returned.
            var contains = operationSetup.Schedule.DayOfWeek.FirstOrDefault(s => s.Day.ToLower() == selectedDay.ToLower());
            var mealTimes = contains?.Hours.Split("-");
            if (mealTimes == null)
            {
                return string.Empty;
            }
            // Convert.ToDateTime cannot parse "24:00", so either end is clamped to 23:59 first;
            // for example "09:00-24:00" comes out as "09:00 AM-11:59 PM".
            if (mealTimes[0] == "24:00")
            {
                mealTimes[0] = "23:59"; 
            }
            if (mealTimes[1] == "24:00")
            {
                mealTimes[1] = "23:59";
            }
            // Each side is parsed as a time of day and reformatted in 12-hour form; the Hours
            // value must contain exactly one '-' or the index access or parse fails.
            return $"{Convert.ToDateTime(mealTimes[0]).ToString("hh:mm tt")}-{Convert.ToDateTime(mealTimes[1]).ToString("hh:mm tt")}";
        }

        public async Task<Model.Models.ContactUs.Contacts> GetContacts()
        {
            var result = new Model.Models.ContactUs.Contacts();
            // Relies on earlier code having stored the setup JSON in local storage; its Repository
            // value supplies the base of the contacts URL.
            var operationSetup = await GetOperationSetupData();
            if (operationSetup != null)
            {
                try
                {
                    // A separate client is used because the repository is an absolute URL outside
                    // the "balzorapi" base address.
                    var client = new HttpClient();
                    var uri = new Uri(operationSetup.Repository + "/Web/contacts.xml");
                    var request = new HttpRequestMessage
                    {
                        Method = new HttpMethod("GET"),
                        RequestUri = new Uri($"{uri}")
                    };

                    var response = await client.SendAsync(request);
                    var jsonResult = Deserialize<Model.Models.ContactUs.Contacts>(await response.Content.ReadAsStringAsync());
                    // The XML is deserialized before the status is checked; a non-200 response
                    // falls through to null, and any parse or network exception is logged and also
                    // yields null.
                    if (response.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        return jsonResult;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }

            return null;
        }

        private async Task<Model.Models.OperationSetup.OperationSetup> GetOperationSetupData()
        {
            // Returns the setup object deserialized from the JSON string cached under the
            // "OperationSetup" key, with no network call.
            return JsonConvert.DeserializeObject<Model.Models.OperationSetup.OperationSetup>(await _localStorage.GetItemAsync<string>("OperationSetup"));
        }

        /// <summary>
        /// Generic XmlSerializer helper: null input yields default(T), while malformed XML makes
        /// XmlSerializer throw rather than return default.
        /// </summary>
        public static T Deserialize<T>(string xmlString)
        {
            if (xmlString == null) return default(T);
            var serializer = new XmlSerializer(typeof(T));
            using (var stringReader = new StringReader(xmlString))
            {
                return (T)serializer.Deserialize(stringReader);
            }
        }

        /// <summary>
        /// The optional argument acts as a fallback, returned unchanged when the API answers with
        /// any status other than 200 or the call throws; when it is omitted, both cases yield null.
        /// </summary>
        public async Task<Model.Models.OperationSetup.OperationSetup> GetSetupDataConfig(Model.Models.OperationSetup.OperationSetup operationSetup = null)
        {
            try
            {
                var response = await _httpClient.GetAsync("api/OperationSetup/GetSetupDataConfig");

                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    return await response.Content.ReadFromJsonAsync<Model.Models.OperationSetup.OperationSetup>();
                }
                return operationSetup;
            }
            catch (Exception ex)
            {
                Console.WriteLine("API getting failed", ex.Message);
            }

            return operationSetup;
        }

        /// <summary>
        /// GetStringAsync throws on a non-success status, and nothing here catches it, so such
        /// failures reach the caller.
        /// </summary>
        public async Task<Holidays?> GetHoliday()
        {
            var response = await _httpClient.GetStringAsync("api/OperationSetup/GetStoreHoliday");

            if (response != null)
            {
                return JsonConvert.DeserializeObject<Holidays>(response);
            }

            return null;
        }

        /// <summary>
        /// Returns the raw response body without parsing; any request failure, including a
        /// non-success status, is caught and turned into null.
        /// </summary>
        public async Task<string> GetCheckoutTimeout()
        {
            try
            {
                var response = await _httpClient.GetStringAsync("api/OperationSetup/GetCheckoutTimeOut");

                if (response != null)
                {
                    return response;
                }
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Same pattern as the checkout timeout: the raw body is returned, or null on any
        /// exception.
        /// </summary>
        public async Task<string> GetKioskTimeout()
        {
            try
            {
                var response = await _httpClient.GetStringAsync("api/OperationSetup/GetKioskTimeOut");

                if (response != null)
                {
                    return response;
                }

                return null;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the name of the first meal period whose range contains orderTime, or an empty
        /// string when any argument is missing, the day has no schedule entry, or no period
        /// matches.
        /// </summary>
        public string? GetOrderPeriod(Schedule? schedule, string? orderDate, string? orderTime)
        {
            string orderPeriod = string.Empty;

            if (schedule != null && !string.IsNullOrEmpty(orderDate) && !string.IsNullOrEmpty(orderTime))
            {
                // Weekday as three upper-case letters, e.g. "MON"; the match at the next step is
                // exact and case-sensitive, unlike the case-insensitive match in
                // GetRestaurantTimings.
                string dayOfDate = Convert.ToDateTime(orderDate).DayOfWeek.ToString().ToUpper().Substring(0, 3);

                if (!string.IsNullOrEmpty(dayOfDate))
                {
                    DayOfWeek? dayOfWeek = schedule.DayOfWeek.FirstOrDefault(d => d.Day == dayOfDate);

                    if (dayOfWeek != null)
                    {
                        var lunch = new List<string>();
                        var dinner = new List<string>();
                        var breakfast = new List<string>();
                        var afterHour = new List<string>();
                        var happyHour = new List<string>();
                        var brunch = new List<string>();

                        // Each period is kept only if its text is non-empty, and it is split on
                        // '-' into start and end; a range that does not split into exactly two
                        // parts is ignored below.
                        if (!string.IsNullOrEmpty(dayOfWeek.Lunch))
                        {
                            lunch = dayOfWeek.Lunch.Split("-").ToList();
                        }

                        if (!string.IsNullOrEmpty(dayOfWeek.Dinner))
                        {
                            dinner = dayOfWeek.Dinner.Split("-").ToList();
                        }

                        if (!string.IsNullOrEmpty(dayOfWeek.Breakfast))
                        {
                            breakfast = dayOfWeek.Breakfast.Split("-").ToList();
                        }

                        if (!string.IsNullOrEmpty(dayOfWeek.AfterHour))
                        {
                            afterHour = dayOfWeek.AfterHour.Split("-").ToList();
                        }

                        if (!string.IsNullOrEmpty(dayOfWeek.HappyHour))
                        {
                            happyHour = dayOfWeek.HappyHour.Split("-").ToList();
                        }

                        if (!string.IsNullOrEmpty(dayOfWeek.Brunch))
                        {
                            brunch = dayOfWeek.Brunch.Split("-").ToList();
                        }

                        // Periods are tested in the fixed order Lunch, Dinner, Breakfast,
                        // AfterHour, HappyHour, Brunch, and bounds are inclusive; once orderPeriod
                        // is set, later checks are skipped. For example, with Lunch "11:00-15:00",
                        // Dinner "15:00-22:00" and orderTime "15:00", the result is "Lunch".
                        if (string.IsNullOrEmpty(orderPeriod) && lunch.Any() && lunch.Count() == 2 && TimeSpan.Parse(lunch[0]) <= TimeSpan.Parse(orderTime)
                           && TimeSpan.Parse(lunch[1]) >= TimeSpan.Parse(orderTime))
                        {
                            orderPeriod = "Lunch";
                        }

                        if (string.IsNullOrEmpty(orderPeriod) && dinner.Any() && dinner.Count() == 2 && TimeSpan.Parse(dinner[0]) <= TimeSpan.Parse(orderTime)
                            && TimeSpan.Parse(dinner[1]) >= TimeSpan.Parse(orderTime))
                        {
                            orderPeriod = "Dinner";
                        }

                        if (string.IsNullOrEmpty(orderPeriod) && breakfast.Any() && breakfast.Count() == 2 && TimeSpan.Parse(breakfast[0]) <= TimeSpan.Parse(orderTime)
                           && TimeSpan.Parse(breakfast[1]) >= TimeSpan.Parse(orderTime))
                        {
                            orderPeriod = "Breakfast";
                        }

                        if (string.IsNullOrEmpty(orderPeriod) && afterHour.Any() && afterHour.Count() == 2 && TimeSpan.Parse(afterHour[0]) <= TimeSpan.Parse(orderTime)
                           && TimeSpan.Parse(afterHour[1]) >= TimeSpan.Parse(orderTime))
                        {
                            orderPeriod = "AfterHour";
                        }

                        if (string.IsNullOrEmpty(orderPeriod) && happyHour.Any() && happyHour.Count() == 2 && TimeSpan.Parse(happyHour[0]) <= TimeSpan.Parse(orderTime)
                           && TimeSpan.Parse(happyHour[1]) >= TimeSpan.Parse(orderTime))
                        {
                            orderPeriod = "HappyHour";
                        }

                        if (string.IsNullOrEmpty(orderPeriod) && brunch.Any() && brunch.Count() == 2 && TimeSpan.Parse(brunch[0]) <= TimeSpan.Parse(orderTime)
                           && TimeSpan.Parse(brunch[1]) >= TimeSpan.Parse(orderTime))
                        {
                            orderPeriod = "Brunch";
                        }
                    }

                }
            }

            return orderPeriod;
        }
    }
}
