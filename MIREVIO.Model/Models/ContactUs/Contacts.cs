/*
 * Models contact email addresses: Business holds several written as repeated email elements, and
 * Valvirel holds one email string.
 */
using MIREVIO.Model.Models.Cart;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MIREVIO.Model.Models.ContactUs
{
    public class Contacts
    {
        public Business business { get; set; }
        public Valvirel valvirel { get; set; }
    }
    public class Business
    {
        [XmlElement("email")]
        public List<string> email { get; set; }
    }
    public class Valvirel
    {
        public string email { get; set; }
    }
}
