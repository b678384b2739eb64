/*
 * Defines the XML document for an Apple Pay order submission. A paymentService root with version
 * and merchantCode attributes wraps submit, which wraps order. The order holds a description, an
 * amount, an empty orderContent, payment details and a shopper email. Each constructor creates its
 * children, so a new PaymentService already has the full tree down to the Apple Pay header and
 * only needs values filled in. XmlSerializer takes every element and attribute name from the
 * attributes, so the C# names need not match.
 */
using System;
using System.Xml.Serialization;

namespace MIREVIO.Model.Models.WorldPay
{
    /// <summary>
    /// XmlSerializer uses XmlRoot only on the type serialized as the root; nested types take their
    /// names from the XmlElement on the property that refers to them.
    /// </summary>
    [XmlRoot(ElementName = "paymentService")]
    public class PaymentService
    {
        [XmlAttribute(AttributeName = "version")]
        public string Version { get; set; }

        [XmlAttribute(AttributeName = "merchantCode")]
        public string MerchantCode { get; set; }

        [XmlElement(ElementName = "submit")]
        public Submit Submit { get; set; }

        public PaymentService()
        {
            Submit = new Submit();
        }
    }

    [XmlRoot(ElementName = "submit")]
    public class Submit
    {
        [XmlElement(ElementName = "order")]
        public Order Order { get; set; }

        public Submit()
        {
            Order = new Order();
        }
    }

    [XmlRoot(ElementName = "order")]
    public class Order
    {
        /// <summary>
        /// XmlSerializer leaves out attributes whose string is null.
        /// </summary>
        [XmlAttribute(AttributeName = "orderCode")]
        public string OrderCode { get; set; }

        [XmlElement(ElementName = "description")]
        public string Description { get; set; }

        [XmlElement(ElementName = "amount")]
        public Amount Amount { get; set; }

        [XmlElement(ElementName = "orderContent")]
        public OrderContent OrderContent { get; set; }

        [XmlElement(ElementName = "paymentDetails")]
        public PaymentDetails PaymentDetails { get; set; }

        [XmlElement(ElementName = "shopper")]
        public Shopper Shopper { get; set; }

        /// <summary>
        /// Creating these up front means each element is written. Setting one to null drops its
        /// element from the output.
        /// </summary>
        public Order() {
            Amount = new Amount();
            OrderContent = new OrderContent();
            PaymentDetails = new PaymentDetails();
            Shopper = new Shopper();
        }
    }

    [XmlRoot(ElementName = "amount")]
    public class Amount
    {
        /// <summary>
        /// Value, currency code and exponent are kept as strings and written verbatim as
        /// attributes.
        /// </summary>
        [XmlAttribute(AttributeName = "value")]
        public string Value { get; set; }

        [XmlAttribute(AttributeName = "currencyCode")]
        public string CurrencyCode { get; set; }

        [XmlAttribute(AttributeName = "exponent")]
        public string Exponent { get; set; }
    }

    /// <summary>
    /// With no members, a non-null instance is written as an empty orderContent element.
    /// </summary>
    [XmlRoot(ElementName = "orderContent")]
    public class OrderContent
    {

    }

    [XmlRoot(ElementName = "paymentDetails")]
    public class PaymentDetails
    {
        /// <summary>
        /// The hyphenated element name cannot be a C# identifier, so the attribute supplies it.
        /// </summary>
        [XmlElement(ElementName = "APPLEPAY-SSL")]
        public APPLEPAYSSL APPLEPAYSSL { get; set; }

        public PaymentDetails()
        {
            APPLEPAYSSL = new APPLEPAYSSL();
        }
    }

    [XmlRoot(ElementName = "APPLEPAY-SSL")]
    public class APPLEPAYSSL
    {
        [XmlElement(ElementName = "header")]
        public Header Header { get; set; }

        [XmlElement(ElementName = "signature")]
        public string Signature { get; set; }

        [XmlElement(ElementName = "version")]
        public string Version { get; set; }

        [XmlElement(ElementName = "data")]
        public string Data { get; set; }

        public APPLEPAYSSL()
        {
            Header = new Header();
        }
    }

    [XmlRoot(ElementName = "header")]
    public class Header
    {
        [XmlElement(ElementName = "ephemeralPublicKey")]
        public string EphemeralPublicKey { get; set; }

        [XmlElement(ElementName = "publicKeyHash")]
        public string PublicKeyHash { get; set; }

        [XmlElement(ElementName = "transactionId")]
        public string TransactionId { get; set; }
    }

    [XmlRoot(ElementName = "shopper")]
    public class Shopper
    {
        [XmlElement(ElementName = "shopperEmailAddress")]
        public string ShopperEmailAddress { get; set; }
    }
}
