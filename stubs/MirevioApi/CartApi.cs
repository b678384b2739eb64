// Stand-in for the MIREVIO backend API (not in the source): api/ItemPrice/GetItemPrice,
// api/Cart/V2/AddToCartWeb (re-prices the whole order), api/SaveOrder/V2/SaveOrderWeb (re-prices,
// checks and keeps the order in memory, numbering it) and api/SaveOrder/OrderStatus. Failures are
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

namespace MirevioApi
{
    public static class CartApi
    {
        class SavedOrder
        {
            public SaveOrderResponse Response;
            public Order Order;
            public DateTime Placed;
            public int PrepMinutes;
        }

        static readonly List<SavedOrder> Orders = new List<SavedOrder>();

        public static void MapCartApi(this WebApplication app, StoreData data, Members members)
        {
            app.MapPost("api/ItemPrice/GetItemPrice", (OptionItem line) =>
            {
                var pricing = new Pricing(data.Read<MenuSetup>("Menu"), MenuApi.NotAvailable(data));
                var (price, reason) = pricing.Line(line, line.OrderType, line.Quantity);
                var rates = pricing.Find(line.MenuItemId)?.TaxRates;
                var type = Pricing.PriceType(line.OrderType);
                return Results.Json(reason != null
                    ? new ItemPriceResponse { Status = "Fail", Reason = reason }
                    : new ItemPriceResponse { Status = "Success", Price = StoreData.Money(price), TaxRate = type == "DineIn" ? rates?.DineIn : type == "Delivery" ? rates?.Delivery : rates?.TakeOut }, StoreData.Json);
            });

            app.MapPost("api/Cart/V2/AddToCartWeb", (Order order, HttpRequest request) =>
                Results.Json(Price(data, members, order ?? new Order(), request), StoreData.Json));

            app.MapPost("api/SaveOrder/V2/SaveOrderWeb", (SaveOrderCustomMetaData body, HttpRequest request) =>
                Results.Json(Save(data, members, body?.customerOrder, request), StoreData.Json));

            // Received, then in the kitchen, then ready (or out for delivery) as the prep time passes.
            app.MapGet("api/SaveOrder/OrderStatus", (int orderStatusTransactionId, HttpRequest request) =>
            {
                SavedOrder saved;
                lock (Orders)
                {
                    saved = Orders.FirstOrDefault(o => o.Response.DBTransactionId == orderStatusTransactionId);
                }
                if (saved == null)
                {
                    return Results.Json(new OrderStatus { Status = "Order not found", StateId = 0 }, StoreData.Json);
                }
                var minutes = (DateTime.Now - saved.Placed).TotalMinutes;
                var state = minutes < 2 ? 1 : minutes < saved.PrepMinutes ? 2 : minutes < saved.PrepMinutes + 30 ? 3 : 4;
                var names = new[] { "", "Received", "In Preparation", Pricing.PriceType(saved.Order.OrderType) == "Delivery" ? "Out for Delivery" : "Ready for Pick-up", "Completed" };
                return Results.Json(new OrderStatus { OrderNumber = saved.Response.OrderNumber, Status = names[state], StateId = state }, StoreData.Json);
            });
        }

        static Cart Fail(string reason) => new Cart { Status = "Fail", Reason = reason };

        // Prices the whole order as the store would: items, coupons, loyalty, tax, charges and tip.
        public static Cart Price(StoreData data, Members members, Order order, HttpRequest request)
        {
            var setup = data.Setup(request);
            var rules = data.Read<StoreRules>("StoreRules");
            var now = data.Now(setup);
            var clock = new ProcessTimeCalc(setup, rules, data.Read<Holidays>("Holidays"), now);
            var pricing = new Pricing(data.Read<MenuSetup>("Menu"), MenuApi.NotAvailable(data));
            var type = Pricing.PriceType(order.OrderType);
            var customizations = (order.MenuItemCustomizations ?? new List<CustomizeMenuModel>())
                .OrderBy(c => int.TryParse(c.ItemNumber, out var n) ? n : 0).ToList();

            // The chosen time (a 12-hour "hh:mm" may mean the afternoon) must lie in the store's hours.
            var when = now;
            if (order.OrderWhen != "ASAP" && order.OrderDate != default && TimeSpan.TryParse(order.OrderTime, CultureInfo.InvariantCulture, out var time))
            {
                when = order.OrderDate.Date + time;
                if (!clock.CanOrderAt(when, type == "Delivery") && time < TimeSpan.FromHours(12) && clock.CanOrderAt(when.AddHours(12), type == "Delivery"))
                {
                    when = when.AddHours(12);
                }
            }
            if (customizations.Count > 0 && !string.IsNullOrEmpty(order.OrderType) && !clock.CanOrderAt(when, type == "Delivery"))
            {
                return Fail("The restaurant is not taking " + order.OrderType + " orders for " + when.ToString("MM/dd/yyyy hh:mm tt", CultureInfo.InvariantCulture) + ". Please choose another time.");
            }
            var zipFailure = CheckAddress(data, setup, order);
            if (zipFailure != null)
            {
                return Fail(zipFailure);
            }

            var cart = new Cart { Status = "Success", Reason = "", OrderType = order.OrderType, OrderTime = order.OrderTime, OrderDate = order.OrderDate == default ? "" : order.OrderDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) };
            var finals = new List<decimal>();
            foreach (var c in customizations)
            {
                var line = !string.IsNullOrEmpty(c.OptionItem?.MenuItemId) ? c.OptionItem : new OptionItem { MenuItemId = c.MenuItemId, ParentId = c.MenuCategoryId, MenuType = c.MenuType };
                var (price, reason) = pricing.Line(line, order.OrderType, c.Quantity);
                if (reason != null)
                {
                    return Fail(reason);
                }
                finals.Add(price);
                cart.MenuChoosedItems.Add(new MenuChoosedItem
                {
                    ItemNumber = c.ItemNumber,
                    MenuCategoryId = c.MenuCategoryId,
                    MenuItemId = c.MenuItemId,
                    MenuItemName = c.ItemName ?? pricing.Find(c.MenuItemId)?.ItemName,
                    MenuType = c.MenuType,
                    ImageFile = pricing.Find(c.MenuItemId)?.ImageFile,
                    ItemPrice = StoreData.Money(price),
                    Quantity = Math.Max(1, c.Quantity),
                    SizeAndCrust = pricing.SizeAndCrust(c.MenuItemId, line.Size, line.Crust),
                    Modifiers = Pricing.Modifiers(line),
                    SpecialInstructions = c.SpecialInstructions,
                });
            }

            // Coupons: item coupons take their discount off their items, order coupons off the order.
            var rewards = members.Rewards(order.LoyaltyCardId);
            var coupons = data.Read<CouponInfo>("Promotions").Coupon ?? new List<Coupon>();
            decimal couponDiscount = 0, orderDiscount = 0;
            foreach (var applied in (order.CouponInfo?.Coupon ?? new List<OrderCoupon>()).DistinctBy(a => (a.CouponCode, a.CouponGuid)))
            {
                var coupon = coupons.FirstOrDefault(c => c.CouponId == applied.CouponCode);
                if (coupon == null || !Pricing.Offered(coupon, order.OrderType, when)
                    || applied.IsRewardApplied && !rewards.Any(r => r.Id == coupon.CouponId && r.RewardType == 2 && !r.IsRedeemed))
                {
                    continue;
                }
                var covered = Covered(pricing, coupon, applied, customizations);
                if (covered == null)
                {
                    continue;
                }
                var off = Pricing.Discount(coupon, covered.Count == 0 ? finals.Sum() : covered.Sum(i => finals[i]));
                couponDiscount += off;
                if (covered.Count == 0)
                {
                    orderDiscount += off;
                }
                foreach (var i in covered)
                {
                    var take = Math.Min(off, finals[i]);
                    finals[i] -= take;
                    off -= take;
                }
            }
            for (int i = 0; i < finals.Count; i++)
            {
                cart.MenuChoosedItems[i].FinalPrice = StoreData.Money(finals[i]);
            }

            // Loyalty: points the items redeem (within the member's balance) and cash rewards.
            decimal pointDiscount = customizations.Select((c, i) => Math.Min((decimal)c.LoyaltyDiscount, finals[i])).Sum();
            var points = rewards.Where(r => r.RewardType == 3).Sum(r => r.Points - r.UsedPoints);
            if (customizations.Sum(c => c.LoyaltyPoints) > points)
            {
                return Fail("You do not have enough points for the items you chose.");
            }
            decimal cashDiscount = Math.Min(Pricing.CashRewards(order, rewards), Math.Max(0, finals.Sum() - orderDiscount - pointDiscount));

            // Tax on what is left of each item after every discount.
            var lineTotal = finals.Sum();
            var factor = lineTotal > 0 ? Math.Max(0, lineTotal - orderDiscount - pointDiscount - cashDiscount) / lineTotal : 0;
            decimal tax = 0;
            for (int i = 0; i < finals.Count; i++)
            {
                var rates = pricing.Find(customizations[i].MenuItemId)?.TaxRates;
                var rate = type == "DineIn" ? rates?.DineIn : type == "Delivery" ? rates?.Delivery : rates?.TakeOut;
                tax += finals[i] * factor * StoreData.Amount(rate) / 100m;
            }
            tax = Math.Round(tax, 2);
            var extra = type == "Delivery" && customizations.Count > 0 ? StoreData.Amount(rules.DeliveryCharge) : 0;
            var tip = Math.Max(0, StoreData.Amount(order.TipAmount));
            var subTotal = cart.MenuChoosedItems.Sum(i => StoreData.Amount(i.ItemPrice));
            var total = Math.Max(0, subTotal - couponDiscount - pointDiscount - cashDiscount + tax + extra + tip);

            cart.SubTotal = StoreData.Money(subTotal);
            cart.DiscountAmount = StoreData.Money(couponDiscount);
            cart.PointDiscount = StoreData.Money(pointDiscount);
            cart.CashDiscount = StoreData.Money(cashDiscount);
            cart.TaxAmount = StoreData.Money(tax);
            cart.ExtraCharges = StoreData.Money(extra);
            cart.TipAmount = StoreData.Money(tip);
            cart.Total = StoreData.Money(total);
            cart.CheckoutTotal = cart.Total;
            cart.MinimumDelivery = type == "Delivery" ? StoreData.Money(StoreData.Amount(data.Read<DeliverySetup>("DeliverySetup").Minimum ?? setup.MinimumDelivery)) : "";
            return cart;
        }

        // The order lines a coupon covers: none (empty list) for an order coupon, its tagged lines,
        // or, for a promo code, the first lines meeting its requirements; null when not met.
        static List<int> Covered(Pricing pricing, Coupon coupon, OrderCoupon applied, List<CustomizeMenuModel> lines)
        {
            int count = int.TryParse(coupon.NumberOfItemsCovered, out var n) ? n : 0;
            if (count == 0)
            {
                return new List<int>();
            }
            var tagged = Enumerable.Range(0, lines.Count)
                .Where(i => lines[i].CouponId == coupon.CouponId && (applied.CouponGuid == Guid.Empty || lines[i].CouponGuid == applied.CouponGuid)).ToList();
            if (tagged.Count > 0)
            {
                return tagged.All(i => Enumerable.Range(1, count).Any(r => pricing.Meets(coupon, r, lines[i]))) ? tagged : null;
            }
            var found = new List<int>();
            for (int r = 1; r <= count; r++)
            {
                var i = Enumerable.Range(0, lines.Count).FirstOrDefault(i => !found.Contains(i) && string.IsNullOrEmpty(lines[i].CouponId) && pricing.Meets(coupon, r, lines[i]), -1);
                if (i < 0)
                {
                    return null;
                }
                found.Add(i);
            }
            return found;
        }

        // A delivery must go to a zip code (zip or street mode) or hotel the store serves.
        static string CheckAddress(StoreData data, OperationSetup setup, Order order)
        {
            var delivery = data.Read<DeliverySetup>("DeliverySetup");
            if (order.OrderType == "Delivery" && !string.IsNullOrEmpty(order.ZipCode) && (setup.AddressResolution == "zipcode" || setup.AddressResolution == "streets"))
            {
                var zips = setup.AddressResolution == "zipcode"
                    ? (delivery.ZipCodeList ?? new List<ZipCodeList>()).Select(z => z.Zipcode)
                    : (delivery.Streets?.Street ?? new List<Street>()).Select(s => s.Zip);
                return zips.Contains(order.ZipCode.Trim()) ? null : "The restaurant does not deliver to zip code " + order.ZipCode + ".";
            }
            if (order.OrderType == "Hotel" && !string.IsNullOrEmpty(order.HotelName)
                && !(delivery.Hotels?.Hotel ?? new List<Hotel>()).Any(h => string.Equals(h.Name, order.HotelName, StringComparison.OrdinalIgnoreCase)))
            {
                return "The restaurant does not deliver to " + order.HotelName + ".";
            }
            return null;
        }

        // Places an order: re-priced and checked here (never the client's totals), then numbered and kept.
        static SaveOrderResponse Save(StoreData data, Members members, Order order, HttpRequest request)
        {
            SaveOrderResponse Refuse(string reason) => new SaveOrderResponse { Status = "Fail", Reason = reason, OrderRefNumber = order?.OrderRefNumber };
            if (order == null || (order.MenuItemCustomizations?.Count ?? 0) == 0)
            {
                return Refuse("Your cart is empty.");
            }
            lock (Orders)
            {
                var same = Orders.FirstOrDefault(o => !string.IsNullOrEmpty(order.OrderRefNumber) && o.Order.OrderRefNumber == order.OrderRefNumber);
                if (same != null)
                {
                    return same.Response;
                }
            }
            var setup = data.Setup(request);
            if (string.IsNullOrEmpty(order.OrderType))
            {
                return Refuse("Please choose an order type.");
            }
            var cart = Price(data, members, order, request);
            if (cart.Status == "Fail")
            {
                return Refuse(cart.Reason);
            }
            if (!string.IsNullOrEmpty(cart.MinimumDelivery) && StoreData.Amount(cart.SubTotal) < StoreData.Amount(cart.MinimumDelivery))
            {
                return Refuse("The minimum order for delivery is $" + cart.MinimumDelivery + ".");
            }
            var member = order.CustomerId == "-1" ? null : members.ByEmail(order.CustomerEmail);
            var allowed = (setup.PaymentTypes ?? "").Split(";;").Select(p => p.Trim()).ToList();
            if (!string.IsNullOrEmpty(member?.Member.AccountNo))
            {
                allowed.Add("Account");
            }
            var payment = string.IsNullOrEmpty(order.PaymentType) ? "Cash" : order.PaymentType;
            if (payment == "SaveToken")
            {
                payment = "Charge";
            }
            if (!allowed.Contains(payment))
            {
                return Refuse("The restaurant does not take " + payment + " payments.");
            }
            if ((payment == "Charge" || payment == "GiftCard") && string.IsNullOrEmpty(order.CCTransID) && string.IsNullOrEmpty(order.CofToken))
            {
                return Refuse("The card payment was not completed. Please try again or choose another payment type.");
            }
            var total = StoreData.Amount(cart.Total);
            var fee = Math.Round(total * StoreData.Amount(setup.ExtraFeeRate) / 100m, 2);
            var rules = data.Read<StoreRules>("StoreRules");
            var prep = int.TryParse(Pricing.PriceType(order.OrderType) == "Delivery" ? rules.Delivery : order.OrderType == "DineIn" ? rules.DineIn : rules.TakeOut, out var m) ? m : 20;

            lock (Orders)
            {
                // The store customer: as sent, or found or made from the phone and e-mail ("0" or "-1").
                var customerId = order.CustomerId is null or "" or "0" or "-1" ? members.CustomerId(order.CustomerPhoneNumber, order.CustomerEmail) : order.CustomerId;
                var response = new SaveOrderResponse
                {
                    Status = "Success",
                    Reason = "",
                    CustomerId = customerId,
                    OrderRefNumber = order.OrderRefNumber,
                    OrderNumber = (1001 + Orders.Count).ToString(CultureInfo.InvariantCulture),
                    DBTransactionId = 501 + Orders.Count,
                    SubTotal = cart.SubTotal,
                    DiscountAmount = cart.DiscountAmount,
                    PointDiscount = cart.PointDiscount,
                    LoyaltyPoints = ((int)order.MenuItemCustomizations.Sum(c => c.LoyaltyPoints)).ToString(CultureInfo.InvariantCulture),
                    TaxTotal = cart.TaxAmount,
                    AddedCharges = cart.ExtraCharges,
                    TipTotal = cart.TipAmount,
                    ExtraFee = StoreData.Money(fee),
                    OrderTotal = StoreData.Money(total + fee),
                    PaymentBalance = "0.00",
                    IncludedTaxAmount = "0.00",
                    SelectedpaymentType = payment,
                    CofToken = order.SaveToken == "1" ? order.CofToken : null,
                    Last4Digits = order.Last4Digits,
                };
                Redeem(members, order);
                Orders.Add(new SavedOrder { Response = response, Order = order, Placed = DateTime.Now, PrepMinutes = prep });
                return response;
            }
        }

        // The member's rewards the order used: cash and product rewards are spent, points are used.
        static void Redeem(Members members, Order order)
        {
            lock (members.Gate)
            {
                var rewards = members.Rewards(order.LoyaltyCardId);
                foreach (var used in order.LoyaltyDiscountType ?? new List<MIREVIO.Model.Models.Reward.LoyaltyDiscountType>())
                {
                    rewards.Where(r => r.Id == used.objReward?.Id && r.RewardType == 1).ToList().ForEach(r => r.IsRedeemed = true);
                }
                foreach (var applied in (order.CouponInfo?.Coupon ?? new()).Where(a => a.IsRewardApplied))
                {
                    rewards.Where(r => r.Id == applied.CouponCode && r.RewardType == 2).ToList().ForEach(r => r.IsRedeemed = true);
                }
                var points = rewards.FirstOrDefault(r => r.RewardType == 3);
                if (points != null)
                {
                    points.UsedPoints += (int)order.MenuItemCustomizations.Sum(c => c.LoyaltyPoints);
                }
            }
        }
    }
}
