/*
 * Declares the cart operations the pages use: pricing a CustomerOrder into a Cart, saving custom
 * cart data, filling a CustomizeMenuModel from the cart, and turning Cart and CustomerOrder
 * objects into strings and back. ResetCustomerOrderObj also builds an order from a string.
 */
using MIREVIO.Model.Models.Cart;
using MIREVIO.Model.Models.CartForMobile;
using MIREVIO.Model.Models.CustomerOrder;
using MIREVIO.Model.Models.Pricing;
using MIREVIO.Model.Models.User;

namespace MIREVIO.Service.Abstractions
{
    /// <summary>
    /// The public methods of <see cref="MIREVIO.Services.CartService"/>, as the pages and components call them.
    /// </summary>
    public interface ICartService
    {
        /// <summary>
        /// callAPI defaults to true, so callers that leave it out take the default path.
        /// </summary>
        Task<Model.Models.Cart.Cart> AddToCart(Model.Models.CustomerOrder.CustomerOrder customerOrder, bool callAPI = true);
        Model.Models.Cart.Cart GetCartDeserializeObj(string cartStringObj);
        string GetCartserializeObj(Model.Models.Cart.Cart cartObj);
        Model.Models.CustomerOrder.CustomerOrder GetCustomerOrderDeserializeObj(string customerStringObj);
        string GetCustomerOrderserializeObj(Model.Models.CustomerOrder.CustomerOrder customerObj);
        Model.Models.CustomerOrder.CustomerOrder ResetCustomerOrderObj(string customerOrderStr);
        Task<Model.Models.Cart.Cart> SaveCartInfo(CartCustomData cartCustomData);
        Model.Models.Menu.CustomizeMenuModel SetCartItem(Model.Models.Menu.CustomizeMenuModel menuModel);
    }
}
