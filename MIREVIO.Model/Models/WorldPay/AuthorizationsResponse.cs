/*
 * Maps an authorization response: the outcome, risk factors, a scheme reference, the card used and
 * hypermedia links. Properties bind by name through Newtonsoft.Json. JsonProperty attributes
 * appear only where a JSON key such as _links or payments:settle cannot be a C# identifier. Each
 * link type wraps a single href, so following an action means reading Links.X.href.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MIREVIO.Model.Models.WorldPay
{
    public class AuthorizationsResponse
    {
        /// <summary>
        /// Newtonsoft matches property names case-insensitively by default, so OutCome binds to a
        /// key such as outcome without an attribute.
        /// </summary>
        public string OutCome { get; set; }

        /// <summary>
        /// Stays null when the key is absent, since no constructor creates an empty list.
        /// </summary>
        public List<RiskFactors> RiskFactors { get; set; }

        public Scheme Scheme { get; set; }

        public PaymentInstrumentResponse PaymentInstrument { get; set; }

        [JsonProperty("_links")]
        public Links Links { get; set; }
    }

    public class RiskFactors
    {
        public string Risk { get; set; }

        public string Detail { get; set; }

        public string Type { get; set; }
    }

    public class Scheme
    {
        public string Reference { get; set; }
    }

    public class PaymentInstrumentResponse
    {
        public string Type { get; set; }

        public Card Card { get; set; }
    }

    public class Card
    {
        /// <summary>
        /// The card number comes only as separate strings: bin, last four digits and dpan.
        /// </summary>
        public Number Number { get; set; }

        public string CountryCode { get; set; }

        public ExpiryDate ExpiryDate { get; set; }

        public string Brand { get; set; }
        public string FundingType { get; set; }
        public Issuer Issuer { get; set; }
        public string PaymentAccountReference { get; set; }
    }

    public class Number
    {
        public string Bin { get; set; }

        public string Last4Digits { get; set; }

        public string dpan { get; set; }
    }

    public class ExpiryDate
    {
        /// <summary>
        /// Month and year are ints and are stored exactly as received.
        /// </summary>
        public int Month { get; set; }
        public int Year { get; set; }
    }

    public class Issuer
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// BasicDisbursementResponse shares this type. Any link missing from a response leaves its
    /// property null, so check it before reading href.
    /// </summary>
    public class Links
    {
        [JsonProperty("payments:cancel")]
        public PaymentsCancel PaymentsCancel { get; set; }

        [JsonProperty("payments:settle")]
        public PaymentsSettle PaymentsSettle { get; set; }

        [JsonProperty("payments:partialSettle")]
        public PaymentsPartialSettle PaymentsPartialSettle { get; set; }

        [JsonProperty("payments:events")]
        public PaymentsEvents PaymentsEvents { get; set; }

        [JsonProperty("payments:cardOnFileAuthorize")]
        public PaymentsCardOnFileAuthorize PaymentsCardOnFileAuthorize { get; set; }

        [JsonProperty("payments:recurringAuthorize")]
        public PaymentsRecurringAuthorize PaymentsRecurringAuthorize { get; set; }

        [JsonProperty("tokens:token")]
        public TokensToken TokensToken { get; set; }

        /// <summary>
        /// Curies is the only list here; each entry has a name, an href and a Templated flag.
        /// </summary>
        [JsonProperty("curies")]
        public List<Curies> Curies { get; set; }
        [JsonProperty("payouts:payout")]
        public PayoutsPayout PayoutsPayout { get; set; }
    }

    public class PaymentsCancel
    {
        public string href { get; set; }
    }

    public class PaymentsSettle
    {
        public string href { get; set; }
    }

    public class PaymentsPartialSettle
    {
        public string href { get; set; }
    }

    public class PaymentsEvents
    {
        public string href { get; set; }
    }

    public class PaymentsCardOnFileAuthorize
    {
        public string href { get; set; }
    }

    public class PaymentsRecurringAuthorize
    {
        public string href { get; set; }
    }

    public class TokensToken
    {
        public string href { get; set; }
    }

    public class Curies
    {
        public string Name { get; set; }
        public string href { get; set; }
        public bool Templated { get; set; }
    }

    public class PayoutsPayout
    {
        public string href { get; set; }
    }
}
