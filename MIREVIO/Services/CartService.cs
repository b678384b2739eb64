/*
 * Builds a customer's cart. It either posts the order to a remote cart API or assembles the cart
 * locally, after filling the order with customer identity and loyalty data read from browser local
 * storage. AddToCart first runs GetCustomerDetailsForCustomerOrder and then SetLoyaltyInformation,
 * and both change the passed order in place. The local path then calls ModelAddToCart to produce a
 * CartCustomData bundle (display cart, order and order content), which is written to session
 * storage. SaveCartInfo posts such a bundle and caches the returned cart as a JSON string in
 * session storage.
 */
using OrderContent = MIREVIO.Model.Models.Cart.OrderContent;
using Blazored.LocalStorage;
using Blazored.SessionStorage;
using MIREVIO.Model.Models.Cart;
using MIREVIO.Model.Models.CartForMobile;
using MIREVIO.Model.Models.CustomerOrder;
using MIREVIO.Model.Models.Pricing;
using MIREVIO.Model.Models.User;
using MIREVIO.Service.Abstractions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace MIREVIO.Services
{
    public class CartService : ICartService
    {
        private readonly HttpClient _httpClient;
        private readonly ISessionStorageService _sessionStorage;
        private readonly ILocalStorageService _localStorage;
        public CartService(IHttpClientFactory httpClientFactory, ISessionStorageService sessionStorage, ILocalStorageService localStorage)
        {
            // Every request below uses a relative path, so each one depends on the base address
            // registered for the named client "balzorapi".
            _httpClient = httpClientFactory.CreateClient("balzorapi");
            _sessionStorage = sessionStorage;
            _localStorage = localStorage;
        }
        /// <summary>
        /// Both helpers run before the branch, so the posted order and the locally built cart carry
        /// the same customer and loyalty fields. On the API path, any status other than 200 OK
        /// gives null, including other 2xx codes. On the local path, null means ModelAddToCart
        /// caught an exception.
        /// </summary>
        public async Task<Model.Models.Cart.Cart> AddToCart(Model.Models.CustomerOrder.CustomerOrder customerOrder, bool callAPI = true)
        {
            await GetCustomerDetailsForCustomerOrder(customerOrder);
            await SetLoyaltyInformation(customerOrder);
            if (callAPI)
            {
                // This branch only runs when callAPI is true, and bool.ToString gives "True", so
                // the query string is always "callAPI=True".
                var response = await _httpClient.PostAsJsonAsync("api/Cart/V2/AddToCartWeb?callAPI=" + callAPI, customerOrder);
                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    return null;
                }
                return await response.Content.ReadFromJsonAsync<Model.Models.Cart.Cart>();
            }
            else
            {
                // When the build fails, nothing is written, so any earlier "CartCustomDataObj"
                // entry stays in session storage unchanged.
                var cartCustomData = ModelAddToCart(customerOrder);
                if (cartCustomData is not null)
                {
                    await _sessionStorage.SetItemAsync("CartCustomDataObj", cartCustomData);
                }
                return cartCustomData?.Cart;
            }
        }
        public Model.Models.Cart.Cart GetCartDeserializeObj(string cartStringObj)
        {
            return JsonConvert.DeserializeObject<Model.Models.Cart.Cart>(cartStringObj);
        }
        public string GetCartserializeObj(Model.Models.Cart.Cart cartObj)
        {
            return JsonConvert.SerializeObject(cartObj);
        }
        public Model.Models.CustomerOrder.CustomerOrder GetCustomerOrderDeserializeObj(string customerStringObj)
        {
            return JsonConvert.DeserializeObject<Model.Models.CustomerOrder.CustomerOrder>(customerStringObj);
        }
        public string GetCustomerOrderserializeObj(Model.Models.CustomerOrder.CustomerOrder customerObj)
        {
            return JsonConvert.SerializeObject(customerObj);
        }
        /// <summary>
        /// Deserializes a stored order and clears its item selection, timing, tip, reservation and
        /// coupon fields. Customer identity and loyalty fields are kept, so the result can start
        /// the next order for the same customer. If the string deserializes to null, the first
        /// assignment throws NullReferenceException.
        /// </summary>
        public Model.Models.CustomerOrder.CustomerOrder ResetCustomerOrderObj(string customerOrderStr)
        {
            var customerOrderObj = GetCustomerOrderDeserializeObj(customerOrderStr);
            customerOrderObj.MenuCategoryId = string.Empty;
            customerOrderObj.MenuItemId = string.Empty;
            customerOrderObj.NumberOfItemsInOrder = 0;
            customerOrderObj.EditCartMenuItem = string.Empty;
            customerOrderObj.TipAmount = string.Empty;
            customerOrderObj.CheckoutTotal = string.Empty;
            customerOrderObj.OrderInstructions = string.Empty;
            customerOrderObj.MenuItemCustomizations = new List<Model.Models.Menu.CustomizeMenuModel>();
            customerOrderObj.OrderType = string.Empty;
            customerOrderObj.OrderWhen = string.Empty;
            customerOrderObj.OrderTime = string.Empty;
            // DateTime.MinValue serves as the "no date chosen" value here, because DateTime cannot
            // be null.
            customerOrderObj.OrderDate = DateTime.MinValue;
            customerOrderObj.IsReservationOrder = false;
            customerOrderObj.ReservationBookedTime = string.Empty;
            customerOrderObj.ReservationConfirmation = new Model.Models.Reservation.Confirmation();
            customerOrderObj.ReservationModel = new Model.Models.Reservation.ReservationModel();
            customerOrderObj.CouponId = string.Empty;
            customerOrderObj.CouponInfo = new Model.Models.CustomerOrder.CouponInfo();
            return customerOrderObj;
        }
        /// <summary>
        /// Turns the order into three linked objects: the OrderContent payload, a display Cart
        /// sorted by item number, and the order itself. Coupons and item loyalty fields are added
        /// to the passed order and its items along the way. Any exception inside is written to the
        /// console and turned into a null result.
        /// </summary>
        private Model.Models.Cart.CartCustomData ModelAddToCart(Model.Models.CustomerOrder.CustomerOrder customerOrder)
        {
            try
            {
                // The nested initializer "OrderInfo = { ... }" sets properties on the OrderInfo
                // instance that OrderContent already holds; it does not assign a new object. If
                // that instance were null, the exception would be caught below.
                var orderContentObj = new OrderContent
                {
                    OrderInfo =
                        {
                            NumOfItemsInOrder = customerOrder.NumberOfItemsInOrder,
                            OrderType = customerOrder.OrderType
                        }
                };
                // Every order type other than exactly "Hotel" is sent as "Residence".
                orderContentObj.OrderInfo.CustomerType = (customerOrder.OrderType == "Hotel" ? "Hotel" : "Residence");
                orderContentObj.OrderInfo.IsTimeOrder = ((customerOrder.OrderWhen == "Later") ? 1 : 0);
                // For an order that is not "Later", the promised date is today's local date in
                // yyyy-MM-dd form. A "Later" order uses the date part of OrderDate instead.
                orderContentObj.OrderInfo.PromisedDate = ((!(customerOrder.OrderWhen == "Later")) ? DateTime.Now.Date.ToString("yyyy-MM-dd") : customerOrder.OrderDate.Date.ToString("yyyy-MM-dd"));
                if (customerOrder.OrderWhen == "Later")
                {
                    orderContentObj.OrderInfo.PromisedReadyTime = customerOrder.OrderTime;
                }
                // This compares strings, so CurrentBusinessDate must use the same yyyy-MM-dd form.
                // Only a "Later" order promised for the current business date keeps IsTimeOrder at
                // 1; a "Later" order for another day is reset to 0.
                if (orderContentObj.OrderInfo.PromisedDate != customerOrder.CurrentBusinessDate)
                {
                    orderContentObj.OrderInfo.IsTimeOrder = 0;
                }
                orderContentObj.OrderInfo.OrderSource = "Web";
                orderContentObj.OrderInfo.NumOfCoupons = customerOrder.NumOfCoupons.ToString();
                // Rewards are grouped by RewardType code. Type 1 values are summed into
                // CashDiscount, type 3 points are summed into UsedPoints, and type 2 entries
                // become product coupons. A null objReward adds 0 to either sum.
                if (customerOrder.LoyaltyDiscountType != null)
                {
                    if (customerOrder.LoyaltyDiscountType?.Count > 0)
                    {
                        var getCashData = customerOrder.LoyaltyDiscountType.Where(x => x.RewardType == 1).ToList();
                        if (getCashData?.Count > 0)
                        {
                            orderContentObj.OrderInfo.CashDiscount = getCashData.Sum(s => s.objReward?.Value ?? 0);
                            // The program id comes from the first type 1 entry only. The points
                            // block runs after this one, so any type 3 reward sets it back to 0.
                            // For example, a cash reward from program 7 together with one points
                            // reward gives RewardProgramId 0.
                            orderContentObj.OrderInfo.RewardProgramId = getCashData.FirstOrDefault().objReward.LoyaltyProgramId;
                        }
                        var getPoints = customerOrder.LoyaltyDiscountType.Where(x => x.RewardType == 3).ToList();
                        if (getPoints?.Count > 0)
                        {
                            orderContentObj.OrderInfo.UsedPoints = getPoints.Sum(s => s.objReward?.Points ?? 0);
                            orderContentObj.OrderInfo.RewardProgramId = 0;
                        }
                        var getProductCoupon = customerOrder.LoyaltyDiscountType.Where(x => x.RewardType == 2).ToList();
                        if (getProductCoupon?.Count > 0)
                        {

                            // Product rewards are only handled when the order already has at least
                            // one coupon. A coupon whose CouponCode equals the reward's Id is
                            // restamped as a zero-amount "product" coupon; otherwise a new one is
                            // appended. With an empty coupon list, no product coupon is added.
                            foreach (var idvItem in getProductCoupon)
                            {
                                if (customerOrder?.CouponInfo?.Coupon?.Count > 0)
                                {
                                    var getIdvItem = customerOrder.CouponInfo.Coupon.Where(x => x.CouponCode == idvItem.objReward.Id);
                                    // The matches are copied into an array once, so the count
                                    // check and the loop read one snapshot before the coupon list
                                    // can grow in the else branch.
                                    var getArrItem = getIdvItem as Model.Models.CustomerOrder.Coupon[] ?? getIdvItem.ToArray();
                                    if (getIdvItem != null && getArrItem.Count() > 0)
                                    {
                                        foreach (var item in getArrItem)
                                        {
                                            item.CouponCode = idvItem.objReward.Id;
                                            item.RewardId = Convert.ToString(idvItem.objReward.LoyaltyProgramId);
                                            item.DiscountAmount = "0";
                                            item.RewardType = "product";
                                        }
                                    }
                                    else
                                    {
                                        // Appending is allowed here because the loop runs over
                                        // getProductCoupon, not over the coupon list. A later
                                        // reward with the same Id will then match this new coupon
                                        // and restamp it.
                                        customerOrder.CouponInfo.Coupon.Add(new Model.Models.CustomerOrder.Coupon()
                                        {
                                            CouponCode = idvItem.objReward.Id,
                                            RewardId = Convert.ToString(idvItem.objReward.LoyaltyProgramId),
                                            DiscountAmount = "0",
                                            RewardType = "product"
                                        });
                                    }
                                }
                            }
                        }
                    }
                }
                // Copies every order coupon, including any added above, field by field into the
                // cart-model coupon type. CouponInfo and its Coupon list must be non-null, or the
                // catch returns null.
                foreach (var idvItem in customerOrder.CouponInfo.Coupon)
                {
                    var add = new Model.Models.Cart.Coupon();
                    add.CouponCode = idvItem.CouponCode;
                    add.RewardId = idvItem.RewardId;
                    add.DiscountAmount = idvItem.DiscountAmount;
                    add.RewardType = idvItem.RewardType;
                    orderContentObj.OrderInfo.CouponInfo.Coupon.Add(add);
                }
                var cart = new Model.Models.Cart.Cart();
                var pointDiscount = 0d;
                var usedPoints = 0d;
                // The loop visits items in ItemName order, so the payload's Items list ends up in
                // name order. The display list is sorted by ItemNumber instead.
                foreach (var idvItem in customerOrder.MenuItemCustomizations.OrderBy(s => s.ItemName).ToList())
                {
                    // Items tied to a loyalty program get the loyalty values copied onto the
                    // payload item, with LoyaltyQuantity fixed at 1, and add to the running
                    // totals. For example, two such items with discounts 2.5 and 1.5 and points
                    // 100 and 50 give pointDiscount 4 and usedPoints 150.
                    if (idvItem.LoyaltyProgramId > 0)
                    {
                        idvItem.Item.LoyaltyDiscount = idvItem.LoyaltyDiscount;
                        idvItem.Item.LoyaltyPoints = idvItem.LoyaltyPoints;
                        idvItem.Item.LoyaltyProgramId = idvItem.LoyaltyProgramId;
                        idvItem.Item.LoyaltyQuantity = 1;
                        pointDiscount += idvItem.LoyaltyDiscount;
                        usedPoints += idvItem.Item.LoyaltyPoints;
                    }
                    orderContentObj.Items.Item.Add(idvItem.Item);
                    // FinalPrice is the customization's ItemPrice. SizeAndCrust is the size and
                    // crust joined by a space, or empty when there is no OptionItem.
                    var addCartItem = new MenuChoosedItem
                    {
                        ItemNumber = idvItem.ItemNumber,
                        MenuCategoryId = idvItem.MenuCategoryId,
                        MenuItemId = idvItem.MenuItemId,
                        MenuItemName = idvItem.ItemName,
                        MenuType = idvItem.MenuType,
                        ImageFile = idvItem.ImageFile,
                        FinalPrice = idvItem.ItemPrice,
                        Quantity = idvItem.Quantity,
                        SizeAndCrust = (idvItem.OptionItem != null ? (idvItem.OptionItem.Size + " " + idvItem.OptionItem.Crust) : ""),
                        MenuDescription = idvItem.TextFile,
                        SpecialInstructions = idvItem.SpecialInstructions
                    };
                    // The modifier text joins the names of options not marked Remove == 1, then
                    // cuts anything over 30 characters to 30 plus "...". For example, "Pepperoni,
                    // Mushrooms, Green Peppers" (35 characters) becomes "Pepperoni, Mushrooms,
                    // Green Pe...".
                    if (idvItem.Item.Options != null && idvItem.Item.Options.Option.Any())
                    {
                        var getConcatenatedModifier = string.Join(", ", idvItem.Item.Options.Option.Where(s => s.Remove != 1).Select(o => o.OptionName).ToList());
                        if (!string.IsNullOrEmpty(getConcatenatedModifier) && getConcatenatedModifier.Length > 30)
                        {
                            addCartItem.Modifiers = getConcatenatedModifier.Substring(0, 30) + "...";
                        }
                        else
                        {
                            addCartItem.Modifiers = getConcatenatedModifier;
                        }
                    }
                    cart.MenuChoosedItems.Add(addCartItem);
                    // The list is sorted again after each add. OrderBy is stable, so the final
                    // order by ItemNumber is the same as sorting once after the loop.
                    cart.MenuChoosedItems = cart.MenuChoosedItems.OrderBy(s => s.ItemNumber).ToList(); ;
                }
                // The per-item totals only overwrite OrderInfo when they are positive. Otherwise
                // the UsedPoints set from type 3 rewards stays in place.
                if (pointDiscount > 0 || usedPoints > 0)
                {
                    if (orderContentObj is not null && orderContentObj.OrderInfo is not null)
                    {
                        orderContentObj.OrderInfo.PointDiscount = pointDiscount;
                        orderContentObj.OrderInfo.UsedPoints = usedPoints;
                    }
                }
                // The bundle refers to the same customerOrder instance the caller passed in, so
                // the caller also sees the coupon changes made above.
                return new Model.Models.Cart.CartCustomData
                {
                    Cart = cart,
                    CustomerOrder = customerOrder,
                    OrderContent = orderContentObj
                };
            }
            catch (Exception d)
            {
                // Both the message and any inner message are written, and null is returned instead
                // of rethrowing.
                System.Console.WriteLine(d.Message);
                System.Console.WriteLine(d.InnerException?.Message);
                return null;
            }
        }
        /// <summary>
        /// Posts the whole bundle. Any status other than 200 OK gives null and leaves session
        /// storage untouched. On success, the cart is stored under "Cart" as a Newtonsoft JSON
        /// string rather than as an object, so readers need GetCartDeserializeObj. AddToCart's
        /// local path uses the separate key "CartCustomDataObj".
        /// </summary>
        public async Task<Model.Models.Cart.Cart> SaveCartInfo(CartCustomData cartCustomData)
        {
            var response = await _httpClient.PostAsJsonAsync("api/Cart/SaveCartInfo", cartCustomData);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return null;
            }
            var responseData = await response.Content.ReadFromJsonAsync<Model.Models.Cart.Cart>();
            if (responseData is not null)
            {
                await _sessionStorage.SetItemAsync("Cart", GetCartserializeObj(responseData));
            }
            return responseData;
        }
        /// <summary>
        /// Copies the customer's choices from the customization model onto its Item and returns the
        /// same instance, changed in place. OptionItem and Item.Options are read without a null
        /// check before the option loop, so both must be set.
        /// </summary>
        public Model.Models.Menu.CustomizeMenuModel SetCartItem(Model.Models.Menu.CustomizeMenuModel menuModel)
        {
            menuModel.Item.ItemNumber = menuModel.ItemNumber;
            menuModel.Item.ItemName = menuModel.ItemName;
            menuModel.Item.MenuItemId = menuModel.MenuItemId;
            menuModel.Item.ParentId = menuModel.MenuCategoryId;
            menuModel.Item.MenuType = menuModel.MenuType;
            menuModel.Item.MenuIdOfSection1 = menuModel.OptionItem.MenuIdOfSection1;
            menuModel.Item.MenuIdOfSection2 = menuModel.OptionItem.MenuIdOfSection2;
            menuModel.Item.Section1ItemName = menuModel.HalfOneSelectedItemName;
            menuModel.Item.Section2ItemName = menuModel.HalfTwoSelectedItemName;
            // This case covers two sections that point at the same menu item with no half names
            // chosen: both halves then take the item's own name. Item.MenuIdOfSection1 was just
            // copied from OptionItem, so the check compares OptionItem's two section ids.
            if (!string.IsNullOrEmpty(menuModel.Item.MenuIdOfSection1) && !string.IsNullOrEmpty(menuModel.Item.MenuIdOfSection2) && menuModel.Item.MenuIdOfSection1 == menuModel.OptionItem.MenuIdOfSection2 && string.IsNullOrEmpty(menuModel.Item.Section1ItemName) && string.IsNullOrEmpty(menuModel.Item.Section2ItemName))
            {
                menuModel.Item.Section1ItemName = menuModel.ItemName;
                menuModel.Item.Section2ItemName = menuModel.ItemName;
            }
            menuModel.Item.Instructions = menuModel.SpecialInstructions;
            menuModel.Item.NumOfSections = menuModel.OptionItem.NumOfSections;
            menuModel.Item.Size = menuModel.OptionItem.Size;
            menuModel.Item.Crust = menuModel.OptionItem.Crust;
            menuModel.Item.Quantity = menuModel.OptionItem.Quantity;
            // The option list is replaced rather than appended to, so calling this again on the
            // same model does not duplicate options.
            menuModel.Item.Options.Option = new List<Model.Models.Cart.Option>();
            if (menuModel.OptionItem != null && menuModel.OptionItem.Options != null)
            {
                foreach (var option in menuModel.OptionItem.Options?.Option)
                {
                    // Remove arrives as a string. Null or empty becomes 0, "1" becomes 1, and a
                    // non-numeric value throws FormatException from Convert.ToInt32.
                    var optionObj = new Model.Models.Cart.Option
                    {
                        MenuItemId = option.MenuItemId,
                        Size = option.Size,
                        Crust = option.Crust,
                        OptionName = option.OptionName,
                        OptionId = option.OptionId,
                        OptionCategoryName = option.OptionCategoryName,
                        OptionCategoryId = option.OptionCategoryId,
                        SectionNumber = option.SectionNumber,
                        Normal = option.Normal,
                        Regular = option.Regular,
                        Lite = option.Lite,
                        Extra = option.Extra,
                        Side = option.Side,
                        Double = option.Double,
                        Triple = option.Triple,
                        Remove = (!string.IsNullOrEmpty(option.Remove) ? Convert.ToInt32(option.Remove) : 0)
                    };
                    // Any() needs OptionOptions to be non-null on every source option.
                    if (option.OptionOptions.Any())
                    {
                        foreach (var optionOption in option.OptionOptions)
                        {
                            var optOption = new Model.Models.Cart.OptionOption
                            {
                                OptionOptionName = optionOption.OptionOptionName,
                                OptionOptionId = optionOption.OptionOptionId,
                                Regular = optionOption.Regular,
                                Normal = optionOption.Normal,
                                Extra = optionOption.Extra,
                                Side = optionOption.Side,
                                Lite = optionOption.Lite,
                                Double = optionOption.Double,
                                Triple = optionOption.Triple,
                                Remove = optionOption.Remove
                            };
                            optionObj.OptionOptions.Add(optOption);
                        }
                    }
                    menuModel.Item.Options.Option.Add(optionObj);
                }
            }
            return menuModel;
        }
        /// <summary>
        /// Marks the order as a non-loyalty order with card "0" first, and then upgrades it when a
        /// non-blank "LoginMemberId" is stored. Exceptions are swallowed, so a failed storage read
        /// leaves either the defaults or the earlier values.
        /// </summary>
        private async Task SetLoyaltyInformation(Model.Models.CustomerOrder.CustomerOrder customerOrder)
        {
            try
            {
                if (customerOrder != null)
                {
                    var loginMemberId = await _localStorage.GetItemAsync<string>("LoginMemberId");
                    customerOrder.IsLoyaltyCustomer = false;
                    customerOrder.LoyaltyCardId = "0";
                    if (!string.IsNullOrWhiteSpace(loginMemberId))
                    {
                        customerOrder.IsLoyaltyCustomer = true;
                        customerOrder.LoyaltyCardId = loginMemberId;
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Fills the order's customer id and contact fields from local storage and returns the raw
        /// stored "CustomerId", which may be null. The value "-1" selects the guest details; any
        /// other value selects the stored login response.
        /// </summary>
        private async Task<string> GetCustomerDetailsForCustomerOrder(Model.Models.CustomerOrder.CustomerOrder customerOrder)
        {
            var customerId = await _localStorage.GetItemAsync<string>("CustomerId");
            // In the guest case, the order is left untouched if no "OrderAsGuestModal" is stored.
            // If the stored text deserializes to null, only CustomerId is set, to "-1".
            if (customerId == "-1")
            {
                var orderAsGuestModalStr = await _localStorage.GetItemAsync<string>("OrderAsGuestModal");
                if (orderAsGuestModalStr is not null)
                {
                    var orderAsGuestModal = JsonConvert.DeserializeObject<OrderAsGuest>(orderAsGuestModalStr);
                    customerOrder.CustomerId = customerId;
                    if (orderAsGuestModal is not null)
                    {
                        customerOrder.CustomerName = orderAsGuestModal.Name;
                        // A phone number with no dashes is parsed as a number and reformatted, so
                        // 5551234567 becomes 555-123-4567. Text that is not numeric is kept as it
                        // is.
                        if (orderAsGuestModal.PrimaryPhoneNumber != null && orderAsGuestModal.PrimaryPhoneNumber.Split('-').Length == 1 && long.TryParse(orderAsGuestModal.PrimaryPhoneNumber, out var guestPhoneNumber))
                        {
                            orderAsGuestModal.PrimaryPhoneNumber = guestPhoneNumber.ToString("###-###-####");
                        }
                        customerOrder.CustomerPhoneNumber = orderAsGuestModal.PrimaryPhoneNumber;
                        customerOrder.CustomerEmail = orderAsGuestModal.Email;
                        customerOrder.CustomerPhoneType = orderAsGuestModal.PhoneType;
                    }
                }
            }
            else
            {
                // Nothing is changed unless "LoginResponseModal" is stored. A stored id of "0" is
                // copied as is. Otherwise the member's CustomerIdForStore is used, or "0" when it
                // is empty; a stored string that deserializes to null gives "-1".
                var getLoginMemberModal = await _localStorage.GetItemAsync<string>("LoginResponseModal");
                var loginMemberModal = getLoginMemberModal is not null ? JsonConvert.DeserializeObject<LoginMember>(getLoginMemberModal) : null;
                if (getLoginMemberModal is not null)
                {
                    if (customerId == "0")
                    {
                        customerOrder.CustomerId = customerId;
                    }
                    else if (loginMemberModal is not null)
                    {
                        if (string.IsNullOrEmpty(loginMemberModal.CustomerIdForStore))
                        {
                            customerOrder.CustomerId = "0";
                        }
                        else
                        {
                            customerOrder.CustomerId = loginMemberModal.CustomerIdForStore;
                        }

                        // The phone is reformatted on the deserialized copy only, the same way as
                        // for guests. In the "0" branch this step is skipped, so the phone is
                        // copied exactly as stored.
                        if (loginMemberModal.Phone != null && loginMemberModal.Phone.Split('-').Length == 1 && long.TryParse(loginMemberModal.Phone, out var memberPhoneNumber))
                        {
                            loginMemberModal.Phone = memberPhoneNumber.ToString("###-###-####");
                        }
                    }
                    else customerOrder.CustomerId = "-1";
                    // Contact details are copied whenever a login response exists, including when
                    // the stored id is "0".
                    if (loginMemberModal is not null)
                    {
                        customerOrder.CustomerName = loginMemberModal.Name;
                        customerOrder.CustomerPhoneNumber = loginMemberModal.Phone;
                        customerOrder.CustomerEmail = loginMemberModal.Email;
                        customerOrder.CustomerPhoneType = loginMemberModal.Phone_Type;
                    }
                }
            }
            return customerId;
        }
    }
}
