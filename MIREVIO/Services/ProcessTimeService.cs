/*
 * Formats opening hours for display and fetches process-time settings from the API.
 * GetHoursDayTime turns a list of weekday schedules into one line of text, converting each range
 * to 12-hour form via Convert24To12HourFormate and merging adjacent days that share the same
 * hours. GetProcessTime reads JSON from the named "balzorapi" client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Json;
using System.Threading.Tasks;
using MIREVIO.Model.Models.OperationSetup;
using MIREVIO.Model.Models.ProcessTime;
using MIREVIO.Service.Abstractions;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using DayOfWeek = MIREVIO.Model.Models.OperationSetup.DayOfWeek;

namespace MIREVIO.Services
{
    public class ProcessTimeService : IProcessTimeService
    {
        private readonly HttpClient _httpClient;

        public ProcessTimeService(IHttpClientFactory httpClientFactory)
        {
            _httpClient = httpClientFactory.CreateClient("balzorapi");
        }

        /// <summary>
        /// Only neighbouring list items are merged, so the input order decides the grouping. The
        /// result text begins with a space.
        /// </summary>
        public string GetHoursDayTime(List<DayOfWeek> DayOfWeek)
        {
            string result = "";
            string dayofWeek = "";
            string previousHours = "";
            string modifiedHour = "";
            foreach (DayOfWeek item in DayOfWeek)
            {
                // Example: Mon, Tue and Wed all "09:00-17:00", then Thu "10:00-18:00". This gives
                // " Mon - Wed 09:00 AM-05:00 PM Thu 10:00 AM-06:00 PM".
                if (!previousHours.Contains(Convert24To12HourFormate(item.Hours)))
                {
                    result = result + " " + item.Day.Substring(0, 3) + " " + Convert24To12HourFormate(item.Hours);
                    dayofWeek = item.Day.Substring(0, 3);
                }
                else
                {
                    // The first three characters of dayofWeek are always the start day of the
                    // current run, so "Mon - Tue" widens to "Mon - Wed".
                    modifiedHour = dayofWeek.Substring(0, 3) + " - " + item.Day.Substring(0, 3);
                    // The previous range, the last one added to the output text, is the one widened.
                    int rangeStart = result.LastIndexOf(dayofWeek);
                    result = result.Remove(rangeStart, dayofWeek.Length).Insert(rangeStart, modifiedHour);
                    dayofWeek = modifiedHour;
                }
                previousHours = Convert24To12HourFormate(item.Hours);
            }
            return result;
        }

        public async Task<ProcessTimes> GetProcessTime()
        {
            var response = await _httpClient.GetStringAsync("api/ProcessTime/GetProcessTime");
            // An empty body yields null instead of a deserialized object.
            if (!string.IsNullOrEmpty(response))
            {
                return JsonConvert.DeserializeObject<ProcessTimes>(response);
            }
            return null;
        }

        /// <summary>
        /// The input must contain '-' with a start and end time. Only the end time "24:00" is
        /// clamped, so "00:00-24:00" becomes "12:00 AM-11:59 PM".
        /// </summary>
        private string Convert24To12HourFormate(string timeRange)
        {

            string[] times = timeRange.Split('-');
            string startTimeRange = times[0];
            string endTimeRange = times[1];
            if (endTimeRange == "24:00")
            {
                endTimeRange = "23:59:00";
            }
            TimeSpan startTime = TimeSpan.Parse(startTimeRange);
            TimeSpan endTime = TimeSpan.Parse(endTimeRange);
            string startTime12Hour = DateTime.Today.Add(startTime).ToString("hh:mm tt");
            string endTime12Hour = DateTime.Today.Add(endTime).ToString("hh:mm tt");
            return $"{startTime12Hour}-{endTime12Hour}";
        }
    }
}
