/*
 * XmlSerializer shapes for pricing an item. An OptionItem is written as an "Item" element whose
 * Options child wraps repeated Option elements, and each Option carries its own OptionOption
 * entries. The constructors create the collections up front, so deserializing or adding entries
 * starts from empty lists rather than null. ItemPriceResponse returns status, reason, price and
 * tax rate as strings, and XmlToItemPrice attaches that response to DbTransactionBase's members.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MIREVIO.Model.Models.Pricing
{
    [XmlRoot(ElementName = "Option")]
    public class Option
    {
        /// <summary>
        /// Creating the list here means an Option built in code, or read from XML with no
        /// OptionOptions elements, still has an empty list.
        /// </summary>
        public Option()
        {
            OptionOptions = new List<OptionOption>();
        }
        [XmlElement(ElementName = "OptionName")]
        public string OptionName { get; set; }
        [XmlElement(ElementName = "OptionId")]
        public string OptionId { get; set; }
        /// <summary>
        /// Int-typed elements read as 0 when absent; text that is not a whole number makes
        /// deserialization fail.
        /// </summary>
        [XmlElement(ElementName = "SectionNumber")]
        public int SectionNumber { get; set; }
        [XmlElement(ElementName = "OptionCategoryId")]
        public string OptionCategoryId { get; set; }
        [XmlElement(ElementName = "OptionCategoryName")]
        public string OptionCategoryName { get; set; }
        /// <summary>
        /// The portion fields Normal through Triple are ints, while Remove is a string and is not
        /// parsed.
        /// </summary>
        [XmlElement(ElementName = "Normal")]
        public int Normal { get; set; }
        [XmlElement(ElementName = "Remove")]
        public string Remove { get; set; }
        [XmlElement(ElementName = "Regular")]
        public int Regular { get; set; }
        [XmlElement(ElementName = "Lite")]
        public int Lite { get; set; }
        [XmlElement(ElementName = "Extra")]
        public int Extra { get; set; }
        [XmlElement(ElementName = "Side")]
        public int Side { get; set; }
        [XmlElement(ElementName = "Double")]
        public int Double { get; set; }
        [XmlElement(ElementName = "Triple")]
        public int Triple { get; set; }
        [XmlElement(ElementName = "MenuItemId")]
        public string MenuItemId { get; set; }
        [XmlElement(ElementName = "Size")]
        public string Size { get; set; }
        [XmlElement(ElementName = "Crust")]
        public string Crust { get; set; }
        /// <summary>
        /// XmlElement on a list writes the entries without a wrapper. Each entry appears as its own
        /// OptionOptions element directly inside Option, for example two entries give two sibling
        /// OptionOptions elements.
        /// </summary>
        [XmlElement(ElementName = "OptionOptions")]
        public List<OptionOption> OptionOptions { get; set; }
        /// <summary>
        /// XmlIgnore keeps this value out of the XML in both directions, so it exists only in
        /// memory and is lost on a round trip.
        /// </summary>
        [XmlIgnore]
        public int OptionSection { get; set; }
    }

    [XmlRoot(ElementName = "Options")]
    public class Options
    {
        public Options()
        {
            // The Option entries are written unwrapped as well, so Options serializes as Options
            // containing repeated Option elements.
            this.Option = new List<Option>();
        }
        [XmlElement(ElementName = "Option")]
        public List<Option> Option { get; set; }
    }

    /// <summary>
    /// XmlRoot only takes effect when an OptionOption is serialized as a document of its own;
    /// nested inside Option, its element name comes from the XmlElement on the OptionOptions
    /// property.
    /// </summary>
    [XmlRoot(ElementName = "OptionOption")]
    public class OptionOption
    {
        [XmlElement(ElementName = "OptionOptionName")]
        public string OptionOptionName { get; set; }
        [XmlElement(ElementName = "OptionOptionId")]
        public string OptionOptionId { get; set; }
        [XmlElement(ElementName = "Remove")]
        public string Remove { get; set; }
        [XmlElement(ElementName = "Normal")]
        public int Normal { get; set; }
        [XmlElement(ElementName = "Regular")]
        public int Regular { get; set; }
        [XmlElement(ElementName = "Side")]
        public int Side { get; set; }
        [XmlElement(ElementName = "Lite")]
        public int Lite { get; set; }
        [XmlElement(ElementName = "Extra")]
        public int Extra { get; set; }
        [XmlElement(ElementName = "Double")]
        public int Double { get; set; }
        [XmlElement(ElementName = "Triple")]
        public int Triple { get; set; }
    }
    /// <summary>
    /// Serialized as a root "Item" element, for example Item holding MenuItemId and Quantity, then
    /// Options holding one Option element per selected option.
    /// </summary>
    [XmlRoot(ElementName = "Item")]
    public class OptionItem
    {
        public OptionItem()
        {
            // Building the Options wrapper here means Options.Option is also an empty list,
            // through the Options constructor.
            this.Options = new Options();
        }
        [XmlElement(ElementName = "OrderType")]
        public string OrderType { get; set; }
        [XmlElement(ElementName = "MenuItemId")]
        public string MenuItemId { get; set; }
        [XmlElement(ElementName = "ParentId")]
        public string ParentId { get; set; }
        [XmlElement(ElementName = "MenuType")]
        public string MenuType { get; set; }
        /// <summary>
        /// The section count is text, while there are exactly two section id properties whatever
        /// value it holds.
        /// </summary>
        [XmlElement(ElementName = "NumOfSections")]
        public string NumOfSections { get; set; }
        [XmlElement(ElementName = "MenuIdOfSection1")]
        public string MenuIdOfSection1 { get; set; }
        [XmlElement(ElementName = "MenuIdOfSection2")]
        public string MenuIdOfSection2 { get; set; }
        [XmlElement(ElementName = "Size")]
        public string Size { get; set; }
        [XmlElement(ElementName = "Crust")]
        public string Crust { get; set; }
        [XmlElement(ElementName = "Quantity")]
        public int Quantity { get; set; }
        [XmlElement(ElementName = "Options")]
        public Options Options { get; set; }
        [XmlElement(ElementName = "OrderPeriod")]
        public string OrderPeriod { get; set; }
       
    }

    public class ItemPriceRequest
    {
        public string requestData { get; set; }
    }
    public class ItemPriceResponse
    {
        /// <summary>
        /// Every field in the price result is a string, so Price and TaxRate must be parsed before
        /// use.
        /// </summary>
        public string Status { get; set; }
        public string Reason { get; set; }
        public string Price { get; set; }
        public string TaxRate { get; set; }
    }
    public class XmlToItemPrice:DbTransactionBase
    {
        public ItemPriceResponse ItemPrice { get; set; }
    }
}
