/*
 * Code-behind for a Blazor cart panel. It keeps two objects in step: customerOrder, which holds
 * the chosen items with their customizations, coupons and loyalty discounts, and cart, the priced
 * view built from it. Every change edits customerOrder first. It then rebuilds cart through
 * cartService.AddToCart and saves both through SetCartAndCustomerSessionObj. Session storage under
 * "Cart", "CustomerOrder" and "TempCart" is the shared state that parent pages also read and
 * write. Checkout runs CheckOredrIsMinimumCharge, then the suggestive-sell popup, then
 * CheckIsOrderAsGuest, then NavigateToCheckout. JavaScript can clear the cart through the static
 * RemoveCartItems.
 */
using Item = MIREVIO.Model.Models.Menu.Item;
using Coupon = MIREVIO.Model.Models.CustomerOrder.Coupon;
using MIREVIO.Model.Models;
using MIREVIO.Model.Models.Cart;
using MIREVIO.Model.Models.CustomerOrder;
using MIREVIO.Model.Models.Menu;
using MIREVIO.Model.Models.OperationSetup;
using MIREVIO.Model.Models.Promotions;
using MIREVIO.Model.Models.Reward;
using MIREVIO.Model.Models.User;
using MIREVIO.Service.Abstractions;
using MIREVIO.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Newtonsoft.Json;

namespace MIREVIO.Components
{
    public partial class CartComponent
    {
        [Inject] NavigationManager NavigationManager { get; set; }
        [Inject] private Blazored.LocalStorage.ILocalStorageService localStorage { get; set; }
        [Inject] private Blazored.SessionStorage.ISessionStorageService sessionStorage { get; set; }
        [Inject] private ISuggestSellService suggestSellService { get; set; }
        [Inject] private ICartService cartService { get; set; }
        [Inject] private IJSRuntime JsRuntime { get; set; }
        /// <summary>
        /// Name of the expanded cart section; an empty string means every section is collapsed.
        /// </summary>
        private string choosedTab = "";
        /// <summary>
        /// cartItemCount is the badge count and is always taken from cart.MenuChoosedItems after
        /// the cart is loaded or repriced.
        /// </summary>
        private int itemCounter = 1, cartItemCount;
        private bool cartOpen = false;
        private bool displaySpinner = false;
        private NewMenuItemCustomizationComponent newMenuItemCustomizationComponentPopup { get; set; }
        OrderPricingDetailComponent orderPricingDetailComponent { get; set; }
        OrderAsGuestComponent orderAsGuestComponent { get; set; }
        public WarningComponent warningComponent { get; set; }
        public WarningComponent warningComponentForReward { get; set; }
        OrderTypeTimeChangeErrorComponent orderTypeTimeChangeErrorComponent { get; set; }

        /// <summary>
        /// Both start as empty objects so member access works before session storage has been read
        /// after the first render.
        /// </summary>
        private Cart cart = new Cart();
        private CustomerOrder customerOrder = new CustomerOrder();
        private Suggestions suggestions = new Suggestions();
        /// <summary>
        /// Coupons applied minus reward-applied coupons, worked out in OnPriceInfoClick before the
        /// pricing popup opens.
        /// </summary>
        int totalCouponsApplied = 0;

        /// <summary>
        /// Callbacks that tell the parent about edits, coupon removal and changes to rewards, so it
        /// can refresh its own copy of the order.
        /// </summary>
        [Parameter] public EventCallback<bool> GetCustomerOrderObjOnCartEdit { get; set; }
        [Parameter] public EventCallback<bool> IsCouponItemDelete { get; set; }
        [Parameter] public EventCallback<List<LoyaltyDiscountType>> ResetRewardOnCartItemDelete { get; set; }
        [Parameter] public EventCallback IsRewardRemovedIndex { get; set; }
        [Parameter] public MIREVIO.Model.Models.OperationSetup.OperationSetup OperationSetup { get; set; }
        [Parameter] public MenuSetup MenuSetup { get; set; }
        [Parameter] public List<Item> CategoryItems { get; set; }
        /// <summary>
        /// Every catch block in this component passes the exception here.
        /// </summary>
        [CascadingParameter] Error error { get; set; }

        string amazonURL { get; set; }
        private string currentURL = "";
        string ordertimeAndTypeChangeError = "";
        /// <summary>
        /// These two flags are always set as opposites: the loader shows and the checkout button
        /// hides while a reprice is running.
        /// </summary>
        bool priceLoader = false;
        bool showPriceAndCheckOutBtn = false;
        CouponWarningComponent couponWarningComponent { get; set; }
        public bool isSuggestModelClose { get; set; }
        /// <summary>
        /// Adds the point and cash discounts. For example, 2.50 and 1.00 give 3.50.
        /// Convert.ToDecimal treats a null value as 0, and a null cart yields 0.
        /// </summary>
        private decimal loyaltyDiscount
        {
            get
            {
                if (cart == null)
                {
                    return 0;
                }
                return Convert.ToDecimal(cart.PointDiscount) + Convert.ToDecimal(cart.CashDiscount);

            }
        }

        /// <summary>
        /// Stores this instance's method in the static delegate so a JS call to RemoveCartItems
        /// reaches it; the instance initialized last replaces any earlier one.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            callRefreshCartNonStaticFunction = RefreshCartNonStaticFunction;
            currentURL = NavigationManager.ToBaseRelativePath(NavigationManager.Uri);
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // This read runs on every render, not only the first.
            amazonURL = await localStorage.GetItemAsStringAsync("AmazonURL");

            // Session storage is read through JS interop, so the cart loads only after the first
            // render; StateHasChanged then draws the loaded data.
            if (firstRender)
            {
                await GetCartAndCustomerObj();
                StateHasChanged();
            }
        }

        /// <summary>
        /// Clicking the open tab again collapses it; clicking another tab switches to it.
        /// </summary>
        public void OnCartTabClick(string tabSection)
        {
            if (tabSection != choosedTab)
                choosedTab = tabSection;
            else
                choosedTab = "";
        }

        public void HideCart()
        {
            this.cartOpen = false;
            choosedTab = "";
            priceLoader = false;
            showPriceAndCheckOutBtn = false;
            StateHasChanged();
        }

        /// <summary>
        /// Opening the panel reloads from session and reprices only when needed; closing just
        /// collapses it. In both cases the loader is cleared and the JS CartIconClick hook runs.
        /// </summary>
        public async Task OncartClick()
        {
            try
            {
                priceLoader = true;
                showPriceAndCheckOutBtn = false;
                if (!cartOpen)
                {
                    this.cartOpen = true;
                    choosedTab = "MyOrder";

                    await GetCartAndCustomerObj();

                    if (customerOrder.MenuItemCustomizations.Any())
                    {
                        string? cartString = await sessionStorage.GetItemAsync<string>("TempCart");
                        Cart? cart1 = string.IsNullOrEmpty(cartString) ? null : cartService.GetCartDeserializeObj(cartString);

                        // Reprices when no TempCart snapshot exists, when the item counts differ
                        // (3 customizations against 2 snapshot items), or when a snapshot item has
                        // no MenuItemId and ItemNumber match in the current cart.
                        if (string.IsNullOrEmpty(cartString) || cart1.MenuChoosedItems.Count() != customerOrder.MenuItemCustomizations.Count() || !IsMenuItemsAreSame(cart1.MenuChoosedItems, cart.MenuChoosedItems))
                        {
                            // The customer id must be set on the order before the service prices
                            // it.
                            await GetCustomerDetailsForCustomerOrder();
                            cart = await cartService.AddToCart(customerOrder, true);
                            // On "Fail", the service's Reason is shown and the panel closes;
                            // session storage is not written, so the stored cart stays as it was.
                            if (cart.Status == "Fail")
                            {
                                ordertimeAndTypeChangeError = cart.Reason;
                                orderTypeTimeChangeErrorComponent.Show();
                                HideCart();
                            }
                            else
                            {
                                await SetCartAndCustomerSessionObj();
                            }
                        }
                        else
                        {
                            // The snapshot is still current, so it is reused and the service call
                            // is skipped.
                            cart = cart1;
                        }

                    }
                }
                else
                {
                    this.cartOpen = false;
                    choosedTab = "";
                }

                priceLoader = false;
                showPriceAndCheckOutBtn = true;

                await JsRuntime.InvokeAsync<string>("CartIconClick");
            }
            catch (Exception ex)
            {
                // showPriceAndCheckOutBtn stays false here, so the checkout button stays hidden
                // after an error.
                priceLoader = false;
                error.ProcessError(ex);
            }
        }

        /// <summary>
        /// The check runs one way only: every item in list1 needs a match in list2, so extra items
        /// in list2 are not caught, which is why the caller also compares counts. An empty list1
        /// returns true.
        /// </summary>
        private bool IsMenuItemsAreSame(List<MenuChoosedItem> list1, List<MenuChoosedItem> list2)
        {
            bool isItemsAreSame = true;
            foreach (MenuChoosedItem item1 in list1)
            {
                if (!list2.Any(x => x.MenuItemId == item1.MenuItemId && x.ItemNumber == item1.ItemNumber))
                {
                    isItemsAreSame = false;
                    break;
                }
            }
            return isItemsAreSame;
        }

        /// <summary>
        /// Removes an item from both cart and order, releases any reward or coupon tied to it,
        /// closes the gap in item numbers, reprices, saves, and tells the parent whether a coupon
        /// was detached.
        /// </summary>
        public async Task CartRemoveItem(string ItemNumber)
        {
            try
            {

                priceLoader = true;
                showPriceAndCheckOutBtn = false;
                MenuChoosedItem? removeItem = cart.MenuChoosedItems.FirstOrDefault(s => s.ItemNumber == ItemNumber);

                // An unknown item number returns before anything is changed.
                if (removeItem == null)
                {
                    return;
                }

                // Remove cat item from mycart
                cart.MenuChoosedItems.Remove(removeItem);
                // Get corresponding remove item from mycart
                CustomizeMenuModel? menuItem = customerOrder.MenuItemCustomizations.FirstOrDefault(s => s.MenuItemId == removeItem.MenuItemId && s.ItemNumber == ItemNumber);
                // The coupon code is captured now because the loop below clears CouponId on every
                // item of that coupon, including this one.
                string couponCode = menuItem.CouponId;

                // Must run before the coupon fields are cleared, because UpdateAppliedReward
                // decides by CouponId.
                await UpdateAppliedReward(menuItem);

                // A coupon can span several items that share its code and CouponGuid; the list
                // includes the removed item itself, and stays empty when that item has no coupon.
                List<CustomizeMenuModel> couponItemsAdded = customerOrder.MenuItemCustomizations.Where(s => s.CouponId == menuItem.CouponId && s.CouponGuid == menuItem.CouponGuid && !string.IsNullOrEmpty(s.CouponId)).ToList();

                bool isCouponItemDeleted = false;
                // Removing one item of a coupon drops the whole coupon. For example, if coupon ABC
                // with Guid g covers items 2 and 3, removing 2 deletes ABC/g and turns item 3 into
                // a normal item.
                if (customerOrder.CouponInfo != null && couponItemsAdded.Count() > 0)
                {
                    Coupon couponToRemove = customerOrder.CouponInfo.Coupon.Where(s => s.CouponCode == couponItemsAdded.FirstOrDefault().CouponId && s.CouponGuid == couponItemsAdded.FirstOrDefault().CouponGuid).FirstOrDefault();
                    customerOrder.CouponInfo.Coupon.Remove(couponToRemove);
                    customerOrder.NumOfCoupons = customerOrder.CouponInfo.Coupon.Count();

                    foreach (var item in couponItemsAdded)
                    {
                        item.CouponId = string.Empty;
                        item.CouponId = null;
                        item.couponOption = null;
                        item.CouponGuid = Guid.Empty;
                        isCouponItemDeleted = true;
                    }
                }

                // Iterating a ToList copy lets the match be removed from the live list. Only the
                // first entry whose reward Id equals the captured coupon code is removed, and the
                // parent receives the remaining list.
                if (customerOrder.LoyaltyDiscountType != null && menuItem.IsRewardCouponItem)
                {
                    foreach (LoyaltyDiscountType item in customerOrder.LoyaltyDiscountType.ToList())
                    {
                        if (item.objReward.Id == couponCode)
                        {
                            customerOrder.LoyaltyDiscountType.Remove(item);
                            break;
                        }
                    }
                    await ResetRewardOnCartItemDelete.InvokeAsync(customerOrder.LoyaltyDiscountType);
                }
                // Same removal for loyalty-program items, matched by LoyaltyProgramId.
                if (customerOrder.LoyaltyDiscountType != null && menuItem.LoyaltyProgramId != 0)
                {
                    foreach (LoyaltyDiscountType item in customerOrder.LoyaltyDiscountType.ToList())
                    {
                        if (item.objReward.LoyaltyProgramId == menuItem.LoyaltyProgramId)
                        {
                            customerOrder.LoyaltyDiscountType.Remove(item);
                            break;
                        }
                    }
                    await ResetRewardOnCartItemDelete.InvokeAsync(customerOrder.LoyaltyDiscountType);
                }

                menuItem.ItemNumber = Convert.ToString(Convert.ToInt32(menuItem.ItemNumber) - 1);
                customerOrder.MenuItemCustomizations.Remove(menuItem);

                // Renumbering runs only when a neighbouring item number exists. For example, with
                // items 1, 2 and 3, removing 2 finds 1, and item 3 becomes 2 in both the order and
                // the cart. Numbers come out consecutive only if MenuItemCustomizations is ordered
                // by ItemNumber.
                var menuItem1 = customerOrder.MenuItemCustomizations.FirstOrDefault(s => s.ItemNumber == Convert.ToString(Convert.ToInt32(ItemNumber) - 1));
                var menuItem2 = customerOrder.MenuItemCustomizations.FirstOrDefault(s => s.ItemNumber == Convert.ToString(Convert.ToInt32(ItemNumber) + 1));
                if (menuItem1 != null || menuItem2 != null)
                {
                    var afterChangeItems = customerOrder.MenuItemCustomizations.Where(s => Convert.ToInt32(s.ItemNumber) > Convert.ToInt32(ItemNumber));
                    int newItemNumber = Convert.ToInt32(ItemNumber);

                    foreach (var itemToBeUpdated in afterChangeItems)
                    {
                        // The cart item is looked up by its old number, so this lookup must come
                        // before the order item is renumbered.
                        MenuChoosedItem itemToBeUpdate = cart.MenuChoosedItems.FirstOrDefault(s => s.ItemNumber == itemToBeUpdated.ItemNumber);
                        itemToBeUpdated.ItemNumber = newItemNumber.ToString();
                        itemToBeUpdated.Item.ItemNumber = newItemNumber.ToString();
                        itemToBeUpdate.ItemNumber = itemToBeUpdated.ItemNumber;
                        newItemNumber = Convert.ToInt32(itemToBeUpdated.ItemNumber) + 1;
                    }
                }
                // Repricing comes before the counts are read, so the badge and
                // NumberOfItemsInOrder reflect the rebuilt cart.
                cart = await cartService.AddToCart(customerOrder, true);
                cartItemCount = cart.MenuChoosedItems.Count();
                customerOrder.NumberOfItemsInOrder = customerOrder.MenuItemCustomizations.Count();
                await SetCartAndCustomerSessionObj();
                await IsCouponItemDelete.InvokeAsync(isCouponItemDeleted);

                priceLoader = false;
                showPriceAndCheckOutBtn = true;
            }
            catch (Exception ex)
            {
                priceLoader = false;
                error.ProcessError(ex);
            }
        }

        /// <summary>
        /// Quantity never goes below 1: decreasing at 1 leaves it unchanged, but the order is still
        /// repriced and saved. An unknown item number only toggles the loader.
        /// </summary>
        public async Task ItemCounterOperation(string itemNumber, bool increase)
        {

            priceLoader = true;
            showPriceAndCheckOutBtn = false;
            CustomizeMenuModel menuItem = customerOrder.MenuItemCustomizations.FirstOrDefault(s => s.ItemNumber == itemNumber);
            if (menuItem != null)
            {
                if (increase)
                    menuItem.Quantity = menuItem.Quantity + 1;
                else
                {
                    if (menuItem.Quantity > 1)
                        menuItem.Quantity = menuItem.Quantity - 1;
                }
                // The new quantity is copied to Item and OptionItem so every copy the service may
                // price agrees.
                menuItem.Item.Quantity = menuItem.Quantity;
                menuItem.OptionItem.Quantity = menuItem.Quantity;
                cart = await cartService.AddToCart(customerOrder, true);
                await SetCartAndCustomerSessionObj();
            }

            priceLoader = false;
            showPriceAndCheckOutBtn = true;
        }

        /// <summary>
        /// Saves the order and the cart; TempCart holds the same serialized cart as a snapshot that
        /// OncartClick compares against and NavigateToCheckout clears.
        /// </summary>
        public async Task SetCartAndCustomerSessionObj()
        {
            string customerOrderStr = cartService.GetCustomerOrderserializeObj(customerOrder);
            await sessionStorage.SetItemAsync("CustomerOrder", customerOrderStr);

            string cartString = cartService.GetCartserializeObj(cart);
            await sessionStorage.SetItemAsync("Cart", cartString);

            string tempCartString = cartService.GetCartserializeObj(cart);
            await sessionStorage.SetItemAsync("TempCart", tempCartString);
        }

        /// <summary>
        /// A missing or empty key leaves the matching in-memory object unchanged instead of
        /// resetting it.
        /// </summary>
        public async Task GetCartAndCustomerObj()
        {
            string? cartString = await sessionStorage.GetItemAsync<string>("Cart");
            if (!string.IsNullOrEmpty(cartString))
            {
                cart = cartService.GetCartDeserializeObj(cartString);
                cartItemCount = cart.MenuChoosedItems.Count();
            }

            string? customerOrderString = await sessionStorage.GetItemAsync<string>("CustomerOrder");
            if (!string.IsNullOrEmpty(customerOrderString))
            {
                customerOrder = cartService.GetCustomerOrderDeserializeObj(customerOrderString);
            }
        }

        /// <summary>
        /// Marks the item being edited on the order and saves the order before notifying the
        /// parent, so the parent reads the updated copy. Loyalty items first show a warning whose
        /// OK button opens the editor; other items open it directly. The panel always closes.
        /// </summary>
        public async Task OnCartItemEdit(string menuItemId, string itemNumber)
        {
            CustomizeMenuModel menuItemDetails = customerOrder.MenuItemCustomizations.FirstOrDefault(s => s.MenuItemId == menuItemId && s.ItemNumber == itemNumber);

            customerOrder.EditCartMenuItem = menuItemId;
            customerOrder.MenuItemId = menuItemId;
            customerOrder.ItemNumber = itemNumber;
            if (menuItemDetails != null)
            {
                customerOrder.MenuCategoryId = menuItemDetails.MenuCategoryId;
                customerOrder.IsHalfAndHalfPizza = menuItemDetails.IsHalfAndHalfPizza;
            }

            string customerOrderStr = cartService.GetCustomerOrderserializeObj(customerOrder);
            await sessionStorage.SetItemAsync("CustomerOrder", customerOrderStr);

            await GetCustomerOrderObjOnCartEdit.InvokeAsync(true);

            if (menuItemDetails != null)
            {
                if (menuItemDetails.LoyaltyProgramId > 0)
                {
                    warningComponentForReward.Show();
                }
                else
                {
                    newMenuItemCustomizationComponentPopup.Show(null, false, null, 0, "0.00", false);
                }
            }

            HideCart();
        }

        /// <summary>
        /// Called after the cart changes elsewhere: it takes the new count, reloads from session
        /// and always reprices, because the stored order may not be priced yet.
        /// </summary>
        public async Task CartChanged(int cartCount)
        {
            try
            {
                displaySpinner = true;
                cartItemCount = cartCount;
                await GetCartAndCustomerObj();
                // IMP STEP on new cart obj
                cart = await cartService.AddToCart(customerOrder, true);
                if (cart.Status == "Fail")
                {
                    ordertimeAndTypeChangeError = cart.Reason;
                    orderTypeTimeChangeErrorComponent.Show();
                    HideCart();
                }
                else
                {
                    await SetCartAndCustomerSessionObj();
                }
                displaySpinner = false;
            }
            catch (Exception ex)
            {
                displaySpinner = false;
                error.ProcessError(ex);
            }
        }

        /// <summary>
        /// Delivery orders must reach a minimum, taken from the cart first and from OperationSetup
        /// second. For example, a minimum of "15" with cart.Total 12.40 shows the warning and
        /// stops. If the minimum is met, or the order is not for delivery, the suggestive-sell
        /// check runs.
        /// </summary>
        public async Task CheckOredrIsMinimumCharge()
        {
            isSuggestModelClose = true;
            bool checkMediumCharge = false;
            decimal MinimumDeliveryAmt = 0.0M;

            if (customerOrder.OrderType == "Delivery")
            {
                if (!string.IsNullOrWhiteSpace(cart.MinimumDelivery))
                {
                    MinimumDeliveryAmt = Convert.ToDecimal(cart.MinimumDelivery);
                    checkMediumCharge = true;
                }
                else if (!string.IsNullOrWhiteSpace(OperationSetup.MinimumDelivery))
                {
                    MinimumDeliveryAmt = Convert.ToDecimal(OperationSetup.MinimumDelivery);
                    checkMediumCharge = true;
                }
            }

            if (checkMediumCharge && MinimumDeliveryAmt > Convert.ToDecimal(cart.Total))
            {
                warningComponent.Show();
            }
            else
            {
                ValidateCoupon? ValidateCoupon = await SetUpSuggestiveSell();

                if (ValidateCoupon != null)
                    ValidateCoupon.TotalItems = ValidateCoupon.ValidateCouponOptions.Count();

                // Suggestions already marked as added, or whose menu item is already in the order,
                // are filtered out; if any remain, the popup shows and its close handler
                // (SuggestModelClose) continues the flow.
                if (ValidateCoupon != null && ValidateCoupon.TotalItems != 0 && ValidateCoupon.ValidateCouponOptions.Any())
                {
                    string[] addedCartMeuItemIds = customerOrder.MenuItemCustomizations.Select(s => s.MenuItemId).ToArray();
                    if (addedCartMeuItemIds.Count() > 0)
                    {
                        ValidateCoupon.ValidateCouponOptions = ValidateCoupon.ValidateCouponOptions.Where(s => !s.IsAdded && !addedCartMeuItemIds.Contains(s.MenuItemId)).ToList();
                    }

                    if (ValidateCoupon.ValidateCouponOptions.Any())
                    {
                        ValidateCoupon.IsCoupon = false;
                        await couponWarningComponent.Show(ValidateCoupon);
                        isSuggestModelClose = false;
                    }
                    else if (isSuggestModelClose)
                    {
                        await CheckIsOrderAsGuest();
                    }
                }
                else
                {
                    await CheckIsOrderAsGuest();
                }
            }
        }

        /// <summary>
        /// A missing customer id, or "-1", means nobody is logged in: such users see the guest
        /// dialog, except for reservation orders, which go straight to checkout.
        /// </summary>
        public async Task CheckIsOrderAsGuest()
        {
            warningComponent.Hide();
            string customerId = await localStorage.GetItemAsync<string>("CustomerId");
            string orderAsGuestDetails = await localStorage.GetItemAsync<string>("OrderAsGuestModal");
            if (string.IsNullOrEmpty(customerId) || customerId == "-1")
            {
                if (!customerOrder.IsReservationOrder)
                {
                    orderAsGuestComponent.Show();
                }
                else
                {
                    await NavigateToCheckout();
                }
            }
            else
            {
                await NavigateToCheckout();
            }
        }

        /// <summary>
        /// Clearing TempCart makes the next cart open reprice instead of reusing the snapshot.
        /// </summary>
        public async Task NavigateToCheckout()
        {
            await sessionStorage.SetItemAsync<string>("TempCart", string.Empty);
            NavigationManager.NavigateTo($"/checkout", false, false);
        }

        /// <summary>
        /// Refreshes the badge from session; it reprices only while the panel is open and the order
        /// and cart item counts differ.
        /// </summary>
        public async Task SetCartCounter()
        {
            try
            {
                await GetCartAndCustomerObj();

                // IMP STEP on new cart obj
                if (cartOpen && customerOrder.MenuItemCustomizations.Any() && customerOrder.MenuItemCustomizations.Count() != cart.MenuChoosedItems.Count())
                {
                    cart = await cartService.AddToCart(customerOrder, true);
                    if (cart.Status == "Fail")
                    {
                        ordertimeAndTypeChangeError = cart.Reason;
                        orderTypeTimeChangeErrorComponent.Show();
                        HideCart();
                    }
                    else
                    {
                        await SetCartAndCustomerSessionObj();
                    }
                }
                cartItemCount = cart.MenuChoosedItems.Count();
                StateHasChanged();
            }
            catch (Exception ex)
            {
                error.ProcessError(ex);
            }
        }

        /// <summary>
        /// Counts coupons that are not reward-applied. For example, 3 coupons with 1 reward-applied
        /// give 2. A null CouponInfo gives 0.
        /// </summary>
        public void OnPriceInfoClick()
        {
            int? distinctCount = customerOrder?.CouponInfo?.Coupon.Distinct().Where(x => x.IsRewardApplied == true).Count();
            totalCouponsApplied = (customerOrder?.CouponInfo?.Coupon?.Count() - (distinctCount == null ? 0 : distinctCount)) ?? 0;
            orderPricingDetailComponent.Show();
        }

        /// <summary>
        /// Resets the badge to 0 first, so an empty session leaves it at 0; no repricing happens
        /// here.
        /// </summary>
        public async Task SetCartItemCount()
        {
            cartItemCount = 0;
            string? cartString = await sessionStorage.GetItemAsync<string>("Cart");
            if (!string.IsNullOrEmpty(cartString))
            {
                cart = cartService.GetCartDeserializeObj(cartString);
                cartItemCount = cart.MenuChoosedItems.Count();
            }

            StateHasChanged();
        }

        public void OnWarningOkClick()
        {
            warningComponent.Hide();
        }
        /// <summary>
        /// Confirming the loyalty-item warning opens the same editor popup that OnCartItemEdit
        /// opens for other items.
        /// </summary>
        public void OnWarningForRewardOkClick()
        {
            warningComponentForReward.Hide();
            newMenuItemCustomizationComponentPopup.Show(null, false, null, 0, "0.00", false);
        }
        public void OnWarningForRewardCancelClick()
        {
            warningComponentForReward.Hide();
        }
        private async Task IsRewardRemoved()
        {
            await IsRewardRemovedIndex.InvokeAsync();
        }
        /// <summary>
        /// Gives back a reward tied to a removed item. For loyalty items, LoyaltyPoints are taken
        /// off UsedPoints (150 minus 100 leaves 50; 100 minus 100 leaves 0, which resets the
        /// redemption). For reward coupons, the reward is marked unredeemed. The changed list is
        /// written back to local storage.
        /// </summary>
        private async Task UpdateAppliedReward(CustomizeMenuModel menuItemCustomization)
        {
            if (menuItemCustomization != null)
            {
                List<UserReward>? userRewards = await localStorage.GetItemAsync<List<UserReward>>("LoginUserRewards");
                if (menuItemCustomization.LoyaltyDiscount > 0 && menuItemCustomization.LoyaltyPoints > 0)
                {
                    UserReward userReward = userRewards.Where(x => x.LoyaltyProgramId == menuItemCustomization.LoyaltyProgramId).FirstOrDefault();

                    if (userReward != null)
                    {
                        userReward.UsedPoints -= Convert.ToInt32(menuItemCustomization.LoyaltyPoints);
                        // The redemption is also cleared when no points remain, whatever
                        // UsedPoints still holds.
                        if (userReward.RemainingPoints <= 0 || userReward.UsedPoints <= 0)
                        {
                            userReward.UsedPoints = 0;
                            userReward.IsRedeemed = false;
                        }

                        await localStorage.SetItemAsync("LoginUserRewards", userRewards);
                    }
                }
                else if (!string.IsNullOrWhiteSpace(menuItemCustomization.CouponId) && customerOrder.CouponInfo?.Coupon?.Any(x => x.IsRewardApplied && x.CouponCode == menuItemCustomization.CouponId) == true)
                {
                    UserReward userReward = userRewards.Where(x => x.Id == menuItemCustomization.CouponId).FirstOrDefault();
                    if (userReward != null)
                    {
                        userReward.IsRedeemed = false;
                        await localStorage.SetItemAsync("LoginUserRewards", userRewards);
                    }
                }
            }
        }

        /// <summary>
        /// A null service result becomes an empty Suggestions object; null is returned when there
        /// is nothing to suggest, otherwise the service builds the coupon-style model.
        /// </summary>
        public async Task<ValidateCoupon> SetUpSuggestiveSell()
        {
            Suggestions? _Suggestions = await suggestSellService.GetSuggestSell();

            suggestions = _Suggestions is not null ? _Suggestions : new Suggestions();

            return suggestions?.Suggest is not null ? suggestSellService.SetSuggestSell(null, suggestions, MenuSetup, false) : null;
        }

        /// <summary>
        /// Closing the suggestion popup continues checkout at the guest check.
        /// </summary>
        public async Task SuggestModelClose()
        {
            isSuggestModelClose = true;
            await CheckIsOrderAsGuest();
        }

        /// <summary>
        /// A stored id of "-1" is copied as is. Otherwise, when a login response is stored, its
        /// CustomerIdForStore is used, falling back to "0" when blank and to "-1" when
        /// deserialization yields null. With no login response, CustomerId is left unchanged. The
        /// raw stored id is returned.
        /// </summary>
        public async Task<string> GetCustomerDetailsForCustomerOrder()
        {
            string customerId = await localStorage.GetItemAsync<string>("CustomerId");
            if (customerId == "-1")
            {
                customerOrder.CustomerId = customerId;
            }
            else
            {
                string LoginResponseModal = await localStorage.GetItemAsync<string>("LoginResponseModal");
                LoginMember model = LoginResponseModal != null ? JsonConvert.DeserializeObject<MIREVIO.Model.Models.User.LoginMember>(LoginResponseModal) : null;

                if (LoginResponseModal != null)
                {
                    if (customerId == "0")
                    {
                        customerOrder.CustomerId = customerId;
                    }

                    if (model is not null)
                    {
                        if (string.IsNullOrWhiteSpace(model.CustomerIdForStore))
                        {
                            customerOrder.CustomerId = "0";
                        }
                        else
                        {
                            customerOrder.CustomerId = model.CustomerIdForStore;
                        }
                    }
                    else
                    {
                        customerOrder.CustomerId = "-1";
                    }
                }
            }
            return customerId;
        }

        /// <summary>
        /// Static, so it is shared by every instance; it holds the method that OnInitializedAsync
        /// registered last.
        /// </summary>
        static Action callRefreshCartNonStaticFunction;

        /// <summary>
        /// Callable from JavaScript; OnInitializedAsync must have run in some instance first, or
        /// the delegate is null.
        /// </summary>
        [JSInvokable]
        public static void RemoveCartItems()
        {
            callRefreshCartNonStaticFunction();
        }

        /// <summary>
        /// Clears the cart only when the current page is the base path (empty relative path), then
        /// saves the empty objects to session.
        /// </summary>
        async void RefreshCartNonStaticFunction()
        {
            if (string.IsNullOrEmpty(NavigationManager.ToBaseRelativePath(NavigationManager.Uri)))
            {
                customerOrder = new CustomerOrder();
                cart = new Cart();
                await SetCartAndCustomerSessionObj();
            }
        }
    }
}
