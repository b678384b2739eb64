/*
 * Builds an authorization request. It holds a transaction reference, a merchant entity, and an
 * instruction with narrative lines, a currency and decimal amount, a payment instrument given by
 * type and wallet token, and a payout instrument given by type and link. BasicDisbursementRequest
 * reuses the Merchant and Instruction types. No nested object is created by default, so each
 * starts null.
 */
using System;

namespace MIREVIO.Model.Models.WorldPay
{
    public class AuthorizationsRequest
    {
        public string TransactionReference { get; set; }

        public Merchant Merchant { get; set; }
        public Instruction Instruction { get; set; }
    }

    public class Merchant
    {
        public string Entity { get; set; }
    }

    public class Instruction
    {
        public Narrative Narrative { get; set; }
        public Value Value { get; set; }
        public PaymentInstrument PaymentInstrument { get; set; }

        public PayoutInstrument PayoutInstrument { get; set; }
    }

    public class PayoutInstrument
    {
        public string Type { get; set; }
        public string href { get; set; }
    }

    public class Narrative
    {
        public string Line1 { get; set; }
        public string Line2 { get; set; }
    }

    public class Value
    {
        public string Currency { get; set; }
        /// <summary>
        /// Decimal here, while the XML Amount class keeps its value as a string.
        /// </summary>
        public decimal Amount { get; set; }
    }

    public class PaymentInstrument
    {
        public string Type { get; set; }
        public string WalletToken { get; set; }
    }
}
