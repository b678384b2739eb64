/*
 * Defines an XML order document rooted at OrderContent, with OrderInfo, Items and CustomerInfo
 * children, whose OrderInfo sets IsMobile to 1 by default. The types parallel the Cart namespace's
 * order classes under their own namespace, adding totals, payment and customer fields.
 * OrderContent's constructor builds OrderInfo, Items and CustomerInfo, and CustomerInfo builds
 * HomeAddress, so a fresh document writes every section even before it is filled. Element names
 * come from the XmlElement attributes, so renaming a property leaves the XML unchanged, while
 * changing an ElementName changes the XML itself.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MIREVIO.Model.Models.CartForMobile
{
    /// <summary>
    /// Shares the OrderInfo element name and class name with the Cart namespace's class; the
    /// separate namespace keeps them apart, so code using both must qualify which one it means.
    /// </summary>
    [XmlRoot(ElementName = "OrderInfo")]
    public class OrderInfo
    {

        /// <summary>
        /// XmlSerializer runs this constructor before reading elements, so a document without an
        /// IsMobile element still reads back with IsMobile 1, not 0, and CouponInfo is never null
        /// after reading.
        /// </summary>
        public OrderInfo()
        {
            this.CouponInfo = new CouponInfo();
            this.IsMobile = 1;
        }

        [XmlElement(ElementName = "SourceVersion")]
        public string SourceVersion { get; set; }
        [XmlElement(ElementName = "NumOfItemsInOrder")]
        public int NumOfItemsInOrder { get; set; }
        [XmlElement(ElementName = "CustomerType")]
        public string CustomerType { get; set; }
        [XmlElement(ElementName = "OrderRefNumber")]
        public string OrderRefNumber { get; set; }
        [XmlElement(ElementName = "OrderType")]
        public string OrderType { get; set; }
        [XmlElement(ElementName = "TimeOrderPlaced")]
        public string TimeOrderPlaced { get; set; }
        [XmlElement(ElementName = "IsTimeOrder")]
        public int IsTimeOrder { get; set; }
        [XmlElement(ElementName = "PromisedDate")]
        public string PromisedDate { get; set; }
        [XmlElement(ElementName = "PromisedReadyTime")]
        public string PromisedReadyTime { get; set; }
        [XmlElement(ElementName = "Instructions")]
        public string Instructions { get; set; }
        /// <summary>
        /// Totals are strings and are written exactly as given, so number formatting such as two
        /// decimal places is up to whoever sets them.
        /// </summary>
        [XmlElement(ElementName = "SubTotal")]
        public string SubTotal { get; set; }
        [XmlElement(ElementName = "DiscountAmount")]
        public string DiscountAmount { get; set; }
        [XmlElement(ElementName = "TaxAmount")]
        public string TaxAmount { get; set; }
        [XmlElement(ElementName = "AddedCharges")]
        public string AddedCharges { get; set; }
        [XmlElement(ElementName = "AddedTaxOnAddedCharge")]
        public string AddedTaxOnAddedCharge { get; set; }
        [XmlElement(ElementName = "IncludedTaxAmount")]
        public string IncludedTaxAmount { get; set; }

        [XmlElement(ElementName = "TipAmount")]
        public string TipAmount { get; set; }
        [XmlElement(ElementName = "PaymentMethod")]
        public string PaymentMethod { get; set; }
        [XmlElement(ElementName = "CardNumber")]
        public string CardNumber { get; set; }
        [XmlElement(ElementName = "ForceTotal")]
        public string ForceTotal { get; set; }
        [XmlElement(ElementName = "WebServer")]
        public string WebServer { get; set; }
        [XmlElement(ElementName = "IsMobile")]
        public int IsMobile { get; set; }
        [XmlElement(ElementName = "OrderSource")]
        public string OrderSource { get; set; }
        [XmlElement(ElementName = "CCTransID")]
        public string CCTransID { get; set; }
        [XmlElement(ElementName = "IsPrepaid")]
        public int IsPrepaid { get; set; }

        /// <summary>
        /// The property is named Curbside but its element is CurbsideID, so the XML and the code
        /// use different names for the same value.
        /// </summary>
        [XmlElement(ElementName = "CurbsideID")]
        public string Curbside { get; set; }
        [XmlElement(ElementName = "Last4Digits")]
        public string Last4Digits { get; set; }
        /// <summary>
        /// NumOfCoupons is not derived from CouponInfo.Coupon, so adding a coupon does not change
        /// it; the two are set separately.
        /// </summary>
        [XmlElement(ElementName = "NumOfCoupons")]
        public string NumOfCoupons { get; set; }

        [XmlElement(ElementName = "CouponInfo")]
        public CouponInfo CouponInfo { get; set; }

        /// <summary>
        /// Points and discounts are doubles, unlike the string totals above, so they are always
        /// written, as 0 when unset.
        /// </summary>
        [XmlElement(ElementName = "UsedPoints")]
        public double UsedPoints { get; set; }
        [XmlElement(ElementName = "PointDiscount")]
        public double PointDiscount { get; set; }
        [XmlElement(ElementName = "CashDiscount")]
        public double CashDiscount { get; set; }
        [XmlElement(ElementName = "RewardProgramId")]
        public int RewardProgramId { get; set; }
        [XmlElement(ElementName = "CofToken")]
        public string CofToken { get; set; }
        /// <summary>
        /// SaveToken defaults to the string "0", so it is written as "0" unless changed and keeps
        /// that value when read from XML that lacks it.
        /// </summary>
        [XmlElement(ElementName = "SaveToken")]
        public string SaveToken { get; set; } = "0";
    }
    /// <summary>
    /// Coupons are written as repeated Coupon elements directly inside CouponInfo; two coupons give
    /// two Coupon children, and an empty list gives an empty CouponInfo element.
    /// </summary>
    [XmlRoot(ElementName = "CouponInfo")]
    public class CouponInfo
    {
        public CouponInfo()
        {
            Coupon = new List<Coupon>();
        }

        [XmlElement(ElementName = "Coupon")]
        public List<Coupon> Coupon { get; set; }
    }

    /// <summary>
    /// All Coupon members are strings, so a null member is left out of the XML rather than written
    /// as empty.
    /// </summary>
    [XmlRoot(ElementName = "Coupon")]
    public class Coupon
    {
        [XmlElement(ElementName = "CouponCode")]
        public string CouponCode { get; set; }
        [XmlElement(ElementName = "DiscountAmount")]
        public string DiscountAmount { get; set; }
        [XmlElement(ElementName = "RewardType")]
        public string RewardType { get; set; }
        [XmlElement(ElementName = "RewardId")]
        public string RewardId { get; set; }
    }

    [XmlRoot(ElementName = "OrderContent")]
    public class OrderContent
    {
        /// <summary>
        /// Creating all three sections here means a new document writes empty OrderInfo, Items and
        /// CustomerInfo elements instead of omitting them.
        /// </summary>
        public OrderContent()
        {
            OrderInfo = new OrderInfo();
            Items = new Items();
            CustomerInfo = new CustomerInfo();
        }

        [XmlElement(ElementName = "OrderInfo")]
        public OrderInfo OrderInfo { get; set; }
        [XmlElement(ElementName = "Items")]
        public Items Items { get; set; }
        [XmlElement(ElementName = "CustomerInfo")]
        public CustomerInfo CustomerInfo { get; set; }
    }

    /// <summary>
    /// Writes its Item list as repeated Item elements inside one Items element; the empty list
    /// gives an empty Items element.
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

    [XmlRoot(ElementName = "Item")]
    public class Item
    {
        /// <summary>
        /// Creates Options so each Item writes an Options element and options can be added without
        /// a null check.
        /// </summary>
        public Item()
        {
            this.Options = new Options();
        }

        [XmlElement(ElementName = "ItemNumber")]
        public string ItemNumber { get; set; }
        [XmlElement(ElementName = "Instructions")]
        public string Instructions { get; set; }
        [XmlElement(ElementName = "ItemName")]
        public string ItemName { get; set; }
        [XmlElement(ElementName = "MenuItemId")]
        public string MenuItemId { get; set; }
        [XmlElement(ElementName = "ParentId")]
        public string ParentId { get; set; }
        [XmlElement(ElementName = "MenuType")]
        public string MenuType { get; set; }
        [XmlElement(ElementName = "NumOfSections")]
        public string NumOfSections { get; set; }
        [XmlElement(ElementName = "Size")]
        public string Size { get; set; }
        [XmlElement(ElementName = "Crust")]
        public string Crust { get; set; }
        /// <summary>
        /// Quantity and the loyalty fields are value types, so they are written even when 0, while
        /// null string members are omitted.
        /// </summary>
        [XmlElement(ElementName = "Quantity")]
        public int Quantity { get; set; }
        /// <summary>
        /// Section ids and section item names are stored separately and nothing here checks them
        /// against the string NumOfSections.
        /// </summary>
        [XmlElement(ElementName = "MenuIdOfSection1")]
        public string MenuIdOfSection1 { get; set; }
        [XmlElement(ElementName = "MenuIdOfSection2")]
        public string MenuIdOfSection2 { get; set; }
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
        [XmlElement(ElementName = "Section1ItemName")]
        public string Section1ItemName { get; set; }
        [XmlElement(ElementName = "Section2ItemName")]
        public string Section2ItemName { get; set; }
    }





    [XmlRoot(ElementName = "CustomerInfo")]
    public class CustomerInfo
    {

        /// <summary>
        /// Creates HomeAddress so address fields can be set at once and a HomeAddress element is
        /// always written.
        /// </summary>
        public CustomerInfo()
        {
            this.HomeAddress = new HomeAddress();
        }

        [XmlElement(ElementName = "CustomerId")]
        public string CustomerId { get; set; }
        [XmlElement(ElementName = "Name")]
        public string Name { get; set; }
        [XmlElement(ElementName = "OtherPhoneNumber")]
        public string OtherPhoneNumber { get; set; }
        [XmlElement(ElementName = "Email")]
        public string Email { get; set; }
        [XmlElement(ElementName = "HomeAddress")]
        public HomeAddress HomeAddress { get; set; }
        /// <summary>
        /// IsLoyaltyCustomer is an int, so it is written as 0 when unset, while a null
        /// LoyaltyCardId is left out.
        /// </summary>
        [XmlElement(ElementName = "IsLoyaltyCustomer")]
        public int IsLoyaltyCustomer { get; set; }
        [XmlElement(ElementName = "LoyaltyCardId")]
        public string LoyaltyCardId { get; set; }
        [XmlElement(ElementName = "HomePhoneNumber")]
        public string HomePhoneNumber { get; set; }
        [XmlElement(ElementName = "BusinessPhoneNumber")]
        public string BusinessPhoneNumber { get; set; }
        [XmlElement(ElementName = "CellPhoneNumber")]
        public string CellPhoneNumber { get; set; }
    }


    /// <summary>
    /// Writes its Option list as repeated Option elements inside one Options element.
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
    /// Unlike the Cart namespace's Option, SectionNumber and Remove are strings here, and there is
    /// no constructor, so OptionOptions stays null until assigned.
    /// </summary>
    [XmlRoot(ElementName = "Option")]
    public class Option
    {
        [XmlElement(ElementName = "OptionName")]
        public string OptionName { get; set; }
        [XmlElement(ElementName = "OptionId")]
        public string OptionId { get; set; }
        [XmlElement(ElementName = "OptionCategoryId")]
        public string OptionCategoryId { get; set; }
        [XmlElement(ElementName = "SectionNumber")]
        public string SectionNumber { get; set; }
        [XmlElement(ElementName = "Lite")]
        public int Lite { get; set; }
        [XmlElement(ElementName = "Extra")]
        public int Extra { get; set; }
        [XmlElement(ElementName = "Side")]
        public int Side { get; set; }
        [XmlElement(ElementName = "Regular")]
        public int Regular { get; set; }
        [XmlElement(ElementName = "Double")]
        public int Double { get; set; }
        [XmlElement(ElementName = "Triple")]
        public int Triple { get; set; }
        [XmlElement(ElementName = "Normal")]
        public int Normal { get; set; }
        [XmlElement(ElementName = "Remove")]
        public string Remove { get; set; }
        [XmlElement(ElementName = "MenuItemId")]
        public string MenuItemId { get; set; }
        [XmlElement(ElementName = "Size")]
        public string Size { get; set; }
        [XmlElement(ElementName = "Crust")]
        public string Crust { get; set; }
        /// <summary>
        /// While OptionOptions is null no such elements are written, and the list must be created
        /// before adding; each entry becomes its own OptionOptions element.
        /// </summary>
        [XmlElement(ElementName = "OptionOptions")]
        public List<OptionOption> OptionOptions { get; set; }
    }

    /// <summary>
    /// Every address member is a string, so any left null is omitted from the HomeAddress element.
    /// </summary>
    [XmlRoot(ElementName = "HomeAddress")]
    public class HomeAddress
    {
        [XmlElement(ElementName = "Number")]
        public string Number { get; set; }
        [XmlElement(ElementName = "Apartment")]
        public string Apartment { get; set; }
        [XmlElement(ElementName = "Street")]
        public string Street { get; set; }
        [XmlElement(ElementName = "City")]
        public string City { get; set; }
        [XmlElement(ElementName = "State")]
        public string State { get; set; }
        [XmlElement(ElementName = "ZipCode")]
        public string ZipCode { get; set; }
        [XmlElement(ElementName = "CrossStreet")]
        public string CrossStreet { get; set; }
        [XmlElement(ElementName = "Instruction")]
        public string Instruction { get; set; }
    }


    /// <summary>
    /// Remove is a string while the level fields are ints, so the ints are always written, as 0
    /// when unset.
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


}
