/*
 * Maps the menu category setup XML for XmlSerializer. The MenuCategorySetup root holds repeated
 * Category elements. Each Category carries its item list, availability per order type and pizza
 * attributes. The element names in the attributes match the property names, so renaming a property
 * leaves the XML mapping unchanged.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MIREVIO.Model.Models.MenuCategoryItem
{
    [XmlRoot(ElementName = "MenuCategorySetup")]
    public class MenuCategorySetup
    {

        /// <summary>
        /// Without a wrapper element, each Category element directly under the root becomes one
        /// entry.
        /// </summary>
        [XmlElement(ElementName = "Category")]
        public List<Category> Category { get; set; }

        [XmlAttribute(AttributeName = "xmlns")]
        public string Xmlns { get; set; }

        [XmlAttribute(AttributeName = "xsi")]
        public string Xsi { get; set; }

        [XmlAttribute(AttributeName = "schemaLocation")]
        public string SchemaLocation { get; set; }

        /// <summary>
        /// Captures any text content that sits directly in the root element.
        /// </summary>
        [XmlText]
        public string Text { get; set; }
    }

    [XmlRoot(ElementName = "Item")]
    public class Item
    {

        [XmlElement(ElementName = "ItemName")]
        public string ItemName { get; set; }

        [XmlElement(ElementName = "ItemId")]
        public string ItemId { get; set; }

        [XmlElement(ElementName = "ItemImage")]
        public string ItemImage { get; set; }

        [XmlElement(ElementName = "ItemText")]
        public string ItemText { get; set; }

        [XmlElement(ElementName = "MinDineInPrice")]
        public string MinDineInPrice { get; set; }

        [XmlElement(ElementName = "MinTakeOutPrice")]
        public string MinTakeOutPrice { get; set; }

        [XmlElement(ElementName = "MinDeliveryPrice")]
        public string MinDeliveryPrice { get; set; }

        /// <summary>
        /// Kept as the raw element text; this class does not interpret it.
        /// </summary>
        [XmlElement(ElementName = "Invisible")]
        public string Invisible { get; set; }

        /// <summary>
        /// Has no XML attribute, but as a public read/write property XmlSerializer still maps it
        /// under its own name. When the element is absent, the value stays at its default of true.
        /// </summary>
        public bool ItemAvailableForSelectedOrderType { get; set; } = true;
    }

    [XmlRoot(ElementName = "ItemList")]
    public class ItemList
    {

        /// <summary>
        /// Each repeated Item element inside ItemList becomes one list entry.
        /// </summary>
        [XmlElement(ElementName = "Item")]
        public List<Item> Item { get; set; }
    }

    /// <summary>
    /// Holds one string per order type, taken from the element text as given.
    /// </summary>
    [XmlRoot(ElementName = "Availability")]
    public class Availability
    {

        [XmlElement(ElementName = "DineIn")]
        public string DineIn { get; set; }

        [XmlElement(ElementName = "TakeOut")]
        public string TakeOut { get; set; }

        [XmlElement(ElementName = "Curbside")]
        public string Curbside { get; set; }

        [XmlElement(ElementName = "Delivery")]
        public string Delivery { get; set; }

        [XmlElement(ElementName = "Hotel")]
        public string Hotel { get; set; }
    }

    [XmlRoot(ElementName = "Category")]
    public class Category
    {

        [XmlElement(ElementName = "MenuCategoryName")]
        public string MenuCategoryName { get; set; }

        [XmlElement(ElementName = "MenuCategoryId")]
        public string MenuCategoryId { get; set; }

        /// <summary>
        /// Stored as the raw element text alongside the parsed ItemList; the two are read
        /// independently.
        /// </summary>
        [XmlElement(ElementName = "MenuItems")]
        public string MenuItems { get; set; }

        [XmlElement(ElementName = "ItemList")]
        public ItemList ItemList { get; set; }

        [XmlElement(ElementName = "MenuType")]
        public string MenuType { get; set; }

        [XmlElement(ElementName = "ImageFile")]
        public string ImageFile { get; set; }

        [XmlElement(ElementName = "TextFile")]
        public string TextFile { get; set; }

        [XmlElement(ElementName = "Availability")]
        public Availability Availability { get; set; }

        [XmlElement(ElementName = "PizzaAttributes")]
        public PizzaAttributes PizzaAttributes { get; set; }

        /// <summary>
        /// An int, so XmlSerializer has to parse the element text as an integer. A non-numeric
        /// value makes deserialization fail, and a missing element leaves 0.
        /// </summary>
        [XmlElement(ElementName = "IsPartyPackage")]
        public int IsPartyPackage { get; set; }
    }

    [XmlRoot(ElementName = "PizzaAttributes")]
    public class PizzaAttributes
    {

        /// <summary>
        /// An int here too: a missing element gives 0, and non-numeric text makes deserialization
        /// fail.
        /// </summary>
        [XmlElement(ElementName = "NumOfSections")]
        public int NumOfSections { get; set; }

        [XmlElement(ElementName = "PizzaBaseId")]
        public string PizzaBaseId { get; set; }

        [XmlElement(ElementName = "ToppingCatId")]
        public string ToppingCatId { get; set; }

        [XmlElement(ElementName = "CheeseCatId")]
        public string CheeseCatId { get; set; }

        [XmlElement(ElementName = "SauceCatId")]
        public string SauceCatId { get; set; }

        [XmlElement(ElementName = "ExtCheeseId")]
        public string ExtCheeseId { get; set; }

        [XmlElement(ElementName = "SauceCheeseBySection")]
        public string SauceCheeseBySection { get; set; }

        [XmlElement(ElementName = "SectionPricingCriteria")]
        public string SectionPricingCriteria { get; set; }
    }
}
