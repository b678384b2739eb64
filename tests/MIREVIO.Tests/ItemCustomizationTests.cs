using Bunit;
using MIREVIO.Components;
using MIREVIO.Model.Models.CustomerOrder;
using MIREVIO.Service.Abstractions;

namespace MIREVIO.Tests
{
    /// <summary>
    /// The item pop-up as the menu page opens it, against the backend stand-in.
    /// </summary>
    public class ItemCustomizationTests
    {
        [Fact]
        public async Task ChoosingSizeCrustAndToppingChangesTheItemAndItsPrice()
        {
            using var site = new TestSite();
            var menu = await site.Get<IMenuService>().GetMenu();
            var setup = await site.Get<IOperationSetupService>().GetSetupDataConfig();
            var order = new CustomerOrder { OrderType = "TakeOut", OrderPeriod = "ASAP", MenuItemId = "101", MenuCategoryId = "10" };
            var popup = site.Context.Render<NewMenuItemCustomizationComponent>(p => p
                .Add(c => c.MenuModel, menu).Add(c => c.OperationSetupModel, setup).Add(c => c.customerOrder, order)
                .Add(c => c.ModalId, "CustomizeIndexModel"));
            await popup.InvokeAsync(() => popup.Instance.Show());
            popup.WaitForAssertion(() => Assert.Contains("$ 10.00", popup.Markup), TimeSpan.FromSeconds(10));

            // The pop-up re-renders every second for its price; each choice is found and made in one step.
            await popup.InvokeAsync(() => popup.Find("input[id='Large-Hand Tossed']").Change(true));
            popup.WaitForAssertion(() => Assert.Contains("$ 14.00", popup.Markup), TimeSpan.FromSeconds(10));
            // A crust chosen on its own (crust 1 is Thin) keeps the size once in the label.
            await popup.InvokeAsync(() => popup.Instance.OnSizeCrustChange(0, 1));
            await popup.InvokeAsync(() => popup.Instance.OnSizeCrustChange(0, 1));
            popup.WaitForAssertion(() => Assert.Contains("(Large - Thin)", popup.Markup), TimeSpan.FromSeconds(10));
            await popup.InvokeAsync(() => popup.Find("input[id='Large-Hand Tossed']").Change(true));
            await popup.InvokeAsync(() => popup.FindAll(".choose-options-box").First(h => h.TextContent.Contains("Mushrooms")).Click());

            popup.WaitForAssertion(() => Assert.Contains("$ 15.50", popup.Markup), TimeSpan.FromSeconds(10));
            Assert.Contains("(Large - Hand Tossed)", popup.Markup);
            Assert.Contains("(Mushrooms)", popup.Markup);

            // A price call that fails shows the restaurant's number instead of loading for ever.
            site.Api.Dispose();
            await popup.InvokeAsync(() => popup.FindAll(".choose-options-box").First(h => h.TextContent.Contains("Onions")).Click());
            popup.WaitForAssertion(() => Assert.Contains("Sorry, something went wrong! Please contact the restaurant at 217-555-0123", popup.Markup), TimeSpan.FromSeconds(10));
        }
    }
}
