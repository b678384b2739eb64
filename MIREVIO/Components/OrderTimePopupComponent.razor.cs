/*
 * A Blazor popup where the customer chooses when an order is placed: as soon as possible (ASAP) or
 * at a later date and time. Show loads setup data, builds the list of working times, fills in
 * defaults on the shared CustomerOrder and routes through AsapOrLaterChange. When Later is chosen,
 * that method attaches a script date picker, which can call back into DatePickerDateChanged.
 * OnOrderTimingNextClick closes the popup, fills in the order period and the restaurant hours, and
 * then follows CallFrom to refresh the cart and session storage. The snapshot taken at the end of
 * Show is what that final step compares against.
 */
using Blazored.Toast.Configuration;
using Blazored.Toast.Services;
using MIREVIO.Model.Models.CustomerOrder;
using MIREVIO.Model.Models.OperationSetup;
using MIREVIO.Model.Models.ProcessTime;
using MIREVIO.Service.Abstractions;
using MIREVIO.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace MIREVIO.Components
{
    public partial class OrderTimePopupComponent : ComponentBase
    {
        /// <summary>
        /// Selects the branch in OnOrderTimingNextClick: "Header", or one of "MenuItem", "Coupon"
        /// or "Reward". Any other value stops after the period and hours are set.
        /// </summary>
        [Parameter]
        public string CallFrom { get; set; }
        /// <summary>
        /// "Login" or "Register" makes Show raise a matching toast. Show then clears the value, so
        /// the toast appears once.
        /// </summary>
        [Parameter]
        public string ToasterSuccess { get; set; }

        #region --Parameter--

        /// <summary>
        /// This component mutates the order in place: OrderDate, OrderTime, OrderWhen, OrderPeriod
        /// and the coupon list.
        /// </summary>
        [Parameter]
        public CustomerOrder CustomerOrder { get; set; }

        /// <summary>
        /// Show replaces this with the setup data service result. It supplies the "1"/"0" show
        /// flags, the ASAP time for each order type, LaterDate and CurrentTime.
        /// </summary>
        [Parameter]
        public ProcessTimes ProcessTime { get; set; }

        /// <summary>
        /// Schedule feeds the order period lookup, and OnOrderTimingNextClick overwrites
        /// RestaurentSpecificHours.
        /// </summary>
        [Parameter]
        public OperationSetup OperationSetup { get; set; }

        /// <summary>
        /// Its Date list goes to the script date picker; a null value becomes an empty list.
        /// </summary>
        [Parameter]
        public Holidays StoreHolidays { get; set; }

        /// <summary>
        /// Builds the ".orderDate_{id}" selector, so the picker attaches to this instance's input.
        /// </summary>
        [Parameter]
        public string ComponentUniqueId { get; set; }
        #endregion

        #region // Injectable //
        [Inject]
        private IJSRuntime JsRuntime { get; set; }

        [Inject]
        private ILocalSetupDataService localSetupDataService { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [Inject]
        private Blazored.SessionStorage.ISessionStorageService sessionStorage { get; set; }

        [Inject]
        private ICartService cartService { get; set; }

        [Inject]
        private IOperationSetupService operationSetupService { get; set; }

        [Inject]
        private IMenuService menuService { get; set; }

        [Inject]
        private IToastService toastService { get; set; }

        #endregion

        /// <summary>
        /// Show hides this first to clear an earlier message. It is shown when no working times
        /// come back or when the cart update fails.
        /// </summary>
        private OrderTypeTimeChangeErrorComponent orderTypeTimeChangeErrorComponent { get; set; }

        /// <summary>
        /// These three fields and showBackdrop are the modal's visible state; Show and Hide set
        /// them together.
        /// </summary>
        string show = "";
        string modalShow = "";
        bool areaHidden = true;
        string display = "none";
        /// <summary>
        /// Updated only when ProcessTime.LaterTime is non-blank and the order type is recognised;
        /// otherwise it keeps its last value.
        /// </summary>
        string ASAPTime = "0";
        string showCurrentProcessTime = "";
        /// <summary>
        /// Time strings from the menu service; the first entry serves as the default time.
        /// </summary>
        List<string> time_list = new List<string>();
        /// <summary>
        /// The four show flags are "1"/"0" strings copied from ProcessTime on each Show.
        /// </summary>
        string showLater = "0";
        string showDeliveryLater = "0";
        string showASAP = "0";
        string showDeliveryASAP = "0";
        /// <summary>
        /// Display form "hh:mm tt", while CustomerOrder.OrderTime holds the shorter "HH:mm" or
        /// "hh:mm" form.
        /// </summary>
        string selectedOrderTime = "";
        string ordertimeAndTypeChangeError = "";
        bool showBackdrop = false;
        bool checkedASAP = false;
        bool checkedLater = false;
        /// <summary>
        /// True only while AddToCart is awaited in the Header path.
        /// </summary>
        bool displaySpinner = false;
        [Parameter]
        public EventCallback<bool> RefreshOrderDateTimeUser { get;set;}
        [Parameter]
        public EventCallback<bool> CallFromMenu { get; set; }

        [CascadingParameter]
        private Error error { get; set; }
        #region Parameter

        /// <summary>
        /// Date, time, when and type captured when Show finishes, for comparison in
        /// OnOrderTimingNextClick.
        /// </summary>
        OldOrderTime oldOrderTime = new OldOrderTime();

        public WarningComponent warningComponent { get; set; }
        string warningMessage = string.Empty;


        #endregion

        #region --Show Hide Popup--
        /// <summary>
        /// Being async void, callers cannot await it, so the work after the first await finishes
        /// after Show returns to its caller.
        /// </summary>
        public async void Show()
        {
            // Visibility is set before any await, so the modal opens at once.
            showBackdrop = true;

            show = "show";
            modalShow = "modal-open-overflow";
            display = "block";

            ordertimeAndTypeChangeError = string.Empty;
            orderTypeTimeChangeErrorComponent.Hide();

            if (!string.IsNullOrEmpty(ToasterSuccess))
            {
                if (ToasterSuccess == "Login")
                {
                    toastService.ShowSuccess("You are successfully logged in!", "Logged In!");
                }
                else if (ToasterSuccess == "Register")
                {
                    toastService.ShowSuccess("You are registered successfully!", "Registered!");
                }
            }

            ProcessTime = await localSetupDataService.GetAllSetupData();

            showASAP = ProcessTime.ShowASAP;
            showDeliveryLater = ProcessTime.ShowDelivLater;
            showLater = ProcessTime.ShowLater;
            showDeliveryASAP = ProcessTime.ShowDelivASAP;

            // Delivery and Hotel use the Delivery time, TakeOut and Curbside the TakeOut time, and
            // DineIn its own time.
            if (!string.IsNullOrWhiteSpace(ProcessTime.LaterTime))
            {
                if (CustomerOrder.OrderType == "Delivery" || CustomerOrder.OrderType == "Hotel")
                {
                    ASAPTime = ProcessTime.Delivery;
                }
                else if (CustomerOrder.OrderType == "TakeOut" || CustomerOrder.OrderType == "Curbside")
                {
                    ASAPTime = ProcessTime.TakeOut;
                }
                else if (CustomerOrder.OrderType == "DineIn")
                {
                    ASAPTime = ProcessTime.DineIn;
                }
            }

            // An unset OrderDate (the DateTime default) becomes LaterDate, but only for orders not
            // marked ASAP. The dates are compared through their string forms.
            if (CustomerOrder.OrderDate.Date.ToString() == default(DateTime).Date.ToString() && !string.IsNullOrWhiteSpace(ProcessTime.LaterDate) && CustomerOrder.OrderWhen != "ASAP")
            {
                CustomerOrder.OrderDate = Convert.ToDateTime(ProcessTime.LaterDate);
            }

            time_list = menuService.GetAllWorkingTimes(CustomerOrder.OrderDate, OperationSetup, CustomerOrder, ProcessTime);

            if (time_list != null)
            {
                // With no time chosen yet, the first working time becomes the default. A value
                // like "09:15 AM" is stored as "09:15" and "05:30 PM" as "17:30"; an entry
                // containing neither "am" nor "pm" leaves OrderTime empty.
                if (string.IsNullOrEmpty(selectedOrderTime) && string.IsNullOrEmpty(CustomerOrder.OrderTime))
                {
                    if (time_list.FirstOrDefault().ToLower().Contains("am"))
                    {
                        CustomerOrder.OrderTime = Convert.ToDateTime(time_list.FirstOrDefault()).ToString("hh:mm");
                    }
                    else if (time_list.FirstOrDefault().ToLower().Contains("pm"))
                    {
                        CustomerOrder.OrderTime = Convert.ToDateTime(time_list.FirstOrDefault()).ToString("HH:mm");
                    }
                }

                if (CustomerOrder != null && !string.IsNullOrWhiteSpace(CustomerOrder.OrderTime))
                {
                    // For example, "17:30" becomes "05:30 PM" for display.
                    selectedOrderTime = Convert.ToDateTime(CustomerOrder.OrderTime).ToString("hh:mm tt");
                }
                else
                {
                    selectedOrderTime = Convert.ToDateTime(selectedOrderTime).ToString("hh:mm tt");
                }

                // Delivery checks ShowDelivASAP and other types check ShowASAP. When the flag is
                // "1", an empty or ASAP value becomes ASAP and anything else Later; any other flag
                // value forces Later.
                if (CustomerOrder.OrderType == "Delivery")
                {
                    if (ProcessTime.ShowDelivASAP == "1")
                    {
                        if (string.IsNullOrEmpty(CustomerOrder.OrderWhen) || CustomerOrder.OrderWhen == "ASAP")
                        {
                            CustomerOrder.OrderWhen = "ASAP";
                        }
                        else
                        {
                            CustomerOrder.OrderWhen = "Later";
                        }
                    }
                    else
                    {
                        CustomerOrder.OrderWhen = "Later";
                    }
                }
                else
                {
                    if (ProcessTime.ShowASAP == "1")
                    {
                        if (string.IsNullOrEmpty(CustomerOrder.OrderWhen) || CustomerOrder.OrderWhen == "ASAP")
                        {
                            CustomerOrder.OrderWhen = "ASAP";
                        }
                        else
                        {
                            CustomerOrder.OrderWhen = "Later";
                        }
                    }
                    else
                    {
                        CustomerOrder.OrderWhen = "Later";
                    }
                }

                // Later is passed only when OrderWhen is Later and either the matching ASAP flag
                // is "0" or an OrderTime is set. Every other case passes ASAP.
                if (CustomerOrder.OrderType == "Delivery")
                {
                    if (ProcessTime.ShowDelivASAP == "0" || !string.IsNullOrEmpty(CustomerOrder.OrderTime))
                    {
                        if (!string.IsNullOrEmpty(CustomerOrder.OrderWhen) && CustomerOrder.OrderWhen != "ASAP")
                        {
                            await AsapOrLaterChange("Later");
                        }
                        else
                        {
                            await AsapOrLaterChange("ASAP");
                        }
                    }
                    else
                    {
                        await AsapOrLaterChange("ASAP");
                    }
                }
                else
                {
                    if (ProcessTime.ShowASAP == "0" || !string.IsNullOrEmpty(CustomerOrder.OrderTime))
                    {
                        if (!string.IsNullOrEmpty(CustomerOrder.OrderWhen) && CustomerOrder.OrderWhen != "ASAP")
                        {
                            await AsapOrLaterChange("Later");
                        }
                        else
                        {
                            await AsapOrLaterChange("ASAP");
                        }
                    }
                    else
                    {
                        await AsapOrLaterChange("ASAP");
                    }
                }

                // Cleared so that the next Show does not repeat the toast.
                ToasterSuccess = "";

                // Taken after all defaults are applied, so OnOrderTimingNextClick sees only the
                // user's own edits as a change.
                oldOrderTime = new OldOrderTime { oldOrderDate = CustomerOrder.OrderDate, oldOrderTime = CustomerOrder.OrderTime, oldOrderWhen = CustomerOrder.OrderWhen, oldOrderType = CustomerOrder.OrderType };
            }
            else
            {
                // A null time list means no working times. The error popup replaces this one.
                ordertimeAndTypeChangeError = "The restaurant is not currently accepting online orders today. Please contact the restaurant for more information";
                orderTypeTimeChangeErrorComponent.Show();
                ToasterSuccess = "";
                Hide();
            }
        }

        /// <summary>
        /// Changes only the CSS state; the order keeps whatever was chosen.
        /// </summary>
        public void Hide()
        {
            #region  close popup css
            show = "";
            modalShow = "";
            display = "none";
            #endregion

            showBackdrop = false;
        }

        /// <summary>
        /// Handles the ASAP/Later radio. ASAP sets OrderTime to ProcessTime.CurrentTime. Later
        /// keeps an existing time unless the order was ASAP or had no time, in which case it takes
        /// the first working time in 24-hour form. Any other value only re-renders.
        /// </summary>
        public async Task AsapOrLaterChange(string radioValue)
        {
            if (radioValue == "ASAP")
            {
                CustomerOrder.OrderWhen = "ASAP";

                showCurrentProcessTime = "block";

                checkedASAP = true;
                checkedLater = false;
                CustomerOrder.OrderTime = ProcessTime.CurrentTime;
            }
            else if (radioValue == "Later")
            {
                // If [OrderWhen] -> ASAP/[OrderTime] -> Null 
                // (In-case of Later has not select Time value then update OrderTime with default value)

                if (CustomerOrder.OrderWhen == "ASAP" || string.IsNullOrEmpty(CustomerOrder.OrderTime))
                {
                    // The list is rebuilt because OrderDate may have changed since Show.
                    time_list = menuService.GetAllWorkingTimes(CustomerOrder.OrderDate, OperationSetup, CustomerOrder, ProcessTime);
                    CustomerOrder.OrderTime = Convert.ToDateTime(time_list.FirstOrDefault()).ToString("HH:mm");
                }

                CustomerOrder.OrderWhen = "Later";

                showCurrentProcessTime = "none";

                checkedLater = true;
                checkedASAP = false;

                SetDefaultSelectedOrderTime();
            }

            // Renders before the script call, and the 100 ms delay gives the date input time to
            // reach the page before disabledDatePicker looks it up. The object reference lets
            // script call the JSInvokable DatePickerDateChanged.
            StateHasChanged();

            if (checkedLater)
            {
                await Task.Delay(100);

                await JsRuntime.InvokeVoidAsync("disabledDatePicker", DotNetObjectReference.Create(this), $".orderDate_{ComponentUniqueId}", StoreHolidays?.Date ?? new List<string>());
            }
        }

        /// <summary>
        /// Leaves the previous display value when OrderTime is blank.
        /// </summary>
        public void SetDefaultSelectedOrderTime()
        {
            if (CustomerOrder != null && !string.IsNullOrWhiteSpace(CustomerOrder.OrderTime))
                selectedOrderTime = Convert.ToDateTime(CustomerOrder.OrderTime).ToString("hh:mm tt");
        }

        public void OnTimeChange(ChangeEventArgs e)
        {
            // Normalises the picker value, so "5:30 PM" is stored as "17:30" and displayed as
            // "05:30 PM".
            CustomerOrder.OrderTime = Convert.ToDateTime(e.Value.ToString()).ToString("HH:mm");
            selectedOrderTime = Convert.ToDateTime(CustomerOrder.OrderTime).ToString("hh:mm tt");
        }

        /// <summary>
        /// Closes the popup first, then sets the period and hours before branching on CallFrom. Any
        /// exception goes to the cascading Error handler.
        /// </summary>
        public async Task OnOrderTimingNextClick()
        {
            bool isReloadPage = false;

            try
            {
                Hide();

                var orderPeriod = operationSetupService.GetOrderPeriod(OperationSetup.Schedule, CustomerOrder.OrderDate.ToString(), CustomerOrder.OrderTime.ToString());

                // An empty result keeps the previous OrderPeriod.
                if (!string.IsNullOrEmpty(orderPeriod))
                {
                    CustomerOrder.OrderPeriod = orderPeriod;
                }

                OperationSetup.RestaurentSpecificHours = operationSetupService.GetRestaurantTimings(OperationSetup, CustomerOrder.OrderDate);

                // Unapplied coupons are dropped when the time, the when value or the date differs
                // from the snapshot. The order type is not compared. A removal reloads the page
                // instead of raising the callback.
                if (CallFrom == "Header")
                {
                    if (CustomerOrder != null && CustomerOrder.CouponInfo != null)
                    {
                        if (CustomerOrder.CouponInfo.Coupon?.Count > 0)
                        {
                            if (CustomerOrder.CouponInfo.Coupon.Any(x => !x.IsRewardApplied) && oldOrderTime != null)
                            {
                                if (oldOrderTime.oldOrderTime != CustomerOrder.OrderTime || oldOrderTime.oldOrderWhen != CustomerOrder.OrderWhen || oldOrderTime.oldOrderDate != CustomerOrder.OrderDate)
                                {
                                    CustomerOrder.CouponInfo.Coupon.RemoveAll(t => !t.IsRewardApplied);
                                    isReloadPage = true;
                                }
                            }
                        }
                    }

                    // Items already in the cart are re-added under the new timing. A "Fail" status
                    // shows its Reason, yet the session is still written with the returned cart.
                    if (CustomerOrder.MenuItemCustomizations.Any())
                    {
                        displaySpinner = true;
                        var cartObj = await cartService.AddToCart(CustomerOrder,true);

                        if (cartObj.Status == "Fail")
                        {
                            ordertimeAndTypeChangeError = cartObj.Reason;
                            orderTypeTimeChangeErrorComponent.Show();
                        }

                        await SetCartAndCustomerSessionObj(cartObj);
                        displaySpinner = false;
                    }
                    else
                    {
                        // An empty cart saves only the order and leaves the stored cart keys
                        // untouched.
                        await SetCartAndCustomerSessionObj(null);
                    }

                    if (isReloadPage)
                        NavigationManager.NavigateTo(NavigationManager.Uri, true);
                    else
                    {
                        await RefreshOrderDateTimeUser.InvokeAsync(true);
                    }
                }
                else if (CallFrom == "MenuItem" || CallFrom == "Coupon" || CallFrom == "Reward")
                {
                    await SetCartAndCustomerSessionObj(null);
                    await CallFromMenu.InvokeAsync(true);
                }
            }
            catch (Exception ex)
            {
                error.ProcessError(ex);
            }
        }

        /// <summary>
        /// Writes the serialized order under "CustomerOrder". Given a cart, it also writes the same
        /// serialized cart under both "Cart" and "TempCart".
        /// </summary>
        public async Task SetCartAndCustomerSessionObj(Model.Models.Cart.Cart cart)
        {
            var CustomerOrderObj = cartService.GetCustomerOrderserializeObj(CustomerOrder);
            await sessionStorage.SetItemAsync("CustomerOrder", CustomerOrderObj);

            if (cart != null)
            {
                var cartCustomerOrderObj = cartService.GetCartserializeObj(cart);
                await sessionStorage.SetItemAsync("Cart", cartCustomerOrderObj);

                var tempCartOrderObj = cartService.GetCartserializeObj(cart);
                await sessionStorage.SetItemAsync("TempCart", tempCartOrderObj);
            }
        }

        /// <summary>
        /// Called from the script date picker. It accepts only the MM/dd/yyyy format and falls back
        /// to DateTime.Now, including the time of day, when parsing fails.
        /// </summary>
        [JSInvokable, EditorBrowsable(EditorBrowsableState.Never)]
        public void DatePickerDateChanged(string selectedDate)
        {
            DateTime date;

            if (DateTime.TryParseExact(selectedDate, "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                Console.WriteLine(date);
            }
            else
            {
                date = DateTime.Now;
            }

            CustomerOrder.OrderDate = date;
            // Times are rebuilt for the new date, and the first one replaces any earlier choice.
            time_list = menuService.GetAllWorkingTimes(CustomerOrder.OrderDate, OperationSetup, CustomerOrder, ProcessTime);
            // Stored in 24-hour form, as the Later path stores it; "05:30 PM" becomes "17:30".
            CustomerOrder.OrderTime = Convert.ToDateTime(time_list.FirstOrDefault()).ToString("HH:mm");
            selectedOrderTime = Convert.ToDateTime(CustomerOrder.OrderTime).ToString("hh:mm tt");
            // Needed because this call comes from script rather than from a Blazor event, which
            // would re-render on its own.
            StateHasChanged();
        }

        /// <summary>
        /// Clears the message and hides the warning popup.
        /// </summary>
        private void OnWarningOkClick()
        {
            warningMessage = string.Empty;
            warningComponent.Hide();
        }
        #endregion

        /// <summary>
        /// Holds the order timing captured in Show, for comparison on Next.
        /// </summary>
        private class OldOrderTime
        {
            public string oldOrderWhen { get; set; }
            public DateTime oldOrderDate { get; set; }
            public string oldOrderTime { get; set; }
            public string oldOrderType { get; set; }

        }
    }
}
