/*
 * Defines the order document that XmlSerializer maps to and from an OrderContent element, with
 * nested customer and coupon elements, plus plain classes for a cart request and the cart totals
 * sent back. Each constructor creates the nested objects and lists its class owns, so callers can
 * fill a new instance by setting properties without null checks. Amounts, points and status in the
 * response classes are strings, so callers parse them themselves.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MIREVIO.Model.Models.Cart
{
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
        /// Creating all three children means the serializer writes an OrderInfo, Items and
        /// CustomerInfo element even when their fields are unset, because only null objects are
        /// left out.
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
        /// XmlElement on a list makes the serializer write one Coupon element per entry directly
        /// under CouponInfo, with no wrapping list element.
        /// </summary>
        [XmlElement(ElementName = "Coupon")]
        public List<Coupon> Coupon { get; set; }

        /// <summary>
        /// Starting with an empty list lets callers add coupons at once; with zero coupons
        /// CouponInfo serializes as an empty element.
        /// </summary>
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

        /// <summary>
        /// Kept as text, so a value that is not a number passes through unchanged and must be
        /// parsed before it is used in arithmetic.
        /// </summary>
        [XmlElement(ElementName = "DiscountAmount")]
        public string DiscountAmount { get; set; }

        [XmlElement(ElementName = "RewardType")]
        public string RewardType { get; set; }

        [XmlElement(ElementName = "RewardId")]
        public string RewardId { get; set; }
    }

    public class CartRequest
    {
        public string requestData { get; set; }
    }
    public class CartReponse
    {
        public string Status { get; set; }
        public string Reason { get; set; }

        public string SubTotal { get; set; }

        public string DiscountAmount { get; set; }

        public string LoyaltyPoints { get; set; }

        public string PointDiscount { get; set; }

        public string CashDiscount { get; set; }
        public string TaxAmount { get; set; }
        public string AddedCharges { get; set; }
        public string AddedTaxOnAddedCharge { get; set; }
        public string IncludedTaxAmount { get; set; }
        public string TipAmount { get; set; }

        public string Total { get; set; }

        public OrderItemsResponse OrderItems { get; set; }
        /// <summary>
        /// Starts as an empty string, while every other string in this class starts as null.
        /// </summary>
        public string MinimumDelivery { get; set; } = string.Empty;

        public CartReponse()
        {
            OrderItems = new OrderItemsResponse();
        }
    }

    public class OrderItemsResponse
    {
        /// <summary>
        /// Typed as object, so it can hold any shape; the constructor leaves it null, unlike its
        /// two siblings.
        /// </summary>
        public object OrderItem { get; set; }

        /// <summary>
        /// Both the single item and the list are created up front, so either form can be filled
        /// without first checking for null.
        /// </summary>
        public OrderItemResponse OrderSingleItem { get; set; }
        public List<OrderItemResponse> OrderItemList { get; set; }

        public OrderItemsResponse()
        {
            OrderSingleItem = new OrderItemResponse();
            OrderItemList = new List<OrderItemResponse>();
        }
    }

    public class OrderItemResponse
    {
        public string ItemNumber { get; set; }
        public string ItemPrice { get; set; }

        public string FinalPrice { get; set; }
    }

    [XmlRoot(ElementName = "CustomerInfo")]
    public class CustomerInfo
    {
        [XmlElement(ElementName = "CustomerId")]
        public string CustomerId { get; set; }

        [XmlElement(ElementName = "Name")]
        public string Name { get; set; }

        [XmlElement(ElementName = "OtherPhoneNumber")]
        public string OtherPhoneNumber { get; set; }

        [XmlElement(ElementName = "Email")]
        public string Email { get; set; }

        [XmlElement(ElementName = "HomeAddress")]
        public Model.Models.SaveOrder.HomeAddress HomeAddress { get; set; }

        [XmlElement(ElementName = "BusinessAddress")]
        public Model.Models.SaveOrder.BusinessAddress BusinessAddress { get; set; }

        /// <summary>
        /// As an int, this element is always written and reads back as 0 when the input omits it.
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

        /// <summary>
        /// Only the two address objects are created; the string fields stay null, and the
        /// serializer omits null strings from its output.
        /// </summary>
        public CustomerInfo()
        {
            HomeAddress = new SaveOrder.HomeAddress();
            BusinessAddress = new SaveOrder.BusinessAddress();
        }
    }
}
