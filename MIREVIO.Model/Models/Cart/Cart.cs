/*
 * Defines the cart kept during ordering and the XML shapes an order is written in. Cart holds
 * money values as strings plus a list of MenuChoosedItem lines, and CartCustomData groups a Cart
 * with a customer order and an order document. OrderInfo, Items, Item, Options, Option and
 * OptionOption carry XmlSerializer attributes, so element names come from those attributes rather
 * than from property names. Items wraps repeated Item elements, each Item owns an Options block of
 * Option elements, and each Option may hold OptionOption entries. Constructors create nested
 * objects and lists up front so callers can add to them without null checks.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MIREVIO.Model.Models.Cart
{
    /// <summary>
    /// Every money figure here is a string, so totals are carried as text and any adding or
    /// comparing needs parsing first.
    /// </summary>
    public class Cart
    {
        /// <summary>
        /// Starts MenuChoosedItems as an empty list so lines can be added straight away; a caller
        /// that assigns null to the property brings the null check back.
        /// </summary>
        public Cart()
        {
            MenuChoosedItems = new List<MenuChoosedItem>();
        }
        public string Status { get; set; }
        public string Reason { get; set; }
        public string SubTotal { get; set; }
        public string TaxAmount { get; set; }
        public string Total { get; set; }
        /// <summary>
        /// PointDiscount and CashDiscount start at "0.00" rather than null, so a cart with no
        /// discount still holds a zero value; the other totals stay null until set.
        /// </summary>
        public string PointDiscount { get; set; } = "0.00";
        public string CashDiscount { get; set; } = "0.00";
        public string CheckoutTotal { get; set; }
        public string OrderType { get; set; }
        public string OrderTime { get; set; }
        public string OrderDate { get; set; }
        public string TipAmount { get; set; }
        public string DiscountAmount { get; set; }
        public string ExtraCharges { get; set; }
        public List<MenuChoosedItem> MenuChoosedItems { get; set; }
        /// <summary>
        /// MinimumDelivery starts empty rather than null, so string checks on a fresh cart need no
        /// null guard.
        /// </summary>
        public string MinimumDelivery { get; set; } = string.Empty;
        public string ItemStr { get; set; }
    }

    /// <summary>
    /// One chosen cart line; only Quantity is numeric, and prices and modifier fields are plain
    /// strings with no parsing here.
    /// </summary>
    public class MenuChoosedItem
    {
        public string ItemNumber { get; set; }
        public string MenuCategoryId { get; set; }
        public string MenuItemId { get; set; }
        public string MenuItemName { get; set; }
        public string MenuType { get; set; }
        public string ImageFile { get; set; }
        public string ItemPrice { get; set; }
        public string FinalPrice { get; set; }
        public int Quantity { get; set; }
        public string SizeAndCrust { get; set; }
        public string MenuDescription { get; set; }
        public string SpecialInstructions { get; set; }
        public string Modifiers { get; set; }
        public string ModifierModifiers { get; set; }
    }

    /// <summary>
    /// Groups a customer order, an order document and a cart in one object; nothing here builds or
    /// links the three, so each is set separately.
    /// </summary>
    public class CartCustomData
    {
        public CustomerOrder.CustomerOrder CustomerOrder { get; set; }
        public OrderContent OrderContent { get; set; }
        public Cart Cart { get; set; }
    }

    /// <summary>
    /// XmlRoot names the element only when this class is serialized on its own; nested under
    /// another type, the enclosing property's XmlElement name applies.
    /// </summary>
    [XmlRoot(ElementName = "OrderInfo")]
    public class OrderInfo
    {
        /// <summary>
        /// Creates CouponInfo up front so coupons can be added at once and a CouponInfo element is
        /// written even with no coupons.
        /// </summary>
        public OrderInfo()
        {
            this.CouponInfo = new CouponInfo();
        }
        [XmlElement(ElementName = "SourceVersion")]
        public string SourceVersion { get; set; }
        [XmlElement(ElementName = "NumOfItemsInOrder")]
        public int NumOfItemsInOrder { get; set; }
        [XmlElement(ElementName = "OrderType")]
        public string OrderType { get; set; }
        [XmlElement(ElementName = "CustomerType")]
        public string CustomerType { get; set; }
        [XmlElement(ElementName = "IsTimeOrder")]
        public int IsTimeOrder { get; set; }
        [XmlElement(ElementName = "PromisedReadyTime")]
        public string PromisedReadyTime { get; set; }
        [XmlElement(ElementName = "PromisedDate")]
        public string PromisedDate { get; set; }
        [XmlElement(ElementName = "OrderSource")]
        public string OrderSource { get; set; }
        [XmlElement(ElementName = "OrderPeriod")]
        public string OrderPeriod { get; set; }        
        /// <summary>
        /// NumOfCoupons is a separate string and is not computed from the CouponInfo list, so
        /// whoever adds coupons sets the count as well.
        /// </summary>
        [XmlElement(ElementName = "NumOfCoupons")]
        public string NumOfCoupons { get; set; }

        [XmlElement(ElementName = "CouponInfo")]
        public CouponInfo CouponInfo { get; set; }

        /// <summary>
        /// Point and cash discounts are doubles here but strings on Cart, so copying them across
        /// means parsing text such as "0.00" into numbers.
        /// </summary>
        [XmlElement(ElementName = "UsedPoints")]
        public double UsedPoints { get; set; }
        [XmlElement(ElementName = "PointDiscount")]
        public double PointDiscount { get; set; }
        [XmlElement(ElementName = "CashDiscount")]
        public double CashDiscount { get; set; }
        [XmlElement(ElementName = "RewardProgramId")]
        public int RewardProgramId { get; set; }
    }

    /// <summary>
    /// Int members such as Normal or Remove are always written, as 0 when unset, while null string
    /// members are left out of the XML.
    /// </summary>
    [XmlRoot(ElementName = "Option")]
    public class Option
    {
        [XmlElement(ElementName = "OptionName")]
        public string OptionName { get; set; }
        [XmlElement(ElementName = "OptionId")]
        public string OptionId { get; set; }
        [XmlElement(ElementName = "SectionNumber")]
        public int SectionNumber { get; set; }
        [XmlElement(ElementName = "OptionCategoryId")]
        public string OptionCategoryId { get; set; }
        [XmlElement(ElementName = "OptionCategoryName")]
        public string OptionCategoryName { get; set; }
        [XmlElement(ElementName = "Normal")]
        public int Normal { get; set; }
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
        /// <summary>
        /// Remove is an int here but a string on OptionOption, so the two are set and read
        /// differently.
        /// </summary>
        [XmlElement(ElementName = "Remove")]
        public int Remove { get; set; }
        [XmlElement(ElementName = "MenuItemId")]
        public string MenuItemId { get; set; }
        [XmlElement(ElementName = "Size")]
        public string Size { get; set; }
        [XmlElement(ElementName = "Crust")]
        public string Crust { get; set; }
        /// <summary>
        /// With XmlElement on a list, each entry is written as its own OptionOptions element
        /// directly inside Option with no wrapper; two entries give two sibling OptionOptions
        /// elements.
        /// </summary>
        [XmlElement(ElementName = "OptionOptions")]
        public List<OptionOption> OptionOptions { get; set; }

        /// <summary>
        /// Creates the OptionOptions list so it can be filled without a null check; an empty list
        /// writes no OptionOptions elements.
        /// </summary>
        public Option()
        {
            OptionOptions = new List<OptionOption>();
        }
    }

    /// <summary>
    /// Carries only a name, an id, a string Remove and int fields matching those on Option.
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
        [XmlElement(ElementName = "Double")]
        public int Double { get; set; }
        [XmlElement(ElementName = "Triple")]
        public int Triple { get; set; }
        [XmlElement(ElementName = "Lite")]
        public int Lite { get; set; }
        [XmlElement(ElementName = "Extra")]
        public int Extra { get; set; }        
    }

    /// <summary>
    /// Writes its Option list as repeated Option elements inside one Options element; the
    /// constructor's empty list means an empty Options element when nothing is chosen.
    /// </summary>
    [XmlRoot(ElementName = "Options")]
    public class Options
    {
        public Options()
        {
            this.Option = new List<Option>();
        }
        [XmlElement(ElementName = "Option")]
        public List<Option> Option { get; set; }
    }

    /// <summary>
    /// One order line in the XML; Quantity and the loyalty fields are numbers, so they are written
    /// even when zero.
    /// </summary>
    [XmlRoot(ElementName = "Item")]
    public class Item
    {
        /// <summary>
        /// Creates Options so every Item writes an Options element and options can be added without
        /// a null check.
        /// </summary>
        public Item()
        {
            this.Options = new Options();
        }
        [XmlElement(ElementName = "ItemNumber")]
        public string ItemNumber { get; set; }
        [XmlElement(ElementName = "ItemName")]
        public string ItemName { get; set; }
        [XmlElement(ElementName = "MenuItemId")]
        public string MenuItemId { get; set; }
        [XmlElement(ElementName = "ParentId")]
        public string ParentId { get; set; }
        [XmlElement(ElementName = "MenuType")]
        public string MenuType { get; set; }
        [XmlElement(ElementName = "Quantity")]
        public int Quantity { get; set; }
        [XmlElement(ElementName = "Instructions")]
        public string Instructions { get; set; }
        [XmlElement(ElementName = "NumOfSections")]
        public string NumOfSections { get; set; }
        [XmlElement(ElementName = "Size")]
        public string Size { get; set; }
        [XmlElement(ElementName = "Crust")]
        public string Crust { get; set; }
        /// <summary>
        /// Each section is named by a menu id and an item name; nothing here checks these against
        /// NumOfSections, which is a string.
        /// </summary>
        [XmlElement(ElementName = "MenuIdOfSection1")]
        public string MenuIdOfSection1 { get; set; }
        [XmlElement(ElementName = "Section1ItemName")]
        public string Section1ItemName { get; set; }
        [XmlElement(ElementName = "MenuIdOfSection2")]
        public string MenuIdOfSection2 { get; set; }
        [XmlElement(ElementName = "Section2ItemName")]
        public string Section2ItemName { get; set; }
        [XmlElement(ElementName = "Options")]
        public Options Options { get; set; }
        [XmlElement(ElementName = "LoyaltyPoints")]
        public double LoyaltyPoints { get; set; }
        [XmlElement(ElementName = "LoyaltyQuantity")]
        public int LoyaltyQuantity { get; set; }
        [XmlElement(ElementName = "LoyaltyProgramId")]
        public int LoyaltyProgramId { get; set; }
        [XmlElement(ElementName = "LoyaltyDiscount")]
        public double LoyaltyDiscount { get; set; }

    }

    /// <summary>
    /// Writes its Item list as repeated Item elements inside one Items element; three lines give an
    /// Items element with three Item children.
    /// </summary>
    [XmlRoot(ElementName = "Items")]
    public class Items
    {
        public Items()
        {
            this.Item = new List<Item>();
        }
        [XmlElement(ElementName = "Item")]
        public List<Item> Item { get; set; }
    }
}
