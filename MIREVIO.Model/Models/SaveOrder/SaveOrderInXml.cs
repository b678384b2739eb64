/*
 * Describes the XML document for saving an order, rooted at OrderContent, together with the
 * request wrappers and the response and payment-log types returned around it. Constructors chain
 * so that a new OrderContent already holds an OrderInfo with an empty CouponInfo, an Items with an
 * empty list, and a CustomerInfo with empty home and business addresses; each Item likewise starts
 * with an empty Options. Lists are written as repeated child elements. String fields without a
 * default stay null and XmlSerializer omits them, while int and double fields are always written,
 * as 0 when unset.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MIREVIO.Model.Models.SaveOrder
{
    /// <summary>
    /// Same class name as the reservation OrderInfo but a separate type; here flags such as
    /// IsTimeOrder, IsMobile and IsPrepaid are ints, so XmlSerializer writes digits such as 0 or 1
    /// rather than true or false.
    /// </summary>
    [XmlRoot(ElementName = "OrderInfo")]
    public class OrderInfo
    {
        [XmlElement(ElementName = "SourceVersion")]
        public string SourceVersion { get; set; }

        /// <summary>
        /// Set by the caller; nothing here derives it from the count of Items.Item.
        /// </summary>
        [XmlElement(ElementName = "NumOfItemsInOrder")]
        public int NumOfItemsInOrder { get; set; }

        [XmlElement(ElementName = "OrderRefNumber")]
        public string OrderRefNumber { get; set; }

        [XmlElement(ElementName = "OrderType")]
        public string OrderType { get; set; }

        [XmlElement(ElementName = "CustomerType")]
        public string CustomerType { get; set; }

        /// <summary>
        /// Times and dates are strings, so their format is whatever the caller writes;
        /// XmlSerializer does not convert them.
        /// </summary>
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
        /// Money amounts are strings, so XmlSerializer writes them exactly as set; rounding and
        /// decimal formatting are up to the caller, and a null amount is omitted.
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

        [XmlElement(ElementName = "OrderPeriod")]
        public string OrderPeriod { get; set; }

        [XmlElement(ElementName = "KioskId")]
        public string KioskId { get; set; }

        [XmlElement(ElementName = "CCTransID")]
        public string CCTransID { get; set; }

        [XmlElement(ElementName = "IsPrepaid")]
        public int IsPrepaid { get; set; }

        /// <summary>
        /// The property is named Curbside but the element is CurbsideID; only the element name
        /// appears in the XML.
        /// </summary>
        [XmlElement(ElementName = "CurbsideID")]
        public string Curbside { get; set; }

        [XmlElement(ElementName = "Last4Digits")]
        public string Last4Digits { get; set; }

        /// <summary>
        /// Set independently of CouponInfo.Coupon; nothing here derives it from the list count.
        /// </summary>
        [XmlElement(ElementName = "NumOfCoupons")]
        public string NumOfCoupons { get; set; }

        /// <summary>
        /// When nested, the element name comes from this attribute, not from the CouponInfo class's
        /// XmlRoot, which only applies when CouponInfo is itself the document root.
        /// </summary>
        [XmlElement(ElementName = "CouponInfo")]
        public CouponInfo CouponInfo { get; set; }

        /// <summary>
        /// Value-type fields like these are always written, so an order without a point redemption
        /// still sends 0.
        /// </summary>
        [XmlElement(ElementName = "UsedPoints")]
        public double UsedPoints { get; set; }

        [XmlElement(ElementName = "PointDiscount")]
        public double PointDiscount { get; set; }
        [XmlElement(ElementName = "CashDiscount")]
        public double CashDiscount { get; set; }

        [XmlElement(ElementName = "RewardProgramId")]
        public int RewardProgramId { get; set; }

        /// <summary>
        /// SaveToken and ExtraFee default to "0", so unlike the other strings they are written even
        /// when never set.
        /// </summary>
        [XmlElement(ElementName = "SaveToken")]
        public string SaveToken { get; set; } = "0";

        [XmlElement(ElementName = "CofToken")]
        public string CofToken { get; set; }

        [XmlElement(ElementName = "CreditCardType")]
        public string CreditCardType { get; set; }

        [XmlElement(ElementName = "CardHolderName")]
        public string CardHolderName { get; set; }

        [XmlElement(ElementName = "ExtraFee")]
        public string ExtraFee { get; set; } = "0";

        /// <summary>
        /// Creating CouponInfo here means a serialized OrderInfo contains a CouponInfo element,
        /// empty when no Coupon entries are added.
        /// </summary>
        public OrderInfo()
        {
            CouponInfo = new CouponInfo();
        }
    }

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

        /// <summary>
        /// Portion modifiers are ints, written as numbers and always present.
        /// </summary>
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

        [XmlElement(ElementName = "Regular")]
        public int Regular { get; set; }

        [XmlElement(ElementName = "Normal")]
        public int Normal { get; set; }

        /// <summary>
        /// Remove is a string, so unlike the int modifiers it is omitted when null.
        /// </summary>
        [XmlElement(ElementName = "Remove")]
        public string Remove { get; set; }

        [XmlElement(ElementName = "MenuItemId")]
        public string MenuItemId { get; set; }

        [XmlElement(ElementName = "Size")]
        public string Size { get; set; }

        [XmlElement(ElementName = "Crust")]
        public string Crust { get; set; }

        // Nested properties
        [XmlElement(ElementName = "OptionOptions")]
        public List<OptionOption> OptionOptions { get; set; }
    }

    [XmlRoot(ElementName = "Options")]
    public class Options
    {

        /// <summary>
        /// Entries appear as repeated Option elements inside one Options element; two entries give
        /// Options containing two Option children.
        /// </summary>
        [XmlElement(ElementName = "Option")]
        public List<Option> Option { get; set; }

        public Options()
        {
            Option = new List<Option>();
        }
    }

    /// <summary>
    /// Mirrors Option's modifier flags one level down but has no nested list of its own, so options
    /// nest only two levels deep.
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

    [XmlRoot(ElementName = "Item")]
    public class Item
    {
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
        /// Quantity is an int and so always written, 0 if never set.
        /// </summary>
        [XmlElement(ElementName = "Quantity")]
        public int Quantity { get; set; }

        [XmlElement(ElementName = "MenuIdOfSection1")]
        public string MenuIdOfSection1 { get; set; }

        [XmlElement(ElementName = "MenuIdOfSection2")]
        public string MenuIdOfSection2 { get; set; }

        // Nested properties
        [XmlElement(ElementName = "Options")]
        public Options Options { get; set; }

        /// <summary>
        /// Loyalty values are value types, so they are written as 0 on items that use no loyalty
        /// redemption.
        /// </summary>
        [XmlElement(ElementName = "LoyaltyPoints")]
        public double LoyaltyPoints { get; set; }

        [XmlElement(ElementName = "LoyaltyQuantity")]
        public int LoyaltyQuantity { get; set; }

        [XmlElement(ElementName = "LoyaltyProgramId")]
        public int LoyaltyProgramId { get; set; }

        [XmlElement(ElementName = "LoyaltyDiscount")]
        public double LoyaltyDiscount { get; set; }

        public Item()
        {
            Options = new Options();
        }
    }

    [XmlRoot(ElementName = "Items")]
    public class Items
    {
        /// <summary>
        /// Each item is a repeated Item element inside Items, so an order of three items has three
        /// Item children in list order.
        /// </summary>
        [XmlElement(ElementName = "Item")]
        public List<Item> Item { get; set; }

        public Items()
        {
            Item = new List<Item>();
        }
    }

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

    [XmlRoot(ElementName = "BusinessAddress")]
    public class BusinessAddress
    {

        /// <summary>
        /// Like HomeAddress but adds Name and Building; both share element names such as Street and
        /// ZipCode, told apart only by their parent element.
        /// </summary>
        [XmlElement(ElementName = "Name")]
        public string Name { get; set; }

        [XmlElement(ElementName = "Number")]
        public string Number { get; set; }

        [XmlElement(ElementName = "Apartment")]
        public string Apartment { get; set; }

        [XmlElement(ElementName = "Building")]
        public string Building { get; set; }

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

    [XmlRoot(ElementName = "CustomerInfo")]
    public class CustomerInfo
    {
        [XmlElement(ElementName = "CustomerId")]
        public string CustomerId { get; set; }

        [XmlElement(ElementName = "Name")]
        public string Name { get; set; }

        /// <summary>
        /// Each phone field is written only when set, since null strings are omitted.
        /// </summary>
        [XmlElement(ElementName = "OtherPhoneNumber")]
        public string OtherPhoneNumber { get; set; }

        [XmlElement(ElementName = "Email")]
        public string Email { get; set; }

        [XmlElement(ElementName = "HomeAddress")]
        public HomeAddress HomeAddress { get; set; }

        [XmlElement(ElementName = "BusinessAddress")]
        public BusinessAddress BusinessAddress { get; set; }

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

        /// <summary>
        /// Both addresses are pre-created, so a serialized CustomerInfo carries HomeAddress and
        /// BusinessAddress elements, empty when none of their strings are set.
        /// </summary>
        public CustomerInfo()
        {
            HomeAddress = new HomeAddress();
            BusinessAddress = new BusinessAddress();
        }
    }

    [XmlRoot(ElementName = "OrderContent")]
    public class OrderContent
    {

        [XmlElement(ElementName = "OrderInfo")]
        public OrderInfo OrderInfo { get; set; }

        [XmlElement(ElementName = "Items")]
        public Items Items { get; set; }

        [XmlElement(ElementName = "CustomerInfo")]
        public CustomerInfo CustomerInfo { get; set; }

        /// <summary>
        /// Building the three parts here, which in turn build CouponInfo, the item list and both
        /// addresses, gives a new order a full element skeleton before any value is filled in.
        /// </summary>
        public OrderContent()
        {
            OrderInfo = new OrderInfo();
            Items = new Items();
            CustomerInfo = new CustomerInfo();
        }
    }

    [XmlRoot(ElementName = "CouponInfo")]
    public class CouponInfo
    {
        /// <summary>
        /// Coupons appear as repeated Coupon elements inside CouponInfo; two codes give two Coupon
        /// children.
        /// </summary>
        [XmlElement(ElementName = "Coupon")]
        public List<Coupon> Coupon { get; set; }

        public CouponInfo()
        {
            Coupon = new List<Coupon>();
        }
    }

    [XmlRoot(ElementName = "Coupon")]
    public class Coupon
    {

        [XmlElement(ElementName = "CouponCode")]
        public string CouponCode { get; set; }

        [XmlElement(ElementName = "DiscountAmount")]
        public string DiscountAmount { get; set; }

        /// <summary>
        /// RewardType and RewardId are strings here, unlike the int RewardType on the loyalty
        /// models.
        /// </summary>
        [XmlElement(ElementName = "RewardType")]
        public string RewardType { get; set; }

        [XmlElement(ElementName = "RewardId")]
        public string RewardId { get; set; }
    }

    /// <summary>
    /// Carries its payload as one requestData string, with no typed order members.
    /// </summary>
    public class SaveOrderRequest
    {
        public string requestData { get; set; }
    }
    public class GetMercuryTokenRequest
    {
        public string requestData { get; set; }
    }


    /// <summary>
    /// Totals come back as strings while IsMobile is a bool here, unlike the int flag sent in
    /// OrderInfo; ExtraFee defaults to "0" as in the request.
    /// </summary>
    public class SaveOrderResponse
    {
        public string CustomerId { get; set; }
        public string OrderRefNumber { get; set; }
        public string OrderNumber { get; set; }
        public string Status { get; set; }
        public string Reason { get; set; }
        public string SubTotal { get; set; }
        public string DiscountAmount { get; set; }
        public string LoyaltyPoints { get; set; }
        public string PointDiscount { get; set; }
        public string TaxTotal { get; set; }
        public string AddedCharges { get; set; }
        public string IncludedTaxAmount { get; set; }
        public string PaymentBalance { get; set; }
        public string OrderTotal { get; set; }
        public string TipTotal { get; set; }
        public string SelectedpaymentType { get; set; }
        public int DBTransactionId { get; set; }
        public bool IsMobile { get; set; }
        public string CofToken { get; set; }
        public string Last4Digits { get; set; }
        public string ExtraFee { get; set; } = "0";
    }
    public class ValidateAddress
    {
        public int status { get; set; }
        public string message { get; set; }
    }

    /// <summary>
    /// Adds the saved-order response to the members it inherits from DbTransactionBase.
    /// </summary>
    public class XmlToOrderContentSaved : DbTransactionBase
    {
        public SaveOrderResponse OrderContentSaved { get; set; }
    }

    public class MercuryToken
    {
        public string URL { get; set; }
        public string PaymentID { get; set; }
        public int ResponseCode { get; set; }
    }

    /// <summary>
    /// Every field is a string, including ExpDate, and each stays null unless the source sets it.
    /// </summary>
    public class MercuryPaymentLogResponse
    {
        public string PaymentId { get; set; }
        public string Message { get; set; }
        public string MercuryAcqRefData { get; set; }
        public string MercuryProcessData { get; set; }
        public string MercuryAuthCode { get; set; }
        public string Invoice { get; set; }
        public string MercuryRefNo { get; set; }
        public string MercuryToken { get; set; }
        public string MaskedCard { get; set; }
        public string MercuryAvsResult { get; set; }
        public string MercuryCvvResult { get; set; }
        public string ExpDate { get; set; }
        public string ErrorMessage { get; set; }
    }
}
