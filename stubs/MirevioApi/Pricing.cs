// Stand-in for the MIREVIO backend API (not in the source): prices items and whole orders from the
// menu (Data/Menu.json). Pricing rules of the stand-in:
// - an item costs its price row for the order type (Curbside as TakeOut, Hotel as Delivery), size,
//   crust and period (a blank one holds for all), OptionCount "0"; a half-and-half pizza costs half
//   of each half's price;
// - each chosen option of a multiple-choice category costs the item's OptionCount "1" row per
//   portion (Lite/Side/Normal 1, Extra/Double 2, Triple 3), less one portion when the option is
//   included in the item; on one half it costs half; single-choice categories (sauce, cheese) are free;
// - coupons: FIX DISCOUNT (amount off), FIX PERCENTAGE (percent off), FIXED PRICE (items for a price)
//   on the items tagged with the coupon (one of each), on the items that meet its requirements (promo code), or on
//   the whole order when it covers no items;
// - tax per item from its TaxRates (percent) after discounts; the delivery charge of
//   Data/StoreRules.json for Delivery and Hotel.
using MIREVIO.Model.Models.Menu;
using MIREVIO.Model.Models.Pricing;
using MIREVIO.Model.Models.Reward;
using Order = MIREVIO.Model.Models.CustomerOrder.CustomerOrder;
using PromoCoupon = MIREVIO.Model.Models.Promotions.Coupon;
using Option = MIREVIO.Model.Models.Pricing.Option;

namespace MirevioApi;

public class Pricing
{
    readonly MenuSetup menu;
    readonly List<string> notAvailable;

    public Pricing(MenuSetup menu, List<string> notAvailable)
    {
        this.menu = menu;
        this.notAvailable = notAvailable;
    }

    // The price rows of this order type apply to it.
    public static string PriceType(string orderType)
    {
        return orderType switch { "Curbside" => "TakeOut", "Hotel" => "Delivery", null or "" => "TakeOut", _ => orderType };
    }

    public static string TaxRate(Item item, string orderType)
    {
        return PriceType(orderType) switch { "DineIn" => item?.TaxRates?.DineIn, "Delivery" => item?.TaxRates?.Delivery, _ => item?.TaxRates?.TakeOut };
    }

    public Item Find(string menuItemId) => menu.MenuItems.Item.FirstOrDefault(i => i.MenuItemId == menuItemId);

    // The price of one order line (all its quantity), or the reason it cannot be sold.
    public (decimal Price, string Reason) Line(OptionItem line, string orderType, int quantity)
    {
        var item = Find(line.MenuItemId);
        bool halves = line.NumOfSections == "2" && !string.IsNullOrEmpty(line.MenuIdOfSection1) && !string.IsNullOrEmpty(line.MenuIdOfSection2);
        var sections = halves ? new List<Item> { Find(line.MenuIdOfSection1), Find(line.MenuIdOfSection2) } : new List<Item> { item };
        if (item == null || sections.Contains(null))
        {
            return (0, "This item is not on the menu.");
        }
        var soldOut = sections.Append(item).FirstOrDefault(i => notAvailable.Contains(i.MenuItemId));
        if (soldOut != null)
        {
            return (0, soldOut.ItemName + " is not available now.");
        }
        var type = PriceType(orderType);
        decimal total = 0;
        foreach (var section in sections)
        {
            var row = Row(section, type, line, true);
            if (row == null)
            {
                return (0, section.ItemName + " is not sold in this size for " + orderType + ".");
            }
            total += StoreData.Amount(row.Value) / sections.Count;
        }
        foreach (var option in line.Options?.Option ?? new List<Option>())
        {
            bool onHalf = option.SectionNumber == 1 || option.SectionNumber == 2;
            var owner = halves && onHalf ? sections[option.SectionNumber - 1] : item;
            int portions = Portions(option.Triple, option.Double, option.Extra, option.Normal, option.Lite, option.Side, option.Regular);
            if (Included(owner, option.OptionId))
            {
                portions--;
            }
            if (portions <= 0 || SingleChoice(owner, option.OptionCategoryId))
            {
                continue;
            }
            total += portions * StoreData.Amount(Row(owner, type, line, false)?.Value) * (onHalf ? 0.5m : 1m);
        }
        return (Math.Round(total * Math.Max(1, quantity), 2), null);
    }

    static int Portions(int triple, int twice, int extra, params int[] once)
    {
        return triple == 1 ? 3 : twice == 1 || extra == 1 ? 2 : once.Any(o => o == 1) ? 1 : 0;
    }

    // The item's price row (itemPrice) or its per-option row, for the line's size, crust and period.
    static Price Row(Item item, string type, OptionItem line, bool itemPrice)
    {
        return MenuApi.Prices(item).FirstOrDefault(p => (string.IsNullOrEmpty(p.OrderType) || p.OrderType == type)
            && (string.IsNullOrEmpty(p.Size) || p.Size == line.Size)
            && (string.IsNullOrEmpty(p.Crust) || p.Crust == line.Crust)
            && (string.IsNullOrEmpty(p.Period) || p.Period == line.OrderPeriod)
            && (itemPrice ? string.IsNullOrEmpty(p.OptionCount) || p.OptionCount == "0" : p.OptionCount == "1"));
    }

    static List<OptionCategory> Categories(OptionCategories categories)
    {
        var list = new List<OptionCategory>(categories?.OriginalOptionCategories ?? new List<OptionCategory>());
        if (categories?.OriginalOptionCategory != null)
        {
            list.Add(categories.OriginalOptionCategory);
        }
        return list;
    }

    bool SingleChoice(Item item, string categoryId)
    {
        var categories = Categories(item.OriginalOptionCategory).Concat((item.OriginalOptionCategories ?? new List<OptionCategories>()).SelectMany(Categories));
        return categories.Any(c => c.OptionCategoryId == categoryId && string.Equals(c.TypeOfOption, "Single Selection", StringComparison.OrdinalIgnoreCase));
    }

    bool Included(Item item, string optionId)
    {
        var entry = menu.MenuOptions?.MenuItem?.FirstOrDefault(m => m.MenuItemId == item.MenuItemId);
        var categories = new List<MenuOptionCategory>(entry?.OriginalOptionCategories ?? new List<MenuOptionCategory>());
        if (entry?.OriginalOptionCategory != null)
        {
            categories.Add(entry.OriginalOptionCategory);
        }
        var options = categories.SelectMany(c => (c.OriginalOptions ?? new List<MIREVIO.Model.Models.Menu.Option>()).Append(c.OriginalOption));
        return options.Any(o => o != null && o.OptionId == optionId && o.IncludedInItem == "1");
    }

    // Display text of a size/crust token pair, e.g. "Large - Thin".
    public string SizeAndCrust(string menuItemId, string size, string crust)
    {
        var attributes = Find(menuItemId)?.Attributes;
        string Display(string tokens, string names, string token)
        {
            var index = (tokens ?? "").Split(";;").Select(t => t.Trim()).ToList().IndexOf(token ?? "");
            var display = (names ?? "").Split(";;");
            return index >= 0 && index < display.Length ? display[index].Trim() : token;
        }
        var parts = new[] { Display(attributes?.AvailableSizes, attributes?.AvailableDisplaySizes, size), Display(attributes?.AvailableCrusts, attributes?.AvailableDisplayCrusts, crust) };
        return string.Join(" - ", parts.Where(p => !string.IsNullOrEmpty(p)));
    }

    // The chosen options as one line of text, e.g. "Extra Pepperoni, No Onions, Mushrooms (1st Half)".
    public static string Modifiers(OptionItem line)
    {
        return string.Join(", ", (line.Options?.Option ?? new List<Option>()).Select(o =>
            (o.Remove == "1" ? "No " : o.Lite == 1 ? "Lite " : o.Extra == 1 ? "Extra " : o.Double == 1 ? "Double " : o.Triple == 1 ? "Triple " : o.Side == 1 ? "Side " : "")
            + o.OptionName + (o.SectionNumber == 1 ? " (1st Half)" : o.SectionNumber == 2 ? " (2nd Half)" : "")));
    }

    // Whether an order line meets requirement n (1..5) of a coupon.
    public bool Meets(PromoCoupon coupon, int n, MIREVIO.Model.Models.Menu.CustomizeMenuModel line)
    {
        var type = typeof(PromoCoupon);
        string Field(string name) => (string)type.GetProperty("Item" + n + name)?.GetValue(coupon);
        var category = Field("MenuCategoryId");
        var itemId = Field("MenuItemId");
        var size = Field("Size");
        var displaySize = Field("DispSize");
        var baseId = menu.MenuConfig.Category.FirstOrDefault(c => c.MenuCategoryId == line.MenuCategoryId)?.PizzaAttributes?.PizzaBaseId;
        return (string.IsNullOrEmpty(category) || category == line.MenuCategoryId)
            && (string.IsNullOrEmpty(itemId) || itemId == line.MenuItemId || itemId == "L-1" && line.MenuItemId != baseId)
            && (string.IsNullOrEmpty(size) || size == line.OptionItem?.Size)
            && (string.IsNullOrEmpty(displaySize) || SizeAndCrust(line.MenuItemId, line.OptionItem?.Size, null) == displaySize);
    }

    // A coupon's discount on an amount.
    public static decimal Discount(PromoCoupon coupon, decimal amount)
    {
        decimal discount = (coupon.CouponPriceDiscountType ?? "").ToUpperInvariant() switch
        {
            "FIX DISCOUNT" => StoreData.Amount(coupon.FixedDiscountAmount),
            "FIX PERCENTAGE" => amount * StoreData.Amount(coupon.PercentageDiscountAmount) / 100m,
            "FIXED PRICE" => amount - StoreData.Amount(coupon.DiscountedItemPrice),
            _ => 0m,
        };
        return Math.Round(Math.Clamp(discount, 0m, amount), 2);
    }

    // Whether a coupon is offered for this order type at this store-local time.
    public static bool Offered(PromoCoupon coupon, string orderType, DateTime when)
    {
        var types = (coupon.OrderType ?? "").Split(";;").Select(t => t.Trim());
        var index = coupon.Schedule?.Day?.FindIndex(d => string.Equals(d, when.DayOfWeek.ToString(), StringComparison.OrdinalIgnoreCase)) ?? -1;
        var hours = index >= 0 && index < (coupon.Schedule.Hours?.Count ?? 0) ? coupon.Schedule.Hours[index].Split('-') : null;
        return types.Contains(orderType) && hours?.Length == 2 && TimeSpan.TryParse(hours[0], out var from) && TimeSpan.TryParse(hours[1], out var to)
            && when.TimeOfDay >= from && when.TimeOfDay <= to.Add(TimeSpan.FromSeconds(59));
    }

    // Server-side value of the member's cash rewards the order redeems (reward type 1).
    public static decimal CashRewards(Order order, List<UserReward> rewards)
    {
        return (order.LoyaltyDiscountType ?? new List<LoyaltyDiscountType>())
            .Where(l => l.RewardType == 1 && l.objReward != null)
            .Select(l => rewards.FirstOrDefault(r => r.Id == l.objReward.Id && r.RewardType == 1 && !r.IsRedeemed))
            .Where(r => r != null).DistinctBy(r => r.Id).Sum(r => (decimal)(r.Value ?? 0));
    }
}
