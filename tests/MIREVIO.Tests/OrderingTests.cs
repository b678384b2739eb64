/*
 * Drives the ordering components one at a time (order type, order time, item customization, cart
 * and guest details) by rendering each with bUnit and feeding it the menu, setup and process-time
 * data fetched from the services the TestSite provides. Helpers open a pop-up, wait for its price
 * or state to appear, then click through it. The CustomerOrder passed in is the object the
 * component changes, so tests assert on it directly and read storage back through the Blazored
 * services. JS interop calls are answered with SetResult wherever a test needs a value, and Gate
 * holds price responses so that out-of-order answers can be tested.
 */
using AngleSharp.Dom;
using Blazored.LocalStorage;
using Blazored.SessionStorage;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using MIREVIO.Components;
using MIREVIO.Model.Models.CustomerOrder;
using MIREVIO.Model.Models.GeoLocation;
using MIREVIO.Service.Abstractions;

namespace MIREVIO.Tests
{
    /// <summary>
    /// Ordering: order type and time, items, customisation, cart and guest, through
    /// the app's pop-ups and menu page against the backend stand-in.
    /// </summary>
    public class OrderingTests
    {
        /// <summary>
        /// Upper bound for every WaitForAssertion and element wait, since the components load and
        /// reprice asynchronously.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(20);

        // The texts of the validation labels and pop-ups that are shown.
        private static IEnumerable<string> Shown<T>(IRenderedComponent<T> cut) where T : Microsoft.AspNetCore.Components.IComponent =>
            cut.FindAll("label, .modal").Where(e => e.GetAttribute("style")?.Replace(" ", "") is string s && (s.Contains("display:display") || s.Contains("display:block")))
                .Select(e => e.TextContent.Trim());

        /// <summary>
        /// True when any shown label or pop-up text contains the text; elements without a style
        /// attribute never count, because the null from GetAttribute fails the pattern.
        /// </summary>
        private static bool IsShown<T>(IRenderedComponent<T> cut, string text) where T : Microsoft.AspNetCore.Components.IComponent => Shown(cut).Any(t => t.Contains(text));

        // The menu page's add of an item with nothing to choose, then the cart as the header shows it.
        private static async Task<IRenderedComponent<CartComponent>> AddAndOpenCart(TestSite site, CustomerOrder order)
        {
            // The item pop-up reads its instruction box through this call, and an empty array
            // means no instructions, so the add passes that check.
            site.Context.JSInterop.Setup<string[]>("getMultipleSelectionValues", _ => true).SetResult(Array.Empty<string>());
            // Waits for $ 2.00, the price of the item the callers pass (201, shown as Soda in the
            // cart), before adding.
            var popup = await OpenItem(site, order, "2.00");
            // The add is made on the instance rather than through a button, and it must report
            // success before the cart is opened.
            Assert.True(await popup.InvokeAsync(() => popup.Instance.AddToCart()));
            // The cart receives the same setup and menu models the pop-up used, so both work from
            // the same data.
            var cart = site.Context.Render<CartComponent>(p => p
                .Add(c => c.OperationSetup, popup.Instance.OperationSetupModel).Add(c => c.MenuSetup, popup.Instance.MenuModel));
            // Clicking the header cart opens its panel; the checkout button appears only once the
            // panel has loaded, which is what the wait checks.
            await cart.InvokeAsync(() => cart.Find("[data-testid=cart-click]").Click());
            cart.WaitForAssertion(() => Assert.NotEmpty(cart.FindAll("[data-testid=checkout-click]")), Wait);
            return cart;
        }

        /// <summary>
        /// Renders the item pop-up as the menu page would, with IsCartEdit set for editing an
        /// existing line, then shows it and waits until the expected price appears, so the item and
        /// its prices are loaded before any click.
        /// </summary>
        private static async Task<IRenderedComponent<NewMenuItemCustomizationComponent>> OpenItem(TestSite site, CustomerOrder order, string price, bool isCartEdit = false)
        {
            var menu = await site.Get<IMenuService>().GetMenu();
            var setup = await site.Get<IOperationSetupService>().GetSetupDataConfig();
            var popup = site.Context.Render<NewMenuItemCustomizationComponent>(p => p
                .Add(c => c.MenuModel, menu).Add(c => c.OperationSetupModel, setup).Add(c => c.customerOrder, order)
                .Add(c => c.ModalId, "CustomizeIndexModel").Add(c => c.IsCartEdit, isCartEdit));
            await popup.InvokeAsync(() => popup.Instance.Show());
            popup.WaitForAssertion(() => Assert.Contains("$ " + price, popup.Markup), Wait);
            return popup;
        }

        /// <summary>
        /// Clicks the one enabled Add to Order button; Single fails the test if none or several are
        /// enabled.
        /// </summary>
        private static Task AddToOrder(IRenderedComponent<NewMenuItemCustomizationComponent> popup) =>
            popup.InvokeAsync(() => popup.FindAll(".add-order-btn").Single(b => !b.ClassList.Contains("disabled")).Click());

        /// <summary>
        /// Opens the order-type pop-up as called from a menu item; Render after Show refreshes the
        /// markup so that state set by Show is visible to the first Find.
        /// </summary>
        private static async Task<IRenderedComponent<OrderTypePopupComponent>> OpenOrderType(TestSite site, CustomerOrder order)
        {
            var setup = await site.Get<IOperationSetupService>().GetSetupDataConfig();
            var times = await site.Get<IProcessTimeService>().GetProcessTime();
            var popup = site.Context.Render<OrderTypePopupComponent>(p => p
                .Add(c => c.CustomerOrder, order).Add(c => c.OperationSetup, setup).Add(c => c.ProcessTime, times).Add(c => c.CallFrom, "MenuItem"));
            await popup.InvokeAsync(() => popup.Instance.Show());
            popup.Render();
            return popup;
        }

        // The menu page's order-time pop-up for this order, shown.
        private static async Task<IRenderedComponent<OrderTimePopupComponent>> OpenTimePopup(TestSite site, CustomerOrder order)
        {
            // ComponentUniqueId becomes a suffix on the ids and names of the pop-up's inputs,
            // which the afternoon test checks.
            var popup = site.Context.Render<OrderTimePopupComponent>(p => p
                .Add(c => c.CustomerOrder, order).Add(c => c.OperationSetup, site.Get<IOperationSetupService>().GetSetupDataConfig().Result)
                .Add(c => c.ProcessTime, site.Get<IProcessTimeService>().GetProcessTime().Result).Add(c => c.CallFrom, "MenuItem").Add(c => c.ComponentUniqueId, "Index_Page"));
            await popup.InvokeAsync(() => popup.Instance.Show());
            return popup;
        }

        [Fact]
        public async Task DeliveryByZipCodeAsksForTheAddressThenGoesOnToTheTime()
        {
            using var site = new TestSite();
            var order = new CustomerOrder();
            var popup = await OpenOrderType(site, order);
            // Store hours from the setup data are listed before any choice is made.
            Assert.Contains("MON - SUN 12:00 AM-11:59 PM", popup.Markup);

            // Choosing Delivery and pressing the guest button with no address must raise both
            // required-field messages and go no further.
            await popup.InvokeAsync(() => popup.FindAll("[data-testid=delivery-click]").First().Click());
            await popup.InvokeAsync(() => popup.Find("[data-testid=order-as-guest-btn]").Click());
            Assert.True(IsShown(popup, "Address is required") && IsShown(popup, "Zip code is required"));

            // Typing a city into the first typeahead fetches suggestions asynchronously, and
            // choosing the first one fills the city and zip code on the order.
            await popup.InvokeAsync(() => popup.FindAll(".blazored-typeahead input")[0].Input("Chatham"));
            popup.WaitForAssertion(() => Assert.NotEmpty(popup.FindAll(".blazored-typeahead__results li")), Wait);
            await popup.InvokeAsync(() => popup.Find(".blazored-typeahead__results li").Click());
            await popup.InvokeAsync(() => popup.Find("[data-testid=order-as-guest-btn]").Click());

            // With a valid address the delivery time pop-up opens, the order carries type, city
            // and zip, and the guest choice stores CustomerId as -1 in local storage.
            popup.WaitForAssertion(() => Assert.True(IsShown(popup, "When Do You Want Your Order For Delivery?")), Wait);
            Assert.Equal(("Delivery", "Chatham", "62629"), (order.OrderType, order.AddressCity, order.ZipCode));
            Assert.Equal("-1", await site.Get<ILocalStorageService>().GetItemAsync<string>("CustomerId"));
        }

        [Fact]
        public async Task DeliveryOnTheMapOutsideTheZoneIsRefused()
        {
            // This setting switches address lookup to the map route, so the JS calls below answer
            // its predictions, the place details whose postal_code part gives the zip, and the
            // point's latitude and longitude.
            using var site = new TestSite(("Store:AddressResolution", "mapinterface"));
            site.Context.JSInterop.Setup<List<GeoAddress>>("GetPredictions", _ => true)
                .SetResult(new List<GeoAddress> { new GeoAddress { description = "1 Lake Shore Dr, Chicago, IL 60601, USA", place_id = "chicago" } });
            site.Context.JSInterop.Setup<List<GeoPlaceZipcode>>("GetPlaceDetails", _ => true)
                .SetResult(new List<GeoPlaceZipcode> { new GeoPlaceZipcode { long_name = "60601", types = new List<string> { "postal_code" } } });
            site.Context.JSInterop.Setup<string>("GetLatitude").SetResult("41.8864");
            site.Context.JSInterop.Setup<string>("GetLongitude").SetResult("-87.6167");
            var popup = await OpenOrderType(site, new CustomerOrder());

            await popup.InvokeAsync(() => popup.FindAll("[data-testid=delivery-click]").First().Click());
            await popup.InvokeAsync(() => popup.Find(".blazored-typeahead input").Input("1 Lake Shore Dr"));
            popup.WaitForAssertion(() => Assert.NotEmpty(popup.FindAll(".blazored-typeahead__results li")), Wait);
            await popup.InvokeAsync(() => popup.Find(".blazored-typeahead__results li").Click());
            await popup.InvokeAsync(() => popup.Find("[data-testid=order-as-guest-btn]").Click());

            // A point outside the delivery zone brings the refusal message, and the time pop-up
            // never opens.
            popup.WaitForAssertion(() => Assert.True(IsShown(popup, "Restaurant does not deliver to your location.")), Wait);
            Assert.False(IsShown(popup, "When Do You Want Your Order For"));
        }

        [Fact]
        public async Task LaterOnAnAfternoonKeepsItsFirstSlotInTheAfternoon()
        {
            // The store clock is fixed through TestSite so that the slots after the process time
            // are predictable.
            using var site = new TestSite(("StoreNow", "2026-06-02T14:05"));
            var order = new CustomerOrder { OrderType = "TakeOut" };
            var popup = await OpenTimePopup(site, order);
            popup.WaitForAssertion(() => Assert.Contains("Current process time 20 minutes", popup.Markup), Wait);
            var later = popup.Find("[data-testid=later-btn-change]");
            Assert.Equal(("Later_Index_Page", "when_Index_Page"), (later.Id, later.GetAttribute("name")));  // not shared with the page's other copies

            // Choosing Later fills the time list, and picking the store's current date then
            // rebuilds it from the current time.
            await popup.InvokeAsync(() => popup.Find("[data-testid=later-btn-change]").Change(true));
            popup.WaitForAssertion(() => Assert.NotEmpty(popup.FindAll("[data-testid=time-change] option")), Wait);
            await popup.InvokeAsync(() => popup.Instance.DatePickerDateChanged("06/02/2026"));

            // The first remaining slot must still be in the afternoon and already be stored on the
            // order as 24-hour HH:mm; for example, a shown 2:30 PM would have to be stored as
            // 14:30.
            var firstSlot = popup.Find("[data-testid=time-change] option").TextContent;
            Assert.EndsWith("PM", firstSlot);
            Assert.Equal(DateTime.Parse(firstSlot).ToString("HH:mm"), order.OrderTime);
        }

        [Fact]
        public async Task LaterForTodayAfterItsLastSlotListsNoTimes()
        {
            // With the clock this late, the list has times until today is picked, and then it must
            // be empty.
            using var site = new TestSite(("StoreNow", "2026-06-02T23:50"));
            var popup = await OpenTimePopup(site, new CustomerOrder { OrderType = "TakeOut", OrderWhen = "Later" });
            // Waiting for a non-empty list first shows that picking today is what empties it.
            popup.WaitForAssertion(() => Assert.NotEmpty(popup.FindAll("[data-testid=time-change] option")), Wait);

            await popup.InvokeAsync(() => popup.Instance.DatePickerDateChanged("06/02/2026"));
            Assert.Empty(popup.FindAll("[data-testid=time-change] option"));
        }

        [Fact]
        public async Task AnItemWithNothingToChooseGoesStraightIntoTheCart()
        {
            using var site = new TestSite();
            var cart = await AddAndOpenCart(site, new CustomerOrder { OrderType = "TakeOut", OrderWhen = "ASAP", MenuItemId = "201", MenuCategoryId = "20" });

            // One soda at $ 2.00 gives a total of $ 2.16, so the total adds $ 0.16 to the item
            // price.
            Assert.Contains("Soda", cart.Markup);
            Assert.Contains("$ 2.16", cart.Find("[data-testid=total-price]").TextContent);
        }

        [Fact]
        public async Task CartChangesQuantityShowsPriceDetailsAndRemovesTheItem()
        {
            using var site = new TestSite();
            var cart = await AddAndOpenCart(site, new CustomerOrder { OrderType = "TakeOut", OrderWhen = "ASAP", MenuItemId = "201", MenuCategoryId = "20" });

            // Adding one makes two sodas: $ 4.00 of items plus $ 0.32 is the $ 4.32 total, and
            // both parts appear in the price details pop-up.
            await cart.InvokeAsync(() => cart.Find("[data-testid=qty-add-click]").Click());
            cart.WaitForAssertion(() => Assert.Contains("$ 4.32", cart.Find("[data-testid=total-price]").TextContent), Wait);
            await cart.InvokeAsync(() => cart.Find("[data-testid=price-info-click]").Click());
            Assert.True(IsShown(cart, "$ 4.00") && IsShown(cart, "$ 0.32"));

            // Editing a line that isn't the last renumbers the lines; the cart renders while its
            // stored copy is still being read, as in a browser.
            var order = site.StoredOrder();
            (order.MenuItemId, order.MenuCategoryId) = ("202", "20");
            // Item 202 at $ 3.50 is added to the stored order through its own pop-up, so the order
            // now has two lines.
            var coffee = await OpenItem(site, order, "3.50");
            Assert.True(await coffee.InvokeAsync(() => coffee.Instance.AddToCart()));
            // The cart was rendered before the coffee was added, so it is told of the change and
            // re-rendered before its edit button is looked up.
            await cart.InvokeAsync(() => cart.Instance.CartChanged(2));
            cart.Render();
            // Find takes the first edit button, and the edit opens a pop-up whose enabled Add to
            // Order button is awaited.
            await cart.InvokeAsync(() => cart.Find("[data-testid=edit-btn-click]").Click());
            var addToOrder = cart.WaitForElement(".add-order-btn:not(.disabled)", Wait);
            var reading = true;
            // This setup matches only the cart's read of Cart while reading is true, so the test
            // can see that read start and keep it pending.
            var cartRead = site.Context.JSInterop.Setup<string>("sessionStorage.getItem", i => reading && "Cart".Equals(i.Arguments[0]));
            var adding = cart.InvokeAsync(() => addToOrder.Click());
            // Once the read has started, reading is turned off so later reads skip this setup, and
            // the pending read is answered with null, as for an unset key.
            cart.WaitForAssertion(() => Assert.NotEmpty(cartRead.Invocations), Wait);
            reading = false;
            cartRead.SetResult(null);
            await adding;
            // After the edit the lines read coffee, then soda.
            cart.WaitForAssertion(() => Assert.Equal(new[] { "Cold Brew Coffee", "Soda" }, cart.FindAll(".my-order-listing h5").Select(h => h.TextContent)), Wait);

            // Lines are removed one at a time: one remove button is left after the first removal,
            // and the empty-cart text appears after the second.
            await cart.InvokeAsync(() => cart.Find("[data-testid=remove-btn-click]").Click());
            cart.WaitForAssertion(() => Assert.Single(cart.FindAll("[data-testid=remove-btn-click]")), Wait);
            await cart.InvokeAsync(() => cart.Find("[data-testid=remove-btn-click]").Click());
            cart.WaitForAssertion(() => Assert.Contains("No items added", cart.Markup), Wait);
        }

        [Fact]
        public async Task DeliveryBelowTheMinimumIsStoppedAtCheckout()
        {
            using var site = new TestSite();
            // A single soda on a delivery order with a full address, so only the delivery minimum
            // can stop checkout.
            var cart = await AddAndOpenCart(site, new CustomerOrder { OrderType = "Delivery", OrderWhen = "ASAP", MenuItemId = "201", MenuCategoryId = "20", Address = "Springfield,IL", AddressCity = "Springfield", AddressState = "IL", ZipCode = "62701" });

            await cart.InvokeAsync(() => cart.Find("[data-testid=checkout-click]").Click());

            // Checkout shows the minimum message, and the guest details never open.
            cart.WaitForAssertion(() => Assert.True(IsShown(cart, "Your order does not currently meet the Delivery minimum of $10.00.")), Wait);
            Assert.False(IsShown(cart, "Guest Information"));

            // Four sodas: a subtotal of $8.00 but a total of $11.14, which the cart lets through.
            var order = site.StoredOrder();
            // The stored line is changed in place and saved directly through ISaveOrderService
            // with an empty Cart, an empty string and -1, without going through the cart pop-up.
            order.MenuItemCustomizations[0].Quantity = 4;
            Assert.Equal("Success", (await site.Get<ISaveOrderService>().SaveOrder(order, new Model.Models.Cart.Cart(), "", "-1")).Status);
        }

        [Fact]
        public async Task AddToOrderAsksForTheMinimumToppings()
        {
            using var site = new TestSite();
            site.Context.JSInterop.Setup<string[]>("getMultipleSelectionValues", _ => true).SetResult(Array.Empty<string>());
            var order = new CustomerOrder { OrderType = "TakeOut", MenuItemId = "101", MenuCategoryId = "10" };
            // Item 101 has a Toppings group that needs at least one choice, and nothing is chosen
            // before the add.
            var popup = await OpenItem(site, order, "10.00");

            await AddToOrder(popup);

            popup.WaitForAssertion(() => Assert.Contains("Please select minimum 1 option(s) from Toppings", popup.Markup), Wait);
            Assert.Empty(order.MenuItemCustomizations);
        }

        [Fact]
        public async Task SearchingTheToppingsListsOnlyTheMatches()
        {
            using var site = new TestSite();
            var order = new CustomerOrder { OrderType = "TakeOut", MenuItemId = "101", MenuCategoryId = "10" };
            var popup = await OpenItem(site, order, "10.00");
            // The Toppings title is clicked before the search box is looked up, as a user would
            // do.
            await popup.InvokeAsync(() => popup.FindAll(".content-title").First(h => h.TextContent.Contains("Toppings")).Click());

            await popup.InvokeAsync(() => popup.Find("input[type=search]").Input("pine"));

            // Only the last set titled Toppings is checked, and for the text pine it must list
            // Pineapple alone.
            popup.WaitForAssertion(() => Assert.Equal(new[] { "Pineapple" }, popup.FindAll(".set").Last(s => s.QuerySelector(".content-title").TextContent.Contains("Toppings"))
                .QuerySelectorAll(".choose-options-box h6").Select(h => h.TextContent)), Wait);
        }

        [Fact]
        public async Task InstructionsWithASpecialCharacterAreRefused()
        {
            using var site = new TestSite();
            // The instruction box returns text that holds a comma, which the pop-up refuses, so no
            // line is added.
            site.Context.JSInterop.Setup<string[]>("getMultipleSelectionValues", _ => true).SetResult(new[] { "Extra, crispy" });
            var order = new CustomerOrder { OrderType = "TakeOut", MenuItemId = "102", MenuCategoryId = "10" };
            var popup = await OpenItem(site, order, "12.00");

            await AddToOrder(popup);

            Assert.True(IsShown(popup, "Special Instructions cannot allow special character"));
            Assert.Empty(order.MenuItemCustomizations);
        }

        [Fact]
        public async Task HalvesPriceHalfOfEachRecipeAndANewRecipeReplacesItsHalf()
        {
            using var site = new TestSite();
            // IsHalfAndHalfPizza makes the pop-up offer a recipe for each half, and the second
            // select picks item 102 for the other half.
            var order = new CustomerOrder { OrderType = "DineIn", MenuItemId = "101", MenuCategoryId = "10", IsHalfAndHalfPizza = true };
            var popup = await OpenItem(site, order, "10.00");

            await popup.InvokeAsync(() => popup.FindAll("select.form-control")[1].Change("102"));

            // Halves of the $ 10.00 and $ 12.00 recipes price at $ 11.00, half of each; each half
            // gets its own Sauce section and half-pizza image.
            popup.WaitForAssertion(() => Assert.Contains("$ 11.00", popup.Markup), Wait);
            Assert.Equal(2, popup.FindAll(".content-title h6").Count(h => h.TextContent.Trim().StartsWith("Sauce")));
            Assert.Contains("images/half-pizza.svg", popup.Markup);
            Assert.Contains("images/half-pizza-1.svg", popup.Markup);
        }

        [Fact]
        public async Task APriceAskedForBeforeTheLastChoiceIsReplacedByItsPrice()
        {
            using var site = new TestSite();
            // The semaphore starts with one slot, and taking it below makes Gate hold every
            // item-price response until the test releases it.
            var gate = new SemaphoreSlim(1);
            // Adds Gate to the named client balzorapi, so the price requests of this pop-up pass
            // through it.
            site.Context.Services.AddHttpClient("balzorapi").AddHttpMessageHandler(() => new Gate(gate));
            var order = new CustomerOrder { OrderType = "TakeOut", MenuItemId = "101", MenuCategoryId = "10" };
            var popup = await OpenItem(site, order, "10.00");

            await gate.WaitAsync();
            await popup.InvokeAsync(() => popup.Find("input[id='Large-Hand Tossed']").Change(true));
            // The delay lets the size-and-crust price request go out and be held before the
            // topping sends the next one.
            await Task.Delay(300);
            await popup.InvokeAsync(() => popup.FindAll(".choose-options-box").First(h => h.TextContent.Contains("Mushrooms")).Click());
            // On release the held responses pass one at a time, since each takes the slot and
            // gives it back; the older answer, for size and crust only, must not replace $ 15.50.
            gate.Release();

            popup.WaitForAssertion(() => Assert.Contains("$ 15.50", popup.Markup), Wait);
            // The pop-up reprices every second, so the price must still be $ 15.50 after more than
            // two seconds.
            await Task.Delay(2500);
            Assert.Contains("$ 15.50", popup.Markup);
        }

        [Fact]
        public async Task EditingALineAndClearingItsInstructionsClearsThem()
        {
            using var site = new TestSite();
            site.Context.JSInterop.Setup<string[]>("getMultipleSelectionValues", _ => true).SetResult(Array.Empty<string>());
            var menu = await site.Get<IMenuService>().GetMenu();
            // A line for item 102 is built by the menu service and given instructions, numbered 1
            // to match the order's ItemNumber and EditCartMenuItem, so the pop-up edits that line.
            var line = site.Get<IMenuService>().BuildMenuModel(menu, "102", false, "102", "");
            line.ItemNumber = "1";
            line.SpecialInstructions = "Well done";
            var order = new CustomerOrder { OrderType = "TakeOut", MenuItemId = "102", MenuCategoryId = "10", EditCartMenuItem = "102", ItemNumber = "1" };
            order.MenuItemCustomizations.Add(line);
            var popup = await OpenItem(site, order, "12.00", isCartEdit: true);

            await AddToOrder(popup);

            // The instruction box returns nothing, so saving must clear the text on that same line
            // rather than keep it or add a second line.
            popup.WaitForAssertion(() => Assert.Equal("", order.MenuItemCustomizations.Single().SpecialInstructions), Wait);
        }

        [Fact]
        public async Task ALineWithNoOptionChosenKeepsANewLineWithOptionsApart()
        {
            using var site = new TestSite();
            site.Context.JSInterop.Setup<string[]>("getMultipleSelectionValues", _ => true).SetResult(Array.Empty<string>());
            var menu = await site.Get<IMenuService>().GetMenu();
            var plain = site.Get<IMenuService>().BuildMenuModel(menu, "102", false, "102", "");
            plain.ItemNumber = "1";
            // Every option of the plain line is deselected and its OptionItem recomputed by the
            // price service, so it differs from the pop-up's default choices.
            plain.CustomizeMenuOptions.ForEach(c => c.CustomizeMenuCategoryOptionsList.ForEach(o => o.Selected = false));
            plain.OptionItem = site.Get<IItemPriceService>().SetOptionItem(plain, "TakeOut", null, false, null);
            var order = new CustomerOrder { OrderType = "TakeOut", MenuItemId = "102", MenuCategoryId = "10" };
            order.MenuItemCustomizations.Add(plain);
            var popup = await OpenItem(site, order, "12.00");

            await AddToOrder(popup);

            // The new line with default options stays separate: there are two lines, and the plain
            // one remains at quantity 1 instead of being merged.
            popup.WaitForAssertion(() => Assert.Equal(2, order.MenuItemCustomizations.Count), Wait);
            Assert.Equal(1, order.MenuItemCustomizations[0].Quantity);
        }

        [Fact]
        public async Task GuestDetailsRefuseAPhoneStartingWithOneThenGoToCheckout()
        {
            using var site = new TestSite();
            bool redirected = false;
            // RedirectToCheckout is called once the details are accepted, and the flag records
            // that call.
            var guest = site.Context.Render<OrderAsGuestComponent>(p => p.Add(c => c.RedirectToCheckout, (bool _) => redirected = true));
            await guest.InvokeAsync(() => guest.Instance.Show());
            guest.Find("[data-testid=first-name]").Change("Pat Guest");
            guest.Find("[data-testid=email]").Change("pat@example.test");
            // A phone number beginning with 1 must be refused, with no redirect.
            guest.Find("[data-testid=phone-number]").Change("155-123-4567");

            await guest.InvokeAsync(() => guest.Find("[data-testid=continue-details]").Click());
            Assert.True(IsShown(guest, "Phone number is not valid."));
            Assert.False(redirected);

            guest.Find("[data-testid=phone-number]").Change("217-555-0199");
            await guest.InvokeAsync(() => guest.Find("[data-testid=continue-details]").Click());
            guest.WaitForAssertion(() => Assert.True(redirected), Wait);
            // After a valid number the details are stored under OrderAsGuestModal in local
            // storage, and the stored text must contain that number.
            Assert.Contains("217-555-0199", await site.Get<ILocalStorageService>().GetItemAsync<string>("OrderAsGuestModal"));
        }

        /// <summary>
        /// Holds the item price answers while the test holds the gate.
        /// </summary>
        private sealed class Gate : DelegatingHandler
        {
            private readonly SemaphoreSlim gate;

            public Gate(SemaphoreSlim gate) => this.gate = gate;

            /// <summary>
            /// The request is sent first and only the response is held: for paths ending in
            /// GetItemPrice it waits for the shared slot and gives it straight back, so every price
            /// answer waits while the test owns the slot and they pass in turn after release. Other
            /// responses return unchanged.
            /// </summary>
            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                var response = await base.SendAsync(request, cancellationToken);
                if (request.RequestUri.AbsolutePath.EndsWith("GetItemPrice"))
                {
                    await gate.WaitAsync(cancellationToken);
                    gate.Release();
                }
                return response;
            }
        }
    }
}
