/*
 * Maps a schedule as repeated DayOfWeek elements, each with hours and optional meal period and
 * delivery strings. Inside this namespace, DayOfWeek refers to the local class rather than
 * System.DayOfWeek, even though System is imported.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System.Xml.Serialization;

namespace MIREVIO.Model.Models.OperationSetup
{
    public class DayOfWeek
    {
        public string Day { get; set; }
        public string Hours { get; set; }
        public string Deliv1 { get; set; }
        /// <summary>
        /// Under System.Text.Json, this and the other marked properties are left out of the output
        /// when null, so a day only lists the periods it has. Day, Hours and Deliv1 have no such
        /// attribute and follow the serializer's default handling.
        /// </summary>
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string Dinner {  get; set; }
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string Lunch { get; set; }
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string Breakfast { get; set; }
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string Brunch { get; set; }
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string HappyHour { get; set; }
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string AfterHour { get; set; }
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string Delivery2 { get; set; }
    }

    public class Schedule
    {
        /// <summary>
        /// Without a wrapper element, each DayOfWeek element becomes one entry in the list.
        /// </summary>
        [XmlElement("DayOfWeek")]
        public List<DayOfWeek> DayOfWeek { get; set; }
    }
}
