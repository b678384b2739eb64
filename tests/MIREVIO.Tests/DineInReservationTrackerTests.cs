/*
 * Tests dine-in ordering started by QR code, reservations and the order tracker with bUnit against
 * a TestSite. Pages are rendered directly with their route parameters, and results are read from
 * the order stored in the session (site.StoredOrder), from the current navigation URI and from
 * markup. StoreNow fixes the store's clock so reservation dates and slots come out the same on
 * every run. Some tests call IReservationService or ISaveOrderService directly to set up or check
 * state that the pages then display.
 */
using Blazored.SessionStorage;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MIREVIO.Model.Models.CustomerOrder;
using MIREVIO.Model.Models.Menu;
using MIREVIO.Model.Models.Reservation;
using MIREVIO.Pages;
using MIREVIO.Service.Abstractions;
using Index = MIREVIO.Pages.Index;

namespace MIREVIO.Tests
{
    /// <summary>
    /// Dine-in by QR code and table, reservations and the order tracker, against
    /// the backend stand-in.
    /// </summary>
    public class DineInReservationTrackerTests
    {
        /// <summary>
        /// Upper bound for asynchronous page updates and navigations.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(20);

        [Fact]
        public void QrCodeStartsATableOrderThatKeepsTheTableNumber()
        {
            using var site = new TestSite();
            var navigation = site.Get<NavigationManager>();
            site.Context.Render<StartMyOrder>();
            // StartMyOrder redirects to a dine-in start URL that carries a qr_ source. The
            // redirect is checked before the menu page is rendered with the same parameters.
            Assert.True(SpinWait.SpinUntil(() => navigation.Uri.Contains("/start_order/DineIn/qr_"), Wait), navigation.Uri);

            var page = site.Context.Render<Index>(p => p.Add(c => c.orderType, "DineIn").Add(c => c.utm_source, "qr_1234567890"));
            page.WaitForAssertion(() => Assert.Contains("Build Your Own Pizza", page.Markup), Wait);
            page.Find("[data-testid=table-detail-save-btn-click]").Click();
            // Saving with no table number must show the table label in red.
            Assert.Contains("color:red;display:display", page.Find("label[for=inputTableNo][style]").GetAttribute("style"));
            // A non-digit key followed by 7 must leave the table number as exactly "7".
            page.Find("input[placeholder='Enter table number']").KeyDown(new KeyboardEventArgs { Key = "x" });
            page.Find("input[placeholder='Enter table number']").KeyDown(new KeyboardEventArgs { Key = "7" });
            page.Find("[data-testid=table-detail-save-btn-click]").Click();

            page.WaitForAssertion(() => Assert.Equal("7", site.StoredOrder().TableNo), Wait);
            var order = site.StoredOrder();
            Assert.Equal(("DineIn", "ASAP", "7", true), (order.OrderType, order.OrderWhen, order.TableNo, order.IsScanQRCode));
            // A QR table order is already dine-in, so the order-type chooser is not rendered.
            Assert.DoesNotContain("data-testid=\"order-type\"", page.Markup);
        }

        [Fact]
        public void QrCodeLeadsHomeWhenTheStoreDoesNotStartOrdersByQr()
        {
            // AllowStartMyOrder=0 sends the QR start URL back to the site root.
            using var site = new TestSite(("Store:AllowStartMyOrder", "0"));
            var navigation = site.Get<NavigationManager>();
            navigation.NavigateTo("/start_order/DineIn/qr_1234567890");
            site.Context.Render<Index>(p => p.Add(c => c.orderType, "DineIn").Add(c => c.utm_source, "qr_1234567890"));
            Assert.True(SpinWait.SpinUntil(() => navigation.Uri == navigation.BaseUri, Wait), navigation.Uri);
        }

        [Fact]
        public async Task ReservationPagePutsTheChosenSlotAndGuestOnTheOrder()
        {
            // The fixed clock puts the chosen date in the future for the slot search. The deposit
            // later becomes the checkout subtotal.
            using var site = new TestSite(("StoreNow", "2026-06-02T14:05"), ("Store:ReservationDeposit", "12.50"));
            var page = site.Context.Render<Reservations>();
            page.WaitForElement("[data-testid=find-slots]", Wait);
            page.Find("[data-testid=reservation-date]").Change("2026-06-02");
            page.Find("[data-testid=reservation-time]").Change("18:30:00");
            page.Find("[data-testid=reservation-guests]").Change("4");
            page.Find("[data-testid=find-slots]").Click();
            // Choosing without a selected slot must show the prompt and stay on the page.
            page.WaitForElement("[data-testid=choose-slot]", Wait).Click();
            page.WaitForAssertion(() => Assert.Equal("Please choose a time slot.", page.Find("[data-testid=reservation-message]").TextContent), Wait);

            // The slot radio's id joins the date and the time, and the same value becomes the
            // order's SlotID.
            page.Find("input[id='20260602-1830']").Change(true);
            page.Find("[data-testid=reservation-name]").Change("Ann Lee");
            page.Find("[data-testid=reservation-phone]").Change("217-555-0199");
            page.Find("[data-testid=choose-slot]").Click();

            var navigation = site.Get<NavigationManager>();
            // A completed reservation returns to the site root, with the booking already in the
            // stored order.
            page.WaitForAssertion(() => Assert.Equal(navigation.BaseUri, navigation.Uri), Wait);
            var order = site.StoredOrder();
            Assert.True(order.IsReservationOrder);
            Assert.Equal("2026-06-02_1830", order.ReservationBookedTime);
            Assert.Equal(("4", "20260602-1830", "Ann Lee"), (order.ReservationModel.NoGuests, order.ReservationModel.SlotID, order.ReservationModel.GuestName));

            var local = site.Get<Blazored.LocalStorage.ILocalStorageService>();
            await local.SetItemAsync("CustomerId", "-1");
            await local.SetItemAsync("OrderAsGuestModal", "{}");
            var checkout = site.Context.Render<MIREVIO.Pages.CheckOut.CheckOut>();
            // Checkout calls multipleSelectInitialize twice once it has loaded. That count is the
            // signal the page is ready, and then the subtotal must equal the 12.50 deposit.
            checkout.WaitForAssertion(() => Assert.Equal(2, site.Context.JSInterop.Invocations["multipleSelectInitialize"].Count), Wait);
            Assert.Equal("$12.50", checkout.Find("[data-testid=subtotal-amt]").TextContent);
        }

        [Fact]
        public void CancelReservationOnTheMenuTakesItOffTheStoredOrder()
        {
            using var site = new TestSite();
            var order = new CustomerOrder { IsReservationOrder = true, ReservationBookedTime = "2026-06-02_1830" };
            // A reservation order is stored before the menu renders, so the menu offers to cancel
            // it.
            site.Get<ISessionStorageService>().SetItemAsync("CustomerOrder", site.Get<ICartService>().GetCustomerOrderserializeObj(order));
            var page = site.OpenMenu();
            page.WaitForElement("[data-testid=reservations-cancel-btn-true-click]", Wait).Click();

            // After cancelling, the reserve button replaces the cancel button, and the stored
            // order no longer counts as a reservation.
            page.WaitForElement("[data-testid=reservations-btn-true-click]", Wait);
            Assert.False(site.StoredOrder().IsReservationOrder);
        }

        [Fact]
        public async Task BookedReservationFillsItsSlotWhichIsThenNoLongerOffered()
        {
            using var site = new TestSite(("StoreNow", "2026-06-02T14:05"));
            var reservations = site.Get<IReservationService>();
            var ask = new ReservationRequestData { RequestDate = "2026-06-02", RequestTime = "18:30", NoGuests = "10" };
            // At first, 18:30 is offered for ten guests as an exact match, with Alternate "0".
            Assert.Contains((await reservations.GetReservationSlots("", ask)).Slots.SlotList, s => s.Time == "1830" && s.Alternate == "0");

            // Four bookings of ten guests at 18:30 must all succeed with the requested date.
            for (int i = 0; i < 4; i++)
            {
                var order = new CustomerOrder { Last4Digits = "4242", ReservationModel = new ReservationModel { RequestDate = "2026-06-02", RequestTime = "1830", NoGuests = "10", SlotID = "20260602-1830", GuestName = "Ann Lee", PhoneNo = "217-555-0199" } };
                var booked = await reservations.RequestReservation("", reservations.SetReservationModel(order));
                Assert.Equal(("Success", "2026-06-02"), (booked.Reservation.Status, booked.Reservation.Confirmation.Date));
            }

            var times = (await reservations.GetReservationSlots("", ask)).Slots.SlotList.Select(s => s.Time);
            // After those bookings, 18:30 is no longer offered. The half-hour slots on either side
            // remain.
            Assert.Equal(new[] { "1730", "1800", "1900", "1930" }, times);
        }

        [Fact]
        public void LiteOptionOfAReservationPreOrderCarriesItsLiteFlag()
        {
            using var site = new TestSite();
            var line = new CustomizeMenuModel { MenuItemId = "101", MenuType = "P" };
            line.CustomizeMenuOptions.Add(new CustomizeMenuOption { OptionCategoryId = "TOP" });
            // A selected topping marked Lite must come through SetReservationModel as Lite = 1 on
            // that option.
            line.CustomizeMenuOptions[0].CustomizeMenuCategoryOptionsList.Add(new CustomizeMenuCategoryOptions { OptionId = "MUS", Selected = true, SelectedOptionType = "Lite" });
            var order = new CustomerOrder { Last4Digits = "4242", MenuItemCustomizations = { line } };

            var option = site.Get<IReservationService>().SetReservationModel(order).OrderDetails.Items.Item.Single().Options.Option.Single();
            Assert.Equal(1, option.Lite);
        }

        [Fact]
        public async Task TrackerShowsThePlacedOrdersStatus()
        {
            using var site = new TestSite();
            var order = new CustomerOrder { OrderType = "TakeOut", OrderWhen = "ASAP", PaymentType = "Cash", MenuItemCustomizations = { new CustomizeMenuModel { ItemNumber = "1", MenuCategoryId = "20", MenuItemId = "201" } } };
            // The order is saved with an empty cart and no time. Only its DBTransactionId and
            // number are needed for the tracker.
            var placed = await site.Get<ISaveOrderService>().SaveOrder(order, new Model.Models.Cart.Cart(), "", "-1");

            var page = site.Context.Render<OrderTracker>(p => p.Add(c => c.DBTransactionId, placed.DBTransactionId).Add(c => c.OrderType, "TakeOut"));
            // A newly placed order is shown as Received, together with its order number.
            page.WaitForAssertion(() => Assert.Equal("Received", page.Find("[data-testid=order-status]").TextContent), Wait);
            Assert.Contains("Order #" + placed.OrderNumber, page.Markup);
        }

        [Fact]
        public void TrackerSaysSoForAnUnknownOrder()
        {
            using var site = new TestSite();
            // No order with id 999 exists in a fresh site, so the tracker shows the not-found text
            // and no order number.
            var page = site.Context.Render<OrderTracker>(p => p.Add(c => c.DBTransactionId, 999).Add(c => c.OrderType, "TakeOut"));
            page.WaitForAssertion(() => Assert.Equal("Order not found", page.Find("[data-testid=order-status]").TextContent), Wait);
            Assert.DoesNotContain("Order #", page.Markup);
        }
    }
}
