/*
 * Renders the confirmation page shown after an order or a table reservation has been placed,
 * building the markup by hand in BuildRenderTree. On the first render, OnAfterRenderAsync loads
 * setup data, the operation setup from local storage, and the customer order, cart and save-order
 * response from session storage into fields. For non-reservation orders it also sends a gtag
 * purchase event. It then sets isPageLoad and re-renders. Until that flag is set, BuildRenderTree
 * draws at most the spinner. After the fields hold their copies, ClearAllSessions resets the
 * stored cart and order entries, so the page still shows the order while session storage is
 * emptied.
 */
using CouponInfo = MIREVIO.Model.Models.Promotions.CouponInfo;
using Blazored.LocalStorage;
using Blazored.SessionStorage;
using MIREVIO.Components;
using MIREVIO.Model.Constants;
using MIREVIO.Model.Models.Cart;
using MIREVIO.Model.Models.CustomerOrder;
using MIREVIO.Model.Models.Menu;
using MIREVIO.Model.Models.OperationSetup;
using MIREVIO.Model.Models.ProcessTime;
using MIREVIO.Model.Models.SaveOrder;
using MIREVIO.Service.Abstractions;
using MIREVIO.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Newtonsoft.Json;
using System.Globalization;
using MIREVIO.Model.Models.GTag;
using MIREVIO.Model.Models.Promotions;

namespace MIREVIO.Pages.OrderCofirmation
{
    [Layout(typeof(MainLayout))]
    [Route("/orderconfirmation")]
    public class OrderConfirmationComponent : ComponentBase
    {
        /// <summary>
        /// Session storage holds the "CustomerOrder", "Cart" and "OrderConfirm" entries that this
        /// page reads, and it is also where ClearAllSessions writes the reset values.
        /// </summary>
        [Inject]
        private ISessionStorageService sessionStorage { get; set; }

        [Parameter]
        public string OrderConfirmationObj { get; set; }


        [Inject]
        private IJSRuntime JsRuntime { get; set; }

        [Inject]
        private ILocalSetupDataService localSetupDataService { get; set; }
        [Inject]
        private IMailService mailService { get; set; }
        /// <summary>
        /// Passed to the header. It is only filled for non-reservation orders, and only when the
        /// stored CustomerId is not "-1".
        /// </summary>
        private string loggedInUserName = "";
        /// <summary>
        /// Filled from the "OrderConfirm" entry only for non-reservation orders. For reservations
        /// it keeps its constructed defaults, so the totals come from those defaults plus the
        /// reservation deposit.
        /// </summary>
        SaveOrderResponse saveOrderResponse = new SaveOrderResponse();
        CustomerOrder customerOrder = new CustomerOrder();
        /// <summary>
        /// Replaced from the session "Cart" entry when that entry is non-empty. Otherwise this
        /// empty instance stays, and its Total and MenuChoosedItems are what the markup reads.
        /// </summary>
        Cart cart = new Cart();
        OperationSetup operationSetup = new OperationSetup();
        private string restaurantTimings = "";
        /// <summary>
        /// Returned by GetAllSetupData. It supplies the per-order-type minute values that become
        /// processTiming.
        /// </summary>
        ProcessTimes processTime = new ProcessTimes();
        /// <summary>
        /// Written as MM-dd-yyyy in OnAfterRenderAsync, and GetPaymentStatusText parses it back
        /// with that exact pattern. Changing one format without the other makes the parse throw.
        /// </summary>
        string orderDate = "";
        string orderTime = "";
        string processTiming = "";
        string eventName = "";
        [CascadingParameter]
        private Error error { get; set; }
        [Inject]
        private ILocalStorageService localStorage { get; set; }
        [Inject] private ISaveOrderService saveOrderService { get; set; }
        /// <summary>
        /// Adds the point and cash discounts, which are stored as strings. A null cart or a null
        /// field counts as "0", so PointDiscount "2.50" with CashDiscount null gives 2.50.
        /// Convert.ToDecimal parses with the current culture.
        /// </summary>
        private decimal loyaltyDiscount
        {
            get
            {
                return Convert.ToDecimal(cart?.PointDiscount ?? "0") + Convert.ToDecimal(cart?.CashDiscount ?? "0");
            }
        }
        [Inject]
        IProcessTimeService processTimeService { get; set; }
        [Inject] private IOperationSetupService operationSetupService { get; set; }
        [Inject]
        private ICartService cartService { get; set; }
        [Inject]
        NavigationManager NavigationManager { get; set; }
        [Inject]
        private IAmazonS3Service AmazonS3Service { get; set; }
        /// <summary>
        /// Tracker link built from the app base URI, the transaction id and the order type. For
        /// example, id 123 and type "TakeOut" give "{BaseUri}order-status/123/TakeOut".
        /// </summary>
        private string orderStatusURL
        {
            get
            {
                return $"{NavigationManager.BaseUri}order-status/{saveOrderResponse.DBTransactionId}/{customerOrder.OrderType}";
            }
        }
        /// <summary>
        /// Set to true at the start of the first-render load and back to false before isPageLoad is
        /// set.
        /// </summary>
        private bool displaySpinner;
        private bool isPageLoad;
        private bool pageShow => isPageLoad;

        /// <summary>
        /// Sequence numbers are hand-assigned and must stay constant for each position so Blazor
        /// can diff renders. Numbers 77–126 belong to RenderOrderItem, and each AddAmountRow call
        /// takes seven numbers.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (displaySpinner)
            {
                builder.OpenComponent<LoaderComponent>(0);
                builder.AddAttribute(1, "isDisplaySpinner", displaySpinner);
                builder.CloseComponent();
            }

            // All fields still hold their constructed defaults until OnAfterRenderAsync finishes,
            // so nothing that depends on the data is drawn before then.
            if (!isPageLoad)
            {
                return;
            }

            builder.OpenElement(2, "body");
            builder.AddAttribute(3, "class", "home");
            builder.AddMarkupContent(4, "<div data-testid=\"tea-img\" class=\"se-pre-con\" style=\"display:none\"></div>\n        <div class=\"header-spacer\"></div>\n        ");

            builder.OpenComponent<HeaderComponent>(5);
            builder.AddAttribute(6, "UserName", loggedInUserName);
            builder.AddAttribute(7, "OperationSetup", operationSetup);
            builder.AddAttribute(8, "CustomerOrder", customerOrder);
            builder.AddAttribute(9, "ProcessTime", processTime);
            // These callbacks are created with no delegate, so the header's reward, login and
            // promotion events have nothing to run on this page.
            builder.AddAttribute(10, "RewardMenuShow", EventCallback.Factory.Create<bool>(this, (Action)null));
            builder.AddAttribute(11, "CustomerLoginEvent", EventCallback.Factory.Create<bool>(this, (Action)null));
            builder.AddAttribute(12, "PromotionEvent", EventCallback.Factory.Create<bool>(this, (Action)null));
            builder.CloseComponent();
            builder.AddMarkupContent(13, "\n\n        ");

            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "middle-block");
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "container");

            // confirmation header
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "confirmation--order-block");
            builder.AddMarkupContent(20, "<img src=\"images/confirm.svg\" alt=\"confirmation\" class=\"confirm--icon\">");
            // Regular orders show the order number, type, timing and payment status. Reservations
            // show the reservation number, the booked slot and a fixed deposit line.
            if (!customerOrder.IsReservationOrder)
            {
                builder.OpenElement(21, "h2");
                builder.AddAttribute(22, "class", "order--number");
                builder.AddContent(23, "Order #");
                builder.AddContent(24, saveOrderResponse.OrderNumber);
                builder.CloseElement();
                builder.OpenElement(26, "h4");
                builder.AddContent(27, customerOrder.OrderType);
                builder.CloseElement();
                // Any OrderWhen other than "ASAP" is treated as scheduled and shows the date and
                // time. "ASAP" instead shows the current process time in minutes for the order
                // type.
                if (customerOrder.OrderWhen != "ASAP")
                {
                    builder.OpenElement(28, "h4");
                    builder.AddContent(29, orderDate);
                    builder.AddContent(30, ", ");
                    builder.AddContent(31, orderTime);
                    builder.CloseElement();
                }
                else
                {
                    builder.AddMarkupContent(32, "<h4>ASAP</h4>");
                    builder.OpenElement(33, "h4");
                    builder.AddContent(34, "Current process time ");
                    builder.AddContent(35, processTiming);
                    builder.AddContent(36, " minutes");
                    builder.CloseElement();
                }
                // This is a string comparison. Only a total written exactly as "0.00" hides the
                // payment status, so "0" or "0.0" would still show it.
                if (cart.Total != "0.00")
                {
                    builder.OpenElement(37, "h4");
                    builder.AddContent(38, GetPaymentStatusText());
                    builder.CloseElement();
                }
            }
            else
            {
                builder.OpenElement(47, "h2");
                builder.AddAttribute(48, "class", "order--number");
                builder.AddContent(49, "Your reservation number is #");
                builder.AddContent(50, customerOrder.ReservationConfirmation.Number);
                builder.CloseElement();
                // The booked time is expected as a date, then "_", then a time without a colon.
                // For example, a second part of "1930" becomes "19:30". The value needs at least
                // one "_" and a second part of two or more characters, or the indexing throws.
                if (!string.IsNullOrEmpty(customerOrder.ReservationBookedTime))
                {
                    string[] bookedParts = customerOrder.ReservationBookedTime.Split("_");
                    // Parsed with Convert.ToDateTime using the current culture, then re-emitted as
                    // MM-dd-yyyy to match the regular-order date format.
                    string bookedDate = Convert.ToDateTime(bookedParts[0]).ToString("MM-dd-yyyy");
                    string bookedTime = bookedParts[1].Insert(2, ":");
                    builder.OpenElement(51, "h4");
                    builder.AddContent(52, bookedDate);
                    builder.AddContent(53, " ");
                    builder.AddContent(54, bookedTime);
                    builder.CloseElement();
                }
                builder.AddMarkupContent(55, "<h4>Deposit paid by Credit Card</h4>");
            }
            if (customerOrder.IsReservationOrder)
            {
                builder.OpenElement(56, "h4");
                builder.AddContent(57, "Your reservation slot has been booked ");
                // The guest count is appended only when NoGuests is non-empty. Otherwise the
                // sentence reads "Your reservation slot has been booked . Thank You."
                builder.AddContent(58, !string.IsNullOrEmpty(customerOrder.ReservationModel.NoGuests) ? "for " + customerOrder.ReservationModel.NoGuests + " guests" : string.Empty);
                builder.AddContent(59, ". Thank You.");
                builder.CloseElement();
            }
            else
            {
                builder.AddMarkupContent(60, "<h4>Your order has been accepted. Thank You.</h4>");
            }
            builder.AddMarkupContent(61, "<p>Confirmation email has been sent to your email. Please check your email for more information.</p>");
            builder.CloseElement();

            // order summary
            if (customerOrder.MenuItemCustomizations.Any())
            {
                builder.OpenElement(62, "div");
                builder.AddAttribute(63, "class", "checkout-sec--block confirmation--order-sec-block order--summary-block");
                builder.AddMarkupContent(64, "<div class=\"section-title\"><h2>Order Summary</h2></div>");
                builder.OpenElement(65, "div");
                builder.AddAttribute(66, "class", "checkout-prod--block");
                if (!string.IsNullOrWhiteSpace(customerOrder.OrderInstructions))
                {
                    builder.OpenElement(67, "div");
                    builder.AddAttribute(68, "class", "my-order-listing");
                    builder.OpenElement(69, "div");
                    builder.AddAttribute(70, "class", "my--order-list-title");
                    builder.AddMarkupContent(71, "<div class=\"col-md-3\" style=\"padding:0;\"><h5> Order Instructions </h5></div>");
                    builder.OpenElement(72, "div");
                    builder.AddAttribute(73, "class", "col-md-9");
                    builder.AddAttribute(74, "style", "text-align:right;");
                    builder.OpenElement(75, "p");
                    builder.AddContent(76, customerOrder.OrderInstructions);
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                }
                foreach (var menuItemCustomizationItem in customerOrder.MenuItemCustomizations)
                {
                    RenderOrderItem(builder, menuItemCustomizationItem);
                }
                builder.CloseElement();
                builder.CloseElement();
            }

            // order total
            builder.OpenElement(127, "div");
            builder.AddAttribute(128, "class", "checkout-sec--block confirmation--order-sec-block order--summary-block");
            builder.AddMarkupContent(129, "<div class=\"section-title\"><h2>Order Total</h2></div>");
            // Null strings convert to 0 here. For a reservation, the deposit is added to both
            // values, so a subtotal of 0 with ReservationDeposit "25" shows 25 for both Subtotal
            // and Total.
            decimal subTotal = Convert.ToDecimal(saveOrderResponse.SubTotal);
            decimal orderTotal = Convert.ToDecimal(saveOrderResponse.OrderTotal);
            if (customerOrder.IsReservationOrder)
            {
                subTotal += Convert.ToDecimal(operationSetup.ReservationDeposit);
                orderTotal += Convert.ToDecimal(operationSetup.ReservationDeposit);
            }
            builder.OpenElement(130, "div");
            builder.AddAttribute(131, "class", "subtotal--block");
            // AddAmountRow consumes seven sequence numbers (sequence to sequence+6). That is why
            // the calls below step by 7: 132, 139, 146, 153, 160, 167, 174, 181, and the Total row
            // then starts at 188.
            AddAmountRow(builder, 132, "Subtotal", "subtotal-amt", subTotal);
            // Discount, reward, tax, extra-charge, tip and fee rows are tied to having items. A
            // reservation without items shows only Subtotal, Reservation Deposit and Total.
            if (customerOrder.MenuItemCustomizations.Any())
            {
                // A row is skipped when its amount is empty or exactly "0.00". Other zero
                // spellings such as "0" still produce a row.
                if (saveOrderResponse.DiscountAmount != "0.00" && !string.IsNullOrEmpty(saveOrderResponse.DiscountAmount))
                {
                    AddAmountRow(builder, 139, "Discount", "discount-amt", saveOrderResponse.DiscountAmount);
                }
                if (loyaltyDiscount > 0)
                {
                    AddAmountRow(builder, 146, "Reward", "reward-amt", loyaltyDiscount);
                }
                if (saveOrderResponse.TaxTotal != "0.00" && !string.IsNullOrEmpty(saveOrderResponse.TaxTotal))
                {
                    AddAmountRow(builder, 153, "Taxes", "taxes-amt", saveOrderResponse.TaxTotal);
                }
                if (saveOrderResponse.AddedCharges != "0.00" && !string.IsNullOrEmpty(saveOrderResponse.AddedCharges))
                {
                    AddAmountRow(builder, 160, "Extra Charge", "extra-charge-amt", saveOrderResponse.AddedCharges);
                }
                if (saveOrderResponse.TipTotal != "0.00" && !string.IsNullOrEmpty(saveOrderResponse.TipTotal))
                {
                    AddAmountRow(builder, 167, "Tip", "tip-amt", saveOrderResponse.TipTotal);
                }
                // The service fee appears only for the "Charge" payment type, and only when the
                // fee is non-empty, not "0.00", and the configured ExtraFeeRate is not the string
                // "0".
                if (saveOrderResponse.SelectedpaymentType == "Charge" && saveOrderResponse.ExtraFee != "0.00" && !string.IsNullOrEmpty(saveOrderResponse.ExtraFee) && operationSetup.ExtraFeeRate != "0")
                {
                    AddAmountRow(builder, 174, "Service Fee", "tip-amt", saveOrderResponse.ExtraFee);
                }
            }
            if (customerOrder.IsReservationOrder)
            {
                AddAmountRow(builder, 181, "Reservation Deposit", "tip-amt", operationSetup.ReservationDeposit);
            }
            builder.OpenElement(188, "div");
            builder.AddAttribute(189, "class", "subtotal-listing--tr total--tr");
            builder.AddMarkupContent(190, "<p><strong>Total</strong></p>");
            builder.OpenElement(191, "p");
            builder.AddAttribute(192, "data-testid", "total-amt");
            // The total is added as the computed decimal, with no "$ " prefix, unlike the rows
            // above it.
            builder.AddContent(193, orderTotal);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // payment method
            if (cart.Total != "0.00")
            {
                builder.OpenElement(194, "div");
                builder.AddAttribute(195, "class", "checkout-sec--block confirmation--order-sec-block order--summary-block");
                builder.AddMarkupContent(196, "<div class=\"section-title\"><h2>Payment Method</h2></div>");
                builder.OpenElement(197, "div");
                builder.AddAttribute(198, "class", "subtotal--block");
                builder.AddAttribute(199, "style", "padding:0; margin:0 0 20px 0;font-size:20px; color:#ff7129;font-weight:700;display: block;");
                builder.OpenElement(200, "h4");
                builder.AddContent(201, GetPaymentStatusText());
                builder.CloseElement();
                builder.CloseElement();
                // The card line is shown for every payment type except Check, Cash and Account,
                // including an empty one. It shows Last4Digits as stored on the order.
                if (customerOrder.PaymentType != "Check" && customerOrder.PaymentType != "Cash" && customerOrder.PaymentType != "Account")
                {
                    builder.OpenElement(210, "div");
                    builder.AddAttribute(211, "class", "subtotal--block");
                    builder.AddAttribute(212, "style", "padding:8px 10px;color:#2f2f2b;font-size: 16px;border: 1px solid #f7e5dc;background-color:#f7e5dc");
                    builder.OpenElement(213, "strong");
                    builder.AddContent(214, "Paid by Credit Card ending in " + customerOrder.Last4Digits);
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
            }

            // bottom buttons
            builder.OpenElement(215, "div");
            builder.AddAttribute(216, "class", "confirm--bottom-btn-block");
            builder.OpenElement(217, "div");
            builder.AddAttribute(218, "class", "inline-btn--block");
            if (!customerOrder.IsReservationOrder)
            {
                // The tracker link only exists for regular orders and opens orderStatusURL in a
                // new tab.
                builder.OpenElement(219, "a");
                builder.AddAttribute(220, "href", orderStatusURL);
                builder.AddAttribute(221, "target", "_blank");
                builder.AddAttribute(222, "class", "btn");
                builder.AddContent(223, "Go To Tracker");
                builder.CloseElement();
            }
            // Orders placed by scanning a QR code get no button to start again. Reservations get
            // the same handler, but the label reads "Back To Menu".
            if (customerOrder != null && !customerOrder.IsScanQRCode)
            {
                builder.OpenElement(224, "a");
                builder.AddAttribute(225, "href", "javascript:;");
                builder.AddAttribute(226, "class", "btn");
                builder.AddAttribute(227, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AnotherOrderClick));
                builder.AddContent(228, customerOrder.IsReservationOrder ? "Back To Menu" : "Another Order");
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();

            // These close the container, the middle-block div and the body opened at the start of
            // the page markup.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Renders one ordered item. The title line has an optional quantity prefix and size/crust
        /// text. The price comes from the matching cart entry. Then come the option lists for each
        /// half and any special instructions.
        /// </summary>
        private void RenderOrderItem(RenderTreeBuilder builder, CustomizeMenuModel menuItemCustomizationItem)
        {
            builder.OpenElement(77, "div");
            builder.AddAttribute(78, "class", "my-order-listing");
            builder.OpenElement(79, "div");
            builder.AddAttribute(80, "class", "row my--order-list-title");
            builder.OpenElement(81, "div");
            builder.AddAttribute(82, "class", "col-md-9");
            builder.OpenElement(83, "h5");

            string crustText = string.Empty;
            string sizeText = string.Empty;
            // Takes the text of the first entry marked Selected. If nothing is selected, the text
            // becomes null, which the checks below treat the same as empty.
            if (menuItemCustomizationItem.MenuItemAttributes != null)
            {
                if (menuItemCustomizationItem.MenuItemAttributes.AvailableDisplayCrusts.Any())
                {
                    crustText = menuItemCustomizationItem.MenuItemAttributes.AvailableDisplayCrusts.FirstOrDefault(s => s.Selected)?.Text;
                }
                if (menuItemCustomizationItem.MenuItemAttributes.AvailableDisplaySizes.Any())
                {
                    sizeText = menuItemCustomizationItem.MenuItemAttributes.AvailableDisplaySizes.FirstOrDefault(s => s.Selected)?.Text;
                }
            }
            // The "2X"-style quantity badge is shown only for quantities above one.
            if (menuItemCustomizationItem.Quantity > 1)
            {
                builder.OpenElement(84, "span");
                builder.AddAttribute(85, "class", "extra-meal");
                builder.AddContent(86, menuItemCustomizationItem.Quantity + "X");
                builder.CloseElement();
            }
            // Size "Large", crust "Thin" and item "Veggie" give "Large-Thin Veggie". A crust with
            // no size falls through to the plain item name.
            if (!string.IsNullOrEmpty(sizeText) && !string.IsNullOrEmpty(crustText))
            {
                builder.AddContent(87, sizeText + "-" + crustText + " " + menuItemCustomizationItem.ItemName);
            }
            else if (!string.IsNullOrEmpty(sizeText))
            {
                builder.AddContent(88, sizeText + " " + menuItemCustomizationItem.ItemName);
            }
            else
            {
                builder.AddContent(89, menuItemCustomizationItem.ItemName);
            }
            builder.CloseElement();
            builder.CloseElement();

            // Matched on ItemNumber, and the first matching cart entry supplies the test id and
            // the final price.
            var choosedItem = cart.MenuChoosedItems.FirstOrDefault(s => s.ItemNumber == menuItemCustomizationItem.ItemNumber);
            builder.OpenElement(91, "div");
            builder.AddAttribute(92, "class", "col-md-3");
            builder.AddAttribute(93, "style", "margin-right : -170px");
            builder.OpenElement(94, "div");
            builder.AddAttribute(95, "class", "row my--order-list-title");
            builder.OpenElement(96, "div");
            builder.AddAttribute(97, "class", "col-md-6");
            builder.OpenElement(98, "h5");
            builder.AddAttribute(99, "data-testid", "order-price-" + choosedItem.MenuItemId);
            builder.OpenElement(100, "span");
            builder.AddAttribute(101, "class", "order-price");
            builder.AddContent(102, " $ ");
            builder.AddContent(103, choosedItem.FinalPrice);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(105, "div");
            builder.AddAttribute(106, "class", "my--order-list-desc");
            // Both halves are fetched before the half-and-half check. Section 1 is also what a
            // whole, non-split item's options come from.
            List<string> halfOneOptions = GetSelectedOptions(1, menuItemCustomizationItem, false);
            List<string> halfTwoOptions = GetSelectedOptions(2, menuItemCustomizationItem, false);
            if (menuItemCustomizationItem.IsHalfAndHalfPizza)
            {
                builder.OpenElement(107, "h4");
                builder.OpenElement(108, "span");
                builder.AddContent(109, "Half One (");
                builder.AddContent(110, menuItemCustomizationItem.HalfOneSelectedItemName);
                builder.AddContent(111, ")");
                builder.CloseElement();
                builder.CloseElement();
            }
            if (halfOneOptions.Any())
            {
                builder.OpenElement(112, "p");
                // Cast to MarkupString, so the joined option text is inserted as HTML rather than
                // escaped. Entries are separated by commas with no spaces.
                builder.AddContent(113, (MarkupString)string.Join(",", halfOneOptions));
                builder.CloseElement();
                // The option-as-menu-item list is only looked up when section 1 already has
                // options. It reuses section 1 with the option-options flag set.
                if (menuItemCustomizationItem.OptionAsMenuItemOptions.Any())
                {
                    List<string> optionOptions = GetSelectedOptions(1, menuItemCustomizationItem, true);
                    if (optionOptions.Any())
                    {
                        builder.OpenElement(114, "p");
                        builder.AddContent(115, (MarkupString)string.Join(",", optionOptions));
                        builder.CloseElement();
                    }
                }
            }
            // The line break is emitted for every item, whether or not any options were shown.
            builder.AddMarkupContent(116, "<br>");
            if (menuItemCustomizationItem.IsHalfAndHalfPizza)
            {
                builder.OpenElement(117, "h4");
                builder.OpenElement(118, "span");
                builder.AddContent(119, "Half Two (");
                builder.AddContent(120, menuItemCustomizationItem.HalfTwoSelectedItemName);
                builder.AddContent(121, ")");
                builder.CloseElement();
                builder.CloseElement();
                // Half two's options are only shown for half-and-half items, under the "Half Two"
                // heading.
                if (halfTwoOptions.Any())
                {
                    builder.OpenElement(122, "p");
                    builder.AddContent(123, (MarkupString)string.Join(",", halfTwoOptions));
                    builder.CloseElement();
                }
            }
            // Whitespace-only instructions are skipped.
            if (!string.IsNullOrWhiteSpace(menuItemCustomizationItem.SpecialInstructions))
            {
                builder.OpenElement(124, "p");
                builder.AddContent(125, "Instructions - ");
                builder.AddContent(126, menuItemCustomizationItem.SpecialInstructions);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Adds one label/amount row using sequence through sequence+6. For example, 139 uses
        /// 139–145, so the next call must start at 146. The amount may be a string or a decimal and
        /// is written after "$ ". The label is inserted as raw markup.
        /// </summary>
        private static void AddAmountRow(RenderTreeBuilder builder, int sequence, string label, string testId, object amount)
        {
            builder.OpenElement(sequence, "div");
            builder.AddAttribute(sequence + 1, "class", "subtotal-listing--tr");
            builder.AddMarkupContent(sequence + 2, $"<p><strong>{label}</strong></p>");
            builder.OpenElement(sequence + 3, "p");
            builder.AddAttribute(sequence + 4, "data-testid", testId);
            builder.AddContent(sequence + 5, "$ ");
            builder.AddContent(sequence + 6, amount);
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Compares orderDate with the local current date. An order for today reads "Paid", while a
        /// later order reads "Secured" for gift card and card payments. The default branch covers
        /// "Charge" and any unlisted type. It needs orderDate already set to MM-dd-yyyy, which the
        /// first-render load guarantees before isPageLoad allows this to be called.
        /// </summary>
        private string GetPaymentStatusText()
        {
            bool isToday = DateTime.ParseExact(orderDate, "MM-dd-yyyy", CultureInfo.InvariantCulture).Date == DateTime.Now.Date;
            switch (saveOrderResponse.SelectedpaymentType)
            {
                case "Check":
                    return "Paid by Check";
                case "GiftCard":
                    return isToday ? "Paid by Gift Card" : "Secured by Gift Card";
                case "Cash":
                    return "Pay on Receipt";
                case "Account":
                    return "Paid by Account Charge";
                default:
                    return isToday ? "Paid by Credit Card" : " Secured by Credit Card";
            }
        }

        /// <summary>
        /// All loading happens after the first render, because browser storage and JS interop are
        /// reached through JS calls. Later renders only fall through to the base method.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                displaySpinner = true;
                processTime =
                        await this.localSetupDataService.GetAllSetupData();
                // The operation setup is stored in local storage as a JSON string and deserialized
                // here with Newtonsoft.
                var localSetupEntitysRecord = await this.localStorage.GetItemAsync<string>("OperationSetup");
                this.operationSetup =
                        JsonConvert.DeserializeObject<OperationSetup>(localSetupEntitysRecord);

                // A missing or empty entry leaves the default CustomerOrder in place. The same
                // applies to the cart below.
                var customerOrderObj = await sessionStorage.GetItemAsync<string>("CustomerOrder");
                if (!string.IsNullOrEmpty(customerOrderObj))
                {
                    customerOrder = cartService.GetCustomerOrderDeserializeObj(customerOrderObj);
                }

                var cartObj = await sessionStorage.GetItemAsync<string>("Cart");
                if (!string.IsNullOrEmpty(cartObj))
                {
                    cart = cartService.GetCartDeserializeObj(cartObj);
                }

                // OrderTime is parsed with Convert.ToDateTime and re-formatted to 12-hour time, so
                // "19:30" becomes "07:30 PM".
                orderDate = customerOrder.OrderDate.ToString("MM-dd-yyyy");
                orderTime = Convert.ToDateTime(customerOrder.OrderTime).ToString("hh:mm tt");

                // Read for every order type but only deserialized for regular orders. Reservations
                // ignore it.
                var orderConfirmObj = await sessionStorage.GetItemAsync<string>("OrderConfirm");
                if (!customerOrder.IsReservationOrder)
                {

                    saveOrderResponse = saveOrderService.GetSaveOrderDeserializeObj(orderConfirmObj);
                    //GTag-begin
                    if (operationSetup != null && !string.IsNullOrWhiteSpace(operationSetup.GTagID))
                    {
                        if (saveOrderResponse.IsMobile)
                        {
                            eventName = "mobile-order";
                        }
                        else
                        {
                            eventName = "purchase";
                        }

                        // The nested initializer sets properties on the eventModel instance Root
                        // already holds rather than creating a new one. Empty subtotal or tax
                        // strings become 0.
                        var gTag = new Root()
                        {
                            event_name = "purchase",
                            eventModel =
                            {
                                value = !string.IsNullOrEmpty(saveOrderResponse.SubTotal) ? Convert.ToDecimal(saveOrderResponse.SubTotal) : 0,
                                currency = "USD",
                                transaction_id = saveOrderResponse.OrderNumber,
                                tax = !string.IsNullOrEmpty(saveOrderResponse.TaxTotal) ? Convert.ToDecimal(saveOrderResponse.TaxTotal) : 0,
                            }
                        };

                        // The coupon list is read once from local storage. If it is null, items
                        // simply carry no coupon name.
                        CouponInfo allCouponInfo = await localStorage.GetItemAsync<CouponInfo>(DataConstants.ALL_COUPON_UPDATA);
                        foreach (var item in cart.MenuChoosedItems)
                        {
                            PurchaseItemsEvent purchase = new PurchaseItemsEvent();
                            purchase.item_id = item.MenuItemId;
                            purchase.item_name = item.MenuItemName;
                            purchase.price = !string.IsNullOrEmpty(item.ItemPrice) ? Convert.ToDecimal(item.ItemPrice) : 0;
                            purchase.quantity = item.Quantity;
                            // Matches the customization by MenuItemId, whereas RenderOrderItem
                            // matches cart entries by ItemNumber. The category and coupon are only
                            // filled when a customization matches.
                            var customizeMenu = customerOrder.MenuItemCustomizations.FirstOrDefault(x => x.MenuItemId == item.MenuItemId);
                            if (customizeMenu != null)
                            {
                                if (!string.IsNullOrEmpty(customizeMenu.CouponId) && allCouponInfo != null)
                                {
                                    if (allCouponInfo?.Coupon != null && allCouponInfo != null)
                                    {
                                        if (allCouponInfo.Coupon?.Count > 0)
                                        {
                                            // A coupon is named only if it is visible ("1"), has
                                            // the same CouponId, and its OrderType contains the
                                            // order's type. The first such coupon wins.
                                            var allCoupon = allCouponInfo.Coupon.FirstOrDefault(s => s.Visible == "1" && s.CouponId == customizeMenu.CouponId && s.OrderType.Contains(this.customerOrder.OrderType));
                                            if (allCoupon != null)
                                            {
                                                purchase.coupon = allCoupon.CouponName;
                                            }
                                        }
                                    }
                                }
                                purchase.item_category = customizeMenu.MenuCategoryName;
                            }
                            // The zero-based position of the item in the cart list becomes the
                            // item index.
                            purchase.index = cart.MenuChoosedItems.IndexOf(item);
                            gTag.eventModel.items.Add(purchase);
                        }

                        // The whole Root object is passed as the single argument to the page's
                        // gtag function and serialized by JS interop.
                        await this.JsRuntime.InvokeVoidAsync("gtag", gTag);
                        gTag = null;
                    }
                    //GTag-End

                    processTiming = customerOrder.OrderType == "Delivery" || customerOrder.OrderType == "Hotel" ? processTime.Delivery : customerOrder.OrderType == "TakeOut" ? processTime.TakeOut : customerOrder.OrderType == "DineIn" ? processTime.DineIn : processTime.TakeOut;
                    var loginMemberName = await localStorage.GetItemAsync<string>("LoginMemberName");
                    var loggedInMemberId = await localStorage.GetItemAsync<string>("CustomerId");
                    // A missing CustomerId (null) is not equal to "-1", so it also copies the
                    // stored member name into the header.
                    if (loggedInMemberId != "-1")
                    {
                        loggedInUserName = loginMemberName;
                    }
                }
                // The flags change only after every field is populated, so the next render never
                // draws the page with half-loaded data.
                displaySpinner = false;
                isPageLoad = true;


                await JsRuntime.InvokeVoidAsync("HeaderSpaceScript");

                // Runs after the fields already hold their copies. Resetting storage here does not
                // affect what this page shows.
                await ClearAllSessions();


                await sessionStorage.SetItemAsync<string>("FetchTipType", string.Empty);
                // OnAfterRenderAsync does not trigger a render by itself. Without this call, the
                // loaded data and isPageLoad would not appear until some other event re-rendered
                // the page.
                StateHasChanged();
            }
            await base.OnAfterRenderAsync(firstRender);
        }

        /// <summary>
        /// Clears the tip-type entry and the stored confirmation, then navigates to the root with
        /// forceLoad, which reloads the app rather than routing in place.
        /// </summary>
        public async Task AnotherOrderClick()
        {
            await sessionStorage.SetItemAsync<string>("FetchTipType", string.Empty);
            await sessionStorage.RemoveItemAsync("OrderConfirm");
            NavigationManager.NavigateTo("/", true);
        }
        /// <summary>
        /// TempCart is blanked unconditionally. Cart, CustomerOrder and CustomerCouponOrder are
        /// only rewritten when they already hold a value. The two order entries are reset through
        /// ResetCustomerOrderObj and saved under the DataConstants keys.
        /// </summary>
        private async Task ClearAllSessions()
        {
            await sessionStorage
                  .SetItemAsync<string>("TempCart", string.Empty);
            var cartObj = await sessionStorage.GetItemAsync<string>("Cart");
            if (!string.IsNullOrEmpty(cartObj))
            {
                Cart tempCart = cartService.GetCartDeserializeObj(cartObj);
                tempCart = new Cart();
                // An empty Cart is serialized and stored, so later readers get a valid empty cart
                // instead of a missing entry.
                var temCartStr = cartService.GetCartserializeObj(tempCart);
                await sessionStorage.SetItemAsync<string>("Cart", temCartStr);
            }

            var customerOrderObj = await sessionStorage.GetItemAsync<string>("CustomerOrder");

            if (!string.IsNullOrEmpty(customerOrderObj))
            {
                CustomerOrder customerOrder = cartService.ResetCustomerOrderObj(customerOrderObj);
                var customerOrderStr = cartService.GetCustomerOrderserializeObj(customerOrder);
                await sessionStorage.SetItemAsync<string>(DataConstants.CUSTOMERORDER, customerOrderStr);
            }

            var customerCouponOrderObj = await sessionStorage.GetItemAsync<string>("CustomerCouponOrder");

            if (!string.IsNullOrEmpty(customerCouponOrderObj))
            {
                CustomerOrder customerOrder = cartService.ResetCustomerOrderObj(customerCouponOrderObj);
                var customerOrderStr = cartService.GetCustomerOrderserializeObj(customerOrder);
                await sessionStorage.SetItemAsync<string>(DataConstants.CUSTOMERCOUPONORDER, customerOrderStr);
            }
        }

        /// <summary>
        /// Turns an "HH:mm-HH:mm" range into 12-hour text, so "09:00-24:00" gives "09:00 AM-11:59
        /// PM". The input must contain a "-" separating two parts, or the index access throws.
        /// AM/PM designators follow the current culture.
        /// </summary>
        private string Convert24To12HourFormate(string timeRange)
        {
            // Split the time range into start and end times
            string[] timeRanges = timeRange.Split('-');
            //Special case(24:00--> no convert)
            string startTime24 = timeRanges[0] != "24:00" ? timeRanges[0] : "23:59";
            // "24:00" is mapped to 23:59, so an end-of-day closing time shows as 11:59 PM.
            string endTime24 = timeRanges[1] != "24:00" ? timeRanges[1] : "23:59";
            // Parse the start and end times
            TimeSpan startSpan = TimeSpan.Parse(startTime24);
            TimeSpan endSpan = TimeSpan.Parse(endTime24);

            // Convert to 12-hour format
            string startTime12, endTime12;

            DateTime timeOfDay = DateTime.Today;
            timeOfDay = timeOfDay.Add(startSpan);
            startTime12 = timeOfDay.ToString("hh:mm tt");
            timeOfDay = DateTime.Today;
            timeOfDay = timeOfDay.Add(endSpan);
            endTime12 = timeOfDay.ToString("hh:mm tt");
            // Combine back into a single string
            return startTime12 + '-' + endTime12;
        }

        /// <summary>
        /// Wraps the service lookup and returns the service's list when it has entries, otherwise a
        /// fresh empty list. The operation setup is passed through to the service.
        /// </summary>
        private List<string> GetSelectedOptions(int section, CustomizeMenuModel customizeMenuModel, bool isSelectOptionOptions = false)
        {
            List<string> selectedOptions = new List<string>();

            List<string> lstSelectedOptions = saveOrderService.GetSelectedOptions(section, customizeMenuModel, operationSetup, isSelectOptionOptions);
            if (lstSelectedOptions.Any())
            {
                selectedOptions = lstSelectedOptions;
            }

            return selectedOptions;
        }
    }
}
