/*
 * Backs a Blazor page header that shows the signed-in user, lets the customer pick an order type
 * and time, and runs the login, register, OTP and password-reset popups. Login state lives in
 * browser local storage under keys such as CustomerId, LoginMemberName, LoginResponseModal,
 * OrderAsGuestModal and LoginUserRewards. The current order lives in session storage as a string
 * that cartService serializes and deserializes. Logout blanks those keys, and closing the login
 * popup reads them back to fill in the order's customer details. A CustomerId of "-1" marks a
 * guest throughout. The popup handlers call Show and Hide on component references held in
 * properties, so they rely on those references being set.
 */
using Blazored.LocalStorage;
using Blazored.SessionStorage;
using Blazored.Toast.Configuration;
using Blazored.Toast.Services;

using MIREVIO.Model.Models.CustomerOrder;
using MIREVIO.Model.Models.Menu;
using MIREVIO.Service;
using MIREVIO.Service.Abstractions;

using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

using Newtonsoft.Json;

namespace MIREVIO.Components
{
    public partial class HeaderComponent : ComponentBase
    {
        [Parameter]
        public string UserName { get; set; }

        [Parameter]
        public MIREVIO.Model.Models.OperationSetup.OperationSetup OperationSetup { get; set; }

        [Parameter]
        public MIREVIO.Model.Models.CustomerOrder.CustomerOrder CustomerOrder { get; set; }

        [Parameter]
        public MIREVIO.Model.Models.ProcessTime.ProcessTimes ProcessTime { get; set; }

        [Parameter]
        public string PromoAsCategory { get; set; }

        [Parameter]
        public RenderFragment CartPart { get; set; }

        [Parameter]
        public EventCallback<bool> RewardMenuShow { get; set; }

        [Parameter]
        public EventCallback<bool> CustomerLoginEvent { get; set; }

        [Parameter]
        public EventCallback<bool> PromotionEvent { get; set; }
        /// <summary>
        /// Starts out null, so markup reading it must allow for no coupon list.
        /// </summary>
        [Parameter]
        public List<MIREVIO.Model.Models.Promotions.Coupon> coupons { get; set; } = null;

        [Inject]
        private IToastService toastService { get; set; }

        [Inject]
        private ISessionStorageService sessionStorage { get; set; }

        [Inject]
        private IMenuService menuService { get; set; }

        [Inject]
        private ISaveOrderService saveOrderService { get; set; }

        [Inject]
        private ICartService cartService { get; set; }

        [Inject]
        private IJSRuntime JsRuntime { get; set; }

        [Inject]
        private ILocalStorageService localStorage { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        /// <summary>
        /// Holds a CSS display value, toggled only between "none" and "block" by the user-name
        /// dropdown handlers.
        /// </summary>
        private string ProfileLogoutShow = "none";
        private MIREVIO.Model.Models.User.RegisterRequest registerRequest = new MIREVIO.Model.Models.User.RegisterRequest();
        /// <summary>
        /// Either empty or "slide-menu"; AddSlideMenuClass is the only place that sets it.
        /// </summary>
        private string slideMenuClass = "";
        public bool isMyRewardOptionVisible { get; set; }
        /// <summary>
        /// Overwritten from local storage after every render; RefreshOrderDateTimeUser and
        /// GetLoginUserRewardDetails declare locals of the same name instead of using this field.
        /// </summary>
        private string customerId = "";
        private string session = "";
        private string apiError = "";
        private OrderTypePopupComponent orderTypePopup { get; set; }
        private OrderTimePopupComponent orderTimePopup { get; set; }
        private LoginComponent loginComponent { get; set; }
        private RegisterOTPComponent registerOTPComponent { get; set; }
        private RegisterComponent registerComponent { get; set; }
        private ForgotPasswordComponent forgotPasswordComponent { get; set; }
        private RequestPasswordComponent requestPasswordComponent { get; set; }
        private WarningComponent warningComponent { get; set; }
        /// <summary>
        /// True when the order carries a non-whitespace table number; NavigateToHome checks it
        /// before the QR-scan case.
        /// </summary>
        private bool isDineInTableOrder => !string.IsNullOrWhiteSpace(CustomerOrder.TableNo);
        private MIREVIO.Model.Models.OperationSetup.Holidays storeHolidays = new MIREVIO.Model.Models.OperationSetup.Holidays();
        private WarningComponent warningComponentForCoupon { get; set; }

        private string couponWarning = "";
        private bool displaySpinner = false;
        private WarningComponent warningComponentForRemoveMenuItem { get; set; }

        private string removeMenuItemWarning = "";
        private bool showPromotionAsPage = false;
        /// <summary>
        /// Checks CustomerOrder for null before reading IsScanQRCode.
        /// </summary>
        private bool isScanQRCode => CustomerOrder != null && CustomerOrder.IsScanQRCode;
        bool isShowOrderType = true;

        /// <summary>
        /// Runs after every render, not just the first, so each render hides the reward option,
        /// clears apiError and re-reads the user name, customer id and holidays from local storage,
        /// overwriting the UserName parameter.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);
            isMyRewardOptionVisible = false;
            apiError = "";
            customerId = await localStorage.GetItemAsync<string>("CustomerId");
            UserName = await localStorage.GetItemAsync<string>("LoginMemberName");
            storeHolidays = await localStorage.GetItemAsync<MIREVIO.Model.Models.OperationSetup.Holidays>("AllStoreHolidayData");
        }

        public void NavigateToHome()
        {
            // Takes the first path segment in lower case. For example, "OrderConfirmation/42"
            // becomes "orderconfirmation", so no navigation happens from that page.
            if (NavigationManager.ToBaseRelativePath(NavigationManager.Uri).Split("/")[0].ToLower() != "orderconfirmation")
            {
                if (isDineInTableOrder)
                {
                    // A dine-in table order returns to its table route, for example "/12" for
                    // table 12.
                    NavigationManager.NavigateTo($"/{CustomerOrder.TableNo}");
                }
                else
                {
                    if (CustomerOrder.IsScanQRCode)
                    {
                        NavigationManager.NavigateTo($"/start-my-order");
                    }
                    else
                    {
                        NavigationManager.NavigateTo("/");
                    }
                }
            }
        }

        public async Task isRewardMenuShowChange()
        {
            var isExist = await GetLoginUserRewardDetails();
            // Forwards the reward flag so the parent decides whether the reward menu shows.
            await RewardMenuShow.InvokeAsync(isExist);
        }

        public async Task OnUserNameClick()
        {
            if (ProfileLogoutShow == "none")
            {
                ProfileLogoutShow = "block";
            }
            else
            {
                ProfileLogoutShow = "none";
            }
            // The JavaScript function runs after the flag flips; its string result is ignored.
            await JsRuntime.InvokeAsync<string>("UserLoginDropDownCLick");
        }

        public void UserDrpDownHide()
        {
            ProfileLogoutShow = "none";
        }

        public void OnMyProfileClick()
        {
            NavigationManager.NavigateTo("/editprofile");
        }

        public async Task OnLogoutClick()
        {
            var customerOrder = new MIREVIO.Model.Models.CustomerOrder.CustomerOrder();
            // Writes a serialized empty order rather than removing the keys, so later reads of
            // CustomerOrder and CustomerCouponOrder find a blank order instead of nothing.
            string? customerOrderObjString = cartService.GetCustomerOrderserializeObj(customerOrder);
            await sessionStorage.SetItemAsync("CustomerOrder", customerOrderObjString);
            await sessionStorage.SetItemAsync("CustomerCouponOrder", customerOrderObjString);
            await localStorage.SetItemAsync("LoginResponseModal", string.Empty);
            await localStorage.SetItemAsync("LoginMemberName", string.Empty);
            await localStorage.SetItemAsync("CustomerId", string.Empty);
            await localStorage.SetItemAsync("OrderAsGuestModal", string.Empty);
            // Stores an empty list instead of clearing the key, so GetLoginUserRewardDetails sees
            // a count of zero and returns false.
            await localStorage.SetItemAsync<List<MIREVIO.Model.Models.Reward.UserReward>>("LoginUserRewards", new List<MIREVIO.Model.Models.Reward.UserReward>());
            await localStorage.SetItemAsync<string>("LoginMemberId", string.Empty);

            // forceLoad reloads the whole app, so in-memory component state is rebuilt from the
            // now-blank storage.
            NavigationManager.NavigateTo("/", forceLoad: true);

        }

        public async Task RefreshOrderDateTimeUser()
        {
            string loggedInUserName = await localStorage.GetItemAsync<string>("LoginMemberName");
            string customerId = await localStorage.GetItemAsync<string>("CustomerId");

            // Guests ("-1") and empty names leave UserName unchanged.
            if (!string.IsNullOrEmpty(loggedInUserName) && (customerId != "-1"))
            {
                UserName = loggedInUserName;
            }

            await GetCustomerOrderObj();
        }

        public async Task GetCustomerOrderObj()
        {
            string customerOrderObjString = await sessionStorage.GetItemAsync<string>("CustomerOrder");
            // When nothing is stored, the CustomerOrder already held, such as the parameter value,
            // stays as it is.
            if (!string.IsNullOrEmpty(customerOrderObjString))
            {
                CustomerOrder = cartService.GetCustomerOrderDeserializeObj(customerOrderObjString);
            }
        }

        public async Task OpenOrderTypeModal()
        {
            // If a type is already chosen and the cart has items, a warning shows first;
            // OnMenuWarningOkClick opens the type popup only after the user accepts.
            if (!string.IsNullOrEmpty(CustomerOrder.OrderType) && CustomerOrder?.MenuItemCustomizations?.Any() == true)
            {
                removeMenuItemWarning = CommonConstant.WarningForMenuRemoveFromCart;
                warningComponentForRemoveMenuItem.Show();
            }
            else
            {
                await orderTypePopup.Show();
            }
        }

        public async Task OpenOrderTimeModal()
        {
            // A time can only be picked once a type exists; otherwise this falls back to
            // OpenOrderTypeModal, which may itself show its warning.
            if (!string.IsNullOrEmpty(CustomerOrder.OrderType))
            {
                // Warns only if at least one applied coupon is not a reward. For example, two
                // coupons with one having IsRewardApplied false shows the warning;
                // OnWarningOkClick then opens the time popup.
                if (CustomerOrder != null && CustomerOrder.CouponInfo != null && (CustomerOrder.CouponInfo.Coupon?.Count ?? 0) > 0 && CustomerOrder.CouponInfo.Coupon.Any(x=> x.IsRewardApplied == false))
                {
                    couponWarning = CommonConstant.WarningForAppliedCoupon;
                    warningComponentForCoupon.Show();
                }
                else
                {
                    orderTimePopup.Show();
                }
            }
            else
            {
                await OpenOrderTypeModal();
            }
        }

        public void ChangeLocationRedirect()
        {
            NavigationManager.NavigateTo($"https://{OperationSetup.ChangeLocation}");
        }

        public void AddSlideMenuClass(bool isRemove)
        {
            // true clears the class and false applies "slide-menu".
            if (isRemove)
            {
                slideMenuClass = string.Empty;
            }
            else
            {
                slideMenuClass = "slide-menu";
            }
        }

        public void OnLoginClick()
        {
            loginComponent.Show();
        }

        public async Task OnRegisterClick()
        {
            loginComponent.Hide();
            await registerComponent.Show();
        }

        public void OnForgorPasswordClick()
        {
            loginComponent.Hide();
            forgotPasswordComponent.Show();
        }

        /// <summary>
        /// Handles both login and registration finishing. It reloads the order from session, fills
        /// its customer identity from local storage, resubmits a non-empty cart under that
        /// identity, refreshes the reward flag and then closes the matching popup.
        /// </summary>
        public async Task CloseLoginPopup(string type)
        {
            ProfileLogoutShow = "none";

            await GetCustomerOrderObj();
            CustomerOrder.CustomerId = await localStorage.GetItemAsync<string>("CustomerId");
            // A guest's details come from the OrderAsGuestModal JSON saved in local storage, not
            // from a member login response.
            if (CustomerOrder.CustomerId == "-1")
            {
                var orderAsGuest = JsonConvert.DeserializeObject<MIREVIO.Model.Models.User.OrderAsGuest>(await localStorage.GetItemAsync<string>("OrderAsGuestModal"));
                CustomerOrder.CustomerName = orderAsGuest.Name;
                CustomerOrder.CustomerPhoneNumber = orderAsGuest.PrimaryPhoneNumber;
                CustomerOrder.CustomerEmail = orderAsGuest.Email;
                CustomerOrder.CustomerPhoneType = orderAsGuest.PhoneType;
            }
            else
            {
                var loginMemberResponse = JsonConvert.DeserializeObject<MIREVIO.Model.Models.User.LoginMember>(await localStorage.GetItemAsync<string>("LoginResponseModal"));
                // For members, the store-specific id replaces the CustomerId read above; when it
                // is empty the order gets "0".
                if (string.IsNullOrEmpty(loginMemberResponse.CustomerIdForStore))
                {
                    CustomerOrder.CustomerId = "0";
                }
                else
                {
                    CustomerOrder.CustomerId = loginMemberResponse.CustomerIdForStore;
                }
                CustomerOrder.CustomerName = loginMemberResponse.Name;
                CustomerOrder.CustomerPhoneNumber = loginMemberResponse.Phone;
                CustomerOrder.CustomerEmail = loginMemberResponse.Email;
                CustomerOrder.CustomerPhoneType = loginMemberResponse.Phone_Type;
            }

            if (CustomerOrder.MenuItemCustomizations.Any())
            {
                // The spinner flag stays set across the AddToCart call and is cleared whether or
                // not the call reports "Fail".
                displaySpinner = true;
                var cart = await cartService.AddToCart(CustomerOrder, true);
                if (cart.Status == "Fail")
                {
                    // The service's Reason text goes into apiError for the warning popup, and
                    // session storage keeps the order it held before.
                    apiError = cart.Reason;
                    warningComponent.Show();
                }
                else
                {
                    // Only a successful cart result is persisted to session storage.
                    await SetCartAndCustomerSessionObj(cart);
                }
                displaySpinner = false;
            }
            var isExist = await GetLoginUserRewardDetails();
            await RewardMenuShow.InvokeAsync(isExist);

            if (type == "Login")
            {
                loginComponent.Hide();
                // RefreshOrderDateTimeUser replaces CustomerOrder with the session copy, so this
                // reference is saved and restored to keep the customer details set above,
                // including after a failed cart call that left the older order in session.
                var loggedInOrder = CustomerOrder;
                await RefreshOrderDateTimeUser();
                CustomerOrder = loggedInOrder;
                toastService.ShowSuccess("You are successfully logged in!", "Logged In!");
                await CustomerLoginEvent.InvokeAsync(true);
            }
            else if (type == "Register")
            {
                // Registration ends on the OTP popup, so that popup is the one hidden here.
                registerOTPComponent.Hide();
                toastService.ShowSuccess("You are registered successfully!", "Registered!");
                await CustomerLoginEvent.InvokeAsync(true);
            }
        }

        public async Task SetCartAndCustomerSessionObj(MIREVIO.Model.Models.Cart.Cart cart)
        {
            // Serializes the component's CustomerOrder, not anything in the cart, then stores the
            // order and the cart under separate session keys.
            string customerOrderObjString = cartService.GetCustomerOrderserializeObj(CustomerOrder);
            await sessionStorage.SetItemAsync("CustomerOrder", customerOrderObjString);
            string cartObj = cartService.GetCartserializeObj(cart);
            await sessionStorage.SetItemAsync("Cart", cartObj);

        }

        public void OnSendClick(string sessionId)
        {
            forgotPasswordComponent.Hide();
            // Keeps the id returned by the forgot-password step for the request-password popup.
            session = sessionId;
            requestPasswordComponent.Show();
        }

        public async Task OnLoginSignupClickFromForgotPassWord(string type)
        {
            requestPasswordComponent.Hide();
            forgotPasswordComponent.Hide();
            if (type == "Login")
            {
                // Forces a render before showing the login popup, right after the other two popups
                // were hidden.
                StateHasChanged();
                loginComponent.Show();
            }
            else if (type == "Signup")
            {
                await registerComponent.Show();
            }
        }

        public void OTPShowClick(MIREVIO.Model.Models.User.RegisterRequest registerRequestEventCall)
        {
            // Keeps the registration data from the register popup so the OTP popup can use it.
            registerRequest = registerRequestEventCall;
            registerComponent.Hide();
            registerOTPComponent.Show();
        }

        public async Task<bool> GetLoginUserRewardDetails()
        {
            bool isUserRewardExist = false;
            var customerId = await localStorage.GetItemAsync<string>("CustomerId");
            var rewardList = await localStorage.GetItemAsync<List<MIREVIO.Model.Models.Reward.UserReward>>("LoginUserRewards");

            // True only when the reward list is non-empty and the customer id is non-blank and not
            // "-1". For example, a guest id of "-1" with stored rewards still gives false.
            if (rewardList is not null && rewardList?.Count > 0 && !string.IsNullOrWhiteSpace(customerId) && customerId != "-1")
            {
                isUserRewardExist = true;
            }
            return isUserRewardExist;
        }
        private void OnWarningOkClick()
        {
            // Clears the coupon warning text, hides the warning and then continues to the time
            // popup the warning interrupted.
            couponWarning = string.Empty;
            warningComponentForCoupon.Hide();
            orderTimePopup.Show();
        }

        public void OnWarningCancelClick()
        {
            couponWarning = string.Empty;
            warningComponentForCoupon.Hide();
        }

        public async Task OnPromotionBtnClick(bool val)
        {
            // Keeps the flag locally for this component and also passes it to the parent.
            showPromotionAsPage = val;
            await PromotionEvent.InvokeAsync(val);
        }

        private async Task OnMenuWarningOkClick()
        {
            removeMenuItemWarning = string.Empty;
            warningComponentForRemoveMenuItem.Hide();
            await orderTypePopup.Show();
        }

        public void OnMenuWarningCancelClick()
        {
            removeMenuItemWarning = string.Empty;
            warningComponentForRemoveMenuItem.Hide();
        }

        public void RediretToReservations()
        {
            NavigationManager.NavigateTo("/reservations");
        }

        private async Task OnCancelReservationClick()
        {
            // Prefers the session copy of the order when one exists, so the reset below works on
            // the stored order.
            string customerOrderObjString = await sessionStorage.GetItemAsync<string>("CustomerOrder");
            if (!string.IsNullOrEmpty(customerOrderObjString))
            {
                CustomerOrder = cartService.GetCustomerOrderDeserializeObj(customerOrderObjString);
            }
            // Drops the reservation flag and replaces the model with a fresh empty one, writes the
            // order back to session storage and then re-renders.
            CustomerOrder.IsReservationOrder = false;
            CustomerOrder.ReservationModel = new MIREVIO.Model.Models.Reservation.ReservationModel();
            await sessionStorage.SetItemAsync("CustomerOrder", cartService.GetCustomerOrderserializeObj(CustomerOrder));
            this.StateHasChanged();
        }
    }
}
