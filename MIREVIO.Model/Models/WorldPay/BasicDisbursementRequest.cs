/*
 * Same shape as AuthorizationsRequest: a reference, a merchant and an instruction, reusing those
 * types.
 */
namespace MIREVIO.Model.Models.WorldPay
{
    public class BasicDisbursementRequest
    {
        public string TransactionReference { get; set; }

        public Merchant Merchant { get; set; }
        public Instruction Instruction { get; set; }
    }
}
