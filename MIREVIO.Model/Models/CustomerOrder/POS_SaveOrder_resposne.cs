/*
 * Holds a save-order reply as three strings: result, detail text and order number.
 */
namespace MIREVIO.Model.Models.CustomerOrder
{
    public class POS_SaveOrder_resposne
    {
        public string result { get; set; }
        public string resultDetail { get; set; }
        public string OrderNumber { get; set; }
    }
}
