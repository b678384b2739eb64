/*
 * Maps repeated Date elements, with no wrapper, into a list of date strings.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MIREVIO.Model.Models.OperationSetup
{
    public class Holidays
    {
        [XmlElement("Date")]
        public List<string> Date { get; set; }
    }
}
