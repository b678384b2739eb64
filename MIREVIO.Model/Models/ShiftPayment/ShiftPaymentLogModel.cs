/*
 * Groups an order reference with the preauthorize response and the final payment response for one
 * payment. The constructor sets the reference to an empty string and creates both response
 * objects, so nothing starts null.
 */
namespace MIREVIO.Model.Models.ShiftPayment
{
    public class ShiftPaymentLogModel
    {
        public ShiftPaymentLogModel()
        {
            orderRefNumber = string.Empty;
            preauthorizeClientResponceAPIModel = new PreauthorizeClientResponceAPIModel();
            shiftPaymentResponse = new ShiftPaymentResponse();
        }
        public string orderRefNumber { get; set; }
        public PreauthorizeClientResponceAPIModel preauthorizeClientResponceAPIModel { get; set; }
        public ShiftPaymentResponse shiftPaymentResponse { get; set; }
    }
}
