/*
 * Holds excluded menu item strings, written in XML as repeated Item elements, plus a status and
 * message.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MIREVIO.Model.Models.Menu
{
    public class MenuExclusions
    {
        [XmlElement("Item")]
        public List<string> Item { get; set; }
        public string status { get; set; }
        public string message { get; set; }

    }
}
