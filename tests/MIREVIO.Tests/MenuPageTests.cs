/*
 * Checks the menu page as a visitor sees it, reading the store's name and phone, its categories,
 * the item cards and the ordering controls from the rendered markup. Each test builds its own
 * TestSite, sometimes with store settings for the backend host, and disposes it at the end, so no
 * storage or host state carries over between tests. Card narrows an assertion to a single product
 * card, so a price or "Not Available" elsewhere on the page cannot satisfy it. The redirect tests
 * watch the NavigationManager's Uri instead of the markup.
 */
using Blazored.SessionStorage;
using Bunit;
using Microsoft.AspNetCore.Components;
using MIREVIO.Model.Models.CustomerOrder;
using MIREVIO.Service.Abstractions;
using Index = MIREVIO.Pages.Index;

namespace MIREVIO.Tests
{
    /// <summary>
    /// The menu page as a new visitor sees it, against the backend stand-in.
    /// </summary>
    public class MenuPageTests
    {
        /// <summary>
        /// Upper bound for WaitForAssertion and SpinUntil; the page fills in from asynchronous
        /// backend calls, so checks are retried until this time runs out.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(20);

        /// <summary>
        /// Single throws when no card or more than one card contains the name, so the name must be
        /// a unique substring among the cards; "Pizza", for example, would match several.
        /// </summary>
        private static string Card(IRenderedComponent<Index> page, string itemName) =>
            page.FindAll(".product-box").Select(e => e.TextContent).Single(t => t.Contains(itemName));

        [Fact]
        public void MenuShowsTheStoreItsCategoriesItemsAndPrices()
        {
            using var site = new TestSite();
            var page = site.OpenMenu();
            Assert.Contains("Mirevio Pizza Kitchen", page.Markup);
            Assert.Contains("217-555-0123", page.Markup);
            Assert.Contains("Drinks", page.Markup);
            Assert.Contains("Starting at $10.00", Card(page, "Build Your Own Pizza"));
            Assert.Contains("Not Available", Card(page, "Fresh Lemonade"));
            Assert.DoesNotContain("Not Available", Card(page, "Soda"));
            Assert.Contains("Change Order Type", page.Markup);
        }

        [Fact]
        public void PromotionsSetAsTheLastCategoryFollowTheOthers()
        {
            // Both settings reach the backend host: promotions appear as a category of their own,
            // placed after the others instead of on top.
            using var site = new TestSite(("Store:PromoAsCategory", "1"), ("Store:PromoCategoryOnTop", "0"));
            var page = site.OpenMenu();
            page.WaitForAssertion(() => Assert.Contains("$2 off a Large Pizza", page.Markup), Wait);
            Assert.Contains("3 Large Pizzas 20% off", page.Find("#Promotions").TextContent);
            // Compares character positions in the markup, so the Promotions section must come out
            // after the Fresh Lemonade card.
            Assert.True(page.Markup.IndexOf("id=\"Promotions\"") > page.Markup.IndexOf("Fresh Lemonade"));
        }

        [Fact]
        public void ViewOnlyMenuHasNoOrderingControls()
        {
            using var site = new TestSite();
            var page = site.OpenMenu("/displaymenu");
            Assert.Contains("Starting at $10.00", page.Markup);
            Assert.DoesNotContain("Change Order Type", page.Markup);
            Assert.DoesNotContain("Add to cart", page.Markup);
        }

        [Fact]
        public void CategoryNotOfferedForTheOrderTypeIsNotAvailable()
        {
            using var site = new TestSite();
            // Puts a Curbside order in the session before the page renders, so availability is
            // worked out for that order type.
            var page = site.OpenMenu(orderType: "Curbside");
            // Retried, because the availability labels can appear after the items are first shown.
            page.WaitForAssertion(() => Assert.Contains("Not Available", Card(page, "Pepperoni Pizza")), Wait);
            Assert.DoesNotContain("Not Available", Card(page, "Soda"));
            Assert.DoesNotContain("Add to cart", Card(page, "Pepperoni Pizza"));
        }

        [Theory]
        [InlineData("Store:OnOffSwitch", "0", "/out-of-service")]
        [InlineData("Store:BlockUI", "1", "/blockUI")]
        public void StoreSwitchesSendTheVisitorAway(string setting, string value, string target)
        {
            // Renders Index directly instead of through OpenMenu, since OpenMenu waits for menu
            // items that a redirected page never shows.
            using var site = new TestSite((setting, value));
            var navigation = site.Get<NavigationManager>();
            site.Context.Render<Index>();
            // SpinUntil polls the Uri until it ends with the target or Wait runs out; the last Uri
            // becomes the failure message.
            Assert.True(SpinWait.SpinUntil(() => navigation.Uri.EndsWith(target), Wait), navigation.Uri);
        }
    }
}
