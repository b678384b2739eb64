using Bunit;
using Index = MIREVIO.Pages.Index;

namespace MIREVIO.Tests
{
    public class MenuPageTests
    {
        [Fact]
        public void MenuPageShowsTheStoreAndItsMenu()
        {
            using var site = new TestSite();
            var page = site.Context.Render<Index>();
            page.WaitForAssertion(() => Assert.Contains("Build Your Own Pizza", page.Markup), TimeSpan.FromSeconds(20));
            Assert.Contains("Drinks", page.Markup);
            Assert.Contains("Starting at $", page.Markup);
        }
    }
}
