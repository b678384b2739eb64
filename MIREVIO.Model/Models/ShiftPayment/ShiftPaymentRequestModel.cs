/*
 * Carries what a mobile client sends to pay: the preauthorize result, the accepted card, an order
 * reference and an isPaymentForGC flag. The constructor gives every member a non-null starting
 * value, with the flag false.
 */
namespace MIREVIO.Model.Models.ShiftPayment
{
    /// <summary>
    /// Adds nothing to its base, so it binds from the same JSON as a preauthorize response.
    /// </summary>
    public class PreauthorisedClientModel : PreauthorizeClientResponceAPIModel
    {
        public PreauthorisedClientModel() { }
    }

    public class ShiftPaymentMobileModel
    {

        public PreauthorisedClientModel preauthorisedClientModel { get; set; }

        public string acceptedCard { get; set; }

        public bool isPaymentForGC { get; set; }

        public string orderRefNumber { get; set; }

        public ShiftPaymentMobileModel()
        {
            preauthorisedClientModel = new PreauthorisedClientModel();
            isPaymentForGC = false;
            acceptedCard = string.Empty;
            orderRefNumber = string.Empty;
        }
    }
}
