using MIREVIO.Service.Abstractions;

namespace MIREVIO.Tests
{
    /// <summary>
    /// The customise-item model that the item pop-up is built on, from the stand-in's menu.
    /// </summary>
    public class MenuServiceTests
    {
        [Fact]
        public async Task PizzaModelHasItsSizesCrustsAndOptionCategories()
        {
            using var site = new TestSite();
            var menuService = site.Get<IMenuService>();
            var menu = await menuService.GetMenu();

            var model = menuService.BuildMenuModel(menu, "101", false, string.Empty, string.Empty);

            var attributes = model.MenuItemAttributes;
            Assert.Equal(new[] { "Small", "Large" }, attributes.AvailableDisplaySizes.Select(s => s.Text));
            Assert.Equal(new[] { "Thin", "Hand Tossed" }, attributes.AvailableDisplayCrusts.Select(s => s.Text));
            Assert.True(attributes.AvailableDisplaySizes[0].Selected && attributes.AvailableDisplayCrusts[0].Selected);
            Assert.Equal("Small - Thin", attributes.SelectedSizeCrust);
            // The pop-up matches a size and crust to the item's prices by position in these lists.
            var prices = menu.MenuItems.Item.Single(i => i.MenuItemId == "101").ItemPrices.OriginalItemPrices;
            Assert.Contains(prices, p => p.PizzaSizeId == attributes.AvailableSizes[1].PizzaSizeId && p.PizzaCrustId == attributes.AvailableCrusts[1].PizzaCrustId);
            // Single-choice categories (sauce, cheese) are listed before the toppings.
            var categories = model.CustomizeMenuOptions.OrderBy(o => o.DisplayOrder).Select(o => o.OptionCategoryName).ToList();
            Assert.Equal("Toppings", categories.Last());
            Assert.Contains("Sauce", categories);
        }
    }
}
