// Stand-in for the MIREVIO backend API (not in the source): api/ItemPrice/GetItemPrice,
// api/Cart/V2/AddToCartWeb (prices the whole order), api/SaveOrder/V2/SaveOrderWeb (prices and checks
// the order again, numbers it and keeps it in memory) and api/SaveOrder/OrderStatus. Failures are
// answered 200 with Status "Fail" and a Reason, as the client expects.
using System.Globalization;
using MIREVIO.Model.Models;
using MIREVIO.Model.Models.Cart;
using MIREVIO.Model.Models.DeliverySetup;
using MIREVIO.Model.Models.Menu;
using MIREVIO.Model.Models.OperationSetup;
using MIREVIO.Model.Models.Order;
using MIREVIO.Model.Models.Pricing;
using MIREVIO.Model.Models.SaveOrder;
using Coupon = MIREVIO.Model.Models.Promotions.Coupon;
using CouponInfo = MIREVIO.Model.Models.Promotions.CouponInfo;
using Order = MIREVIO.Model.Models.CustomerOrder.CustomerOrder;
using OrderCoupon = MIREVIO.Model.Models.CustomerOrder.Coupon;

namespace MirevioApi;

public static class CartApi
{
    record SavedOrder(SaveOrderResponse Response, Order Order, DateTime Placed, int PrepMinutes);

    public static void MapCartApi(this WebApplication app, StoreData data, Members members)
    {
        var orders = new List<SavedOrder>();
        app.MapPost("api/ItemPrice/GetItemPrice", (OptionItem line) =>
        {
            var pricing = new Pricing(data.Read<MenuSetup>("Menu"), MenuApi.NotAvailable(data));
            var (price, reason) = pricing.Line(line, line.OrderType, line.Quantity);
            return StoreData.Reply(reason != null ? new ItemPriceResponse { Status = "Fail", Reason = reason }
                : new ItemPriceResponse { Status = "Success", Price = StoreData.Money(price), TaxRate = Pricing.TaxRate(pricing.Find(line.MenuItemId), line.OrderType) });
        });

        app.MapPost("api/Cart/V2/AddToCartWeb", (Order order, HttpRequest request) => StoreData.Reply(Price(data, members, order ?? new Order(), request)));

        app.MapPost("api/SaveOrder/V2/SaveOrderWeb", (SaveOrderCustomMetaData body, HttpRequest request) => StoreData.Reply(Save(data, members, orders, body?.customerOrder, request)));

        // Received, in preparation, ready (or out for delivery), completed, as the prep time passes.
        app.MapGet("api/SaveOrder/OrderStatus", (int orderStatusTransactionId) =>
        {
            SavedOrder saved;
            lock (orders)
            {
                saved = orders.FirstOrDefault(o => o.Response.DBTransactionId == orderStatusTransactionId);
            }
            if (saved == null)
            {
                return StoreData.Reply(new OrderStatus { Status = "Order not found" });
            }
            var minutes = (DateTime.Now - saved.Placed).TotalMinutes;
            var state = minutes < 2 ? 1 : minutes < saved.PrepMinutes ? 2 : minutes < saved.PrepMinutes + 30 ? 3 : 4;
            var ready = Pricing.PriceType(saved.Order.OrderType) == "Delivery" ? "Out for Delivery" : "Ready for Pick-up";
            return StoreData.Reply(new OrderStatus { OrderNumber = saved.Response.OrderNumber, Status = new[] { "", "Received", "In Preparation", ready, "Completed" }[state], StateId = state });
        });
    }

    static Cart Fail(string reason) => new Cart { Status = "Fail", Reason = reason };

    // Prices the whole order: items, coupons, loyalty, tax, delivery charge and tip. The Total leaves
    // the tip out: the checkout adds the tip to it, and an order is saved with both.
    public static Cart Price(StoreData data, Members members, Order order, HttpRequest request)
    {
        var setup = data.Setup(request);
        var now = data.Now(setup);
        var clock = new ProcessTimeCalc(setup, data.Read<StoreRules>("StoreRules"), data.Read<Holidays>("Holidays"), now);
        var pricing = new Pricing(data.Read<MenuSetup>("Menu"), MenuApi.NotAvailable(data));
        bool delivery = Pricing.PriceType(order.OrderType) == "Delivery";
        var lines = (order.MenuItemCustomizations ?? new List<CustomizeMenuModel>()).OrderBy(c => int.TryParse(c.ItemNumber, out var n) ? n : 0).ToList();

        // The chosen time must lie in the store's hours; a 12-hour "hh:mm" may mean the afternoon.
        var when = now;
        if (order.OrderWhen != "ASAP" && order.OrderDate != default && TimeSpan.TryParse(order.OrderTime, CultureInfo.InvariantCulture, out var time))
        {
            when = order.OrderDate.Date + time;
            if (!clock.CanOrderAt(when, delivery) && time.Hours < 12 && clock.CanOrderAt(when.AddHours(12), delivery))
            {
                when = when.AddHours(12);
            }
        }
        if (lines.Count > 0 && !string.IsNullOrEmpty(order.OrderType) && !clock.CanOrderAt(when, delivery))
        {
            return Fail("The restaurant is not taking " + order.OrderType + " orders for " + when.ToString("MM/dd/yyyy hh:mm tt", CultureInfo.InvariantCulture) + ". Please choose another time.");
        }
        var addressProblem = CheckAddress(data.Read<DeliverySetup>("DeliverySetup"), setup, order);
        if (addressProblem != null)
        {
            return Fail(addressProblem);
        }

        var cart = new Cart { Status = "Success", Reason = "", OrderType = order.OrderType, OrderTime = order.OrderTime };
        var finals = new List<decimal>();
        foreach (var c in lines)
        {
            var line = !string.IsNullOrEmpty(c.OptionItem?.MenuItemId) ? c.OptionItem : new OptionItem { MenuItemId = c.MenuItemId };
            var (price, reason) = pricing.Line(line, order.OrderType, c.Quantity);
            if (reason != null)
            {
                return Fail(reason);
            }
            finals.Add(price);
            cart.MenuChoosedItems.Add(new MenuChoosedItem
            {
                ItemNumber = c.ItemNumber, MenuCategoryId = c.MenuCategoryId, MenuItemId = c.MenuItemId, MenuType = c.MenuType,
                MenuItemName = c.ItemName ?? pricing.Find(c.MenuItemId).ItemName, ImageFile = pricing.Find(c.MenuItemId).ImageFile,
                ItemPrice = StoreData.Money(price), Quantity = Math.Max(1, c.Quantity), SpecialInstructions = c.SpecialInstructions,
                SizeAndCrust = pricing.SizeAndCrust(c.MenuItemId, line.Size, line.Crust), Modifiers = Pricing.Modifiers(line),
            });
        }

        // Coupons: an item coupon's discount comes off its items, an order coupon's off the order.
        var rewards = members.Rewards(order.LoyaltyCardId);
        var coupons = data.Read<CouponInfo>("Promotions").Coupon ?? new List<Coupon>();
        decimal couponDiscount = 0, orderDiscount = 0;
        var units = finals.Select((price, i) => price / Math.Max(1, lines[i].Quantity)).ToList();
        var uses = new int[lines.Count];
        foreach (var applied in (order.CouponInfo?.Coupon ?? new List<OrderCoupon>()).DistinctBy(a => (a.CouponCode, a.CouponGuid)))
        {
            var coupon = coupons.FirstOrDefault(c => c.CouponId == applied.CouponCode);
            var covered = coupon == null || !Pricing.Offered(coupon, order.OrderType, when)
                || applied.IsRewardApplied && !rewards.Any(r => r.Id == coupon.CouponId && r.RewardType == 2 && !r.IsRedeemed) ? null : Covered(pricing, coupon, applied, lines, uses);
            if (covered == null)
            {
                continue;
            }
            // An item coupon covers one of each of its items, even where a line holds more.
            var off = Pricing.Discount(coupon, covered.Count == 0 ? finals.Sum() : covered.Sum(i => Math.Min(units[i], finals[i])));
            couponDiscount += off;
            orderDiscount += covered.Count == 0 ? off : 0;
            foreach (var i in covered)
            {
                uses[i]++;
                var take = Math.Min(off, finals[i]);
                finals[i] -= take;
                off -= take;
            }
        }

        // Loyalty: points the items redeem (within the member's balance) and cash rewards.
        if (lines.Sum(c => c.LoyaltyPoints) > rewards.Where(r => r.RewardType == 3).Sum(r => r.Points - r.UsedPoints))
        {
            return Fail("You do not have enough points for the items you chose.");
        }
        decimal pointDiscount = lines.Select((c, i) => Math.Min((decimal)c.LoyaltyDiscount, finals[i])).Sum();
        decimal cashDiscount = Math.Min(Pricing.CashRewards(order, rewards), Math.Max(0, finals.Sum() - orderDiscount - pointDiscount));

        // Tax on what is left of each item after all discounts.
        var factor = finals.Sum() > 0 ? Math.Max(0, finals.Sum() - orderDiscount - pointDiscount - cashDiscount) / finals.Sum() : 0;
        var tax = Math.Round(lines.Select((c, i) => finals[i] * factor * StoreData.Amount(Pricing.TaxRate(pricing.Find(c.MenuItemId), order.OrderType)) / 100m).Sum(), 2);
        var extra = delivery && lines.Count > 0 ? StoreData.Amount(data.Read<StoreRules>("StoreRules").DeliveryCharge) : 0;
        var tip = Math.Max(0, StoreData.Amount(order.TipAmount));
        var subTotal = cart.MenuChoosedItems.Sum(i => StoreData.Amount(i.ItemPrice));
        for (int i = 0; i < finals.Count; i++)
        {
            cart.MenuChoosedItems[i].FinalPrice = StoreData.Money(finals[i]);
        }
        cart.SubTotal = StoreData.Money(subTotal);
        cart.DiscountAmount = StoreData.Money(couponDiscount);
        cart.PointDiscount = StoreData.Money(pointDiscount);
        cart.CashDiscount = StoreData.Money(cashDiscount);
        cart.TaxAmount = StoreData.Money(tax);
        cart.ExtraCharges = StoreData.Money(extra);
        cart.TipAmount = StoreData.Money(tip);
        cart.Total = cart.CheckoutTotal = StoreData.Money(Math.Max(0, subTotal - couponDiscount - pointDiscount - cashDiscount + tax + extra));
        cart.MinimumDelivery = delivery ? StoreData.Money(StoreData.Amount(data.Read<DeliverySetup>("DeliverySetup").Minimum ?? setup.MinimumDelivery)) : "";
        return cart;
    }

    // The lines a coupon covers: none (empty) for an order coupon, its tagged lines, or for a promo
    // code the first lines that meet its requirements; null when its requirements are not met. The
    // same coupon applied again may have raised the quantity of its earlier lines instead of adding
    // its own: it shares those lines while they hold more items than coupons (uses).
    static List<int> Covered(Pricing pricing, Coupon coupon, OrderCoupon applied, List<CustomizeMenuModel> lines, int[] uses)
    {
        int count = int.TryParse(coupon.NumberOfItemsCovered, out var n) ? n : 0;
        var all = Enumerable.Range(0, lines.Count);
        var tagged = all.Where(i => lines[i].CouponId == coupon.CouponId && (applied.CouponGuid == Guid.Empty || lines[i].CouponGuid == applied.CouponGuid)).ToList();
        if (tagged.Count == 0)
        {
            tagged = all.Where(i => lines[i].CouponId == coupon.CouponId && uses[i] < lines[i].Quantity).ToList();
        }
        if (count == 0 || tagged.Count > 0)
        {
            return count == 0 ? new List<int>() : tagged.All(i => Enumerable.Range(1, count).Any(r => pricing.Meets(coupon, r, lines[i]))) ? tagged : null;
        }
        var found = new List<int>();
        foreach (var r in Enumerable.Range(1, count))
        {
            var i = all.FirstOrDefault(i => !found.Contains(i) && string.IsNullOrEmpty(lines[i].CouponId) && pricing.Meets(coupon, r, lines[i]), -1);
            if (i < 0)
            {
                return null;
            }
            found.Add(i);
        }
        return found;
    }

    // A delivery goes to a zip code (zip or street mode) or hotel the store serves.
    static string CheckAddress(DeliverySetup area, OperationSetup setup, Order order)
    {
        if (order.OrderType == "Delivery" && !string.IsNullOrEmpty(order.ZipCode) && setup.AddressResolution is "zipcode" or "streets")
        {
            var zips = setup.AddressResolution == "zipcode" ? (area.ZipCodeList ?? new List<ZipCodeList>()).Select(z => z.Zipcode) : (area.Streets?.Street ?? new List<Street>()).Select(s => s.Zip);
            return zips.Contains(order.ZipCode.Trim()) ? null : "The restaurant does not deliver to zip code " + order.ZipCode + ".";
        }
        bool knownHotel = (area.Hotels?.Hotel ?? new List<Hotel>()).Any(h => string.Equals(h.Name, order.HotelName, StringComparison.OrdinalIgnoreCase));
        return order.OrderType == "Hotel" && !string.IsNullOrEmpty(order.HotelName) && !knownHotel ? "The restaurant does not deliver to " + order.HotelName + "." : null;
    }

    // Places an order: priced and checked here (never the client's totals), numbered and kept.
    static SaveOrderResponse Save(StoreData data, Members members, List<SavedOrder> orders, Order order, HttpRequest request)
    {
        SaveOrderResponse Refuse(string reason) => new SaveOrderResponse { Status = "Fail", Reason = reason, OrderRefNumber = order?.OrderRefNumber };
        if ((order?.MenuItemCustomizations?.Count ?? 0) == 0 || string.IsNullOrEmpty(order.OrderType))
        {
            return Refuse((order?.MenuItemCustomizations?.Count ?? 0) == 0 ? "Your cart is empty." : "Please choose an order type.");
        }
        lock (orders)
        {
            var same = orders.FirstOrDefault(o => !string.IsNullOrEmpty(order.OrderRefNumber) && o.Order.OrderRefNumber == order.OrderRefNumber);
            if (same != null)
            {
                return same.Response;
            }
        }
        var setup = data.Setup(request);
        var cart = Price(data, members, order, request);
        var payment = order.PaymentType is null or "" ? "Cash" : order.PaymentType == "SaveToken" ? "Charge" : order.PaymentType;
        var allowed = (setup.PaymentTypes ?? "").Split(";;").Select(p => p.Trim()).ToList();
        if (!string.IsNullOrEmpty(order.CustomerId == "-1" ? null : members.ByEmail(order.CustomerEmail)?.Member.AccountNo))
        {
            allowed.Add("Account");
        }
        var problem = cart.Status == "Fail" ? cart.Reason
            : !string.IsNullOrEmpty(cart.MinimumDelivery) && StoreData.Amount(cart.Total) < StoreData.Amount(cart.MinimumDelivery) ? "The minimum order for delivery is $" + cart.MinimumDelivery + "."
            : !allowed.Contains(payment) ? "The restaurant does not take " + payment + " payments."
            : payment is "Charge" or "GiftCard" ? request.HttpContext.RequestServices.GetRequiredService<CardProcessor>().Charge(order) : null;
        if (problem != null)
        {
            return Refuse(problem);
        }
        var total = StoreData.Amount(cart.Total) + StoreData.Amount(cart.TipAmount);
        var fee = Math.Round(total * StoreData.Amount(setup.ExtraFeeRate) / 100m, 2);
        var rules = data.Read<StoreRules>("StoreRules");
        int.TryParse(Pricing.PriceType(order.OrderType) == "Delivery" ? rules.Delivery : order.OrderType == "DineIn" ? rules.DineIn : rules.TakeOut, out var prep);
        lock (orders)
        {
            var response = new SaveOrderResponse
            {
                Status = "Success", Reason = "", OrderRefNumber = order.OrderRefNumber, SelectedpaymentType = payment,
                // The store customer: as sent, or found or made from the phone and e-mail ("0", "-1").
                CustomerId = order.CustomerId is null or "" or "0" or "-1" ? members.CustomerId(order.CustomerPhoneNumber, order.CustomerEmail) : order.CustomerId,
                OrderNumber = (1001 + orders.Count).ToString(CultureInfo.InvariantCulture),
                DBTransactionId = 501 + orders.Count,
                SubTotal = cart.SubTotal, DiscountAmount = cart.DiscountAmount, PointDiscount = cart.PointDiscount, TaxTotal = cart.TaxAmount,
                AddedCharges = cart.ExtraCharges, TipTotal = cart.TipAmount, ExtraFee = StoreData.Money(fee), OrderTotal = StoreData.Money(total + fee),
                LoyaltyPoints = ((int)order.MenuItemCustomizations.Sum(c => c.LoyaltyPoints)).ToString(CultureInfo.InvariantCulture),
                CofToken = order.SaveToken == "1" ? order.CofToken : null, Last4Digits = order.Last4Digits,
            };
            Redeem(members, order);
            orders.Add(new SavedOrder(response, order, DateTime.Now, prep));
            return response;
        }
    }

    // The rewards the order used: cash and product rewards are spent, points are used.
    static void Redeem(Members members, Order order)
    {
        lock (members.Gate)
        {
            var rewards = members.Rewards(order.LoyaltyCardId);
            var spent = (order.LoyaltyDiscountType ?? new()).Where(l => l.RewardType == 1).Select(l => l.objReward?.Id)
                .Concat((order.CouponInfo?.Coupon ?? new()).Where(a => a.IsRewardApplied).Select(a => a.CouponCode)).ToList();
            rewards.Where(r => r.RewardType != 3 && spent.Contains(r.Id)).ToList().ForEach(r => r.IsRedeemed = true);
            rewards.Where(r => r.RewardType == 3).Take(1).ToList().ForEach(r => r.UsedPoints += (int)order.MenuItemCustomizations.Sum(c => c.LoyaltyPoints));
        }
    }
}
