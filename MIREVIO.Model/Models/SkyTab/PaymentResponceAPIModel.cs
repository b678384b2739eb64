/*
 * Holds a payment id string and a decimal remaining amount.
 */
namespace MIREVIO.Model.Models.SkyTab
{
    public class PaymentResponceAPIModel
    {
        public string id { get; set; }

        public decimal remainingAmount { get; set; }
    }
}
