/*
 * Tests promotion coupons and loyalty points by driving the app's promotion, menu, cart and
 * suggest-sell services and the coupon and points pop-ups. OpenStore fixes the store clock,
 * NewOrder writes a fresh order into session storage, and GetCoupon loads the promotions and keeps
 * them in local storage. ApplyCoupon fills a coupon pop-up section by section and reads the
 * resulting order back through TestSite.StoredOrder, which AddToCart then prices. The points tests
 * first place a member id and that member's rewards in local storage, then render the points
 * pop-up.
 */
using Blazored.LocalStorage;
using Blazored.SessionStorage;
using Bunit;
using Microsoft.AspNetCore.Components;
using MIREVIO.Components;
using MIREVIO.Model.Models;
using MIREVIO.Model.Models.CustomerOrder;
using MIREVIO.Model.Models.Menu;
using MIREVIO.Model.Models.Reward;
using MIREVIO.Service.Abstractions;
using Coupon = MIREVIO.Model.Models.Promotions.Coupon;
using Index = MIREVIO.Pages.Index;

namespace MIREVIO.Tests
{
    /// <summary>
    /// Promotion coupons and loyalty rewards through the app's promotion service and
    /// its coupon and points pop-ups, against the backend stand-in; the store's clock stands at 14:05,
    /// inside every coupon's hours.
    /// </summary>
    public class PromotionTests
    {
        /// <summary>
        /// Upper bound for every retried assertion and spin wait in these tests.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(20);

        private static TestSite OpenStore()
        {
            // Fixes the store's clock through a host setting, so the coupon-hour checks give the
            // same result on every run.
            var site = new TestSite(("StoreNow", "2026-06-02T14:05"));
            // The item pop-up's special-instruction box holds no choice.
            site.Context.JSInterop.Setup<string[]>("getMultipleSelectionValues", _ => true).SetResult(Array.Empty<string>());
            return site;
        }

        private static async Task<Coupon> GetCoupon(TestSite site, string couponId)
        {
            // The whole promotion list is stored before one coupon is picked, so code reading that
            // local storage key sees every coupon.
            var coupons = await site.Get<IPromotionService>().GetPromotions();
            await site.Get<ILocalStorageService>().SetItemAsync("AllCouponUpdata", coupons);
            // Single throws if the id is missing or appears twice.
            return coupons.Coupon.Single(c => c.CouponId == couponId);
        }

        private static async Task<CustomerOrder> NewOrder(TestSite site, string orderType)
        {
            // The date and time match the store clock, so an ASAP order falls inside the coupon
            // hours.
            var order = new CustomerOrder { OrderType = orderType, OrderWhen = "ASAP", OrderDate = new DateTime(2026, 6, 2), OrderTime = "14:05" };
            // Serialised with the cart service's own method, so the app reads it back in the same
            // form it writes itself.
            await site.Get<ISessionStorageService>().SetItemAsync("CustomerOrder", site.Get<ICartService>().GetCustomerOrderserializeObj(order));
            return order;
        }

        /// <summary>
        /// A click inside the open dialogs: the pointer is over them first, as it is in a browser,
        /// since a click outside a dialog's content closes it.
        /// </summary>
        private static async Task ClickInside<T>(IRenderedComponent<T> popup, Func<AngleSharp.Dom.IElement> find) where T : IComponent
        {
            // Only dialog contents that carry a mouseover handler are hovered; hovering every open
            // one first means whichever dialog holds the target does not treat the click as
            // outside.
            foreach (var content in popup.FindAll(".modal-content").Where(c => c.HasAttribute("blazor:onmouseover")))
            {
                await popup.InvokeAsync(() => content.MouseOver());
            }
            // The element is looked up only after the hovers, so it comes from the latest render
            // and not one replaced by the mouseover.
            await popup.InvokeAsync(() => find().Click());
        }

        /// <summary>
        /// Applies a coupon as the menu page does: the coupon pop-up opens with its sections, each is
        /// filled in the item pop-up (with the given topping, if any) and Add To Cart adds them. Gives
        /// the order as stored.
        /// </summary>
        private static async Task<CustomerOrder> ApplyCoupon(TestSite site, CustomerOrder order, string couponId, params string[] toppings)
        {
            var menu = await site.Get<IMenuService>().GetMenu();
            var coupon = await GetCoupon(site, couponId);
            var setup = await site.Get<IOperationSetupService>().GetSetupDataConfig();
            var popup = site.Context.Render<CouponWarningComponent>(p => p
                .Add(c => c.MenuModel, menu).Add(c => c.OperationSetup, setup)
                .Add(c => c.customerOrder, order).Add(c => c.CategoryItems, menu.MenuItems.Item));
            // ValidateCoupon splits the coupon into sections against the order's existing lines;
            // Show opens the pop-up with them, and Render picks up the change.
            await popup.InvokeAsync(() => popup.Instance.Show(site.Get<IPromotionService>().ValidateCoupon(order.MenuItemCustomizations, coupon, menu)));
            popup.Render();
            // One title per section, so the caller must pass one topping entry per section: three
            // for C3PIZZA, one for C2OFF.
            Assert.Equal(toppings.Length, popup.FindAll("#add_coupon_modal .content-title").Count);
            for (int added = 1; added <= toppings.Length; added++)
            {
                var topping = toppings[added - 1];
                // Picks the first section not yet marked coupon-added, so each pass fills the next
                // open section.
                await ClickInside(popup, () => popup.FindAll("#add_coupon_modal .set").First(s => !s.ClassList.Contains("coupon-added")));
                // An enabled Add button means the item pop-up is ready to take choices.
                popup.WaitForAssertion(() => Assert.NotEmpty(popup.FindAll(".add-order-btn:not(.disabled)")), Wait);
                // A null entry leaves the item as the pop-up sets it up and adds it unchanged.
                if (topping != null)
                {
                    await ClickInside(popup, () => popup.FindAll(".choose-options-box").First(b => b.TextContent.Contains(topping)));
                    await ClickInside(popup, () => popup.Find($"input[id='Toppings-{topping}-normalradio_1']"));
                    // The item label lists chosen toppings in brackets, so this waits until the
                    // topping has been taken.
                    popup.WaitForAssertion(() => Assert.Contains($"({topping})", popup.Markup), Wait);
                }
                await ClickInside(popup, () => popup.Find(".add-order-btn"));
                // After pass n, n sections must carry coupon-added; on the third pass of C3PIZZA
                // that is 3.
                popup.WaitForAssertion(() => Assert.Equal(added, popup.FindAll("#add_coupon_modal .set.coupon-added").Count), Wait);
            }
            // Adds every filled section to the cart together; the order is then read back from
            // session storage.
            await ClickInside(popup, () => popup.Find("input[value='Add To Cart']"));
            return site.StoredOrder();
        }

        [Fact]
        public async Task CouponWithThreePizzaSectionsAddsThemWithItsDiscount()
        {
            using var site = OpenStore();
            var order = await ApplyCoupon(site, await NewOrder(site, "TakeOut"), "C3PIZZA", "Pepperoni", "Mushrooms", "Onions");

            Assert.Equal(3, order.MenuItemCustomizations.Count(l => l.CouponId == "C3PIZZA"));
            Assert.Equal("C3PIZZA", Assert.Single(order.CouponInfo.Coupon).CouponCode);
            var cart = await site.Get<ICartService>().AddToCart(order);
            Assert.Equal("46.50", cart.SubTotal);
            // The discount is 20% of the subtotal: 46.50 × 0.20 = 9.30.
            Assert.Equal("9.30", cart.DiscountAmount);
        }

        [Fact]
        public async Task SameCouponAppliedAgainRaisesItsUnchangedLineAndCountsEachCoupon()
        {
            using var site = OpenStore();
            // An explicit one-element array makes toppings hold a single null; passing null by
            // itself would make the whole params array null.
            var order = await ApplyCoupon(site, await NewOrder(site, "TakeOut"), "C2OFF", new string[] { null });
            order = await ApplyCoupon(site, order, "C2OFF", new string[] { null });

            // The second application matches the unchanged first line and raises its quantity
            // instead of adding a line.
            Assert.Equal(2, Assert.Single(order.MenuItemCustomizations).Quantity);
            Assert.Equal(2, order.CouponInfo.Coupon.Count);
            // Each applied coupon counts: two coupons at $2 off give 4.00.
            Assert.Equal("4.00", (await site.Get<ICartService>().AddToCart(order)).DiscountAmount);

            // Once its sauce and cheese are taken off, that line is no longer the coupon's plain pizza.
            order.MenuItemCustomizations[0].CustomizeMenuOptions.ForEach(o => o.CustomizeMenuCategoryOptionsList.ForEach(c => c.Selected = false));
            order = await ApplyCoupon(site, order, "C2OFF", new string[] { null });
            // The changed line keeps quantity 2, and the new plain pizza starts a line of its own
            // at 1.
            Assert.Equal(new[] { 2, 1 }, order.MenuItemCustomizations.Select(l => l.Quantity));
        }

        [Fact]
        public async Task CouponNotOfferedForTheOrderTypeIsTakenBackAndItsItemsStay()
        {
            using var site = OpenStore();
            // DineIn is an order type this coupon is not offered for, so the coupon is dropped
            // while its three items stay in the order.
            var order = await ApplyCoupon(site, await NewOrder(site, "DineIn"), "C3PIZZA", "Pepperoni", "Pepperoni", "Onions");

            Assert.Equal(3, order.MenuItemCustomizations.Count);
            Assert.Empty(order.CouponInfo.Coupon);
            Assert.Equal("0.00", (await site.Get<ICartService>().AddToCart(order)).DiscountAmount);
        }

        [Fact]
        public async Task CouponOutsideItsHoursShowsItsMessageAndInsideOpensItsSections()
        {
            using var site = OpenStore();
            var coupon = await GetCoupon(site, "C3PIZZA");
            var order = await NewOrder(site, "TakeOut");
            // Later at 22:00 lies outside the coupon's hours, so clicking it must show the
            // not-available message.
            order.OrderWhen = "Later";
            order.OrderTime = "22:00";
            // The page gets only the stored order, so each change is written back to session
            // storage before the next click.
            await site.Get<ISessionStorageService>().SetItemAsync("CustomerOrder", site.Get<ICartService>().GetCustomerOrderserializeObj(order));
            var page = site.Context.Render<Index>();
            page.WaitForAssertion(() => Assert.Contains("Build Your Own Pizza", page.Markup), Wait);

            await page.InvokeAsync(() => page.Instance.OnCouponClick(new MIREVIO.Models.IndexPageModel.CouponClickCallbackModel { Coupon = coupon }));
            page.WaitForAssertion(() => Assert.Contains(MIREVIO.Service.CommonConstant.CouponIsNotAvailForTheSelectedDateTime, page.Markup), Wait);

            // 14:00 lies inside the coupon's hours, so the same click now opens its sections.
            order.OrderTime = "14:00";
            await site.Get<ISessionStorageService>().SetItemAsync("CustomerOrder", site.Get<ICartService>().GetCustomerOrderserializeObj(order));
            await page.InvokeAsync(() => page.Instance.OnCouponClick(new MIREVIO.Models.IndexPageModel.CouponClickCallbackModel { Coupon = coupon }));
            page.Render();
            // One heading per section, all three describing the same one-topping large pizza.
            page.WaitForAssertion(() => Assert.Equal(3, page.FindAll("#add_coupon_modal .set h6").Count(h => h.TextContent.Contains("Large create your own pizza with 1 Toppings"))), Wait);
        }

        [Fact]
        public async Task CouponSlotOfThreeItemsSplitsIntoThreeSingleSections()
        {
            using var site = OpenStore();
            var coupon = await GetCoupon(site, "C3PIZZA");
            // An empty list of order lines means no section can be filled from the cart.
            var validated = site.Get<IPromotionService>().ValidateCoupon(new List<CustomizeMenuModel>(), coupon, await site.Get<IMenuService>().GetMenu());

            Assert.Equal(3, validated.TotalItems);
            Assert.Equal(new[] { 1, 2, 3 }, validated.ValidateCouponOptions.Select(o => o.ItemNumber));
            // A slot of three items becomes three sections numbered 1 to 3, each holding quantity
            // 1.
            Assert.All(validated.ValidateCouponOptions, o => Assert.Equal(1, o.Quantity));
        }

        [Fact]
        public async Task LargePizzaAlreadyInTheCartFillsOneCouponSection()
        {
            using var site = OpenStore();
            var menu = await site.Get<IMenuService>().GetMenu();
            var promotions = site.Get<IPromotionService>();
            // Building item 101 with a size name selects that size, giving lines that differ only
            // by size.
            var large = site.Get<IMenuService>().BuildMenuModel(menu, "101", false, "101", "Large");
            var small = site.Get<IMenuService>().BuildMenuModel(menu, "101", false, "101", "Small");
            // A size the item doesn't have leaves none selected.
            var unsized = site.Get<IMenuService>().BuildMenuModel(menu, "101", false, "101", "Family");
            // Only the large line fits the coupon's large-pizza slot; the unsized and small lines
            // sit before it so a match on either would show.
            var order = new CustomerOrder { MenuItemCustomizations = new List<CustomizeMenuModel> { unsized, small, large } };
            var couponGuid = Guid.NewGuid();

            // Validates against these lines, then marks the lines that already fill a section with
            // the coupon's id and this guid.
            var options = promotions.CheckPartiallyAddedCouponItems(promotions.ValidateCoupon(order.MenuItemCustomizations, await GetCoupon(site, "C3PIZZA"), menu), order, menu, couponGuid);

            Assert.Equal(1, options.Count(o => o.IsPartiallyAdded));
            // The matching line itself is tagged, so the cart can tell it belongs to this coupon
            // use.
            Assert.Equal(("C3PIZZA", couponGuid, true), (large.CouponId, large.CouponGuid, large.IsPartiallyAddedCoupon));
            Assert.True(string.IsNullOrEmpty(small.CouponId));
        }

        [Fact]
        public async Task CheckoutSuggestionOfAnItemWithOptionsComesBackToBeAdded()
        {
            using var site = OpenStore();
            var menu = await site.Get<IMenuService>().GetMenu();
            var setup = await site.Get<IOperationSetupService>().GetSetupDataConfig();
            var order = await NewOrder(site, "TakeOut");
            // Suggests item 101 from category 10 with no existing list passed in.
            var suggestion = site.Get<ISuggestSellService>().SetSuggestSell(null, new Suggestions { Suggest = { new Suggest { SuggestMenuId = "10", SuggestItemId = "101" } } }, menu, false);
            // As the cart sets it up at checkout.
            (suggestion.TotalItems, suggestion.IsCoupon) = (suggestion.ValidateCouponOptions.Count, false);
            var popup = site.Context.Render<CouponWarningComponent>(p => p
                .Add(c => c.MenuModel, menu).Add(c => c.OperationSetup, setup)
                .Add(c => c.customerOrder, order).Add(c => c.CategoryItems, menu.MenuItems.Item));
            await popup.InvokeAsync(() => popup.Instance.Show(suggestion));
            popup.Render();

            // Select opens the item pop-up for the suggested item.
            await ClickInside(popup, () => popup.FindAll("#add_coupon_modal a").First(a => a.TextContent == "Select"));
            popup.WaitForAssertion(() => Assert.NotEmpty(popup.FindAll(".add-order-btn:not(.disabled)")), Wait);
            await ClickInside(popup, () => popup.Find(".add-order-btn"));
            // After the item is added the coupon dialog shows again; spaces are stripped so
            // "display: block" matches as well.
            popup.WaitForAssertion(() => Assert.Contains("display:block", popup.Find("#add_coupon_modal").GetAttribute("style").Replace(" ", "")), Wait);
            // Adds the suggested item to the cart from the reopened dialog.
            await ClickInside(popup, () => popup.Find("[data-testid=suggestive-add-to-cart]"));
            Assert.Equal("Build Your Own Pizza", Assert.Single(site.StoredOrder().MenuItemCustomizations).ItemName);
        }

        private static async Task<IRenderedComponent<PointMenuItemCustomizationComponent>> OpenPointsMenu(TestSite site, int totalPoints)
        {
            var menu = await site.Get<IMenuService>().GetMenu();
            var setup = await site.Get<IOperationSetupService>().GetSetupDataConfig();
            // The rewards are read for a member and stored with the member id under the local
            // storage keys the points pop-up uses.
            var rewards = await site.Get<ILoyaltyServerService>().GetUserRewards("L1001", setup, "pat@example.test");
            await site.Get<ILocalStorageService>().SetItemAsync("LoginMemberId", "L1001");
            await site.Get<ILocalStorageService>().SetItemAsync("LoginUserRewards", rewards);
            var coupons = await site.Get<IPromotionService>().GetPromotions();
            var order = await NewOrder(site, "TakeOut");
            var notAvailable = await site.Get<IMenuService>().NotAvailableMenuItems();
            var menuPopup = site.Context.Render<PointMenuItemCustomizationComponent>(p => p
                .Add(c => c.MenuModel, menu).Add(c => c.OperationSetup, setup).Add(c => c.customerOrder, order)
                .Add(c => c.CategoryItems, menu.MenuItems.Item).Add(c => c.RewardCoupons, coupons.Coupon.Where(c => !string.IsNullOrEmpty(c.RewardPoints)).ToList())
                .Add(c => c.TotalPoints, totalPoints).Add(c => c.NotAvailableMenuItems, notAvailable));
            // Single requires exactly one reward of type 3; the pop-up opens on it.
            await menuPopup.InvokeAsync(() => menuPopup.Instance.Show(rewards.Single(r => r.RewardType == 3)));
            menuPopup.Render();
            return menuPopup;
        }

        /// <summary>
        /// Matches the card's heading exactly, unlike MenuPageTests.Card, so "Soda" does not also
        /// pick other names containing it.
        /// </summary>
        private static string PointsCard(IRenderedComponent<PointMenuItemCustomizationComponent> menuPopup, string name) =>
            menuPopup.FindAll(".product_vert_box").Single(b => b.QuerySelector("h5").TextContent == name).TextContent;

        [Fact]
        public async Task PointsRewardAddsAnItemPaidWithPoints()
        {
            using var site = OpenStore();
            var menuPopup = await OpenPointsMenu(site, 250);

            // Clicks the first link on the Soda card, which adds it as a points purchase.
            await menuPopup.InvokeAsync(() => menuPopup.FindAll(".product_vert_box").Single(b => b.QuerySelector("h5").TextContent == "Soda").QuerySelector("a").Click());

            // Polls session storage until the cart has been written, since the click saves it
            // asynchronously.
            Assert.True(SpinWait.SpinUntil(() => site.Get<ISessionStorageService>().GetItemAsync<string>("Cart").Result != null, Wait));
            var rewards = await site.Get<ILocalStorageService>().GetItemAsync<List<UserReward>>("LoginUserRewards");
            Assert.Equal(50, rewards.Single(r => r.RewardType == 3).UsedPoints);
            var cart = await site.Get<ICartService>().AddToCart(site.StoredOrder());
            // The soda's price is taken off as a points discount, not charged.
            Assert.Equal(("Soda", "2.00"), (Assert.Single(cart.MenuChoosedItems).MenuItemName, cart.PointDiscount));
        }

        [Fact]
        public async Task PointsMenuOffersOnlyWhatTheBalanceCovers()
        {
            using var site = OpenStore();
            var menuPopup = await OpenPointsMenu(site, 100);

            // With a balance of 100, needing 80 more means this pizza costs 180 points.
            Assert.Contains("Need 80 More Points", PointsCard(menuPopup, "Pepperoni Pizza"));
            Assert.Contains("Add", PointsCard(menuPopup, "Any Drink"));
            Assert.DoesNotContain("Need", PointsCard(menuPopup, "Soda"));

            // Any Drink opens a choice of drinks instead of adding one directly.
            await menuPopup.InvokeAsync(() => menuPopup.FindAll(".product_vert_box").Single(b => b.QuerySelector("h5").TextContent == "Any Drink").QuerySelector("a").Click());
            // TextContent joins the heading and its status with no space, so the unavailable
            // lemonade reads "Fresh LemonadeNot available".
            menuPopup.WaitForAssertion(() => Assert.Contains(menuPopup.FindAll(".product_vert_box"), b => b.TextContent.Contains("Fresh LemonadeNot available")), Wait);
        }
    }
}
