// Stand-in for the MIREVIO backend API (not in the source): the menu endpoints api/Menu/GetMenu,
// GetMenuCategoryItems (a summary of the same menu), NotAvailableMenuItems, GetTextFile, plus
// api/Promotion/GetPromotions and api/SuggestSell/GetSuggestiveSell, computed from Data/Menu.json,
// MenuExclusions.json, Promotions.json, Suggestions.json and the repository's text files.
using MIREVIO.Model.Models;
using MIREVIO.Model.Models.Menu;
using MIREVIO.Model.Models.Promotions;
using Summary = MIREVIO.Model.Models.MenuCategoryItem;

namespace MirevioApi;

public static class MenuApi
{
    public static void MapMenuApi(this WebApplication app, StoreData data)
    {
        // The stored menu, stamped with the same version as ProcessTimes.MenuUpdate.
        app.MapGet("api/Menu/GetMenu", () =>
        {
            var menu = data.ReadNode("Menu");
            menu["timeStamp"] = StoreData.Stamp(data.ReadText("Menu"));
            return Results.Text(menu.ToJsonString(StoreData.Json), "application/json");
        });

        app.MapGet("api/Menu/GetMenuCategoryItems", () => StoreData.Reply(Summarize(data.Read<MenuSetup>("Menu"))));

        app.MapGet("api/Menu/NotAvailableMenuItems", () =>
        {
            var ids = NotAvailable(data);
            return StoreData.Reply(new MenuExclusions { Item = ids, status = "success", message = ids.Count + " item(s) not available" });
        });

        // An item's description text from the repository's Web folder (never a fetch elsewhere).
        app.MapGet("api/Menu/GetTextFile", (string textFile) =>
        {
            var path = Path.Combine(data.WebDir, Path.GetFileName(textFile ?? ""));
            return textFile != null && File.Exists(path) ? Results.Text(File.ReadAllText(path), "text/plain") : Results.NotFound();
        });

        app.MapGet("api/Promotion/GetPromotions", () =>
        {
            var coupons = data.Read<CouponInfo>("Promotions");
            coupons.Coupon ??= new List<Coupon>();
            return StoreData.Reply(coupons);
        });

        // Upsell pairs whose suggested item is on the menu and available now.
        app.MapGet("api/SuggestSell/GetSuggestiveSell", () =>
        {
            var menu = data.Read<MenuSetup>("Menu");
            var notAvailable = NotAvailable(data);
            var suggestions = data.Read<Suggestions>("Suggestions");
            suggestions.Suggest = (suggestions.Suggest ?? new List<Suggest>())
                .Where(s => menu.MenuItems.Item.Any(i => i.MenuItemId == s.SuggestItemId && i.ParentId == s.SuggestMenuId) && !notAvailable.Contains(s.SuggestItemId))
                .ToList();
            return StoreData.Reply(suggestions);
        });
    }

    // Ids of menu items that cannot be ordered now.
    public static List<string> NotAvailable(StoreData data)
    {
        var menu = data.Read<MenuSetup>("Menu");
        var excluded = data.Read<MenuExclusions>("MenuExclusions").Item ?? new List<string>();
        return excluded.Where(id => menu.MenuItems.Item.Any(i => i.MenuItemId == id)).ToList();
    }

    // Per category its priced items with the lowest whole-item price per order type.
    public static Summary.MenuCategorySetup Summarize(MenuSetup menu)
    {
        var summary = new Summary.MenuCategorySetup { Category = new List<Summary.Category>() };
        foreach (var category in menu.MenuConfig.Category)
        {
            var items = menu.MenuItems.Item.Where(i => i.ParentId == category.MenuCategoryId && i.ItemPrices != null).ToList();
            var pizza = category.PizzaAttributes;
            summary.Category.Add(new Summary.Category
            {
                MenuCategoryName = category.MenuCategoryName,
                MenuCategoryId = category.MenuCategoryId,
                MenuItems = category.MenuItems,
                MenuType = category.MenuType,
                ImageFile = category.ImageFile,
                TextFile = category.TextFile,
                Availability = Availability(category),
                PizzaAttributes = pizza == null ? null : new Summary.PizzaAttributes
                {
                    NumOfSections = int.TryParse(pizza.NumOfSections, out var sections) ? sections : 1,
                    PizzaBaseId = pizza.PizzaBaseId,
                    ToppingCatId = pizza.ToppingCatId,
                    CheeseCatId = pizza.CheeseCatId,
                    SauceCatId = pizza.SauceCatId,
                    ExtCheeseId = pizza.ExtCheeseId,
                    SauceCheeseBySection = pizza.SauceCheeseBySection,
                    SectionPricingCriteria = pizza.SectionPricingCriteria,
                },
                ItemList = new Summary.ItemList
                {
                    Item = items.Select(i => new Summary.Item
                    {
                        ItemId = i.MenuItemId,
                        ItemName = i.ItemName,
                        ItemImage = i.ImageFile,
                        ItemText = i.TextFile,
                        MinDineInPrice = MinPrice(i, "DineIn"),
                        MinTakeOutPrice = MinPrice(i, "TakeOut"),
                        MinDeliveryPrice = MinPrice(i, "Delivery"),
                        Invisible = "0",
                    }).ToList(),
                },
            });
        }
        return summary;
    }

    // Every price row of an item (the single ItemPrice or the list).
    public static List<Price> Prices(Item item)
    {
        if (item.ItemPrices?.ItemPrice != null)
        {
            return new List<Price> { item.ItemPrices.ItemPrice };
        }
        return item.ItemPrices?.OriginalItemPrices ?? new List<Price>();
    }

    // Lowest price of the item itself (rows with no option count) for an order type; "" if none.
    static string MinPrice(Item item, string orderType)
    {
        var values = Prices(item)
            .Where(p => p.OrderType == orderType && (string.IsNullOrEmpty(p.OptionCount) || p.OptionCount == "0"))
            .Select(p => StoreData.Amount(p.Value)).ToList();
        return values.Count > 0 ? StoreData.Money(values.Min()) : "";
    }

    // The client needs an availability object on every category; a non-empty flag means available.
    static Summary.Availability Availability(Category category)
    {
        return category.AvailabilityModel ?? category.AvailabilityList?.FirstOrDefault()
            ?? new Summary.Availability { DineIn = "1", TakeOut = "1", Curbside = "1", Delivery = "1", Hotel = "1" };
    }
}
