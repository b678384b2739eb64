/*
 * Tests checkout, payment and order confirmation by building a guest order through the app's
 * services and then rendering the checkout or confirmation pages with bUnit against a TestSite.
 * GuestOrder loads setup data, marks the visitor as a guest and adds two items to the cart.
 * OpenCheckout puts that order and cart into session storage, where CheckOut reads them, and
 * answers the page's script calls. PlaceOrder sets the payment type through a static member and
 * clicks the button. The totals asserted below are the same across tests because every test starts
 * from the same two-item order.
 */
using System.Net.Http.Json;
using Blazored.LocalStorage;
using Blazored.SessionStorage;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using MIREVIO.Model.Models.Cart;
using MIREVIO.Model.Models.CustomerOrder;
using MIREVIO.Model.Models.Menu;
using MIREVIO.Model.Models.Pricing;
using MIREVIO.Model.Models.SaveOrder;
using MIREVIO.Model.Models.ShiftPayment;
using MIREVIO.Model.Models.User;
using MIREVIO.Pages.CheckOut;
using MIREVIO.Pages.OrderCofirmation;
using MIREVIO.Service.Abstractions;
using MIREVIO.Shared.XamarinPhone;
using Newtonsoft.Json;

namespace MIREVIO.Tests
{
    /// <summary>
    /// Checkout, payment and confirmation through the app's pages and
    /// services, against the backend stand-in and its card processor.
    /// </summary>
    public class CheckoutTests
    {
        /// <summary>
        /// Upper bound for asynchronous page updates. Order placement waits up to 40 seconds
        /// instead.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(20);

        // A guest's take-out order of a small thin pepperoni pizza and a soda, priced by the stand-in.
        private static async Task<(CustomerOrder Order, Cart Cart)> GuestOrder(TestSite site, string orderType = "TakeOut")
        {
            // Setup data is loaded before the cart is built. A CustomerId of -1, together with the
            // guest details, marks the visitor as a guest for the cart and checkout.
            await site.Get<ILocalSetupDataService>().GetAllSetupData();
            var local = site.Get<ILocalStorageService>();
            await local.SetItemAsync("CustomerId", "-1");
            await local.SetItemAsync("OrderAsGuestModal", JsonConvert.SerializeObject(new OrderAsGuest { Name = "Gail Guest", Email = "gail@example.test", PrimaryPhoneNumber = "217-555-0188" }));
            var order = new CustomerOrder { OrderType = orderType, OrderWhen = "ASAP", CustomerId = "-1" };
            // The pizza line carries an OptionItem with its size and crust codes. The soda line
            // has none.
            order.MenuItemCustomizations.Add(new CustomizeMenuModel { ItemNumber = "1", MenuCategoryId = "10", MenuItemId = "102", ItemName = "Pepperoni Pizza", Quantity = 1, OptionItem = new OptionItem { MenuItemId = "102", Size = "S", Crust = "TH" } });
            order.MenuItemCustomizations.Add(new CustomizeMenuModel { ItemNumber = "2", MenuCategoryId = "20", MenuItemId = "201", ItemName = "Soda", Quantity = 1 });
            var cart = await site.Get<ICartService>().AddToCart(order);
            // Every test assumes this priced cart, so a failed add stops the test here.
            Assert.Equal("Success", cart.Status);
            return (order, cart);
        }

        private static async Task<IRenderedComponent<CheckOut>> OpenCheckout(TestSite site, string orderType = "TakeOut")
        {
            var (order, cart) = await GuestOrder(site, orderType);
            var session = site.Get<ISessionStorageService>();
            // Checkout reads its order and cart from these session keys, serialized the same way
            // the app writes them.
            await session.SetItemAsync("CustomerOrder", site.Get<ICartService>().GetCustomerOrderserializeObj(order));
            await session.SetItemAsync("Cart", site.Get<ICartService>().GetCartserializeObj(cart));
            // Both script calls the page makes are given fixed answers: no multi-select values,
            // and instructions of acceptable length.
            site.Context.JSInterop.Setup<string[]>("getMultipleSelectionValues", _ => true).SetResult(Array.Empty<string>());
            site.Context.JSInterop.Setup<bool>("CheckItemInstructionsLength", _ => true).SetResult(true);
            var page = site.Context.Render<CheckOut>();
            page.WaitForAssertion(() => Assert.Contains("place order", page.Markup), Wait);
            return page;
        }

        private static Task PlaceOrder(IRenderedComponent<CheckOut> page, string paymentType)
        {
            // SetPaymentType is static, so it applies to the class rather than this page instance.
            // It is set before the click so the click reads it.
            CheckOut.SetPaymentType(paymentType);
            return page.InvokeAsync(() => page.Find("[data-testid=place-order]").Click());
        }

        [Fact]
        public async Task GuestPaysOnReceiptAndTheStandInStoresTheOrder()
        {
            using var site = new TestSite();
            var page = await OpenCheckout(site);
            await PlaceOrder(page, "Cash");

            var navigation = site.Get<NavigationManager>();
            // Placing the order navigates on its own, so the test polls the URI and reports it if
            // the confirmation page is never reached.
            Assert.True(SpinWait.SpinUntil(() => navigation.Uri.EndsWith("/orderconfirmation"), TimeSpan.FromSeconds(40)), navigation.Uri);
            var confirm = JsonConvert.DeserializeObject<SaveOrderResponse>(await site.Get<ISessionStorageService>().GetItemAsync<string>("OrderConfirm"));
            // In a fresh site the first stored order is numbered 1001. The total of 15.12 is also
            // the base that the tip tests below build on.
            Assert.Equal(("Success", "1001", "Cash", "15.12"), (confirm.Status, confirm.OrderNumber, confirm.SelectedpaymentType, confirm.OrderTotal));
        }

        [Fact]
        public async Task ConfirmationShowsTheStoredOrderAndSendsThePurchaseEvent()
        {
            // A GTagID setting makes the confirmation page report the purchase through the gtag
            // script call.
            using var site = new TestSite(("Store:GTagID", "G-TEST"));
            var (order, cart) = await GuestOrder(site);
            order.PaymentType = "Check";
            var saved = await site.Get<ISaveOrderService>().SaveOrder(order, cart, "12:00", "-1");
            var session = site.Get<ISessionStorageService>();
            await session.SetItemAsync("CustomerOrder", site.Get<ICartService>().GetCustomerOrderserializeObj(order));
            await session.SetItemAsync("Cart", site.Get<ICartService>().GetCartserializeObj(cart));
            // The confirmation page reads only from session storage, so the order, cart and save
            // result are all written there first.
            await session.SetItemAsync("OrderConfirm", site.Get<ISaveOrderService>().GetSaveOrderserializeObj(saved));

            var page = site.Context.Render<OrderConfirmationComponent>();
            page.WaitForAssertion(() => Assert.Contains("Order #1001", page.Markup), Wait);
            Assert.Contains("Paid by Check", page.Markup);
            Assert.Contains("15.12", page.Markup);
            var gtag = site.Context.JSInterop.Invocations["gtag"].Single().Arguments[0];
            // The event argument is serialized to JSON only so its text can be searched for the
            // purchase event name.
            Assert.Contains("\"purchase\"", System.Text.Json.JsonSerializer.Serialize(gtag));
        }

        [Fact]
        public async Task PhoneAppCardPageSendsADeclinedCardToTheErrorPage()
        {
            using var site = new TestSite();
            // The Token query parameter tells the page which order to preauthorize. It must be in
            // the URI before rendering.
            site.Get<NavigationManager>().NavigateTo("/shift-payment?Token=M-1001");
            var page = site.Context.Render<Shift4Payment>();
            // The page hands the preauthorization to the card script as the second argument of
            // worldShiftPay. The test waits for that call and then takes the argument from it.
            Assert.True(SpinWait.SpinUntil(() => site.Context.JSInterop.Invocations["worldShiftPay"].Count == 1, Wait));
            var preauth = (PreauthorizeClientResponceAPIModel)site.Context.JSInterop.Invocations["worldShiftPay"].Single().Arguments[1];

            // What the i4go card form sends, and its answer handed back as the script does.
            var answer = await site.Api.CreateClient().PostAsJsonAsync("thirdparty/i4go/token", new { accessBlock = preauth.i4go_accessblock, card = "4111111111111111", zip = "62701" });
            var response = await answer.Content.ReadFromJsonAsync<ShiftPaymentResponse>();
            // The token endpoint's reply is handed to the page's error callback. The test expects
            // a decline to navigate to the error page with the decline reason.
            await page.InvokeAsync(() => page.Instance.CallbackOnShiftError(response, preauth));
            Assert.EndsWith("/shift-payment-error/DECLINED", site.Get<NavigationManager>().Uri);
        }

        [Fact]
        public async Task TotalsTakeThePromoCodeTaxAndTip()
        {
            using var site = new TestSite();
            var page = await OpenCheckout(site);
            await page.InvokeAsync(() => page.Find("#promoCode").Change("save10"));
            await page.InvokeAsync(() => page.Find("[data-testid=promotion-code-btn-click]").Click());
            page.WaitForAssertion(() => Assert.Contains("Promotion code applied!", page.Markup), Wait);
            await page.InvokeAsync(() => page.FindAll("[data-testid=add-tip-btn-click]").First().Click());

            // These figures add up: 12.60 after the 1.40 discount, plus 1.01 tax, gives 13.61, and
            // adding the 2.04 tip gives 15.65.
            page.WaitForAssertion(() => Assert.Contains("$15.65", page.Find("[data-testid=total-amt]").TextContent), Wait);
            Assert.Contains("1.40", page.Find("[data-testid=sub-discount-amt]").TextContent);
            Assert.Contains("1.01", page.Find("[data-testid=taxes-amt]").TextContent);
            Assert.Contains("2.04", page.Find("[data-testid=tip-amt]").TextContent);
        }

        [Fact]
        public async Task PromoCodeAfterATipKeepsTheTipInTheTotalOnce()
        {
            using var site = new TestSite();
            var page = await OpenCheckout(site);
            // Same steps as the previous test in reverse order. The 2.04 tip and the 15.65 total
            // must not change, so the tip is counted only once.
            await page.InvokeAsync(() => page.FindAll("[data-testid=add-tip-btn-click]").First().Click());
            await page.InvokeAsync(() => page.Find("#promoCode").Change("save10"));
            await page.InvokeAsync(() => page.Find("[data-testid=promotion-code-btn-click]").Click());

            page.WaitForAssertion(() => Assert.Contains("Promotion code applied!", page.Markup), Wait);
            Assert.Contains("2.04", page.Find("[data-testid=tip-amt]").TextContent);
            Assert.Contains("$15.65", page.Find("[data-testid=total-amt]").TextContent);
        }

        [Fact]
        public async Task StoreDefaultTipIsAddedAndTheCartKeptAndResetBringsItBack()
        {
            using var site = new TestSite(("Store:defaultTip", "15"));
            var page = await OpenCheckout(site);
            // With a default tip of 15, the tip is 2.27 on the 15.12 order total, giving 17.39.
            // The cart stored in the session still holds both items.
            page.WaitForAssertion(() => Assert.Contains("2.27", page.Find("[data-testid=tip-amt]").TextContent), Wait);
            Assert.Contains("$17.39", page.Find("[data-testid=total-amt]").TextContent);
            Assert.Equal(2, site.Get<ICartService>().GetCartDeserializeObj(await site.Get<ISessionStorageService>().GetItemAsync<string>("Cart")).MenuChoosedItems.Count);

            // The last tip button raises the total to 18.14, a tip of 3.02. Reset returns it to
            // the store default of 17.39.
            await page.InvokeAsync(() => page.FindAll("[data-testid=add-tip-btn-click]").Last().Click());
            page.WaitForAssertion(() => Assert.Contains("$18.14", page.Find("[data-testid=total-amt]").TextContent), Wait);
            await page.InvokeAsync(() => page.Find("[data-testid=reset-tip-btn-click]").Click());
            page.WaitForAssertion(() => Assert.Contains("$17.39", page.Find("[data-testid=total-amt]").TextContent), Wait);
        }

        [Fact]
        public async Task PrepaidCurbsideOrderOffersNoPayOnReceiptOrCheck()
        {
            // PrepayCurbside=1 with a Curbside order leaves only card payments. The cash and check
            // options must not render at all.
            using var site = new TestSite(("Store:PrepayCurbside", "1"));
            var page = await OpenCheckout(site, "Curbside");
            Assert.Contains("Credit Card", page.Markup);
            Assert.Contains("Gift Card", page.Markup);
            Assert.Empty(page.FindAll("[data-testid=cash-payment]"));
            Assert.Empty(page.FindAll("[data-testid=check-payment]"));
        }

        [Fact]
        public async Task PlaceOrderWithoutPaymentTypeAsksForOne()
        {
            using var site = new TestSite();
            var page = await OpenCheckout(site);
            // An empty payment type must stop placement and show the prompt instead.
            await PlaceOrder(page, "");
            page.WaitForAssertion(() => Assert.Contains("Please select a Payment Method and verify your information is correct.", page.Markup), Wait);
        }

        [Fact]
        public async Task DeclinedGiftCardShowsTheStoreReasonAndNoOrderIsStored()
        {
            // With this card option, a card number typed into the field is sent as a gift card.
            // The store's decline reason must be shown, and no OrderConfirm may be written.
            using var site = new TestSite(("Store:CreditCardOption", "HNP"));
            var page = await OpenCheckout(site);
            await page.InvokeAsync(() => page.Find("[data-token=card_number]").Change("6000111122223333"));
            await PlaceOrder(page, "GiftCard");
            page.WaitForAssertion(() => Assert.Contains("The card was declined.", page.Markup), TimeSpan.FromSeconds(40));
            Assert.Null(await site.Get<ISessionStorageService>().GetItemAsync<string>("OrderConfirm"));
        }

        [Fact]
        public async Task CardOrderIsDeclinedUnlessTheProcessorApproves()
        {
            using var site = new TestSite();
            var (order, cart) = await GuestOrder(site);
            order.PaymentType = "Charge";
            // A transaction id the processor never issued must be refused, with the store's
            // decline wording.
            order.CCTransID = "TK-NOT-ISSUED";
            var declined = await site.Get<ISaveOrderService>().SaveOrder(order, cart, "12:00", "-1");
            Assert.Equal(("Fail", "The card was declined. Please use another card or payment type."), (declined.Status, declined.Reason));

            // The processor is taken from the API host's own services, so approving it there
            // affects the save call that follows.
            var processor = site.Api.Services.GetRequiredService<MirevioApi.CardProcessor>();
            processor.Approve = true;
            order.CCTransID = processor.Authorize("4111111111111111");
            var paid = await site.Get<ISaveOrderService>().SaveOrder(order, cart, "12:00", "-1");
            // The order number is still 1001, so the declined attempt did not use up an order
            // number.
            Assert.Equal(("Success", "1001"), (paid.Status, paid.OrderNumber));
        }
    }
}
