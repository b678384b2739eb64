/*
 * Renders the checkout page and takes an order from the stored cart to a placed order or a
 * reservation, with the markup built by hand in BuildRenderTree rather than from a Razor template.
 * The cart and the customer order live in session storage as JSON. Each handler edits the
 * in-memory copies (tips, removed items, coupons, instructions) and writes both back through
 * SetCartAndCustomerSessionObj. OnInitializedAsync loads the setup, starts the timeout timer and
 * restores the tip; the first OnAfterRenderAsync then does the setup that needs page scripts and
 * sets isInit, which makes the main markup appear. Card payment runs through one of three gateway
 * flows chosen by CreditCardOption, and their script callbacks feed a token and a payment type
 * into OnPlaceOrderClick, which validates, fills customerOrder and saves the order or requests the
 * reservation. The tip is carried inside cart.Total, so every tip change takes the old tip out
 * before MakeCheckoutTotal adds the new one.
 */
using OrderDetails = MIREVIO.Model.Models.ShiftPayment.OrderDetails;
using Blazored.LocalStorage;
using Blazored.SessionStorage;
using Blazored.Toast.Services;
using MIREVIO.Components;
using MIREVIO.Model.Eums;
using MIREVIO.Model.Models.Cart;
using MIREVIO.Model.Models.CustomerOrder;
using MIREVIO.Model.Models.Menu;
using MIREVIO.Model.Models.OperationSetup;
using MIREVIO.Model.Models.ProcessTime;
using MIREVIO.Model.Models.Promotions;
using MIREVIO.Model.Models.Reservation;
using MIREVIO.Model.Models.Reward;
using MIREVIO.Model.Models.SaveOrder;
using MIREVIO.Model.Models.ShiftPayment;
using MIREVIO.Model.Models.User;
using MIREVIO.Service;
using MIREVIO.Service.Abstractions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace MIREVIO.Pages.CheckOut
{
    /// <summary>
    /// Routable page at /checkout inside the main layout. It implements IDisposable so the checkout
    /// timeout timer stops when the page goes away. Nearly all of its state is private fields that
    /// BuildRenderTree reads on every render, so handlers change fields and the next render shows
    /// the result.
    /// </summary>
    [Layout(typeof(Shared.MainLayout))]
    [Route("/checkout")]
    public class CheckOut : ComponentBase, IDisposable
    {
        #region Internal Variables 
        /// <summary>
        /// Captured by reference in BuildRenderTree, so it stays null until the credit card block
        /// has rendered; OnSuccess reads the captcha answer from it.
        /// </summary>
        Recaptcha ReCaptchaComponent { get; set; }
        /// <summary>
        /// Captured reference to the instruction modal; OnSaveInstructionsClick hides it after
        /// copying the typed text onto the item.
        /// </summary>
        CheckoutAddInstructionsComponent checkoutAddInstructionsComponent { get; set; }
        OrderAsGuestComponent orderAsGuestComponent { get; set; }
        /// <summary>
        /// Starts as a bare instance, so a Show call before the first render reaches that instance
        /// instead of null; the reference capture in BuildRenderTree then replaces it with the
        /// rendered modal. Every error path sets apiError and calls Show on it, and the modal body
        /// prints apiError.
        /// </summary>
        WarningComponent warningComponent = new WarningComponent();
        LoaderComponent loaderComponent = new LoaderComponent();
        /// <summary>
        /// Text shown in the place-order area while displaySpinner is true;
        /// UpdateSpinnerAfterSeconds rewrites it during a long save.
        /// </summary>
        string loaderMessage = "Please wait we are working on it...";

        [CascadingParameter]
        private Shared.Error error { get; set; }
        HeaderComponent headerComponent { get; set; }
        /// <summary>
        /// While true, the page hides every remove button and the place-order button and shows
        /// loaderMessage in their place.
        /// </summary>
        bool displaySpinner = false;
        /// <summary>
        /// Encodes the tip choice: 0 means no tip, -1 a custom amount, and any other value is the
        /// number on the chosen tip button. AddSelectedTipToTotal uses it to work a button tip out
        /// again after the cart is repriced, and the render uses it to mark the selected button.
        /// </summary>
        int tipSelectedBtn = 0;
        /// <summary>
        /// Text of the custom tip box, bound both ways; AddTip parses it when Add is pressed and
        /// clears it when a button or No Tip is chosen.
        /// </summary>
        string customTip = "";
        string menuItemInstruction = "";
        /// <summary>
        /// MenuItemId of the item the instruction modal edits; OnSaveInstructionsClick looks the
        /// item up by this id in both the cart and the customer order.
        /// </summary>
        string addInstructionMenuItemId = "";
        /// <summary>
        /// Colours promoMsg green when the last submitted code produced a discount and red
        /// otherwise.
        /// </summary>
        private bool promoApplied = false;
        /// <summary>
        /// Swaps the promo submit link for a loader image while OnPromotionCodeClick is fetching
        /// promotions.
        /// </summary>
        bool showLoader = false;
        /// <summary>
        /// Counts onload events of the Mercury iframe; IFrameLoaded switches to the processing
        /// message on the third load and then counts again from zero.
        /// </summary>
        private int iframeLoadCount { get; set; } = 0;
        /// <summary>
        /// Set by OnInitializedAsync and cleared at the start of the first OnAfterRenderAsync, so
        /// the setup that calls page scripts runs once, after the DOM exists.
        /// </summary>
        bool pageLoad = false;
        /// <summary>
        /// Gates the whole main page in BuildRenderTree; until it is true only the two modals
        /// render. Once it is set, every later render also reruns the header and card scripts in
        /// OnAfterRenderAsync.
        /// </summary>
        bool isInit = false;
        /// <summary>
        /// True when a logged-in customer has rewards stored locally; the loyalty card number box
        /// is then hidden.
        /// </summary>
        bool isUserRewardExist { get; set; } = false;
        /// <summary>
        /// Computed again on every access by splitting PaymentTypes on the two-character separator.
        /// A null PaymentTypes makes each access throw, so the setup must carry this field before
        /// the payment block renders.
        /// </summary>
        string[] paymentType => operationSetup.PaymentTypes.Split(";;");
        /// <summary>
        /// The single test for the gateway that uses the i4go frames; it is false while
        /// operationSetup is null, whereas most other setup reads on this page have no null check.
        /// </summary>
        bool isShiftPaymentGateway => operationSetup != null && operationSetup.CreditCardOption == "SH4";
        /// <summary>
        /// Card brands from the setup, split the same way as paymentType;
        /// AcceptCreditCardsForShift4 maps them to the codes the gateway script receives.
        /// </summary>
        string[] acceptCreditCards => operationSetup.CreditCards.Split(";;");
        /// <summary>
        /// This field and the similar string fields below hold CSS display values, usually none or
        /// block, which the render pastes straight into style attributes.
        /// </summary>
        string showCaptchaContainer = "none";
        string showMercuryContainer = "none";
        string orderInstructionsLengthShow = "none";
        string promoCodeSpecialChar = "none";
        string orderInstructionsSpecialChar = "none";
        /// <summary>
        /// Display value for the loyalty number error label; OnPlaceOrderClick sets it to block
        /// when the number is not all digits.
        /// </summary>
        string loyaltyNumber = "none";
        string loggedInUserName = "";
        string curbsideValidation = "none";
        /// <summary>
        /// Set when SetPaymentBlock shows the HNP card form; OnPlaceOrderClick then calls the
        /// triggerPayDataCapButton script and waits four seconds before going on.
        /// </summary>
        bool isDataCap = false;
        bool showGiftCardNumberValidation = false;
        /// <summary>
        /// Order instruction choices for the current order type, built by OrderInstructionSetup and
        /// rendered as the options of the instructList select.
        /// </summary>
        private List<string> orderInstructionData { get; set; } = new List<string>();
        private string promoCode = "";
        private string loyaltyCardNumber = "";
        private string promoMsg = "";
        bool isProcessOrderLoaderShow = false;
        /// <summary>
        /// Payment id of the Mercury session being polled. SetPaymentBlock starts CheckPaymentInfo
        /// only when this is empty and otherwise just replaces it. The running poll reads the field
        /// on each try, so it picks up the new id. CheckPaymentInfo empties the field after a
        /// success.
        /// </summary>
        string paymentId = "";
        /// <summary>
        /// These four fields are static because the static JS-invokable SetToken and SetPaymentType
        /// write them, and a static method cannot reach an instance field. Being static, each value
        /// is shared by every instance of the page in the process.
        /// </summary>
        static string Token = "";
        /// <summary>
        /// Holds the payment type set through SetPaymentType, compared in code against values such
        /// as Cash, Check, GiftCard, Account, SaveToken and the card flow names card, mercury,
        /// datacap and shift4. OnPlaceOrderClick renames the card flow names to Charge.
        /// </summary>
        static string OrderPaymentType = string.Empty;
        static string Last4Digit = string.Empty;
        /// <summary>
        /// Bound to the Save New Card checkbox. SetPaymentType, onMercuryPayment and
        /// onGiftCardClick reset it. When it is true, the order asks for the card to be kept and,
        /// after a successful save, the member record is updated.
        /// </summary>
        static bool SaveCardChecked = false;
        /// <summary>
        /// Message shown in the warning modal body; each error path sets it around its Show call,
        /// and the text appears on the next render.
        /// </summary>
        string apiError = "";
        /// <summary>
        /// Display value of the Mercury iframe. RenderPaymentCard empties it, and IFrameLoaded sets
        /// it to block on the first load, so the frame stays hidden until it has content.
        /// </summary>
        string iframeLoaded = string.Empty;
        bool isCaptchaShow = true;
        string showMercuryProcessing = "none";
        string showDataCap = "none";
        /// <summary>
        /// Gateway card codes sent to the page script. AcceptCreditCardsForShift4 builds them for
        /// card payment, and onGiftCardClick replaces them with a one-code gift card list.
        /// </summary>
        private List<string> acceptCreditCardsForShift4 = new List<string>();
        /// <summary>
        /// Comma-separated list of applied coupon codes, rebuilt after the first load and after
        /// each removal.
        /// </summary>
        string allAppliedCoupons = string.Empty;
        /// <summary>
        /// Timer that checks the checkout expiry once a second; it is created only when a timeout
        /// setting exists.
        /// </summary>
        private System.Threading.Timer loadTimer;
        /// <summary>
        /// Fallback failure text with the store phone number appended; it is built when read, so it
        /// uses the setup loaded at that moment.
        /// </summary>
        private string orderStatusContactMsg => "Sorry, something went wrong! Please contact the restaurant at " + operationSetup.PhoneNumber + " for the status of your order";
        /// <summary>
        /// Set when the checkout time runs out; the OK button then sends the user home instead of
        /// reloading the checkout.
        /// </summary>
        bool isCheckoutTimeout = false;
        /// <summary>
        /// Passed to WarningComponent as HideCloseButton; it is set for the timeout and for a
        /// cancelled Mercury payment, so the user has to press OK.
        /// </summary>
        bool hideCloseButton = false;
        public string reCAPTCHA_response { get; set; } = string.Empty;
        string iShiftframeLoaded = string.Empty;
        /// <summary>
        /// Display value and extra CSS class of the Discounts and Rewards accordion;
        /// CouponRewardsAccordianClick toggles the two together.
        /// </summary>
        string showCouponRewardsAccordian = "none";
        string activeCouponRewardsAccordian = string.Empty;
        /// <summary>
        /// Rows shown inside that accordion; they are rebuilt from the cart and the loyalty data
        /// each time it opens.
        /// </summary>
        List<MenuChoosedItem> CouponAndRewardsMenuChoosedItems = new List<MenuChoosedItem>();
        /// <summary>
        /// Passed as the last argument to multipleSelectInitialize for the order and item
        /// instruction lists; OnAfterRenderAsync sets these to false for the defined and item setup
        /// methods.
        /// </summary>
        bool isOrderInstructionCustomTagAllowed = true;
        bool isItemInstructionCustomTagAllowed = true;
        /// <summary>
        /// Turns the warning modal into a confirm dialog for the card-must-be-present notice: a
        /// Cancel button is added, and OK goes on to card payment instead of reloading the page.
        /// </summary>
        bool IsOpenCardMustBePresentPopUp = false;
        /// <summary>
        /// Saved card token, its last four digits and the charge account number of the logged-in
        /// member, all filled by GetCustomerDetailsForCustomerOrder; the saved card and account
        /// options render only when these are set.
        /// </summary>
        string cofToken = string.Empty;
        string last4digit = string.Empty;
        string customerAccountNumber = string.Empty;
        string _captchaSiteKey;

        #endregion

        #region Inject
        [Inject] private IReservationService reservationService { get; set; }
        [Inject] private IShiftPaymentService shiftPaymentService { get; set; }
        [Inject] private ILocalSetupDataService localSetupDataService { get; set; }
        [Inject] private IPromotionService promotionService { get; set; }
        [Inject] private ILocalStorageService localStorage { get; set; }
        [Inject] private ISessionStorageService sessionStorage { get; set; }
        [Inject] private IJSRuntime JsRuntime { get; set; }
        [Inject] private IUserService userService { get; set; }
        [Inject] private ISaveOrderService saveOrderService { get; set; }
        [Inject] private IMenuService menuService { get; set; }
        [Inject] private IProcessTimeService processTimeService { get; set; }
        [Inject] private IOperationSetupService operationSetupService { get; set; }
        [Inject] private ICartService cartService { get; set; }
        [Inject] private NavigationManager NavigationManager { get; set; }
        [Inject] private IToastService toastService { get; set; }
        #endregion
        #region Model
        /// <summary>
        /// Working copies of the order. GetCartAndCustomerObj replaces them from session storage,
        /// and every item and total on the page comes from these two objects.
        /// </summary>
        private Cart cart = new Cart();
        private CustomerOrder customerOrder = new CustomerOrder();

        MenuSetup menu = new MenuSetup();
        /// <summary>
        /// Store setup parsed from local storage in OnInitializedAsync. Most render branches read
        /// it without a null check, so rendering relies on that parse having succeeded or on this
        /// empty default.
        /// </summary>
        OperationSetup operationSetup = new OperationSetup();
        /// <summary>
        /// Loaded in OnAfterRenderAsync; its CurrentTime is sent with the saved order.
        /// </summary>
        ProcessTimes processTime = new ProcessTimes();
        #endregion

        #region Render
        /// <summary>
        /// Writes the page by hand. Each sequence number is fixed for its call site, which Blazor's
        /// diffing relies on, so new elements need new, unused numbers rather than a renumbering.
        /// The main markup appears only after isInit is set. The instruction and warning modals
        /// always render, so their references are captured before any handler calls Show or Hide.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<link rel=\"stylesheet\" href=\"./css/custom.css\">");
            if (isInit)
            {
                builder.OpenElement(1, "body");
                builder.AddAttribute(2, "class", "home");
                builder.AddMarkupContent(3, "<div data-testid=\"tea-img\" class=\"se-pre-con\" style=\"display:none\"></div>\n<div class=\"header-spacer\"></div>\n");
                builder.OpenComponent<HeaderComponent>(4);
                builder.AddAttribute(5, "UserName", loggedInUserName);
                builder.AddAttribute(6, "OperationSetup", operationSetup);
                builder.AddAttribute(7, "CustomerOrder", customerOrder);
                builder.AddAttribute(8, "ProcessTime", processTime);
                // The header callbacks are built from null actions, so those header events do
                // nothing on this page.
                builder.AddAttribute(9, "RewardMenuShow", EventCallback.Factory.Create<bool>(this, (Action)null));
                builder.AddAttribute(10, "CustomerLoginEvent", EventCallback.Factory.Create<bool>(this, (Action)null));
                builder.AddAttribute(11, "PromotionEvent", EventCallback.Factory.Create<bool>(this, (Action)null));
                builder.AddComponentReferenceCapture(12, component => headerComponent = (HeaderComponent)component);
                builder.CloseComponent();
                builder.AddMarkupContent(13, "\n");

                builder.OpenElement(14, "div");
                builder.AddAttribute(15, "class", "middle-block");
                builder.OpenElement(16, "div");
                builder.AddAttribute(17, "class", "container");
                builder.OpenElement(18, "div");
                builder.AddAttribute(19, "class", "checkout-sec--block my-order--block");
                builder.AddMarkupContent(20, "<div class=\"section-title\"><h2>My Order</h2></div>\n");
                builder.OpenElement(21, "div");
                builder.AddAttribute(22, "class", "row");

                // Ordered items
                builder.OpenElement(23, "div");
                builder.AddAttribute(24, "class", "col-lg-6 col-md-12");
                builder.OpenElement(25, "div");
                builder.AddAttribute(26, "class", "checkout-prod--block");
                // Reservation orders get a date, time and guest block above the item list.
                if (customerOrder.IsReservationOrder)
                {
                    // ReservationBookedTime holds a date part and a time part joined by an
                    // underscore. The date is parsed and reformatted as MM-dd-yyyy, and Insert(2,
                    // ":") puts a colon after the first two digits, so 1930 becomes 19:30. A value
                    // without an underscore makes the index read throw.
                    string[] bookedTime = customerOrder.ReservationBookedTime.Split("_");
                    string reservationDate = Convert.ToDateTime(bookedTime[0]).ToString("MM-dd-yyyy");
                    string reservationTime = bookedTime[1].Insert(2, ":");
                    builder.OpenElement(27, "div");
                    builder.AddAttribute(28, "class", "my-order-listing add-disc-price");
                    builder.OpenElement(29, "div");
                    builder.AddAttribute(30, "class", "my--order-list-title");
                    builder.OpenElement(31, "div");
                    builder.AddAttribute(32, "class", "col-md-12");
                    builder.OpenElement(33, "h5");
                    builder.AddContent(34, "Date: ");
                    builder.AddContent(35, reservationDate);
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.AddMarkupContent(36, "\n");
                    builder.OpenElement(37, "div");
                    builder.AddAttribute(38, "class", "col-md-12");
                    builder.OpenElement(39, "h5");
                    builder.AddContent(40, "Time: ");
                    builder.AddContent(41, reservationTime);
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.AddMarkupContent(42, "\n");
                    builder.OpenElement(43, "div");
                    builder.AddAttribute(44, "class", "col-md-12");
                    builder.OpenElement(45, "h5");
                    builder.AddContent(46, "Guests: ");
                    builder.AddContent(47, customerOrder.ReservationModel.NoGuests);
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                }
                // One row per customized item; the row's remove button and instruction select are
                // both keyed on its ItemNumber.
                foreach (var menuItemCustomizationItem in customerOrder.MenuItemCustomizations)
                {
                    builder.OpenElement(48, "div");
                    builder.AddAttribute(49, "class", "my-order-listing add-disc-price");
                    builder.OpenElement(50, "div");
                    builder.AddAttribute(51, "class", "my--order-list-title");
                    builder.OpenElement(52, "h5");
                    builder.AddAttribute(53, "class", "order-title");
                    string crustName = string.Empty;
                    string sizeName = string.Empty;
                    // Size and crust names come from whichever displayed option is marked
                    // Selected; with none selected, FirstOrDefault gives null and the name stays
                    // empty.
                    if (menuItemCustomizationItem.MenuItemAttributes != null)
                    {
                        if (menuItemCustomizationItem.MenuItemAttributes.AvailableDisplayCrusts.Any())
                        {
                            crustName = menuItemCustomizationItem.MenuItemAttributes.AvailableDisplayCrusts.FirstOrDefault(s => s.Selected)?.Text;
                        }
                        if (menuItemCustomizationItem.MenuItemAttributes.AvailableDisplaySizes.Any())
                        {
                            sizeName = menuItemCustomizationItem.MenuItemAttributes.AvailableDisplaySizes.FirstOrDefault(s => s.Selected)?.Text;
                        }
                    }
                    if (menuItemCustomizationItem.Quantity > 1)
                    {
                        builder.OpenElement(54, "span");
                        builder.AddAttribute(55, "class", "extra-meal");
                        builder.AddContent(56, menuItemCustomizationItem.Quantity.ToString() + "X");
                        builder.CloseElement();
                    }
                    // Title rule: with size Large, crust Thin and item Pizza the title reads
                    // Large-Thin Pizza; with a size only it reads Large Pizza; a crust without a
                    // size is not shown.
                    if (!string.IsNullOrEmpty(sizeName) && !string.IsNullOrEmpty(crustName))
                    {
                        builder.AddContent(57, sizeName + "-" + crustName + " " + menuItemCustomizationItem.ItemName);
                    }
                    else if (!string.IsNullOrEmpty(sizeName))
                    {
                        builder.AddContent(58, sizeName + " " + menuItemCustomizationItem.ItemName);
                    }
                    else
                    {
                        builder.AddContent(59, menuItemCustomizationItem.ItemName);
                    }
                    builder.CloseElement();
                    // Prices come from the cart entry with the same ItemNumber, so cart and
                    // customer order numbering must agree, which is why CheckoutRemoveItem
                    // renumbers both lists together. A missing entry leaves both prices null.
                    string itemPrice = cart?.MenuChoosedItems?.FirstOrDefault(s => s.ItemNumber == menuItemCustomizationItem.ItemNumber)?.ItemPrice;
                    string finalPrice = cart?.MenuChoosedItems?.FirstOrDefault(s => s.ItemNumber == menuItemCustomizationItem.ItemNumber)?.FinalPrice;
                    builder.OpenElement(60, "h5");
                    builder.AddAttribute(61, "class", "order-price");
                    // Equal prices, including both null, show one price; otherwise the original
                    // price is shown struck through beside the final price.
                    if (itemPrice == finalPrice)
                    {
                        builder.OpenElement(62, "span");
                        builder.AddAttribute(63, "class", "discount-price");
                        builder.AddContent(64, "$ ");
                        builder.AddContent(65, itemPrice);
                        builder.CloseElement();
                    }
                    else
                    {
                        builder.OpenElement(66, "span");
                        builder.AddAttribute(67, "class", "regular-price del-price");
                        builder.AddContent(68, "$ ");
                        builder.AddContent(69, itemPrice);
                        builder.CloseElement();
                        builder.AddMarkupContent(70, "\n");
                        builder.OpenElement(71, "span");
                        builder.AddAttribute(72, "class", "discount-price");
                        builder.AddContent(73, "$ ");
                        builder.AddContent(74, finalPrice);
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                    builder.CloseElement();
                    if (!displaySpinner)
                    {
                        builder.OpenElement(75, "div");
                        builder.AddAttribute(76, "class", "my--order-list-btn");
                        builder.OpenElement(77, "a");
                        builder.AddAttribute(78, "href", "javascript:;");
                        builder.AddAttribute(79, "data-testid", "checkout-remove-item-btn-click");
                        builder.AddAttribute(80, "class", "btn sm-btn");
                        // Each lambda captures its own loop variable, so every button removes the
                        // item of its own row; false means the whole item goes, not only its
                        // coupon.
                        builder.AddAttribute(81, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => CheckoutRemoveItem(menuItemCustomizationItem.ItemNumber, false)));
                        builder.AddMarkupContent(82, "<i class=\"fas fa-trash-alt\"></i>");
                        builder.CloseElement();
                        builder.CloseElement();
                    }
                    if (menuItemCustomizationItem.CustomizeMenuOptions.Count() > 0)
                    {
                        builder.OpenElement(83, "div");
                        builder.AddAttribute(84, "class", "my--order-list-desc");
                        // Options are fetched for both halves up front; the second half's options
                        // are shown only for half-and-half items.
                        List<string> halfOneOptions = GetSelectedOptions(1, menuItemCustomizationItem);
                        List<string> halfTwoOptions = GetSelectedOptions(2, menuItemCustomizationItem);
                        if (menuItemCustomizationItem.IsHalfAndHalfPizza)
                        {
                            builder.OpenElement(85, "h4");
                            builder.OpenElement(86, "span");
                            builder.AddContent(87, "Half One (");
                            builder.AddContent(88, menuItemCustomizationItem.HalfOneSelectedItemName);
                            builder.AddContent(89, ")");
                            builder.CloseElement();
                            builder.CloseElement();
                        }
                        if (halfOneOptions.Any())
                        {
                            builder.OpenElement(90, "p");
                            // The joined options are added as MarkupString, so they render as HTML
                            // rather than as escaped text.
                            builder.AddContent(91, (MarkupString)string.Join(",", halfOneOptions));
                            builder.CloseElement();
                            // Options of an option-as-item choice appear only under half one, and
                            // only when half one has options of its own.
                            if (menuItemCustomizationItem.OptionAsMenuItemOptions.Any())
                            {
                                List<string> optionOptions = GetSelectedOptions(1, menuItemCustomizationItem, true);
                                if (optionOptions.Any())
                                {
                                    builder.OpenElement(92, "p");
                                    builder.AddContent(93, (MarkupString)string.Join(",", optionOptions));
                                    builder.CloseElement();
                                }
                            }
                        }
                        builder.AddMarkupContent(94, "<br>");
                        if (menuItemCustomizationItem.IsHalfAndHalfPizza)
                        {
                            builder.OpenElement(95, "h4");
                            builder.OpenElement(96, "span");
                            builder.AddContent(97, "Half Two (");
                            builder.AddContent(98, menuItemCustomizationItem.HalfTwoSelectedItemName);
                            builder.AddContent(99, ")");
                            builder.CloseElement();
                            builder.CloseElement();
                            if (halfTwoOptions.Any())
                            {
                                builder.OpenElement(100, "p");
                                builder.AddContent(101, (MarkupString)string.Join(",", halfTwoOptions));
                                builder.CloseElement();
                            }
                        }
                        builder.CloseElement();
                    }
                    else
                    {
                        builder.AddMarkupContent(102, "<div class=\"my--order-list-desc\"><p>&nbsp;</p>\n<br></div>");
                    }
                    builder.AddMarkupContent(103, "<br>");
                    // Item instructions show unless the setup method is no, compared without
                    // regard to case; a null method makes ToLower throw.
                    if (operationSetup.ItemInstructionMethod.ToLower() != "no")
                    {
                        builder.AddMarkupContent(104, "<br>\n");
                        builder.OpenElement(105, "div");
                        builder.AddAttribute(106, "class", "extr-info--block");
                        builder.OpenElement(107, "div");
                        builder.AddAttribute(108, "class", "form-group");
                        builder.AddMarkupContent(109, "<label>Item Instructions</label>\n");
                        builder.OpenElement(110, "div");
                        builder.AddAttribute(111, "class", "multi-select-block");
                        builder.OpenElement(112, "select");
                        // The id carries the ItemNumber; SetItemInstruction,
                        // OnSaveItemInstructionsClick and the length check in OnPlaceOrderClick
                        // all find the select through it.
                        builder.AddAttribute(113, "id", "itemInstructions_" + menuItemCustomizationItem.ItemNumber);
                        builder.AddAttribute(114, "class", "itemInstructions multi-select-control");
                        builder.AddAttribute(115, "name", "itemInstruction[]");
                        builder.AddAttribute(116, "multiple", "multiple");
                        foreach (string instruction in menuItemCustomizationItem.Instructions)
                        {
                            builder.OpenElement(117, "option");
                            builder.AddAttribute(118, "value", instruction);
                            builder.AddContent(119, instruction);
                            builder.CloseElement();
                        }
                        builder.CloseElement();
                        builder.CloseElement();
                        builder.AddMarkupContent(120, "\n");
                        builder.OpenElement(121, "label");
                        builder.AddAttribute(122, "for", "inputname");
                        // Both error labels start hidden and are addressed by ids built from the
                        // same ItemNumber.
                        builder.AddAttribute(123, "id", "itemInstructions_" + menuItemCustomizationItem.ItemNumber + "_Msg");
                        builder.AddAttribute(124, "style", "color:red;display:none");
                        builder.AddContent(125, "Item Instructions cannot be longer than 200 characters.");
                        builder.CloseElement();
                        builder.AddMarkupContent(126, "\n");
                        builder.OpenElement(127, "label");
                        builder.AddAttribute(128, "for", "inputname");
                        builder.AddAttribute(129, "id", "itemInstructions_" + menuItemCustomizationItem.ItemNumber + "_SpecialCharMsg");
                        builder.AddAttribute(130, "style", "color:red;display:none");
                        builder.AddContent(131, "Item Instructions cannot allow special character");
                        builder.CloseElement();
                        builder.CloseElement();
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(132, "\n");

                // Extra information, promotions, tips and totals
                builder.OpenElement(133, "div");
                builder.AddAttribute(134, "class", "col-lg-6 col-md-12");
                builder.OpenElement(135, "div");
                builder.AddAttribute(136, "class", "checkout-prod--block");
                builder.OpenElement(137, "div");
                builder.AddAttribute(138, "class", "extr-info--block");
                builder.AddMarkupContent(139, "<h4>Extra Information</h4>");
                // The order instruction select appears unless the setup method is no; its options
                // come from orderInstructionData.
                if (operationSetup.OrderInstructionMethod.ToLower() != "no")
                {
                    builder.OpenElement(140, "div");
                    builder.AddAttribute(141, "class", "form-group");
                    builder.AddMarkupContent(142, "<label>Order Instructions</label>\n");
                    builder.OpenElement(143, "div");
                    builder.AddAttribute(144, "class", "multi-select-block");
                    builder.OpenElement(145, "select");
                    builder.AddAttribute(146, "id", "instructList");
                    builder.AddAttribute(147, "class", "multi-select-control");
                    builder.AddAttribute(148, "name", "orderInstruction[]");
                    builder.AddAttribute(149, "multiple", "multiple");
                    foreach (string instruction in orderInstructionData)
                    {
                        builder.OpenElement(150, "option");
                        builder.AddAttribute(151, "value", instruction);
                        builder.AddContent(152, instruction);
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.AddMarkupContent(153, "\n");
                    builder.OpenElement(154, "label");
                    builder.AddAttribute(155, "for", "inputname");
                    // OnPlaceOrderClick sets the display values these two labels use.
                    builder.AddAttribute(156, "style", "color:red;display:" + orderInstructionsLengthShow);
                    builder.AddContent(157, "Order Instructions cannot be longer than 200 characters.");
                    builder.CloseElement();
                    builder.AddMarkupContent(158, "\n");
                    builder.OpenElement(159, "label");
                    builder.AddAttribute(160, "for", "inputname");
                    builder.AddAttribute(161, "style", "color:red;display:" + orderInstructionsSpecialChar);
                    builder.AddContent(162, "Order Instructions cannot allow special character");
                    builder.CloseElement();
                    builder.CloseElement();
                }
                // The loyalty number input shows only for non-reservation orders, with loyalty
                // turned on in the setup and no stored rewards for the user.
                if (!customerOrder.IsReservationOrder && !isUserRewardExist && !string.IsNullOrEmpty(operationSetup.LoyaltyExists) && operationSetup.LoyaltyExists == "1" && operationSetup.loyaltyEnabled)
                {
                    builder.OpenElement(163, "div");
                    builder.AddAttribute(164, "class", "form-group");
                    builder.AddMarkupContent(165, "<label>Loyalty Card Number</label>\n");
                    builder.OpenElement(166, "input");
                    builder.AddAttribute(167, "type", "text");
                    builder.AddAttribute(168, "id", "loyaltyCardNumber");
                    builder.AddAttribute(169, "class", "form-control");
                    builder.AddAttribute(170, "maxlength", "20");
                    // The value attribute, the onchange binder and SetUpdatesAttributeName
                    // together form the hand-written version of a two-way bind.
                    builder.AddAttribute(171, "value", BindConverter.FormatValue(loyaltyCardNumber));
                    builder.AddAttribute(172, "onchange", EventCallback.Factory.CreateBinder(this, value => loyaltyCardNumber = value, loyaltyCardNumber));
                    builder.SetUpdatesAttributeName("value");
                    builder.CloseElement();
                    builder.AddMarkupContent(173, "\n");
                    builder.OpenElement(174, "label");
                    builder.AddAttribute(175, "for", "inputname");
                    builder.AddAttribute(176, "style", "color:red;display:" + loyaltyNumber);
                    builder.AddContent(177, "Loyalty Card Number allow only numbers");
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.AddMarkupContent(178, "\n");
                builder.OpenElement(179, "div");
                builder.AddAttribute(180, "class", "promote-code--block");
                // Point and cash discounts are added together for the Reward row;
                // Convert.ToDecimal turns a null string into 0.
                decimal rewardDiscount = Convert.ToDecimal(cart.PointDiscount) + Convert.ToDecimal(cart.CashDiscount);
                if (operationSetup.ShowPromoBox == "1")
                {
                    builder.OpenElement(181, "div");
                    builder.AddAttribute(182, "class", "form-group d-flex flex-wrap");
                    builder.OpenElement(183, "input");
                    builder.AddAttribute(184, "type", "text");
                    builder.AddAttribute(185, "class", "form-control");
                    builder.AddAttribute(186, "id", "promoCode");
                    builder.AddAttribute(187, "placeholder", "Promo Code");
                    builder.AddAttribute(188, "value", BindConverter.FormatValue(promoCode));
                    builder.AddAttribute(189, "onchange", EventCallback.Factory.CreateBinder(this, value => promoCode = value, promoCode));
                    builder.SetUpdatesAttributeName("value");
                    builder.CloseElement();
                    // The submit link and the loader image exclude each other on showLoader.
                    if (!showLoader)
                    {
                        builder.OpenElement(190, "a");
                        builder.AddAttribute(191, "href", "javascript:;");
                        builder.AddAttribute(192, "class", "btn checkount-btn");
                        builder.AddAttribute(193, "data-testid", "promotion-code-btn-click");
                        builder.AddAttribute(194, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnPromotionCodeClick));
                        builder.AddContent(195, "submit code");
                        builder.CloseElement();
                    }
                    if (showLoader)
                    {
                        builder.AddMarkupContent(196, "<a href=\"javascript:;\" class=\"loader\"><img src=\"/images/Loader-Circle.gif\"></a>");
                    }
                    builder.OpenElement(197, "label");
                    builder.AddAttribute(198, "for", "inputpassword");
                    builder.AddAttribute(199, "style", "color:" + (promoApplied ? "green" : "red"));
                    builder.AddContent(200, promoMsg);
                    builder.CloseElement();
                    builder.AddMarkupContent(201, "\n");
                    builder.OpenElement(202, "label");
                    builder.AddAttribute(203, "for", "inputname");
                    builder.AddAttribute(204, "style", "color:red;display:" + promoCodeSpecialChar);
                    builder.AddContent(205, "Promo Code cannot allow special character");
                    builder.CloseElement();
                    builder.CloseElement();
                }
                // The discount amount is compared as text, so only the exact string 0.00 hides the
                // accordion; reservations never show it.
                if (cart.DiscountAmount != "0.00" && !customerOrder.IsReservationOrder)
                {
                    builder.OpenElement(206, "div");
                    builder.AddAttribute(207, "class", "product-detail-modal product-details");
                    builder.OpenElement(208, "div");
                    builder.AddAttribute(209, "class", "product-detail-block other-menu-item");
                    builder.AddAttribute(210, "style", "padding:0px !important ; padding-top:20px !important ");
                    builder.OpenElement(211, "div");
                    builder.AddAttribute(212, "class", "detail-section");
                    builder.OpenElement(213, "div");
                    builder.AddAttribute(214, "class", "choose-options-tabs");
                    builder.OpenElement(215, "div");
                    builder.AddAttribute(216, "class", "set");
                    builder.OpenElement(217, "div");
                    builder.AddAttribute(218, "class", "content-title " + activeCouponRewardsAccordian);
                    builder.AddAttribute(219, "style", "background:floralwhite");
                    builder.AddAttribute(220, "data-testid", "accordian-section-two-click");
                    builder.AddAttribute(221, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CouponRewardsAccordianClick));
                    builder.OpenElement(222, "h5");
                    builder.AddAttribute(223, "style", "color:green");
                    builder.AddMarkupContent(224, "Discounts & Rewards ($");
                    builder.AddContent(225, cart.DiscountAmount);
                    builder.AddMarkupContent(226, ")<br><span class=\"choosed-category-option-span\"></span>");
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.AddMarkupContent(227, "\n");
                    builder.OpenElement(228, "div");
                    builder.AddAttribute(229, "class", "set-content");
                    builder.AddAttribute(230, "style", "display: " + showCouponRewardsAccordian + ";");
                    // Rows come from CouponAndRewardsMenuChoosedItems, which is filled only when
                    // the accordion opens.
                    foreach (var item in CouponAndRewardsMenuChoosedItems)
                    {
                        builder.OpenElement(231, "div");
                        builder.AddAttribute(232, "class", "choose-options-box ");
                        builder.AddAttribute(233, "style", "background:floralwhite");
                        // Entries with an ItemPrice are cart items: reward coupon items show the
                        // name and final price in blue, and other items show the original price,
                        // name and final price in green. Entries without an ItemPrice are the
                        // loyalty rows built by CouponRewardsAccordianClick and show in blue.
                        if (!string.IsNullOrEmpty(item.ItemPrice))
                        {
                            if (IsRewardCoupon(item.ItemNumber))
                            {
                                builder.OpenElement(234, "h6");
                                builder.AddAttribute(235, "class");
                                builder.AddAttribute(236, "style", "color:dodgerblue");
                                builder.AddAttribute(237, "data-testid", "accordian-section-three-click");
                                builder.AddContent(238, item.MenuItemName);
                                builder.AddContent(239, " ($ ");
                                builder.AddContent(240, item.FinalPrice);
                                builder.AddContent(241, ")");
                                builder.CloseElement();
                            }
                            else
                            {
                                builder.OpenElement(242, "h6");
                                builder.AddAttribute(243, "class");
                                builder.AddAttribute(244, "style", "color:green");
                                builder.AddAttribute(245, "data-testid", "accordian-section-three-click");
                                builder.AddContent(246, "$ ");
                                builder.AddContent(247, item.ItemPrice);
                                builder.AddContent(248, " ");
                                builder.AddContent(249, item.MenuItemName);
                                builder.AddContent(250, " ($ ");
                                builder.AddContent(251, item.FinalPrice);
                                builder.AddContent(252, ")");
                                builder.CloseElement();
                            }
                        }
                        else
                        {
                            builder.OpenElement(253, "h6");
                            builder.AddAttribute(254, "class");
                            builder.AddAttribute(255, "style", "color:dodgerblue");
                            builder.AddAttribute(256, "data-testid", "accordian-section-three-click");
                            builder.AddContent(257, item.MenuItemName);
                            builder.AddContent(258, " ($ ");
                            builder.AddContent(259, item.FinalPrice);
                            builder.AddContent(260, ")");
                            builder.CloseElement();
                        }
                        builder.OpenElement(261, "a");
                        builder.AddAttribute(262, "href", "javascript:;");
                        builder.AddAttribute(263, "data-testid", "category-optionChange-remove-2-click");
                        builder.AddAttribute(264, "class", "remove-icon");
                        // Passing true keeps the item and removes only its coupon or reward, after
                        // which the cart is priced again.
                        builder.AddAttribute(265, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => CheckoutRemoveItem(item.ItemNumber, true)));
                        builder.AddContent(266, "x");
                        builder.CloseElement();
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();

                // Tips are not offered on reservation orders.
                if (!customerOrder.IsReservationOrder)
                {
                    builder.OpenElement(267, "div");
                    builder.AddAttribute(268, "class", "tips--block");
                    if (operationSetup?.tipBtnsList?.Count > 0)
                    {
                        builder.OpenElement(269, "ul");
                        foreach (string tipItem in operationSetup.tipBtnsList)
                        {
                            builder.OpenElement(270, "li");
                            builder.OpenElement(271, "a");
                            builder.AddAttribute(272, "style", "color:#636466 !important;");
                            builder.AddAttribute(273, "href", "javascript:;");
                            builder.AddAttribute(274, "data-testid", "add-tip-btn-click");
                            // A button is marked when its text equals tipSelectedBtn written as
                            // text, so only whole-number button values can be marked.
                            builder.AddAttribute(275, "class", tipSelectedBtn.ToString() == tipItem.ToString() ? "tip-selected" : "");
                            // Preset buttons go through AddTip as NotCustom, with the button text
                            // as the value.
                            builder.AddAttribute(276, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddTip(tipItem.ToString(), "NotCustom")));
                            // When tipValues is Percentage the label gets a percent sign;
                            // otherwise the button text is shown as it is.
                            builder.AddContent(277, operationSetup.tipValues == "Percentage" ? tipItem + "%" : tipItem);
                            builder.CloseElement();
                            builder.CloseElement();
                        }
                        builder.OpenElement(278, "li");
                        builder.OpenElement(279, "a");
                        builder.AddAttribute(280, "href", "javascript:;");
                        builder.AddAttribute(281, "data-testid", "add-no-tip-btn-click");
                        builder.AddAttribute(282, "class", tipSelectedBtn == 0 ? "tip-selected" : "");
                        builder.AddAttribute(283, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddTip("NoTip", "NoTip")));
                        builder.AddContent(284, "No Tip");
                        builder.CloseElement();
                        builder.CloseElement();
                        builder.CloseElement();
                    }
                    if (operationSetup.tipAllowed == "1")
                    {
                        builder.OpenElement(285, "div");
                        builder.AddAttribute(286, "class", "custom-tips--block d-flex flex-wrap");
                        builder.OpenElement(287, "input");
                        builder.AddAttribute(288, "type", "text");
                        // The pattern allows a whole number without a leading zero, a lone 0, or a
                        // fraction of up to two digits, with an optional trailing point. So 5,
                        // 12.50, 12. and .5 pass, but 05 fails: the whole-number branch refuses a
                        // leading 0, and a lone 0 must end the value. On any invalid keystroke the
                        // oninput handler empties the box.
                        builder.AddAttribute(289, "pattern", @"^((?!0)\d{1,10}|0|\.\d{1,2})($|\.$|\.\d{1,2}$)");
                        builder.AddAttribute(290, "oninput", "validity.valid || (value = '');");
                        builder.AddAttribute(291, "class", "form-control");
                        builder.AddAttribute(292, "placeholder", "Add Custom Tip");
                        builder.AddAttribute(293, "value", BindConverter.FormatValue(customTip));
                        builder.AddAttribute(294, "onchange", EventCallback.Factory.CreateBinder(this, value => customTip = value, customTip));
                        builder.SetUpdatesAttributeName("value");
                        builder.CloseElement();
                        builder.AddMarkupContent(295, "\n");
                        builder.OpenElement(296, "a");
                        builder.AddAttribute(297, "href", "javascript:;");
                        builder.AddAttribute(298, "data-testid", "add-custom-tip-btn-click");
                        builder.AddAttribute(299, "class", "btn sm-btn");
                        builder.AddAttribute(300, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddTip(customTip.ToString(), "Custom")));
                        builder.AddContent(301, "Add");
                        builder.CloseElement();
                        builder.AddMarkupContent(302, "\n");
                        builder.OpenElement(303, "a");
                        builder.AddAttribute(304, "href", "javascript:;");
                        builder.AddAttribute(305, "data-testid", "reset-tip-btn-click");
                        builder.AddAttribute(306, "class", "btn sm-btn clear-text");
                        // Reset passes true because the tip now inside cart.Total was added on
                        // this page and has to come out before the default tip is applied.
                        builder.AddAttribute(307, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ResettoDefaultValue(true)));
                        builder.AddContent(308, "Reset");
                        builder.CloseElement();
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                }

                builder.OpenElement(309, "div");
                builder.AddAttribute(310, "class", "subtotal--block");
                builder.OpenElement(311, "div");
                builder.AddAttribute(312, "class", "subtotal-listing--tr");
                builder.AddMarkupContent(313, "<p><strong>Subtotal</strong></p>\n");
                builder.OpenElement(314, "p");
                builder.AddAttribute(315, "data-testid", "subtotal-amt");
                builder.AddContent(316, "$");
                builder.AddContent(317, cart.SubTotal);
                builder.CloseElement();
                builder.CloseElement();
                // The discount, tax, extra charge and tip rows show only when their text is
                // neither empty nor exactly 0.00.
                if (!string.IsNullOrWhiteSpace(cart?.DiscountAmount) && cart.DiscountAmount != "0.00")
                {
                    builder.OpenElement(318, "div");
                    builder.AddAttribute(319, "class", "subtotal-listing--tr");
                    builder.AddMarkupContent(320, "<p><strong>Discount</strong></p>\n");
                    builder.OpenElement(321, "p");
                    builder.AddAttribute(322, "data-testid", "sub-discount-amt");
                    builder.AddContent(323, "- $");
                    builder.AddContent(324, cart.DiscountAmount);
                    builder.CloseElement();
                    builder.CloseElement();
                }
                if (rewardDiscount > 0)
                {
                    builder.OpenElement(325, "div");
                    builder.AddAttribute(326, "class", "subtotal-listing--tr");
                    builder.AddMarkupContent(327, "<p><strong>Reward</strong></p>\n");
                    builder.OpenElement(328, "p");
                    builder.AddAttribute(329, "data-testid", "sub-discount-amt");
                    builder.AddContent(330, "- $");
                    builder.AddContent(331, rewardDiscount);
                    builder.CloseElement();
                    builder.CloseElement();
                }
                if (!string.IsNullOrWhiteSpace(cart?.TaxAmount) && cart.TaxAmount != "0.00")
                {
                    builder.OpenElement(332, "div");
                    builder.AddAttribute(333, "class", "subtotal-listing--tr");
                    builder.AddMarkupContent(334, "<p><strong>Taxes</strong></p>\n");
                    builder.OpenElement(335, "p");
                    builder.AddAttribute(336, "data-testid", "taxes-amt");
                    builder.AddContent(337, "$");
                    builder.AddContent(338, cart.TaxAmount);
                    builder.CloseElement();
                    builder.CloseElement();
                }
                if (!string.IsNullOrWhiteSpace(cart?.ExtraCharges) && cart.ExtraCharges != "0.00")
                {
                    builder.OpenElement(339, "div");
                    builder.AddAttribute(340, "class", "subtotal-listing--tr");
                    builder.AddMarkupContent(341, "<p><strong>Extra Charge</strong></p>\n");
                    builder.OpenElement(342, "p");
                    builder.AddAttribute(343, "data-testid", "extra-charge-amt");
                    builder.AddContent(344, "$");
                    builder.AddContent(345, cart.ExtraCharges);
                    builder.CloseElement();
                    builder.CloseElement();
                }
                if (!customerOrder.IsReservationOrder && !string.IsNullOrWhiteSpace(cart?.TipAmount) && cart.TipAmount != "0.00")
                {
                    builder.OpenElement(346, "div");
                    builder.AddAttribute(347, "class", "subtotal-listing--tr");
                    builder.AddMarkupContent(348, "<p><strong>Tip</strong></p>\n");
                    builder.OpenElement(349, "p");
                    builder.AddAttribute(350, "data-testid", "tip-amt");
                    builder.AddContent(351, "$");
                    builder.AddContent(352, cart.TipAmount);
                    builder.CloseElement();
                    builder.CloseElement();
                }
                // Reservations show the deposit from the setup as a row of its own.
                if (customerOrder.IsReservationOrder && !string.IsNullOrEmpty(customerOrder.ReservationBookedTime))
                {
                    builder.OpenElement(353, "div");
                    builder.AddAttribute(354, "class", "subtotal-listing--tr");
                    builder.AddMarkupContent(355, "<p><strong>Reservation Deposit</strong></p>\n");
                    builder.OpenElement(356, "p");
                    builder.AddAttribute(357, "data-testid", "tip-amt");
                    builder.AddContent(358, "$");
                    builder.AddContent(359, operationSetup.ReservationDeposit);
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.OpenElement(360, "div");
                builder.AddAttribute(361, "class", "subtotal-listing--tr total--tr");
                builder.AddMarkupContent(362, "<p><strong>Total</strong></p>\n");
                builder.OpenElement(363, "p");
                builder.AddAttribute(364, "data-testid", "total-amt");
                builder.AddContent(365, "$");
                // For reservations the deposit is added to the displayed total here, and
                // cart.Total itself is left unchanged; other orders show cart.Total as stored.
                builder.AddContent(366, !customerOrder.IsReservationOrder
                    ? cart.Total
                    : (Convert.ToDecimal(cart.Total) + Convert.ToDecimal(operationSetup.ReservationDeposit)).ToString());
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(367, "\n");

                builder.OpenElement(368, "div");
                builder.AddAttribute(369, "class", "checkout-sec--block");
                if (!string.IsNullOrWhiteSpace(operationSetup.OptionalCheckoutMessage))
                {
                    builder.OpenElement(370, "div");
                    builder.AddAttribute(371, "style", "text-align:center;font-weight: 600;font-size: 1.5em;");
                    builder.AddContent(372, operationSetup.OptionalCheckoutMessage);
                    builder.CloseElement();
                }
                builder.CloseElement();

                // Payment
                if (cart.Total != "0.00")
                {
                    // This block sits inside the test for a total other than exactly 0.00, so a
                    // zero total shows no payment choices; OnPlaceOrderClick then records the
                    // order as Cash.
                    builder.OpenElement(373, "div");
                    builder.AddAttribute(374, "class", "checkout-sec--block payment--block");
                    builder.AddMarkupContent(375, "<div class=\"section-title\"><h2>Payment</h2></div>\n");
                    builder.OpenElement(376, "div");
                    builder.AddAttribute(377, "class", "payment-method--block");
                    builder.AddAttribute(378, "role", "tablist");
                    builder.OpenElement(379, "div");
                    builder.AddAttribute(380, "class", "recap-payment--block");
                    // The saved card choice needs Charge among the payment types, the i4go
                    // gateway, card-on-file turned on in the setup, and both a stored token and
                    // last four digits for the member.
                    if ((paymentType?.Any(x => x == "Charge") ?? false) && isShiftPaymentGateway && operationSetup.CardOnFile == "1"
                        && !string.IsNullOrWhiteSpace(cofToken) && !string.IsNullOrWhiteSpace(last4digit))
                    {
                        builder.OpenElement(381, "div");
                        builder.AddAttribute(382, "class", "recap__payment_method saved-card-payment");
                        builder.OpenElement(383, "div");
                        builder.AddAttribute(384, "class", "form-group");
                        builder.OpenElement(385, "div");
                        builder.AddAttribute(386, "class", "custom-control custom-radio");
                        // These raw-markup radios have no Blazor handler and only call the page
                        // script's onPaymentType; on the C# side, OrderPaymentType is set only
                        // through the JS-invokable SetPaymentType and inside OnPlaceOrderClick.
                        builder.AddMarkupContent(387, "<input type=\"radio\" class=\"custom-control-input\" id=\"savedcreditcardmethod\" value=\"saved-credit-card-method\" name=\"payment\" data-testid=\"save-credit-card-payment\" onclick=\"onPaymentType('SaveToken')\">\n");
                        builder.OpenElement(388, "label");
                        builder.AddAttribute(389, "class", "custom-control-label");
                        builder.AddAttribute(390, "for", "savedcreditcardmethod");
                        builder.OpenElement(391, "span");
                        builder.AddMarkupContent(392, "<img src=\"images/creditcard.png\">\n");
                        builder.OpenElement(393, "div");
                        builder.AddAttribute(394, "class", "saved-card-text");
                        builder.AddMarkupContent(395, "\nSaved Credit Card\n");
                        builder.OpenElement(396, "span");
                        builder.AddAttribute(397, "class", "small_text");
                        builder.AddContent(398, "Card ending in ");
                        builder.AddContent(399, last4digit);
                        builder.CloseElement();
                        builder.CloseElement();
                        builder.CloseElement();
                        builder.CloseElement();
                        builder.CloseElement();
                        builder.CloseElement();
                        builder.CloseElement();
                    }
                    // Charge to Account shows whenever the member record carries an account
                    // number; OnPlaceOrderClick then uses that number as the card number.
                    if (!string.IsNullOrEmpty(customerAccountNumber))
                    {
                        builder.AddMarkupContent(400, "<div class=\"recap__payment_method\"><div class=\"form-group\"><div class=\"custom-control custom-radio\">"
                            + "<input type=\"radio\" class=\"custom-control-input\" id=\"chargetoaccount\" value=\"charge-to-account\" name=\"payment\" data-testid=\"charge-to-account\" onclick=\"onPaymentType('Account')\">\n"
                            + "<label class=\"custom-control-label\" for=\"chargetoaccount\"><span><img src=\"./images/chargeonaccount.png\">\nCharge to Account\n</span></label></div></div></div>");
                    }
                    foreach (string paymentMethod in paymentType)
                    {
                        if (!customerOrder.IsReservationOrder)
                        {
                            // Cash and check are hidden for prepaid orders, as
                            // IsPrepayPaymentMethod decides.
                            if (!IsPrepayPaymentMethod())
                            {
                                if (paymentMethod == "Cash")
                                {
                                    builder.AddMarkupContent(401, "<div class=\"recap__payment_method\"><div class=\"form-group\"><div class=\"custom-control custom-radio\">"
                                        + "<input type=\"radio\" class=\"custom-control-input\" id=\"paymentmethod\" value=\"payment-method\" name=\"payment\" data-testid=\"cash-payment\" onclick=\"onPaymentType('Cash')\">\n"
                                        + "<label class=\"custom-control-label\" for=\"paymentmethod\"><span><img src=\"./images/payonreceipt.png\">\nPay on receipt\n</span></label></div></div></div>");
                                }
                                if (paymentMethod == "Check")
                                {
                                    builder.AddMarkupContent(402, "<div class=\"recap__payment_method\"><div class=\"form-group\"><div class=\"custom-control custom-radio\">"
                                        + "<input type=\"radio\" class=\"custom-control-input\" id=\"checkmethod\" value=\"check-method\" name=\"payment\" data-testid=\"check-payment\" onclick=\"onPaymentType('Check')\">\n"
                                        + "<label class=\"custom-control-label\" for=\"checkmethod\"><span><img src=\"./images/check.png\">\nCheck\n</span></label></div></div></div>");
                                }
                            }
                            // Gift card uses a Blazor handler, onGiftCardClick, unlike the cash
                            // and check radios.
                            if (paymentMethod == "GiftCard")
                            {
                                builder.OpenElement(403, "div");
                                builder.AddAttribute(404, "class", "recap__payment_method");
                                builder.OpenElement(405, "div");
                                builder.AddAttribute(406, "class", "form-group");
                                builder.OpenElement(407, "div");
                                builder.AddAttribute(408, "class", "custom-control custom-radio");
                                builder.OpenElement(409, "input");
                                builder.AddAttribute(410, "type", "radio");
                                builder.AddAttribute(411, "class", "custom-control-input");
                                builder.AddAttribute(412, "id", "giftcardmethod");
                                builder.AddAttribute(413, "value", "gift-card-method");
                                builder.AddAttribute(414, "name", "payment");
                                builder.AddAttribute(415, "data-testid", "giftcard-payment");
                                builder.AddAttribute(416, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onGiftCardClick));
                                builder.CloseElement();
                                builder.AddMarkupContent(417, "\n");
                                builder.AddMarkupContent(418, "<label class=\"custom-control-label\" for=\"giftcardmethod\"><span><img src=\"./images/giftcard.png\">\nGift Card\n</span></label>");
                                builder.CloseElement();
                                builder.CloseElement();
                                builder.AddMarkupContent(419, "\n");
                                builder.OpenElement(420, "div");
                                builder.AddAttribute(421, "class", "recap--payment-form");
                                builder.AddAttribute(422, "id", "gift-card-method");
                                builder.OpenElement(423, "div");
                                builder.AddAttribute(424, "class", "form-group");
                                builder.OpenElement(425, "div");
                                builder.AddAttribute(426, "class", "row");
                                builder.OpenElement(427, "div");
                                builder.AddAttribute(428, "class", "col-md-12");
                                builder.OpenElement(429, "div");
                                builder.AddAttribute(430, "class", "panel panel-default");
                                builder.OpenElement(431, "div");
                                builder.AddAttribute(432, "class", "panel-body");
                                builder.OpenElement(433, "form");
                                builder.AddAttribute(434, "id", "payment_form2");
                                // With the i4go gateway, the gift card is entered in a gateway
                                // frame placed in i4goFrame_GC. Otherwise a plain card number box
                                // is bound to customerOrder.CardNumber and checked for emptiness
                                // on submit.
                                if (isShiftPaymentGateway)
                                {
                                    builder.AddMarkupContent(435, "<div id=\"i4goFrame_GC\"></div>");
                                }
                                else
                                {
                                    builder.OpenElement(436, "div");
                                    builder.AddAttribute(437, "class", "col-md-6");
                                    builder.OpenElement(438, "div");
                                    builder.AddAttribute(439, "class", "form-group");
                                    builder.AddMarkupContent(440, "<label for=\"cardNumber\">Card Number</label>\n");
                                    builder.OpenElement(441, "div");
                                    builder.AddAttribute(442, "class", "input-group");
                                    builder.OpenElement(443, "input");
                                    builder.AddAttribute(444, "type", "tel");
                                    builder.AddAttribute(445, "class", "form-control");
                                    builder.AddAttribute(446, "data-token", "card_number");
                                    builder.AddAttribute(447, "placeholder", "Valid Card Number");
                                    builder.AddAttribute(448, "required");
                                    builder.AddAttribute(449, "autofocus");
                                    builder.AddAttribute(450, "value", BindConverter.FormatValue(customerOrder.CardNumber));
                                    builder.AddAttribute(451, "onchange", EventCallback.Factory.CreateBinder(this, value => customerOrder.CardNumber = value, customerOrder.CardNumber));
                                    builder.SetUpdatesAttributeName("value");
                                    builder.CloseElement();
                                    builder.CloseElement();
                                    builder.AddMarkupContent(452, "\n");
                                    builder.OpenElement(453, "label");
                                    builder.AddAttribute(454, "style", "display : " + (showGiftCardNumberValidation ? "block" : "none") + ";color:red");
                                    builder.AddAttribute(455, "for", "giftCardNumberValidation");
                                    builder.AddContent(456, "Card Number is reuired.");
                                    builder.CloseElement();
                                    builder.CloseElement();
                                    builder.CloseElement();
                                }
                                builder.CloseElement();
                                builder.CloseElement();
                                builder.CloseElement();
                                builder.CloseElement();
                                builder.CloseElement();
                                builder.CloseElement();
                                builder.CloseElement();
                                builder.CloseElement();
                            }
                        }
                        // Charge is offered for reservations too, unlike cash, check and gift
                        // card.
                        if (paymentMethod == "Charge")
                        {
                            builder.OpenElement(457, "div");
                            builder.AddAttribute(458, "class", "recap__payment_method");
                            builder.OpenElement(459, "div");
                            builder.AddAttribute(460, "class", "form-group");
                            builder.OpenElement(461, "div");
                            builder.AddAttribute(462, "class", "custom-control custom-radio");
                            builder.OpenElement(463, "input");
                            builder.AddAttribute(464, "type", "radio");
                            builder.AddAttribute(465, "class", "custom-control-input");
                            builder.AddAttribute(466, "id", "creditcardmethod");
                            builder.AddAttribute(467, "data-testid", "mercury-payment");
                            builder.AddAttribute(468, "value", "credit-card-method");
                            builder.AddAttribute(469, "name", "payment");
                            // Choosing credit card goes first through CheckCardMustBePresent,
                            // which may ask for confirmation before any gateway loads.
                            builder.AddAttribute(470, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CheckCardMustBePresent));
                            builder.CloseElement();
                            builder.AddMarkupContent(471, "\n");
                            builder.OpenElement(472, "label");
                            builder.AddAttribute(473, "class", "custom-control-label");
                            builder.AddAttribute(474, "for", "creditcardmethod");
                            builder.OpenElement(475, "span");
                            builder.AddMarkupContent(476, "<img src=\"./images/creditcard.png\">\nCredit Card ");
                            // A nonzero ExtraFeeRate is announced here, and OnPlaceOrderClick adds
                            // a fee at the same rate to card orders as ExtraFee.
                            builder.AddContent(477, operationSetup.ExtraFeeRate != "0" ? "(" + operationSetup.ExtraFeeRate + "% Service Fee Will Be Added)" : "");
                            builder.CloseElement();
                            builder.CloseElement();
                            builder.CloseElement();
                            builder.CloseElement();
                            builder.AddMarkupContent(478, "\n");
                            builder.OpenElement(479, "div");
                            builder.AddAttribute(480, "class", "recap--payment-form");
                            builder.AddAttribute(481, "id", "credit-card-method");
                            builder.OpenElement(482, "div");
                            builder.AddAttribute(483, "class", "form-group");
                            builder.OpenElement(484, "div");
                            builder.AddAttribute(485, "class", "row vertical-center-row");
                            builder.OpenElement(486, "div");
                            builder.AddAttribute(487, "class", "col-md-8 col-md-4");
                            builder.OpenElement(488, "div");
                            builder.AddAttribute(489, "class", "panel panel-default");
                            // Captcha panel display, which onMercuryPayment sets from
                            // isCaptchaShow; a successful answer calls OnSuccess, which loads the
                            // card form.
                            builder.AddAttribute(490, "style", "display:" + showCaptchaContainer + ";");
                            builder.AddAttribute(491, "id", "captch");
                            builder.OpenElement(492, "div");
                            builder.AddAttribute(493, "class", "panel-heading");
                            builder.OpenElement(494, "div");
                            builder.AddAttribute(495, "class", "row display-tr");
                            builder.OpenElement(496, "div");
                            builder.AddAttribute(497, "class", "display-td");
                            builder.OpenElement(498, "div");
                            builder.AddAttribute(499, "id", "recaptcha_container");
                            builder.AddAttribute(500, "style", "margin-left: 25px;");
                            builder.AddAttribute(501, "data-size", "invisible");
                            builder.AddAttribute(502, "data-badge", "inline");
                            builder.OpenComponent<Recaptcha>(503);
                            builder.AddAttribute(504, "SiteKey", "YOUR_RECAPTCHA_SITE_KEY");
                            builder.AddAttribute(505, "OnSuccess", EventCallback.Factory.Create<string>(this, OnSuccess));
                            builder.AddAttribute(506, "OnExpired", EventCallback.Factory.Create(this, OnExpired));
                            builder.AddComponentReferenceCapture(507, component => ReCaptchaComponent = (Recaptcha)component);
                            builder.CloseComponent();
                            builder.CloseElement();
                            builder.CloseElement();
                            builder.CloseElement();
                            builder.CloseElement();
                            builder.CloseElement();
                            builder.AddMarkupContent(508, "\n");
                            builder.OpenElement(509, "div");
                            builder.AddAttribute(510, "class", "panel panel-default");
                            builder.AddAttribute(511, "style", "display:none;");
                            builder.AddAttribute(512, "id", "paymentoption");
                            builder.AddMarkupContent(513, "<div class=\"panel-heading\"><div class=\"row display-tr\"><h3 class=\"panel-title display-td\" style=\"margin-left: 2%;\">Payment Details</h3>\n"
                                + "<div class=\"display-td\"><img class=\"img-responsive pull-right\" src=\"https://datacapsystems.github.io/WebToken/accepted.png\"></div></div></div>\n");
                            builder.OpenElement(514, "div");
                            builder.AddAttribute(515, "class", "panel-body");
                            builder.OpenElement(516, "form");
                            builder.AddAttribute(517, "id", "payment_form");
                            if (isShiftPaymentGateway)
                            {
                                // Save New Card shows only with card-on-file turned on and a
                                // customer that is not a guest; guests carry CustomerId -1.
                                if (operationSetup.CardOnFile == "1" && (customerOrder?.CustomerId ?? string.Empty) != "-1")
                                {
                                    builder.OpenElement(518, "div");
                                    builder.AddAttribute(519, "class", "custom-control custom-checkbox form-group");
                                    builder.AddAttribute(520, "style", "margin-left:15px");
                                    builder.OpenElement(521, "input");
                                    builder.AddAttribute(522, "type", "checkbox");
                                    builder.AddAttribute(523, "class", "custom-control-input");
                                    builder.AddAttribute(524, "id", "saved-card");
                                    builder.AddAttribute(525, "name", "savecard");
                                    builder.AddAttribute(526, "checked", SaveCardChecked);
                                    builder.AddAttribute(527, "value", BindConverter.FormatValue(SaveCardChecked));
                                    builder.AddAttribute(528, "onchange", EventCallback.Factory.CreateBinder(this, value => SaveCardChecked = value, SaveCardChecked));
                                    builder.SetUpdatesAttributeName("value");
                                    builder.CloseElement();
                                    builder.AddMarkupContent(529, "\n");
                                    builder.AddMarkupContent(530, "<label class=\"custom-control-label\" style=\"font-weight:bold\" for=\"saved-card\">Save New Card</label>");
                                    builder.CloseElement();
                                }
                                builder.AddMarkupContent(531, "<div id=\"i4goFrame\"></div>");
                            }
                            else
                            {
                                // The Mercury iframe starts without a src. SetPaymentBlock passes
                                // the payment URL to the worldPay script, and each load of the
                                // frame goes to IFrameLoaded.
                                builder.OpenElement(532, "div");
                                builder.AddAttribute(533, "style", "min-height: 100px; height:670px; padding: 0px 7px 0px 5px; display:" + showMercuryContainer);
                                builder.OpenElement(534, "iframe");
                                builder.AddAttribute(535, "id", "mercury_frame");
                                builder.AddAttribute(536, "src", "");
                                builder.AddAttribute(537, "scrolling", "no");
                                builder.AddAttribute(538, "frameborder", "0");
                                builder.AddAttribute(539, "style", "height: 100%; width:100%; display:" + iframeLoaded);
                                builder.AddAttribute(540, "onload", EventCallback.Factory.Create<ProgressEventArgs>(this, IFrameLoaded));
                                builder.CloseElement();
                                builder.CloseElement();
                                builder.OpenElement(541, "div");
                                builder.AddAttribute(542, "style", "display:" + showMercuryProcessing);
                                builder.AddMarkupContent(543, "<h3>Processing...</h3>");
                                builder.CloseElement();
                                builder.OpenElement(544, "div");
                                builder.AddAttribute(545, "style", "display:" + showDataCap);
                                // Card form shown for the HNP option. Its Tokenize button is
                                // hidden, and when isDataCap is set OnPlaceOrderClick calls
                                // triggerPayDataCapButton first.
                                builder.AddMarkupContent(546, "<form id=\"payment_form_datacap\"><div class=\"row\"><div class=\"col-xs-12\"><div class=\"form-group\"><label for=\"cardNumber\">Card Number</label>\n"
                                    + "<div class=\"input-group\"><input type=\"tel\" class=\"form-control\" data-token=\"card_number\" placeholder=\"Valid Card Number\" required autofocus>\n"
                                    + "<input type=\"hidden\" id=\"payment_token\">\n"
                                    + "<span class=\"input-group-addon\"><i class=\"fa fa-credit-card\"></i></span></div></div></div></div>\n"
                                    + "<div class=\"row\"><div class=\"col-xs-4 col-md-4\"><div class=\"form-group\"><label>Exp Month</label>\n"
                                    + "<input type=\"tel\" class=\"form-control\" data-token=\"exp_month\" placeholder=\"MM\" maxlength=\"2\" required></div></div>\n"
                                    + "<div class=\"col-xs-4 col-md-4\"><div class=\"form-group\"><label>Exp Year</label>\n"
                                    + "<input type=\"tel\" class=\"form-control\" data-token=\"exp_year\" placeholder=\"YYYY\" maxlength=\"4\" required></div></div>\n"
                                    + "<div class=\"col-xs-4 col-md-4 pull-right\"><div class=\"form-group\"><label>CVV Code</label>\n"
                                    + "<input type=\"tel\" class=\"form-control\" data-token=\"cvv\" placeholder=\"CVV\" maxlength=\"4\" required></div></div></div>\n"
                                    + "<div class=\"row\" style=\"margin-top:20px;display:none;\"><div class=\"col-xs-12\"><button id=\"pay_button\" data-testid=\"tokenize\" class=\"btn btn-success btn-lg btn-block\" type=\"button\" onclick=\"tokenize('payment_form_datacap'); this.disabled=true;\">Tokenize</button></div></div></form>");
                                builder.CloseElement();
                            }
                            builder.CloseElement();
                            builder.CloseElement();
                            builder.CloseElement();
                            builder.CloseElement();
                            builder.CloseElement();
                            builder.CloseElement();
                            builder.CloseElement();
                            builder.CloseElement();
                        }
                    }
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                }

                builder.OpenElement(547, "div");
                builder.AddAttribute(548, "class", "place--order-block");
                builder.AddMarkupContent(549, "<label>Please select Payment Method and place your order after verifying the information is correct.</label>");
                // The place-order button is hidden while work is running and when a card flow name
                // is chosen; the Mercury and i4go flows call OnPlaceOrderClick themselves, from
                // CheckPaymentInfo and CallbackOnShiftSuccess.
                if (displaySpinner)
                {
                    builder.OpenElement(550, "div");
                    builder.AddAttribute(551, "style", "color:#ff7129;font-weight:500;");
                    builder.OpenElement(552, "h6");
                    builder.AddContent(553, loaderMessage);
                    builder.CloseElement();
                    builder.CloseElement();
                }
                else if (OrderPaymentType.ToLower() != "card" && OrderPaymentType.ToLower() != "mercury" && OrderPaymentType.ToLower() != "datacap" && OrderPaymentType.ToLower() != "shift4")
                {
                    builder.OpenElement(554, "a");
                    builder.AddAttribute(555, "href", "javascript:;");
                    builder.AddAttribute(556, "data-testid", "place-order");
                    builder.AddAttribute(557, "class", "btn");
                    builder.AddAttribute(558, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnPlaceOrderClick));
                    builder.AddAttribute(559, "id", "placeorder");
                    builder.AddContent(560, "place order");
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(561, "\n");
                builder.OpenComponent<FooterComponent>(562);
                builder.CloseComponent();
                builder.CloseElement();
            }

            // The instruction modal always renders, so its captured reference exists. Its textarea
            // is bound to menuItemInstruction, and save calls OnSaveInstructionsClick.
            builder.OpenComponent<CheckoutAddInstructionsComponent>(563);
            builder.AddAttribute(564, "Body", (RenderFragment)(body =>
            {
                body.OpenElement(565, "div");
                body.AddAttribute(566, "class", "middle-modal-content");
                body.OpenElement(567, "div");
                body.AddAttribute(568, "class", "form-group");
                body.AddMarkupContent(569, "<label>My Instruction</label>\n");
                body.OpenElement(570, "textarea");
                body.AddAttribute(571, "class", "form-control");
                body.AddAttribute(572, "value", BindConverter.FormatValue(menuItemInstruction));
                body.AddAttribute(573, "onchange", EventCallback.Factory.CreateBinder(this, value => menuItemInstruction = value, menuItemInstruction));
                body.SetUpdatesAttributeName("value");
                body.CloseElement();
                body.CloseElement();
                body.AddMarkupContent(574, "\n");
                body.OpenElement(575, "div");
                body.AddAttribute(576, "class", "form-group");
                body.OpenElement(577, "input");
                body.AddAttribute(578, "type", "button");
                body.AddAttribute(579, "class", "btn sm-btn");
                body.AddAttribute(580, "value", "save");
                body.AddAttribute(581, "data-testid", "save-instructions-btn-click");
                body.AddAttribute(582, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnSaveInstructionsClick));
                body.CloseElement();
                body.CloseElement();
                body.CloseElement();
            }));
            builder.AddComponentReferenceCapture(583, component => checkoutAddInstructionsComponent = (CheckoutAddInstructionsComponent)component);
            builder.CloseComponent();
            builder.AddMarkupContent(584, "\n");

            // The shared warning modal: its body shows apiError, OK runs OnWarningOkClick, and a
            // Cancel button is added only for the card-must-be-present prompt.
            builder.OpenComponent<WarningComponent>(585);
            builder.AddAttribute(586, "HideCloseButton", hideCloseButton);
            builder.AddAttribute(587, "Body", (RenderFragment)(body =>
            {
                body.OpenElement(588, "div");
                body.AddAttribute(589, "class", "middle-modal-content");
                body.OpenElement(590, "div");
                body.AddAttribute(591, "class", "error-note");
                body.AddContent(592, apiError);
                body.CloseElement();
                body.AddMarkupContent(593, "\n");
                body.OpenElement(594, "div");
                body.AddAttribute(595, "class", "inline-btn--block");
                body.OpenElement(596, "a");
                body.AddAttribute(597, "href", "javascript:;");
                body.AddAttribute(598, "data-testid", "shift4-warning-proceed");
                body.AddAttribute(599, "class", "btn text--with-icon");
                body.AddAttribute(600, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnWarningOkClick));
                body.AddMarkupContent(601, "<i class=\"fa fa-check\"></i>");
                body.AddMarkupContent(602, "<span>Ok</span>");
                body.CloseElement();
                if (IsOpenCardMustBePresentPopUp)
                {
                    body.OpenElement(603, "a");
                    body.AddAttribute(604, "href", "javascript:;");
                    body.AddAttribute(605, "data-testid", "shift4-warning-proceed");
                    body.AddAttribute(606, "class", "btn text--with-icon");
                    body.AddAttribute(607, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, WarningCancelClick));
                    body.AddMarkupContent(608, "<i class=\"fa fa-check\"></i>");
                    body.AddMarkupContent(609, "<span>Cancel</span>");
                    body.CloseElement();
                }
                body.CloseElement();
                body.CloseElement();
            }));
            builder.AddComponentReferenceCapture(610, component => warningComponent = (WarningComponent)component);
            builder.CloseComponent();
        }
        #endregion

        #region Event

        /// <summary>
        /// Runs after every render. The pageLoad branch runs once, after the first render, because
        /// it calls page scripts that need the DOM. It reloads the state, redirects empty or closed
        /// checkouts, prepares instructions, customer data and the captcha choice, sets isInit,
        /// then sets up the multi-select lists. Later renders only rerun the header and card
        /// scripts.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (pageLoad)
            {
                pageLoad = false;
                displaySpinner = true;
                // Reads the cart and order again, picking up what SetDefaultTip saved during
                // initialization.
                await GetCartAndCustomerObj();
                // An empty non-reservation order leaves the page: QR-code orders go to the
                // start-my-order page and others go home. NavigateTo does not stop this method, so
                // the rest of the setup still runs.
                if (!customerOrder.MenuItemCustomizations.Any() && !customerOrder.IsReservationOrder)
                {
                    if (customerOrder.IsScanQRCode)
                    {
                        NavigationManager.NavigateTo("/start-my-order", false, false);
                    }
                    else
                    {
                        NavigationManager.NavigateTo("/", false, false);
                    }
                }
                isProcessOrderLoaderShow = false;


                processTime = await localSetupDataService.GetAllSetupData();
                // An off switch of 0 in the setup sends the user to the out-of-service page.
                if (operationSetup.OnOffSwitch == "0")
                {
                    NavigationManager.NavigateTo("/out-of-service", false, false);
                }
                // An order instruction method of defined, and an item method of item, compared
                // without regard to case, turn the matching custom-tag flag off before it goes to
                // the script.
                if (operationSetup?.OrderInstructionMethod?.ToLower() == "defined")
                {
                    isOrderInstructionCustomTagAllowed = false;
                }
                if (operationSetup?.ItemInstructionMethod?.ToLower() == "item")
                {
                    isItemInstructionCustomTagAllowed = false;
                }

                // OrderInstructionSetup empties customerOrder.OrderInstructions whenever the setup
                // has an instruction block, so in that case SetOrderInstruction below preselects
                // nothing.
                OrderInstructionSetup();
                string userName = await localStorage.GetItemAsync<string>("LoginMemberName");
                string customerId = await localStorage.GetItemAsync<string>("CustomerId");
                // Guests, stored with CustomerId -1, get no name in the header.
                if (customerId != "-1")
                {
                    loggedInUserName = userName;
                }
                await GetRewards();
                await SetOrderInstruction();
                // isInit is set before StateHasChanged, so the next render produces the main
                // markup, including the selects that the later script calls look up by id and
                // class.
                isInit = true;
                displaySpinner = false;
                await GetCustomerDetailsForCustomerOrder();
                // Only coupons not marked as reward-applied go into the applied coupon list, each
                // code once.
                allAppliedCoupons = string.Join(", ", customerOrder.CouponInfo.Coupon.Where(x => !x.IsRewardApplied).Select(s => s.CouponCode).Distinct().ToList());
                if (customerOrder.IsReservationOrder && !string.IsNullOrEmpty(operationSetup.ReservationDeposit))
                {
                    // For reservations, the setup deposit is added to the in-memory subtotal.
                    cart.SubTotal = (Convert.ToDecimal(cart.SubTotal) + Convert.ToDecimal(operationSetup.ReservationDeposit)).ToString();
                }
                // The captcha shows when the setup has DisableReCaptcha at 0 or when the card
                // option is mer, compared without regard to case; a null DisableReCaptcha together
                // with another option hides it.
                if ((operationSetup.DisableReCaptcha != null && operationSetup.DisableReCaptcha == "0")
                    || (operationSetup.CreditCardOption != null && operationSetup.CreditCardOption.ToLower() == "mer"))
                {
                    isCaptchaShow = true;
                }
                else
                {
                    isCaptchaShow = false;
                }
                StateHasChanged();
                await SetItemInstruction();
                await JsRuntime.InvokeVoidAsync("multipleSelectInitialize", "#instructList", "", "", isOrderInstructionCustomTagAllowed);
                await JsRuntime.InvokeVoidAsync("multipleSelectInitialize", ".itemInstructions", "", "", isItemInstructionCustomTagAllowed);
            }

            // After setup, each render reruns the header spacing and card scripts, so they apply
            // to whatever that render produced.
            if (isInit)
            {
                await JsRuntime.InvokeVoidAsync("HeaderSpaceScript");
                await JsRuntime.InvokeVoidAsync("initCard");
            }
            await base.OnAfterRenderAsync(firstRender);
        }

        /// <summary>
        /// Script callback for a captcha answer. A non-empty answer loads the card form, and the
        /// stored answer is sent with the Mercury token and status requests.
        /// </summary>
        [JSInvokable]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public async Task CallbackOnSuccess(string response)
        {
            this.reCAPTCHA_response = response; // Need for Mercury payment
            if (response != "")
            {
                await RenderPaymentCard();
            }
        }
        /// <summary>
        /// Hides every card form display before SetPaymentBlock shows the one the gateway option
        /// calls for.
        /// </summary>
        public async Task RenderPaymentCard()
        {
            iframeLoaded = string.Empty;
            iShiftframeLoaded = string.Empty;
            showDataCap = "none";
            showMercuryContainer = "none";
            await SetPaymentBlock();
        }
        /// <summary>
        /// Picks the card flow from CreditCardOption: HNP shows the card form with its tokenize
        /// button, MER fetches a hosted payment session and polls it, and SH4 starts the i4go flow.
        /// Any other value shows nothing.
        /// </summary>
        public async Task SetPaymentBlock()
        {
            if (operationSetup.CreditCardOption == "HNP")  // If DataCap payment
            {
                isDataCap = true;
                await JsRuntime.InvokeVoidAsync("onPaymentType", "datacap");
                showDataCap = "block";
                StateHasChanged();
            }
            else if (operationSetup.CreditCardOption == "MER")  // For Mercury payment
            {
                showMercuryContainer = "block";
                await JsRuntime.InvokeVoidAsync("onPaymentType", "mercury");
                showMercuryProcessing = "none";
                displaySpinner = true;
                // The client IP, empty if the lookup fails, is sent with the cart and the captcha
                // answer to obtain the hosted payment session.
                string ipAddress = await GetIpAddress();
                MercuryToken mercuryToken = await saveOrderService.GetMercuryToken(cart, reCAPTCHA_response, ipAddress);
                if (mercuryToken != null && !string.IsNullOrEmpty(mercuryToken.PaymentID))
                {
                    // The payment URL is the returned base URL followed by the payment id.
                    string mercuryUrl = mercuryToken.URL + mercuryToken.PaymentID;
                    displaySpinner = false;
                    StateHasChanged();
                    await JsRuntime.InvokeVoidAsync("worldPay", mercuryUrl);
                    // Only one poll runs at a time: a fresh session starts CheckPaymentInfo, while
                    // a new id arriving during a running poll just replaces the id that poll
                    // reads.
                    if (string.IsNullOrWhiteSpace(paymentId))
                    {
                        paymentId = mercuryToken.PaymentID;
                        await CheckPaymentInfo();
                    }
                    else
                    {
                        paymentId = mercuryToken.PaymentID;
                    }
                }
                else
                {
                    // Without a token or without a payment id there is no payment page, and the
                    // user is told to contact the store.
                    apiError = "Sorry, we couldn't process your request. Please contact the store at " + operationSetup.PhoneNumber + ".";
                    warningComponent.Show();
                }

            }
            else if (operationSetup.CreditCardOption == "SH4")  // For Shift PG payment
            {
                // The i4go flow needs the card code list that onMercuryPayment builds first; an
                // empty list means the setup accepts no card name that maps to a code, and the
                // admin error is shown.
                if (acceptCreditCardsForShift4 != null && acceptCreditCardsForShift4.Count > 0)
                {
                    await JsRuntime.InvokeVoidAsync("onPaymentType", "shift4");
                    showMercuryProcessing = "none";
                    await Shift4PaymentIntegration();
                }
                else
                {
                    apiError = CommonConstant.ErrorAdminMsg;
                    warningComponent.Show();
                }
            }
        }




        /// <summary>
        /// Script callback for an expired captcha; it replaces the stored answer with the text
        /// Error.
        /// </summary>
        [JSInvokable]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CallbackOnExpired()
        {
            this.reCAPTCHA_response = "Error";
        }

        /// <summary>
        /// Loads what the first render needs. It sets pageLoad, stores the checkout expiry and
        /// starts its timer when a timeout is configured, parses the setup, loads the cart and
        /// order, and restores the tip. Any exception is swallowed, leaving whatever had been
        /// loaded up to that point.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            try
            {
                pageLoad = true;
                string settingCheckoutTimeout = await operationSetupService.GetCheckoutTimeout();
                if (!string.IsNullOrEmpty(settingCheckoutTimeout))
                {
                    // The expiry is the current local time plus the configured minutes, stored as
                    // text; CheckoutLoadRefresh parses it back and compares it with DateTime.Now
                    // each second. A setting of 15 stores the time fifteen minutes ahead.
                    await localStorage.SetItemAsync<string>("CheckOutLoadTime", DateTime.Now.AddMinutes(Convert.ToInt32(settingCheckoutTimeout)).ToString());
                    CallCheckoutLoadTimer();
                }
                var operationSetupjson = await localStorage.GetItemAsync<string>("OperationSetup");
                // Earlier pages save the setup JSON. If the key is missing, the deserialize call
                // throws and the catch leaves the empty default setup in place.
                operationSetup = JsonConvert.DeserializeObject<OperationSetup>(operationSetupjson);
                await GetCartAndCustomerObj();
                // The tip is restored only after the cart is loaded, because it works on
                // cart.Total and cart.TipAmount.
                await SetDefaultTip();
                await base.OnInitializedAsync();
            }
            catch (Exception)
            { }
        }

        #region JS Interop Method
        /// <summary>
        /// Callable from the page script with the card token and its last four digits;
        /// OnPlaceOrderClick copies them onto the order whenever Token is set.
        /// </summary>
        [JSInvokable]
        public static void SetToken(string value, string last4dgit)
        {
            Token = value;
            Last4Digit = last4dgit;
        }
        /// <summary>
        /// Callable from the page script when a payment radio is chosen; it also unticks Save New
        /// Card, so that choice does not carry over to another payment type.
        /// </summary>
        [JSInvokable]
        public static void SetPaymentType(string value)
        {
            OrderPaymentType = value;
            SaveCardChecked = false;
        }
        #endregion

        /// <summary>
        /// Restores a tip chosen on an earlier visit, using FetchTipType from session storage. With
        /// no stored tip amount or type, it falls back to the setup default through
        /// ResettoDefaultValue.
        /// </summary>
        public async Task SetDefaultTip()
        {
            decimal tipAmount = 0;
            string tipType = await sessionStorage.GetItemAsync<string>("FetchTipType");
            //Check TipType is Custom, Percentage or NoTip in previous order.
            if (!string.IsNullOrEmpty(cart.TipAmount) && !string.IsNullOrEmpty(tipType))
            {
                if (tipType == "Percentage")
                {
                    // The percent is worked back from the stored amounts and rounded to a whole
                    // button value, and the tip is then computed again from it. Example: TipAmount
                    // 2.00 on a Total of 20.00 gives 10, so button 10 is marked and the tip is 10%
                    // of 20.00, which is 2.00. cart.Total is not changed here.
                    tipAmount = Convert.ToDecimal(Convert.ToDecimal(cart.TipAmount) / Convert.ToDecimal(cart.Total) * Convert.ToDecimal(100));
                    tipSelectedBtn = Convert.ToInt32(tipAmount);
                    decimal tip = Math.Round(((Convert.ToDecimal(tipSelectedBtn) / Convert.ToDecimal(100)) * Convert.ToDecimal(cart.Total)), 2);
                    cart.TipAmount = tip.ToString();
                }
                else if (tipType == "Custom")
                {
                    // Custom and no-tip choices keep the stored TipAmount and only set the marker.
                    tipSelectedBtn = -1;
                }
                else if (tipType == "NoTip")
                {
                    tipSelectedBtn = 0;
                }
            }
            else
            {
                await ResettoDefaultValue();
            }
        }
        #endregion

        #region Method
        /// <summary>
        /// Clears the stored tip type and, when the setup has a nonzero defaultTip, applies it as
        /// the tip. A button is marked only when one has exactly the default's text; otherwise the
        /// amount stays 0. Example: default 15, buttons 10, 15 and 20, percentage mode and a
        /// tip-free Total of 40.00 give a tip of 6.00 and a Total of 46.00. With defaultTip 0,
        /// nothing else changes.
        /// </summary>
        public async Task ResettoDefaultValue(bool isTipInTotal = false)
        {
            await sessionStorage.SetItemAsync<string>("FetchTipType", string.Empty);
            int defaultTipValue = operationSetup.defaultTip;
            if (defaultTipValue != 0)
            {
                decimal tipAmount = 0;
                if (operationSetup?.tipBtnsList?.Count > 0 && defaultTipValue > 0)
                {
                    string defaultTipString = operationSetup.tipBtnsList.FirstOrDefault(x => x == defaultTipValue.ToString());
                    if (defaultTipString != null)
                    {
                        tipAmount = Convert.ToDecimal(defaultTipString);
                        tipSelectedBtn = Convert.ToInt32(tipAmount);
                    }
                }
                customTip = "";
                // A tip added on this page is in the total (Reset), while the cart the page starts
                // from comes priced without it.
                if (isTipInTotal)
                {
                    // Example: a Total of 46.00 that holds a 6.00 tip goes back to 40.00; an empty
                    // TipAmount subtracts nothing.
                    cart.Total = (Convert.ToDecimal(cart.Total) - (string.IsNullOrEmpty(cart.TipAmount) ? 0 : Convert.ToDecimal(cart.TipAmount))).ToString();
                }
                // CalculateTipAmount works on cart.Total, which holds no tip at this point, and
                // MakeCheckoutTotal then adds the new tip and saves.
                CalculateTipAmount(tipAmount);
                await MakeCheckoutTotal();
                await SetCartAndCustomerSessionObj();
            }
        }

        /// <summary>
        /// Replaces the working cart and order from session storage; an absent or empty entry
        /// leaves the current copy unchanged.
        /// </summary>
        public async Task GetCartAndCustomerObj()
        {
            string cartString = await sessionStorage.GetItemAsync<string>("Cart");
            if (!string.IsNullOrEmpty(cartString))
            {
                cart = cartService.GetCartDeserializeObj(cartString);
            }
            string customerOrderString = await sessionStorage.GetItemAsync<string>("CustomerOrder");
            if (!string.IsNullOrEmpty(customerOrderString))
            {
                customerOrder = cartService.GetCustomerOrderDeserializeObj(customerOrderString);
            }
        }
        /// <summary>
        /// Saves both instruction lists from the page, then does a full reload of the home page.
        /// </summary>
        public async Task NavigateToHome()
        {
            await OnSaveOrderInstructionsClick();
            await OnSaveItemInstructionsClick();
            NavigationManager.NavigateTo("/", true);
        }
        /// <summary>
        /// Switches the tip. The old tip comes out of cart.Total first because the total carries
        /// it, so a percentage is taken of the tip-free amount. Example: Total 55.00 with a 5.00
        /// tip, then button 10: the base is 50.00, the tip 5.00, and the Total 55.00 again. Custom
        /// stores the typed amount. An empty value, or any case not matched by the first two
        /// branches, sets no tip. Each branch records its type in FetchTipType for SetDefaultTip.
        /// </summary>
        public async Task AddTip(string tipValue, string tipType)
        {
            // Convert.ToDecimal turns a null TipAmount into 0, so a cart without a tip loses
            // nothing here.
            cart.Total = (Convert.ToDecimal(cart.Total) - Convert.ToDecimal(cart.TipAmount)).ToString();

            await sessionStorage.SetItemAsync<string>("FetchTipType", string.Empty);
            if (operationSetup.tipValues == "Percentage" && tipType != "Custom" && tipType != "NoTip" && !string.IsNullOrWhiteSpace(tipValue))
            {
                decimal tipamount = Math.Round(((Convert.ToDecimal(tipValue) / Convert.ToDecimal(100)) * Convert.ToDecimal(cart.Total)), 2);

                cart.TipAmount = tipamount.ToString();
                tipSelectedBtn = Convert.ToInt32(tipValue);
                customTip = "";
                await sessionStorage.SetItemAsync<string>("FetchTipType", "Percentage");
            }
            else if (tipType == "Custom" && !string.IsNullOrWhiteSpace(tipValue))
            {
                // A custom value that is not a number makes Convert.ToDecimal throw; the input
                // pattern limits what can be typed.
                cart.TipAmount = Convert.ToDecimal(tipValue).ToString();
                tipSelectedBtn = -1;
                await sessionStorage.SetItemAsync<string>("FetchTipType", "Custom");
            }
            else
            {
                cart.TipAmount = "0.00";
                tipSelectedBtn = 0;
                customTip = "";
                await sessionStorage.SetItemAsync<string>("FetchTipType", "NoTip");
            }
            await MakeCheckoutTotal();
        }

        /// <summary>
        /// Copies the modal text onto the matching item in both the cart and the order, then hides
        /// the modal and saves; an id with no match in either list throws.
        /// </summary>
        public async Task OnSaveInstructionsClick()
        {
            cart.MenuChoosedItems.FirstOrDefault(s => s.MenuItemId == addInstructionMenuItemId).SpecialInstructions = menuItemInstruction;
            customerOrder.MenuItemCustomizations.FirstOrDefault(s => s.MenuItemId == addInstructionMenuItemId).SpecialInstructions = menuItemInstruction;
            checkoutAddInstructionsComponent.Hide();
            await SetCartAndCustomerSessionObj();
        }

        /// <summary>
        /// Writes the order and then the cart to session storage. Methods that change either one
        /// call this, directly or through a caller, so other pages and a reload see the change.
        /// </summary>
        public async Task SetCartAndCustomerSessionObj()
        {
            string customerOrderString = cartService.GetCustomerOrderserializeObj(customerOrder);
            await sessionStorage.SetItemAsync<string>("CustomerOrder", customerOrderString);
            string cartString = cartService.GetCartserializeObj(cart);
            await sessionStorage.SetItemAsync<string>("Cart", cartString);
        }

        /// <summary>
        /// Removes an item, or with isCouponDelete only its coupon or reward, then prices the cart
        /// again. It clears the item's loyalty fields and the matching loyalty discount entries,
        /// gives reward points back, drops the coupon and renumbers the items. An emptied cart
        /// reloads the home page; otherwise the order is repriced through AddToCart and the tip is
        /// added back. An unknown item number throws, and the exception goes to the error handler.
        /// </summary>
        public async Task CheckoutRemoveItem(string ItemNumber, bool isCouponDelete)
        {

            try
            {
                displaySpinner = true;
                var removeItem = cart.MenuChoosedItems.FirstOrDefault(s => s.ItemNumber == ItemNumber);
                // A coupon removal keeps the item in the cart; only its discount data is cleared.
                if (!isCouponDelete)
                {
                    cart.MenuChoosedItems.Remove(removeItem);
                }
                var menuItem = customerOrder.MenuItemCustomizations.FirstOrDefault(s => s.MenuItemId == removeItem.MenuItemId && s.ItemNumber == removeItem.ItemNumber);

                // A reward coupon item loses the loyalty discount entry whose reward id equals the
                // item's CouponId.
                if (menuItem.IsRewardCouponItem)
                {
                    var removeRewardFromLoyaltyDiscountList = customerOrder.LoyaltyDiscountType.FirstOrDefault(s => s.objReward.Id == menuItem.CouponId);
                    customerOrder.LoyaltyDiscountType.Remove(removeRewardFromLoyaltyDiscountList);
                    menuItem.IsRewardCouponItem = false;
                }
                if (menuItem.LoyaltyDiscount != 0)
                {
                    menuItem.LoyaltyDiscount = 0;
                }
                if (menuItem.LoyaltyPoints != 0)
                {
                    menuItem.LoyaltyPoints = 0;
                }
                // A program-based reward loses the first loyalty discount entry for the same
                // program.
                if (menuItem.LoyaltyProgramId != 0)
                {
                    var removeRewardFromLoyaltyDiscountList = customerOrder.LoyaltyDiscountType.FirstOrDefault(s => s.objReward.LoyaltyProgramId == menuItem.LoyaltyProgramId);
                    customerOrder.LoyaltyDiscountType.Remove(removeRewardFromLoyaltyDiscountList);
                    menuItem.LoyaltyProgramId = 0;
                }
                if (menuItem.LoyaltyQuantity != 0)
                {
                    menuItem.LoyaltyQuantity = 0;
                }
                // Gives the reward back in the locally stored reward list.
                await UpdateAppliedReward(menuItem);

                if (!isCouponDelete)
                {
                    menuItem.ItemNumber = (Convert.ToInt32(menuItem.ItemNumber) - 1).ToString();
                    customerOrder.MenuItemCustomizations.Remove(menuItem);
                }

                // Every coupon entry with the item's code is removed, the coupon count is
                // recomputed, and other items sharing that code lose it too.
                if (!string.IsNullOrEmpty(menuItem.CouponId))
                {
                    var removeCouponInfo = customerOrder.CouponInfo.Coupon.Where(s => s.CouponCode == menuItem.CouponId).ToList();
                    customerOrder.CouponInfo.Coupon.RemoveAll(c => removeCouponInfo.Contains(c));
                    customerOrder.NumOfCoupons = customerOrder.CouponInfo.Coupon.Count();
                    var couponMenuItems = customerOrder.MenuItemCustomizations.Where(s => s.CouponId == menuItem.CouponId).ToList();
                    foreach (var item in couponMenuItems)
                    {
                        item.CouponId = string.Empty;
                    }
                }
                allAppliedCoupons = string.Join(", ", customerOrder.CouponInfo.Coupon.Select(s => s.CouponCode).Distinct().ToList());
                if (!isCouponDelete)
                {
                    customerOrder.NumberOfItemsInOrder = customerOrder.MenuItemCustomizations.Count();
                    // Renumbers the remaining items from 1, in order, after matching each one to
                    // its cart entry by id and old number. Example: items 1, 2 and 3 with 2
                    // removed leave 1 and 3, which become 1 and 2 in both lists. An item with no
                    // cart entry keeps its number and does not advance the count.
                    int count = 1;
                    foreach (var customerOrderItem in customerOrder.MenuItemCustomizations)
                    {
                        var cartItem = cart.MenuChoosedItems.FirstOrDefault(c => c.MenuItemId == customerOrderItem.MenuItemId && c.ItemNumber == customerOrderItem.ItemNumber);
                        if (cartItem != null)
                        {
                            cartItem.ItemNumber = count.ToString();
                            customerOrderItem.ItemNumber = count.ToString();
                            customerOrderItem.Item.ItemNumber = count.ToString();
                            count++;
                        }
                    }
                }
                // An emptied cart is replaced by a new one and saved, and the user is then sent
                // home with a full reload.
                if (!cart.MenuChoosedItems.Any())
                {
                    cart = new Cart();
                }

                await SetCartAndCustomerSessionObj();
                if (!cart.MenuChoosedItems.Any())
                {
                    NavigationManager.NavigateTo("/", true);
                }
                else
                {
                    // AddToCart prices the order again; the result is saved and read back, and
                    // AddSelectedTipToTotal adds the tip to the new total.
                    cart = await cartService.AddToCart(customerOrder, true);
                    await SetCartAndCustomerSessionObj();
                    await GetCartAndCustomerObj();
                    await AddSelectedTipToTotal();
                }
                // After a coupon removal the accordion is set to closed and then toggled, so it
                // opens again with rows built from the repriced cart.
                if (isCouponDelete)
                {
                    showCouponRewardsAccordian = "none";
                    CouponRewardsAccordianClick();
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
        /// Gives points or a redeemed coupon back in the LoginUserRewards list in local storage. A
        /// points reward lowers UsedPoints by the item's points; when that value or RemainingPoints
        /// is zero or below, UsedPoints resets to 0 and the reward is marked not redeemed. Example:
        /// UsedPoints 300 with item points 100 leaves 200. A reward coupon the order holds as
        /// reward-applied is marked not redeemed. A null stored list makes the lookup throw.
        /// </summary>
        private async Task UpdateAppliedReward(CustomizeMenuModel? menuItemCustomization)
        {
            if (menuItemCustomization != null)
            {
                var rewards = await localStorage.GetItemAsync<List<UserReward>>("LoginUserRewards");
                if (menuItemCustomization.LoyaltyDiscount > 0 && menuItemCustomization.LoyaltyPoints > 0)
                {
                    var reward = rewards.Where(x => x.LoyaltyProgramId == menuItemCustomization.LoyaltyProgramId)?.FirstOrDefault();
                    if (reward != null)
                    {
                        reward.UsedPoints = reward.UsedPoints - Convert.ToInt32(menuItemCustomization.LoyaltyPoints);
                        if (reward.RemainingPoints <= 0 || reward.UsedPoints <= 0)
                        {
                            reward.UsedPoints = 0;
                            reward.IsRedeemed = false;
                        }
                        await localStorage.SetItemAsync<List<UserReward>>("LoginUserRewards", rewards);
                    }
                }
                else if (!string.IsNullOrWhiteSpace(menuItemCustomization.CouponId))
                {
                    if (customerOrder.CouponInfo?.Coupon?.Any(x => x.IsRewardApplied && x.CouponCode == menuItemCustomization.CouponId) == true)
                    {
                        var reward = rewards.Where(x => x.Id == menuItemCustomization.CouponId)?.FirstOrDefault();
                        if (reward != null)
                        {
                            reward.IsRedeemed = false;
                            await localStorage.SetItemAsync<List<UserReward>>("LoginUserRewards", rewards);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sets cart.TipAmount from a tip value. In percentage mode it is that percent of
        /// cart.Total, rounded to cents; otherwise it is the value itself. Example: 15 on 40.00
        /// gives 6.00. cart.Total must not include a tip yet, or the percent is taken of the tip as
        /// well.
        /// </summary>
        public void CalculateTipAmount(decimal tip)
        {
            if (operationSetup.tipValues == "Percentage")
            {
                decimal tipamount = Math.Round((tip / Convert.ToDecimal(100)) * Convert.ToDecimal(cart.Total), 2);
                cart.TipAmount = tipamount.ToString();
            }
            else
            {
                cart.TipAmount = Convert.ToDecimal(tip).ToString();
            }
        }
        // A cart the server has just priced leaves the tip out of its Total: a percentage button's
        // tip is worked out again on that total, and the tip is then added to it.
        private async Task AddSelectedTipToTotal()
        {
            // Custom (-1) and no tip (0) keep TipAmount as it is; only button tips are worked out
            // again.
            if (tipSelectedBtn != 0 && tipSelectedBtn != -1)
            {
                CalculateTipAmount(Convert.ToDecimal(tipSelectedBtn));
            }
            await MakeCheckoutTotal();
        }
        /// <summary>
        /// Adds cart.TipAmount to cart.Total, copies the tip and the new total onto the order, and
        /// saves both. The caller must pass a total without the tip: AddTip and ResettoDefaultValue
        /// take the old tip out first, and a freshly priced cart has none. Coupon orders with a
        /// booked reservation time also get the deposit added.
        /// </summary>
        public async Task MakeCheckoutTotal()
        {

            cart.Total = (Convert.ToDecimal(cart.Total) + Convert.ToDecimal(cart.TipAmount)).ToString();
            customerOrder.TipAmount = cart.TipAmount;

            if (customerOrder.IsCouponOrder && !string.IsNullOrEmpty(customerOrder.ReservationBookedTime))
            {
                cart.Total = (Convert.ToDecimal(cart.Total) + Convert.ToDecimal(operationSetup.ReservationDeposit)).ToString();
            }
            customerOrder.CheckoutTotal = cart.Total;
            await SetCartAndCustomerSessionObj();


        }
        /// <summary>
        /// Entry point when credit card is chosen. For dine-in and take-out orders with
        /// card-must-be-present turned on, it opens the warning modal as a confirm dialog and waits
        /// for OK or Cancel; otherwise it goes straight to onMercuryPayment.
        /// </summary>
        private async Task CheckCardMustBePresent()
        {
            if (operationSetup.CardMustBePresent == "1"
                && (customerOrder.OrderType == nameof(OrderTypeEnum.DineIn) || customerOrder.OrderType == nameof(OrderTypeEnum.TakeOut)))
            {
                IsOpenCardMustBePresentPopUp = true;
                apiError = CommonConstant.CheckCardMustBePresentWarning;
                warningComponent.Show();
            }
            else
            {
                IsOpenCardMustBePresentPopUp = false;
                apiError = string.Empty;
                await onMercuryPayment();
            }
        }

        /// <summary>
        /// Prepares card payment for every gateway. It shows or hides the captcha, calls the
        /// onCreditCardSelect script, builds the i4go card codes when that gateway is active, and
        /// loads the card form at once when no captcha is needed. With a captcha, OnSuccess or
        /// CallbackOnSuccess loads the form later.
        /// </summary>
        public async Task onMercuryPayment()
        {
            isInit = true;
            SaveCardChecked = false;
            if (isCaptchaShow)
            {
                showCaptchaContainer = "block";
            }
            else
            {
                showCaptchaContainer = "none";
            }
            await JsRuntime.InvokeVoidAsync("onCreditCardSelect");
            if (isShiftPaymentGateway)
            {
                AcceptCreditCardsForShift4();
            }
            if (!this.isCaptchaShow)
            {
                await RenderPaymentCard();
            }
        }

        /// <summary>
        /// Polls the Mercury status every five seconds until an answer comes or 120000 ms have been
        /// counted, which is at most 24 requests; a null answer means the payment is still pending.
        /// The delay follows every request, including a successful one. SUCCESS copies the card and
        /// transaction data onto the order and places it; any other result closes the frame and
        /// shows a message.
        /// </summary>
        public async Task CheckPaymentInfo()
        {
            MercuryPaymentLogResponse response = null;
            int reCheckResponseInMilliSeconds = 0;
            int waitPaymentResponseTill = 120000;
            while (response == null && reCheckResponseInMilliSeconds < waitPaymentResponseTill)
            {
                response = await saveOrderService.GetMercuryCarrierDate(paymentId, reCAPTCHA_response);
                reCheckResponseInMilliSeconds = reCheckResponseInMilliSeconds + 5000;
                await Task.Delay(5000);
            }
            if (response != null && response.Message == "SUCCESS")
            {
                showMercuryContainer = "none";
                string cc_transId = string.Empty;
                // The transaction id joins acquirer data, process data, auth code, invoice and
                // reference number with the ~~^~~ separator, and adds the card token last when one
                // came back.
                cc_transId = response.MercuryAcqRefData + "~~^~~";
                cc_transId = cc_transId + response.MercuryProcessData + "~~^~~";
                cc_transId = cc_transId + response.MercuryAuthCode + "~~^~~";
                cc_transId = cc_transId + response.Invoice + "~~^~~";
                cc_transId = cc_transId + response.MercuryRefNo;
                if (!string.IsNullOrEmpty(response.MercuryToken))
                {
                    cc_transId = cc_transId + "~~^~~" + response.MercuryToken;
                }
                customerOrder.Last4Digits = response.MaskedCard;
                customerOrder.CCTransID = cc_transId;
                customerOrder.ExpDate = response.ExpDate;
                customerOrder.MercuryPaymentLog = response;
                customerOrder.MercuryPaymentLog.PaymentId = paymentId;
                // Emptying paymentId lets the next payment session start a new poll.
                paymentId = string.Empty;
                await OnPlaceOrderClick();
            }
            else
            {
                showMercuryContainer = "none";
                showMercuryProcessing = "none";
                // BAD AVS and BAD ZIP report a missing zip code and BAD CVV a missing CVV. CANCEL
                // also hides the close button. Any other result shows the gateway's error text, or
                // the contact message when there is none.
                if (response != null && (response.Message == "BAD CVV"
                    || response.Message == "BAD AVS" || response.Message == "BAD ZIP"))
                {
                    if (response.Message == "BAD AVS" || response.Message == "BAD ZIP")
                    {
                        apiError = "Transaction Failed due to Zip Code Missing!";
                    }
                    else
                    {
                        apiError = "Transaction Failed due to CVV Missing!";
                    }
                }
                else if (response != null && response.Message == "CANCEL")
                {
                    apiError = "Sorry, we could not process your request. Please try again.";
                    hideCloseButton = true;
                }
                else if (response != null && !string.IsNullOrEmpty(response.ErrorMessage))
                {
                    apiError = response.ErrorMessage;
                }
                else
                {
                    apiError = "Sorry, we couldn't process your request. Please contact the store at " + operationSetup.PhoneNumber + ".";
                }

                warningComponent.Show();
                // The captcha is shown again so the user can start another card attempt.
                await JsRuntime.InvokeVoidAsync("ShowCaptchaAfterFailed");
                StateHasChanged();
            }
        }

        /// <summary>
        /// Validates and submits the order. It reads the instruction lists through the page script
        /// and checks the loyalty number, promo code, order instructions and item instructions. On
        /// success it saves the instructions and customer data, maps OrderPaymentType onto the
        /// order, then saves the order or requests the reservation. Each failure shows its own
        /// message and returns with the spinner off; exceptions go to the error handler.
        /// </summary>
        public async Task OnPlaceOrderClick()
        {
            displaySpinner = true;
            try
            {
                if (isDataCap == true)
                {
                    // The triggerPayDataCapButton script runs first, and the method then waits
                    // four seconds before reading anything.
                    await JsRuntime.InvokeVoidAsync("triggerPayDataCapButton");
                    await Task.Delay(4000);
                }
                bool isValid = true;

                string[] array = await JsRuntime.InvokeAsync<string[]>("getMultipleSelectionValues", "#instructList");
                // Order instructions are joined with no separator for the checks below and with a
                // comma and space when saved.
                string ordInstruct = string.Join("", array);

                // Allows letters, digits and spaces only; an empty value passes.
                Regex regexItem = new Regex(@"^[a-zA-Z0-9 ]*$");

                if (!string.IsNullOrEmpty(loyaltyCardNumber))
                {
                    decimal loyaltyAmount;
                    // The loyalty number must be all digits and parse as a decimal; the
                    // 20-character input limit keeps it within decimal range.
                    if (Regex.IsMatch(loyaltyCardNumber, "^[0-9]*$") && decimal.TryParse(loyaltyCardNumber, out loyaltyAmount))
                    {
                        loyaltyNumber = "none";
                    }
                    else
                    {
                        loyaltyNumber = "block";
                        isValid = false;
                        await JsRuntime.InvokeAsync<string>("HoverToErrorField", "#loyaltyCardNumber");
                    }
                }

                if (regexItem.IsMatch(promoCode))
                {
                    promoCodeSpecialChar = "none";
                }
                else
                {
                    promoCodeSpecialChar = "block";
                    isValid = false;
                    await JsRuntime.InvokeAsync<string>("HoverToErrorField", "#promoCode");
                }


                // The joined order instructions may be at most 200 characters long.
                if (ordInstruct.Length <= 200)
                {
                    orderInstructionsLengthShow = "none";
                }
                else
                {
                    orderInstructionsLengthShow = "block";
                    isValid = false;
                    await JsRuntime.InvokeAsync<string>("HoverToErrorField", "#itemInstructions");
                }
                if (regexItem.IsMatch(ordInstruct))
                {
                    orderInstructionsSpecialChar = "none";
                }
                else
                {
                    orderInstructionsSpecialChar = "block";
                    isValid = false;
                    await JsRuntime.InvokeAsync<string>("HoverToErrorField", "#itemInstructions");
                }

                foreach (CustomizeMenuModel item in customerOrder.MenuItemCustomizations)
                {
                    // The page script checks each item's instructions; the first failing item is
                    // scrolled to, and the loop stops there.
                    if (!(await JsRuntime.InvokeAsync<bool>("CheckItemInstructionsLength", "#itemInstructions_" + item.ItemNumber)))
                    {
                        isValid = false;
                        await JsRuntime.InvokeAsync<string>("HoverToErrorField", "#itemInstructions_" + item.ItemNumber);
                        break;
                    }
                }
                if (isValid)
                {
                    apiError = "";
                    await OnSaveOrderInstructionsClick(); //Save Menu Order Instructions
                    await OnSaveItemInstructionsClick(); // Save Menu Options Instructions
                    // Refreshes the customer fields and gets the raw stored customer id that is
                    // sent with the order.
                    string customerId = await GetCustomerDetailsForCustomerOrder();
                    if (cart.Total != "0.00")
                    {
                        // The point-of-sale type keeps the name sent by the script, while every
                        // card flow name becomes Charge for the order's own payment type.
                        customerOrder.PaymentTypeForPOS = OrderPaymentType;
                        if (OrderPaymentType.ToLower() == "card" || OrderPaymentType.ToLower() == "mercury" || OrderPaymentType.ToLower() == "datacap" || OrderPaymentType.ToLower() == "shift4")
                        {
                            OrderPaymentType = "Charge";
                        }
                        // An empty payment type means no radio was chosen, and the user is asked
                        // to pick one.
                        if (OrderPaymentType == string.Empty)
                        {
                            displaySpinner = false;
                            warningComponent.Show();
                            apiError = "Please select a Payment Method and verify your information is correct.";
                            return;
                        }
                        if (OrderPaymentType == "Account")
                        {
                            customerOrder.CardNumber = customerAccountNumber;
                        }
                        // Without the i4go gateway, a gift card needs the typed card number.
                        if (OrderPaymentType == "GiftCard" && !isShiftPaymentGateway)
                        {
                            if (string.IsNullOrEmpty(customerOrder.CardNumber))
                            {
                                displaySpinner = false;
                                showGiftCardNumberValidation = true;
                                return;
                            }
                            else
                            {
                                showGiftCardNumberValidation = false;
                            }
                        }
                        else
                        {
                            showGiftCardNumberValidation = false;
                        }
                        if (OrderPaymentType == "card" && string.IsNullOrEmpty(Token))
                        {
                            displaySpinner = false;
                            await JsRuntime.InvokeVoidAsync("alert", "Please go through credit card process and generate token");
                            return;
                        }
                        // A token set by SetToken or CallbackOnShiftSuccess becomes the order's
                        // transaction id, together with its last four digits.
                        if (!string.IsNullOrEmpty(Token))
                        {
                            customerOrder.CCTransID = Token;
                            customerOrder.Last4Digits = Last4Digit;
                        }
                        // A saved card sends the member's stored token and last four digits.
                        if (OrderPaymentType == "SaveToken")
                        {
                            customerOrder.Last4Digits = last4digit;
                            customerOrder.CofToken = cofToken;
                        }
                        if (SaveCardChecked)
                        {
                            customerOrder.SaveToken = "1";
                        }
                        if (SaveCardChecked)
                        {
                            customerOrder.SaveToken = "1";
                        }
                        customerOrder.PaymentType = OrderPaymentType;

                        if (OrderPaymentType == "Charge")
                        {
                            // The card fee is the total times the rate, divided by 100, formatted
                            // with up to two decimals. Example: a Total of 50.00 and a rate of 3
                            // give 1.5.
                            if (operationSetup.ExtraFeeRate != "0")
                            {
                                customerOrder.ExtraFee = (operationSetup.ExtraFeeRate != "0") ? (((Convert.ToDecimal(cart.Total) * Convert.ToDecimal(operationSetup.ExtraFeeRate)) / 100)).ToString("0.##") : "0";
                            }
                        }

                    }
                    else
                    {
                        // A zero total is recorded as Cash.
                        customerOrder.PaymentType = "Cash";
                    }

                    await SetLoyaltyInformation();
                    string customerOrderstring = cartService.GetCustomerOrderserializeObj(customerOrder);
                    await sessionStorage.SetItemAsync<string>("CustomerOrder", customerOrderstring);
                    // A reference number is made only when none exists yet; the i4go flow already
                    // made one when it preauthorized.
                    if (string.IsNullOrWhiteSpace(customerOrder.OrderRefNumber))
                    {
                        GenerateOrderReferenceNumber();
                    }
                    if (!customerOrder.IsReservationOrder)
                    {
                        // Normal orders go through CallSaveOrderInfo, which navigates away on
                        // success.
                        await CallSaveOrderInfo(customerOrder, cart, processTime.CurrentTime, customerId);
                    }
                    else if (customerOrder.IsReservationOrder)
                    {
                        // Reservations go to the reservation service. A status of fail, in any
                        // case, shows its reason; otherwise the confirmation is saved and the
                        // confirmation page opens.
                        customerOrder.ReservationModel = reservationService.SetReservationModel(customerOrder);
                        RequestReservationResponse reservationResponse = await reservationService.RequestReservation(NavigationManager.BaseUri, customerOrder.ReservationModel);
                        if (reservationResponse.Reservation.Status.ToLower() == "fail")
                        {
                            apiError = reservationResponse.Reservation.Reason;
                            warningComponent.Show();
                        }
                        else
                        {
                            customerOrder.ReservationConfirmation = reservationResponse.Reservation.Confirmation;
                            await SetCartAndCustomerSessionObj();
                            NavigationManager.NavigateTo("/orderconfirmation", false, false);
                        }
                    }
                    // The card token is cleared after each valid submit, so the next attempt
                    // starts without it.
                    Token = string.Empty;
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
        /// Waits 15 seconds. Because the finally runs right after the try, the message ends as
        /// Please wait..., and the page then renders again.
        /// </summary>
        private async Task UpdateSpinnerAfterSeconds()
        {
            try
            {
                await Task.Delay(15000);
                loaderMessage = "Please wait we are working on it...";
            }
            finally
            {
                loaderMessage = "Please wait...";
            }
            StateHasChanged();
        }
        /// <summary>
        /// Sends the order. It marks prepaid orders, starts the 15-second spinner task, drops
        /// loyalty discounts and coupons the items no longer use, and stamps the platform and
        /// version. It then waits for both the save and the spinner task plus five more seconds, so
        /// an answer is handled no sooner than 20 seconds after the call. Success updates the
        /// member, saves the card when asked and opens the confirmation; a failure or an exception
        /// shows the reason or the contact message.
        /// </summary>
        private async Task CallSaveOrderInfo(CustomerOrder customerOrder, Cart cart, string currentTime, string customerId)
        {
            try
            {
                // Prepaid means curbside with PrepayCurbside on, or a QR-code order with
                // TablePrepaid on.
                customerOrder.IsPrepaid = (operationSetup.PrepayCurbside == "1" && customerOrder.OrderType == nameof(OrderTypeEnum.Curbside)) || (customerOrder.IsScanQRCode && operationSetup.TablePrepaid == "1") ? 1 : 0;
                // Started without await, so the message change runs alongside the save.
                Task task1 = UpdateSpinnerAfterSeconds();

                #region Loyalty Discount

                if (customerOrder.LoyaltyDiscountType != null && customerOrder.LoyaltyDiscountType.Count > 0)
                {
                    // A loyalty discount stays only if some item still carries its program id; the
                    // order is saved after this pass.
                    var lstLoyaltyDiscountsToRemove = customerOrder.LoyaltyDiscountType.Where(x => !customerOrder.MenuItemCustomizations.Any(y => y.LoyaltyProgramId == x.objReward.LoyaltyProgramId)).ToList();
                    foreach (var removeReward in lstLoyaltyDiscountsToRemove)
                    {
                        customerOrder.LoyaltyDiscountType.Remove(removeReward);
                    }
                    if (lstLoyaltyDiscountsToRemove != null)
                    {
                        string customerOrderstring = cartService.GetCustomerOrderserializeObj(customerOrder);
                        await sessionStorage.SetItemAsync<string>("CustomerOrder", customerOrderstring);
                    }
                }
                #endregion
                #region Remove Coupon Discount if Already Not removed
                if (customerOrder.CouponInfo?.Coupon != null)
                {
                    if (customerOrder.CouponInfo?.Coupon?.Count > 0)
                    {
                        // A coupon stays if an item's coupon option points at it or if it was
                        // applied at checkout.
                        var lstCouponToRemove = customerOrder.CouponInfo.Coupon.Where(x => !customerOrder.MenuItemCustomizations.Any(y => y.couponOption?.CouponId == x.CouponCode) && !x.IsAppliedOnCheckout).ToList();
                        foreach (var removeCoupon in lstCouponToRemove)
                        {
                            customerOrder.CouponInfo.Coupon.Remove(removeCoupon);
                        }
                        if (lstCouponToRemove != null)
                        {
                            string customerOrderstring = cartService.GetCustomerOrderserializeObj(customerOrder);
                            await sessionStorage.SetItemAsync<string>("CustomerOrder", customerOrderstring);
                        }
                    }
                }
                #endregion

                customerOrder.AppPlatform = "Web";
                // The version is that of the running assembly.
                customerOrder.AppVersion = typeof(MIREVIO.Program).Assembly.GetName().Version.ToString();
                Task<SaveOrderResponse> task2 = saveOrderService.SaveOrder(customerOrder, cart, currentTime, customerId);
                // The save and the 15-second message task are awaited together, then a fixed
                // five-second pause follows.
                await Task.WhenAll(task1, task2);
                await Task.Delay(5000);
                // Both tasks have completed by now, so Result returns without blocking.
                SaveOrderResponse response = task2.Result;
                if (response != null)
                {
                    if (response.Status == "Success")
                    {
                        // The returned store customer id is recorded for the member, the card is
                        // saved when the box was ticked and the gateway returned a token and last
                        // four digits, and the confirmation page then opens.
                        await UpdatePosCustomerDetails(response.CustomerId);
                        if (SaveCardChecked && !string.IsNullOrWhiteSpace(response.CofToken) && !string.IsNullOrWhiteSpace(response.Last4Digits))
                        {
                            await UpdateCustomerForSaveCard(response.CofToken, response.Last4Digits);
                        }
                        await GoToOrderConfirmation(response);
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(response.Reason))
                        {
                            apiError = response.Reason;
                        }
                        else
                        {
                            apiError = orderStatusContactMsg;
                        }
                        displaySpinner = false;
                        warningComponent.Show();
                    }
                }
            }
            catch (Exception)
            {
                isProcessOrderLoaderShow = false;
                displaySpinner = false;
                warningComponent.Show();
                apiError = orderStatusContactMsg;
            }

        }
        /// <summary>
        /// Stores the save response with the payment type for the confirmation page and navigates
        /// there; card orders carry Charge, since OnPlaceOrderClick renamed them.
        /// </summary>
        public async Task GoToOrderConfirmation(SaveOrderResponse response)
        {
            await GetUpdatedRewards();
            response.SelectedpaymentType = OrderPaymentType;
            string saveOrderResponseString = saveOrderService.GetSaveOrderserializeObj(response);
            await sessionStorage.SetItemAsync<string>("OrderConfirm", saveOrderResponseString);
            NavigationManager.NavigateTo("/orderconfirmation", false, false);
        }
        /// <summary>
        /// True for curbside orders with PrepayCurbside on and for dine-in orders at a table with
        /// TablePrepaid on; the render then hides cash and check.
        /// </summary>
        private bool IsPrepayPaymentMethod()
        {
            bool needToSaveToken = false;
            if (customerOrder.OrderType == nameof(OrderTypeEnum.Curbside) && operationSetup.PrepayCurbside == "1")
            {
                needToSaveToken = true;
            }
            else if (customerOrder.OrderType == nameof(OrderTypeEnum.DineIn) && !string.IsNullOrWhiteSpace(customerOrder.TableNo) && operationSetup.TablePrepaid == "1")
            {
                needToSaveToken = true;
            }
            return needToSaveToken;
        }

        /// <summary>
        /// Builds the instruction choices for the order: a table number selects the table list
        /// first, and otherwise the list for the order type is used. Whenever the setup has an
        /// instruction block, it also empties the order's saved instruction text.
        /// </summary>
        private void OrderInstructionSetup()
        {
            orderInstructionData = new List<string>();
            if (operationSetup.OrderInstructions != null)
            {
                if (!string.IsNullOrWhiteSpace(customerOrder.TableNo))
                {
                    //DineIn
                    if (operationSetup.OrderInstructions?.Table != null)
                    {
                        orderInstructionData.AddRange(operationSetup.OrderInstructions.Table.Instruction);
                    }
                }
                else if (customerOrder.OrderType == nameof(OrderTypeEnum.Delivery) && operationSetup.OrderInstructions?.Delivery != null) { orderInstructionData.AddRange(operationSetup.OrderInstructions.Delivery.Instruction); }
                else if (customerOrder.OrderType == nameof(OrderTypeEnum.TakeOut) && operationSetup.OrderInstructions?.TakeOut != null) { orderInstructionData.AddRange(operationSetup.OrderInstructions.TakeOut.Instruction); }
                else if (customerOrder.OrderType == nameof(OrderTypeEnum.DineIn) && operationSetup.OrderInstructions?.DineIn != null) { orderInstructionData.AddRange(operationSetup.OrderInstructions.DineIn.Instruction); }
                else if (customerOrder.OrderType == nameof(OrderTypeEnum.Curbside) && operationSetup.OrderInstructions?.Curbside != null) { orderInstructionData.AddRange(operationSetup.OrderInstructions.Curbside.Instruction); }

                customerOrder.OrderInstructions = string.Empty;
            }
        }
        /// <summary>
        /// Preselects the saved order instructions in the multi-select through the page script,
        /// splitting the saved text on commas; empty text selects nothing.
        /// </summary>
        private async Task SetOrderInstruction()
        {
            string orderInstruction = customerOrder?.OrderInstructions ?? string.Empty;
            string[] orderInstructionArray = new List<string>().ToArray();
            if (!string.IsNullOrWhiteSpace(orderInstruction))
            {
                orderInstructionArray = orderInstruction.Split(',');
            }
            await JsRuntime.InvokeVoidAsync("setMultipleSelectionValues", "#instructList", orderInstructionArray);
        }
        /// <summary>
        /// Reads the selected order instructions through the page script, stores them joined by a
        /// comma and space, and saves.
        /// </summary>
        public async Task OnSaveOrderInstructionsClick()
        {
            string[] orderInstructionArray = await JsRuntime.InvokeAsync<string[]>("getMultipleSelectionValues", "#instructList");
            string orderInstruction = string.Join(", ", orderInstructionArray);
            customerOrder.OrderInstructions = orderInstruction;
            await SetCartAndCustomerSessionObj();
        }
        /// <summary>
        /// Applies a typed promo code. A promotion matches when the code appears as a whole token
        /// in its PromotionCodes text, ignoring case, so save10 matches SAVE10,FALL but SAVE1 does
        /// not. A match replaces any coupon applied at checkout, reprices the cart and adds the tip
        /// back, and success is reported only if a discount results.
        /// </summary>
        public async Task OnPromotionCodeClick()
        {
            try
            {
                if (!string.IsNullOrEmpty(promoCode))
                {

                    showLoader = true;
                    promoApplied = false;
                    promoMsg = "";
                    var result = await promotionService.GetPromotions() ?? new MIREVIO.Model.Models.Promotions.CouponInfo();
                    // Regex.Escape makes a code containing regex characters match literally.
                    var promoCodeObj = result.Coupon.FirstOrDefault(s => !string.IsNullOrEmpty(s.PromotionCodes) && Regex.IsMatch(s.PromotionCodes, @"(^|[^A-Za-z0-9])" + Regex.Escape(promoCode) + @"($|[^A-Za-z0-9])", RegexOptions.IgnoreCase));
                    if (promoCodeObj == null)
                    {
                        promoMsg = "Invalid Code! Please enter a valid Promotion Code.";
                    }
                    else
                    {
                        // Only one checkout coupon is kept at a time: earlier ones are dropped
                        // before the new one is added.
                        foreach (var removeCoupon in customerOrder.CouponInfo.Coupon.Where(s => s.IsAppliedOnCheckout).ToList())
                        {
                            customerOrder.CouponInfo.Coupon.Remove(removeCoupon);
                        }
                        var promoRes = new MIREVIO.Model.Models.CustomerOrder.Coupon();
                        promoRes.CouponCode = promoCodeObj.CouponId;
                        promoRes.IsAppliedOnCheckout = true;
                        customerOrder.CouponInfo.Coupon.Add(promoRes);
                        // The coupon count is the number of distinct item coupon ids plus one for
                        // the checkout coupon.
                        customerOrder.NumOfCoupons = customerOrder.MenuItemCustomizations.Where(s => s.CouponId != null).GroupBy(p => p.CouponId).Count() + 1;
                        // AddToCart returns a newly priced cart without the tip, so
                        // AddSelectedTipToTotal works out the tip again and adds it.
                        cart = await cartService.AddToCart(customerOrder, true);
                        await AddSelectedTipToTotal();
                        // Success is judged only by a discount amount other than 0.00 on the
                        // repriced cart.
                        if (!string.IsNullOrWhiteSpace(cart?.DiscountAmount) && cart.DiscountAmount != "0.00")
                        {
                            promoApplied = true;
                            promoMsg = "Promotion code applied!";
                        }
                        else
                        {
                            promoApplied = false;
                            promoMsg = "Promotion code entered does not meet the discount requirements.";
                        }
                    }
                    showLoader = false;
                }
            }
            catch (Exception ex)
            {
                error.ProcessError(ex);
            }
        }
        private async Task GetUpdatedRewards()
        {
            try
            {
                var loggedInUserModal = await localStorage.GetItemAsync<string>("LoginResponseModal");
                if (!string.IsNullOrWhiteSpace(loggedInUserModal))
                {
                    JsonConvert.DeserializeObject<LoginMember>(loggedInUserModal);
                }
            }
            catch (Exception ex)
            {
                error.ProcessError(ex);
            }
        }
        /// <summary>
        /// Preselects each item's saved instructions in that item's select, splitting on commas.
        /// </summary>
        private async Task SetItemInstruction()
        {

            foreach (CustomizeMenuModel item in customerOrder.MenuItemCustomizations)
            {
                string itemInstructions = item.SpecialInstructions;
                string[] itemInstructionArray = new List<string>().ToArray();
                if (!string.IsNullOrWhiteSpace(itemInstructions))
                {
                    itemInstructionArray = itemInstructions.Split(',');
                }
                await JsRuntime.InvokeVoidAsync("setMultipleSelectionValues", "#itemInstructions_" + item.ItemNumber, itemInstructionArray);
            }
        }

        /// <summary>
        /// Copies each item's selected instructions back onto the order, joined by a comma and
        /// space. It does not save, so callers save afterwards.
        /// </summary>
        public async Task OnSaveItemInstructionsClick()
        {
            foreach (CustomizeMenuModel item in customerOrder.MenuItemCustomizations)
            {
                string[] itemInstructionArray = await JsRuntime.InvokeAsync<string[]>("getMultipleSelectionValues", "#itemInstructions_" + item.ItemNumber);
                item.SpecialInstructions = string.Join(", ", itemInstructionArray);
            }
        }

        /// <summary>
        /// Fills the order's customer fields and returns the raw CustomerId from local storage. A
        /// guest (-1) is read from OrderAsGuestModal. A member keeps 0, or gets the stored
        /// CustomerIdForStore, or 0 when that is empty, and also supplies the saved card and
        /// account data. An empty stored login makes the order a guest (-1) unless CustomerId is 0.
        /// </summary>
        public async Task<string> GetCustomerDetailsForCustomerOrder()
        {
            //Get Customer Detsils
            string customerId = await localStorage.GetItemAsync<string>("CustomerId");
            if (customerId == "-1")
            {
                // A guest needs OrderAsGuestModal in storage; when the key is missing, the
                // deserialize call throws.
                OrderAsGuest orderAsGuestObj = JsonConvert.DeserializeObject<OrderAsGuest>(await localStorage.GetItemAsync<string>("OrderAsGuestModal"));
                customerOrder.CustomerId = customerId;
                if (orderAsGuestObj != null)
                {
                    customerOrder.CustomerName = orderAsGuestObj.Name;
                    customerOrder.CustomerPhoneNumber = orderAsGuestObj.PrimaryPhoneNumber;
                    customerOrder.CustomerEmail = orderAsGuestObj.Email;
                    customerOrder.CustomerPhoneType = orderAsGuestObj.PhoneType;
                }
            }
            else
            {
                string loginMemberString = await localStorage.GetItemAsync<string>("LoginResponseModal");
                LoginMember loginMemberObj = !string.IsNullOrEmpty(loginMemberString) ? JsonConvert.DeserializeObject<LoginMember>(loginMemberString) : null;
                if (loginMemberString != null)
                {
                    if (customerId == "0")
                    {
                        customerOrder.CustomerId = customerId;
                    }
                    else if (loginMemberObj != null)
                    {
                        if (string.IsNullOrEmpty(loginMemberObj.CustomerIdForStore))
                        {
                            customerOrder.CustomerId = "0";
                        }
                        else
                        {
                            customerOrder.CustomerId = loginMemberObj.CustomerIdForStore;
                        }
                    }
                    else
                    {
                        customerOrder.CustomerId = "-1";
                    }
                    if (loginMemberObj != null)
                    {
                        cofToken = loginMemberObj.CofToken;
                        last4digit = loginMemberObj.Last4Digits;
                        customerAccountNumber = loginMemberObj.AccountNo;
                        customerOrder.CustomerName = loginMemberObj.Name;
                        customerOrder.CustomerPhoneNumber = loginMemberObj.Phone;
                        customerOrder.CustomerEmail = loginMemberObj.Email;
                        customerOrder.CustomerPhoneType = loginMemberObj.Phone_Type;
                    }
                }
            }
            return customerId;
        }

        /// <summary>
        /// Counts frame loads: the first load shows the frame, and the third hides it and shows
        /// Processing..., after which counting restarts from zero.
        /// </summary>
        private void IFrameLoaded(ProgressEventArgs e)
        {
            iframeLoadCount++;
            if (string.IsNullOrEmpty(iframeLoaded))
            {
                iframeLoaded = "block";
            }

            if (iframeLoadCount > 2)
            {
                showMercuryContainer = "none";
                showMercuryProcessing = "block";
                iframeLoadCount = 0;
            }
        }
        private void IFrameShiftLoaded(ProgressEventArgs e)
        {
            iframeLoadCount++;
            if (string.IsNullOrEmpty(iShiftframeLoaded))
            {
                iShiftframeLoaded = "block";
            }

            if (iframeLoadCount > 2)
            {
                showMercuryProcessing = "block";
                iframeLoadCount = 0;
            }
        }

        #region Method
        /// <summary>
        /// Marks that rewards exist when a customer id other than the guest id and a non-empty
        /// stored reward list are both present.
        /// </summary>
        private async Task GetRewards()
        {
            isUserRewardExist = false;
            var customerId = await localStorage.GetItemAsync<string>("CustomerId");
            var rewards = await localStorage.GetItemAsync<List<UserReward>>("LoginUserRewards");
            if (rewards?.Count > 0 && !string.IsNullOrWhiteSpace(customerId) && customerId != "-1")
            {
                isUserRewardExist = true;
            }
        }
        /// <summary>
        /// The reference number is Unix seconds times 1000 as text, followed by a random value from
        /// 0 to 98 without padding. Example: 12345 seconds gives 12345000, and a random 7 makes
        /// 123450007.
        /// </summary>
        private void GenerateOrderReferenceNumber()
        {
            var millisec = DateTimeOffset.Now.ToUnixTimeSeconds() * 1000;
            var randomNumber = new Random().Next(0, 99);
            customerOrder.OrderRefNumber = millisec.ToString() + randomNumber.ToString();
        }

        /// <summary>
        /// Returns the client IP from the payment service, or empty text when the call fails; the
        /// i4go flow treats empty text as a failure.
        /// </summary>
        public async Task<string> GetIpAddress()
        {
            try
            {
                var result = await shiftPaymentService.GetUserIPAsync();
                return result.IP;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Starts an i4go payment. It makes a new reference number and preauthorizes the cart total
        /// for this IP. On SUCCESS with code 1, it passes the script a reference to this page, the
        /// response, the accepted card codes and the form to fill: payment_form2 for gift cards,
        /// payment_form otherwise. The script then calls CallbackOnShiftSuccess or
        /// CallbackOnShiftError. Any failure shows an error.
        /// </summary>
        private async Task Shift4PaymentIntegration(bool isIframLoadForGC = false)
        {
            string ip = await GetIpAddress();
            GenerateOrderReferenceNumber();
            if (!string.IsNullOrWhiteSpace(ip))
            {
                // The amount is rounded to cents, so 23.456 is sent as 23.46.
                OrderDetails orderDetails = new OrderDetails() { Amount = decimal.Round(Convert.ToDecimal(cart.Total), 2), OrderNumber = customerOrder.OrderRefNumber };
                PreauthorizeClientRequestAPIModel preauthorize = new PreauthorizeClientRequestAPIModel() { i4go_clientIP = ip };
                preauthorize.i4go_basket = new Basket() { OrderDetails = orderDetails };
                PreauthorizeClientResponceAPIModel preauthorizeClientResponce = await shiftPaymentService.PreauthorizeClient(preauthorize);
                if (preauthorizeClientResponce != null)
                {
                    // Both the response text and the response code must match for the frame to
                    // load.
                    if (preauthorizeClientResponce.i4go_response == "SUCCESS" && preauthorizeClientResponce.i4go_responsecode == 1)
                    {
                        StateHasChanged();
                        await JsRuntime.InvokeVoidAsync("worldShiftPay",
                            DotNetObjectReference.Create(this),
                            preauthorizeClientResponce,
                            string.Join(",", acceptCreditCardsForShift4),
                            isIframLoadForGC ? "payment_form2" : "payment_form");
                    }
                    else
                    {
                        apiError = preauthorizeClientResponce.i4go_response;
                        warningComponent.Show();
                    }
                }
                else
                {
                    apiError = CommonConstant.ErrorAdminMsg;
                    warningComponent.Show();
                }
            }
            else
            {
                apiError = CommonConstant.ErrorAdminMsg;
                warningComponent.Show();
            }

        }
        /// <summary>
        /// Success callback from the i4go script. It uses the returned unique id as the transaction
        /// id and sets the static Token and Last4Digit, so the OnPlaceOrderClick call below copies
        /// them onto the order. It then logs the exchange and places the order.
        /// </summary>
        [JSInvokable]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public async Task CallbackOnShiftSuccess(ShiftPaymentResponse response, PreauthorizeClientResponceAPIModel preauthorizeClientResponce)
        {
            // Keeps the last four characters of the returned card number; a value shorter than
            // four characters is kept whole.
            customerOrder.Last4Digits = response.otn.cardnumber.Substring(Math.Max(0, response.otn.cardnumber.Length - 4));
            customerOrder.CCTransID = response.i4go_uniqueid;
            Token = customerOrder.CCTransID;
            if (!string.IsNullOrWhiteSpace(response.i4go_postalcode))
            {
                // A postal code, when present, is appended to the token after the ~~^~~ separator.
                Token = Token + "~~^~~" + response.i4go_postalcode;
            }
            Last4Digit = customerOrder.Last4Digits;
            await AddShiftPaymentLog(response, preauthorizeClientResponce);
            await OnPlaceOrderClick();
        }
        /// <summary>
        /// Failure callback: logs the exchange, clears the reference number and shows the failure
        /// text with the store phone number.
        /// </summary>
        [JSInvokable]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public async Task CallbackOnShiftError(ShiftPaymentResponse response, PreauthorizeClientResponceAPIModel preauthorizeClientResponce)
        {
            await AddShiftPaymentLog(response, preauthorizeClientResponce);
            // With no reference number left, the next submit through OnPlaceOrderClick generates a
            // new one.
            customerOrder.OrderRefNumber = string.Empty;
            apiError = CommonConstant.Shift4Failure + " " + operationSetup.PhoneNumber;
            warningComponent.Show();
        }
        /// <summary>
        /// Sends the request and response pair to the payment log; errors are swallowed, so logging
        /// cannot stop an order.
        /// </summary>
        private async Task AddShiftPaymentLog(ShiftPaymentResponse response, PreauthorizeClientResponceAPIModel preauthorizeClientResponce)
        {
            try
            {
                ShiftPaymentLogModel shiftPaymentLog = new ShiftPaymentLogModel()
                {
                    orderRefNumber = customerOrder.OrderRefNumber,
                    preauthorizeClientResponceAPIModel = preauthorizeClientResponce,
                    shiftPaymentResponse = response
                };
                await shiftPaymentService.AddShiftPaymentLog(shiftPaymentLog);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Marks the order as a loyalty order with the stored member id, or sets it back to a
        /// non-loyalty order with card id 0 when no id is stored.
        /// </summary>
        private async Task SetLoyaltyInformation()
        {
            try
            {
                string loginMemberId = await localStorage.GetItemAsync<string>("LoginMemberId");

                customerOrder.IsLoyaltyCustomer = false;
                customerOrder.LoyaltyCardId = "0";
                if (!string.IsNullOrWhiteSpace(loginMemberId))
                {
                    customerOrder.IsLoyaltyCustomer = true;
                    customerOrder.LoyaltyCardId = loginMemberId;

                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// For a member whose order went in with CustomerId 0, sends the store customer id from the
        /// save response to the user service. When the reply is record updated, it stores that id
        /// in the cached login, so GetCustomerDetailsForCustomerOrder uses it for the next order.
        /// </summary>
        private async Task UpdatePosCustomerDetails(string customerIdForStore)
        {
            try
            {
                if (customerOrder.CustomerId == "0")
                {
                    string loginResponseModal = await localStorage.GetItemAsync<string>("LoginResponseModal");
                    LoginMember loginMemberObj = !string.IsNullOrEmpty(loginResponseModal) ? JsonConvert.DeserializeObject<LoginMember>(loginResponseModal) : null;

                    if (loginMemberObj != null)
                    {
                        UpdatePOSCustomerRequest updateCustomerReq = new UpdatePOSCustomerRequest()
                        {
                            customerId = loginMemberObj.MemberId,
                            customerIdForStore = customerIdForStore,
                            estbId = operationSetup.SerialNo
                        };
                        UpdatePOSCustomerResponse udpateCustomerRes = await userService.UpdatePOSCustomer(updateCustomerReq, loginMemberObj.AuthToken);
                        if (udpateCustomerRes != null && !string.IsNullOrWhiteSpace(udpateCustomerRes.message))
                        {
                            // Only the exact reply text record updated counts as success.
                            if (udpateCustomerRes.message == "record updated")
                            {
                                loginMemberObj.CustomerIdForStore = customerIdForStore;
                                string loginResponseModal2 = JsonConvert.SerializeObject(loginMemberObj);
                                await localStorage.SetItemAsync<string>("LoginResponseModal", loginResponseModal2);
                            }
                        }
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Maps the setup card names, ignoring case, to the two-letter codes in the switch, which
        /// are what the gateway script receives; names not listed are skipped.
        /// </summary>
        private void AcceptCreditCardsForShift4()
        {
            acceptCreditCardsForShift4 = new List<string>();
            if (acceptCreditCards != null && acceptCreditCards.Length > 0)
            {
                foreach (var card in acceptCreditCards)
                {
                    switch (card.ToUpper())
                    {
                        case "VISA":
                            acceptCreditCardsForShift4.Add("VS");
                            break;
                        case "MASTERCARD":
                            acceptCreditCardsForShift4.Add("MC");
                            break;
                        case "AMEX":
                            acceptCreditCardsForShift4.Add("AX");
                            break;
                        case "DISCOVER":
                            acceptCreditCardsForShift4.Add("NS");
                            break;
                        case "DINERS":
                            acceptCreditCardsForShift4.Add("DC");
                            break;
                        case "JCB":
                            acceptCreditCardsForShift4.Add("JC");
                            break;
                        default: break;
                    }
                }
            }
        }

        /// <summary>
        /// Toggles the Discounts and Rewards accordion. On opening it lists the cart entries whose
        /// price changed. Then, for each item with loyalty points, a program and a discount, it
        /// replaces that item's row with a new row whose FinalPrice is the loyalty discount and
        /// which has no ItemPrice, so the row renders in the reward style.
        /// </summary>
        public void CouponRewardsAccordianClick()
        {
            if (showCouponRewardsAccordian == "none")
            {
                showCouponRewardsAccordian = "block";
                activeCouponRewardsAccordian = "active";
                CouponAndRewardsMenuChoosedItems = cart?.MenuChoosedItems?.Where(s => s.ItemPrice != s.FinalPrice)?.ToList();
                foreach (var item in customerOrder?.MenuItemCustomizations?.Where(s => s.LoyaltyPoints != 0 && s.LoyaltyProgramId != 0 && s.LoyaltyDiscount != 0)?.ToList())
                {
                    var previousReward = CouponAndRewardsMenuChoosedItems.FirstOrDefault(s => s.ItemNumber == item.ItemNumber);
                    if (previousReward != null)
                    {
                        CouponAndRewardsMenuChoosedItems.Remove(previousReward);
                    }
                    MenuChoosedItem menuChoosedItemReward = new MenuChoosedItem();
                    menuChoosedItemReward.ItemNumber = item.ItemNumber;
                    menuChoosedItemReward.MenuCategoryId = item.MenuCategoryId;
                    menuChoosedItemReward.MenuItemId = item.MenuItemId;
                    menuChoosedItemReward.MenuItemName = item.ItemName;
                    menuChoosedItemReward.MenuType = item.MenuType;
                    // The loyalty discount amount is shown in the position of the final price.
                    menuChoosedItemReward.FinalPrice = item.LoyaltyDiscount.ToString();
                    CouponAndRewardsMenuChoosedItems.Add(menuChoosedItemReward);
                }
            }
            else if (showCouponRewardsAccordian == "block")
            {
                showCouponRewardsAccordian = "none";
                activeCouponRewardsAccordian = string.Empty;
            }
        }

        /// <summary>
        /// Gift card choice: tells the script, and for the i4go gateway hides the place-order
        /// button and starts the gateway with only the gift card code, provided the setup lists
        /// GiftCard; otherwise it shows the admin error.
        /// </summary>
        private async Task onGiftCardClick()
        {
            SaveCardChecked = false;
            await JsRuntime.InvokeVoidAsync("onPaymentType", "GiftCard");
            if (isShiftPaymentGateway)
            {
                await JsRuntime.InvokeVoidAsync("HidePlaceOrderButton");
                StateHasChanged();
                if (paymentType != null && paymentType.Length != 0)
                {
                    if (paymentType.Any(x => x.Equals("GiftCard")))
                    {
                        // Replaces the card codes with the single gift card code; choosing credit
                        // card later rebuilds the list in onMercuryPayment.
                        acceptCreditCardsForShift4 = new List<string>();
                        acceptCreditCardsForShift4.Add("GC");
                        await Shift4PaymentIntegration(true);
                    }
                    else
                    {
                        apiError = CommonConstant.ErrorAdminMsg;
                        warningComponent.Show();
                    }
                }
                else
                {
                    apiError = CommonConstant.ErrorAdminMsg;
                    warningComponent.Show();
                }
            }
        }
        /// <summary>
        /// OK in the warning modal: on the card-must-be-present prompt it goes on to card payment;
        /// after a timeout it reloads the home page; otherwise it reloads the checkout.
        /// </summary>
        private async Task OnWarningOkClick()
        {
            if (IsOpenCardMustBePresentPopUp)
            {
                await onMercuryPayment();
                IsOpenCardMustBePresentPopUp = false;
                apiError = string.Empty;
            }
            else if (!isCheckoutTimeout)
            {
                NavigationManager.NavigateTo("/checkout", true);
                hideCloseButton = false;
            }
            else
            {
                NavigationManager.NavigateTo("/", true);
                isCheckoutTimeout = false;
            }
            warningComponent.Hide();
        }

        /// <summary>
        /// True when some order item with this number is a reward coupon item; null lists give
        /// false.
        /// </summary>
        bool IsRewardCoupon(string ItemNumber)
        {
            return customerOrder?.MenuItemCustomizations?.Any(x => x.ItemNumber == ItemNumber && x.IsRewardCouponItem) ?? false;
        }
        /// <summary>
        /// Captcha success from the component: reads the answer and then loads the card form.
        /// </summary>
        private async Task OnSuccess()
        {
            reCAPTCHA_response = await ReCaptchaComponent.GetResponseAsync(); // Need for Mercury payment
            await RenderPaymentCard();
        }
        private async Task OnExpired()
        {

        }
        /// <summary>
        /// Stores the new card token and last four digits on the member account through the user
        /// service, building the update from the cached login. On success it updates the cached
        /// login, so the saved card option appears at the next checkout. Errors are swallowed, so
        /// the order is not affected.
        /// </summary>
        private async Task UpdateCustomerForSaveCard(string cofToken, string last4Digits)
        {
            try
            {
                var loggedInUserModalString = await localStorage.GetItemAsync<string>("LoginResponseModal");
                LoginMember loggedInUserModal = JsonConvert.DeserializeObject<LoginMember>(loggedInUserModalString);
                if (loggedInUserModal != null)
                {
                    UpdateUser updateUser = new UpdateUser();
                    updateUser.user.id = loggedInUserModal.MemberId;
                    updateUser.user.name = loggedInUserModal.Name;
                    updateUser.user.email = loggedInUserModal.Email;
                    updateUser.user.smsCelPhone = loggedInUserModal.Phone;
                    updateUser.user.enableEmailNotifications = loggedInUserModal.EmailNotification;
                    updateUser.user.enableSMSNotifications = loggedInUserModal.SMSNotification;
                    updateUser.user.csrf_token = loggedInUserModal.AuthToken;
                    updateUser.user.membershipId = loggedInUserModal.MembershipId;
                    updateUser.user.cofToken = cofToken;
                    updateUser.user.last4Digits = last4Digits;
                    Phone phone = new Phone();
                    phone.number = loggedInUserModal.Phone;
                    phone.extension = loggedInUserModal.Phone_Ext;
                    phone.phone_type = loggedInUserModal.Phone_Type;
                    updateUser.phones.Add(phone);

                    ResponseStaus response = await userService.UpdateCustomerForSaveCard(updateUser);
                    if (response != null)
                    {
                        if (response.status == CommonConstant.SuccessStatus)
                        {
                            loggedInUserModal.CofToken = cofToken;
                            loggedInUserModal.Last4Digits = last4Digits;
                            string updatedLoginResponseModal = JsonConvert.SerializeObject(loggedInUserModal);
                            await localStorage.SetItemAsync<string>("LoginResponseModal", updatedLoginResponseModal);
                        }
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Gets the display strings for one half (1 or 2) of an item, or for its option-as-item
        /// options, from the save order service.
        /// </summary>
        private List<string> GetSelectedOptions(int section, CustomizeMenuModel customizeMenuModel, bool isSelectOptionOptions = false)
        {
            List<string> textPizzaOptions = new List<string>();
            List<string> textPizzaOptions2 = saveOrderService.GetSelectedOptions(section, customizeMenuModel, operationSetup, isSelectOptionOptions);
            if (textPizzaOptions2.Any())
            {
                textPizzaOptions = textPizzaOptions2;
            }
            return textPizzaOptions;
        }
        #endregion


        /// <summary>
        /// Stops the timer, so its callback no longer runs after the page is gone.
        /// </summary>
        public void Dispose()
        {
            loadTimer?.Dispose();
        }

        /// <summary>
        /// Ticks at once and then every second on a pool thread; InvokeAsync moves each tick onto
        /// the renderer's context before the expiry check and the rerender.
        /// </summary>
        private void CallCheckoutLoadTimer()
        {
            loadTimer = new System.Threading.Timer(_ =>
            {
                InvokeAsync(async () =>
                {
                    await CheckoutLoadRefresh();
                    StateHasChanged();
                });
            }, null, 0, 1000);
        }
        /// <summary>
        /// Once the stored expiry has passed, clears the stored cart and login data, stops the
        /// timer and shows a modal without a close button, whose OK leads to the home page.
        /// </summary>
        private async Task CheckoutLoadRefresh()
        {
            string timeout = await localStorage.GetItemAsync<string>("CheckOutLoadTime");
            if (!string.IsNullOrEmpty(timeout))
            {
                // The expiry was written with ToString and is read with Convert.ToDateTime, both
                // using the current culture.
                if (DateTime.Now > Convert.ToDateTime(timeout))
                {
                    await ClearAllSessions();
                    isCheckoutTimeout = true;
                    hideCloseButton = true;
                    // Disposing the timer inside its own callback stops any further ticks.
                    loadTimer.Dispose();
                    apiError = "Your session has expired. Please restart your order";
                    warningComponent.Show();
                }
            }

        }
        /// <summary>
        /// Resets the stored cart, customer order and coupon order to empty objects through the
        /// cart service, and clears every login, guest and reward key, so a restarted order begins
        /// with no saved state.
        /// </summary>
        private async Task ClearAllSessions()
        {
            await sessionStorage.SetItemAsync<string>("TempCart", string.Empty);
            string cartString = await sessionStorage.GetItemAsync<string>("Cart");
            if (!string.IsNullOrEmpty(cartString))
            {
                Cart cartObj = cartService.GetCartDeserializeObj(cartString);
                cartObj = new Cart();
                string cartStringValue = cartService.GetCartserializeObj(cartObj);
                await sessionStorage.SetItemAsync<string>("Cart", cartStringValue);
            }

            string customerOrderString = await sessionStorage.GetItemAsync<string>("CustomerOrder");
            if (!string.IsNullOrEmpty(customerOrderString))
            {
                CustomerOrder coustomerObj = cartService.ResetCustomerOrderObj(customerOrderString);
                string customerOrderStringValue = cartService.GetCustomerOrderserializeObj(coustomerObj);
                await sessionStorage.SetItemAsync<string>("CustomerOrder", customerOrderStringValue);
            }

            string customerCouponOrderString = await sessionStorage.GetItemAsync<string>("CustomerCouponOrder");
            if (!string.IsNullOrEmpty(customerCouponOrderString))
            {
                CustomerOrder coustomerObj = cartService.ResetCustomerOrderObj(customerCouponOrderString);
                string customerOrderStringValue = cartService.GetCustomerOrderserializeObj(coustomerObj);
                await sessionStorage.SetItemAsync<string>("CustomerCouponOrder", customerOrderStringValue);
            }
            await localStorage.SetItemAsync<string>("LoginResponseModal", string.Empty);
            await localStorage.SetItemAsync<string>("LoginMemberName", string.Empty);
            await localStorage.SetItemAsync<string>("CustomerId", string.Empty);
            await localStorage.SetItemAsync<string>("OrderAsGuestModal", string.Empty);
            await localStorage.SetItemAsync<List<UserReward>>("LoginUserRewards", new List<UserReward>());
            await localStorage.SetItemAsync<string>("LoginMemberId", string.Empty);
        }

        /// <summary>
        /// Cancel on the card-must-be-present prompt: hides the modal and unticks the credit card
        /// radio through the script.
        /// </summary>
        private async Task WarningCancelClick()
        {
            warningComponent.Hide();
            IsOpenCardMustBePresentPopUp = false;
            apiError = string.Empty;
            await JsRuntime.InvokeVoidAsync("UnCheckCreditCardRadio");
        }
        #endregion
    }

}
