/*
 * Two parallel containers pair a customer order with a cart, a current time and a customer id, the
 * last two as strings. The mobile variant differs only in holding a mobile order type. Neither
 * sets defaults, so every property starts null.
 */
using MIREVIO.Model.Models.Cart;
using MIREVIO.Model.Models.CustomerOrder;

namespace MIREVIO.Model.Models
{
    public class SaveOrderCustomMetaData
    {
        /// <summary>
        /// The type name repeats its namespace name, so it is written namespace-qualified to
        /// resolve to the type.
        /// </summary>
        public CustomerOrder.CustomerOrder customerOrder { get; set; }

        public Cart.Cart cart { get; set; }

        public string currentTime { get; set; }

        public string customerId { get; set; }
    }

    public class SaveOrderCustomMetaDataMobile
    {
        public CustomerOrder.CustomerMobileOrder customerOrder { get; set; }

        public Cart.Cart cart { get; set; }

        public string currentTime { get; set; }

        public string customerId { get; set; }
    }
}
