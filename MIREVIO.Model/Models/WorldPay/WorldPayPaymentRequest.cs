/*
 * Flat input whose strings share names with fields in the PaymentService tree, from merchant code
 * and amount parts through the Apple Pay header, signature, data and shopper email. Version
 * matches both the root attribute and the Apple Pay element.
 */
using System;

namespace MIREVIO.Model.Models.WorldPay
{
    public class WorldPayPaymentRequest
    {
        public string MerchantCode { get; set; }

        public string Description { get; set; }

        public string Value { get; set; }

        public string CurrencyCode { get; set; }

        public string Exponent { get; set; }

        public string EphemeralPublicKey { get; set; }

        public string PublicKeyHash { get; set; }

        public string TransactionId { get; set; }

        public string Signature { get; set; }

        public string Version { get; set; }

        public string Data { get; set; }

        public string ShopperEmailAddress { get; set; }
    }
}
