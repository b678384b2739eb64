// Stand-in for the billing services the MIREVIO backend reaches (not in the source) and their browser
// parts: the card processors Datacap WebToken (HNP), Mercury/Worldpay hosted checkout (MER) and
// Shift4 i4go (SH4), reCAPTCHA's check and the gtag collector. Paths: api/mercury/mercurytoken,
// verifyMercuryPayment, api/ShiftPayment/PreauthorizeClient, AddPaymentLog,
// GetShiftPaymentDataMobile, and for the script stand-ins in thirdparty/ the paths
// thirdparty/datacap/token, thirdparty/mercury/pay, thirdparty/i4go/token, thirdparty/recaptcha/token
// and thirdparty/gtag/collect. Billing: every card and gift card is declined, unless a test's own
// call sets CardProcessor.Approve.
using System.Collections.Concurrent;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using MIREVIO.Model.Models.SaveOrder;
using MIREVIO.Model.Models.ShiftPayment;
using Order = MIREVIO.Model.Models.CustomerOrder.CustomerOrder;

namespace MirevioApi;

public class CardProcessor
{
    // Set only by a test's own call: the processor then approves the cards it is given.
    public bool Approve { get; set; }

    readonly ConcurrentDictionary<string, string> approved = new();

    // A token for an approved card (its last four digits kept with it), or null when declined.
    public string Authorize(string cardNumber)
    {
        var digits = new string((cardNumber ?? "").Where(char.IsDigit).ToArray());
        if (!Approve || digits.Length < 12)
        {
            return null;
        }
        var token = "TK" + Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant();
        approved[token] = digits.Substring(digits.Length - 4);
        return token;
    }

    // Why a card order cannot be paid, or null when its token (or gift card) is approved.
    public string Charge(Order order)
    {
        var token = order.PaymentType == "SaveToken" ? order.CofToken : (order.CCTransID ?? "").Split("~~^~~")[0];
        if (string.IsNullOrEmpty(token) && string.IsNullOrEmpty(order.PaymentType == "GiftCard" ? order.CardNumber : null))
        {
            return "The card payment was not completed. Please try again or choose another payment type.";
        }
        bool paid = string.IsNullOrEmpty(token) ? Authorize(order.CardNumber) != null : approved.ContainsKey(token);
        return paid ? null : "The card was declined. Please use another card or payment type.";
    }
}

public static class PaymentApi
{
    record MercuryPayment(decimal Amount, MercuryPaymentLogResponse Result);

    public static void MapPaymentApi(this WebApplication app, StoreData data, CardProcessor processor)
    {
        var captchas = new ConcurrentDictionary<string, bool>();
        var mercury = new ConcurrentDictionary<string, MercuryPayment>();
        var accessBlocks = new ConcurrentDictionary<string, string>();
        string Origin(HttpRequest request) => request.Scheme + "://" + request.Host + request.PathBase;

        // reCAPTCHA: the widget's token, checked once by the payment that carries it.
        app.MapPost("thirdparty/recaptcha/token", () =>
        {
            var token = Guid.NewGuid().ToString("N");
            captchas[token] = true;
            return StoreData.Reply(new { token });
        });

        // gtag: the events the page sends are written to the console.
        app.MapPost("thirdparty/gtag/collect", async (HttpRequest request) =>
        {
            Console.WriteLine("gtag event: " + await new StreamReader(request.Body).ReadToEndAsync());
            return Results.NoContent();
        });

        // Datacap WebToken: the card form's fields become a token, or an error.
        app.MapPost("thirdparty/datacap/token", (JsonObject card) =>
        {
            var token = processor.Authorize((string)card["card_number"]);
            return StoreData.Reply(token == null ? new { Error = "Card declined." } : new { Token = token, Last4 = ((string)card["card_number"])[^4..], Error = (string)null });
        });

        // Mercury hosted checkout: "total@valvirel@tax@valvirel@1@valvirel@zero_auth@valvirel@captcha".
        app.MapPost("api/mercury/mercurytoken", (JsonObject body, HttpRequest request) =>
        {
            var fields = Encoding.Latin1.GetString(Convert.FromBase64String((string)body["Base64Data"] ?? "")).Split("@valvirel@");
            if (fields.Length < 5 || !captchas.TryRemove(fields[4], out _))
            {
                return Results.BadRequest();
            }
            var id = Guid.NewGuid().ToString("N");
            mercury[id] = new MercuryPayment(StoreData.Amount(fields[0]), null);
            return StoreData.Reply(new MercuryToken { URL = Origin(request) + "/thirdparty/mercury.html?PaymentID=", PaymentID = id, ResponseCode = 0 });
        });

        // The hosted page's form: card, expiry, CVV and zip, or cancel.
        app.MapPost("thirdparty/mercury/pay", (JsonObject form) =>
        {
            var id = (string)form["PaymentID"] ?? "";
            if (!mercury.TryGetValue(id, out var payment) || payment.Result != null)
            {
                return Results.NotFound();
            }
            string card = (string)form["card"] ?? "", message = (bool?)form["cancel"] == true ? "CANCEL"
                : string.IsNullOrEmpty((string)form["cvv"]) ? "BAD CVV" : string.IsNullOrEmpty((string)form["zip"]) ? "BAD ZIP" : null;
            var token = message == null ? processor.Authorize(card) : null;
            var result = new MercuryPaymentLogResponse { PaymentId = id, Message = message ?? (token == null ? "DECLINED" : "SUCCESS") };
            if (token != null)
            {
                (result.MercuryAcqRefData, result.MercuryProcessData, result.MercuryAuthCode, result.Invoice, result.MercuryRefNo) = (token, "P" + id[..8], "A" + id[8..14], id[..10], id[10..20]);
                (result.MaskedCard, result.ExpDate) = ("XXXX" + card[^4..], (string)form["exp"]);
            }
            mercury[id] = payment with { Result = result };
            return StoreData.Reply(result.Message);
        });

        // Nothing (204) while the customer is still on the hosted page.
        app.MapPost("api/mercury/verifyMercuryPayment", (JsonObject body) =>
            mercury.TryGetValue((string)body["PaymentId"] ?? "", out var payment) ? payment.Result == null ? Results.NoContent() : StoreData.Reply(payment.Result)
            : StoreData.Reply(new MercuryPaymentLogResponse { ErrorMessage = "Unknown payment." }));

        // Shift4 i4go: an access block for the card form in thirdparty/i4go.js.
        app.MapPost("api/ShiftPayment/PreauthorizeClient", (PreauthorizeClientRequestAPIModel model, HttpRequest request) =>
        {
            var details = model?.i4go_basket?.OrderDetails;
            if (string.IsNullOrEmpty(model?.i4go_clientIP) || details == null || details.Amount <= 0)
            {
                return StoreData.Reply(new PreauthorizeClientResponceAPIModel { i4go_response = "The payment request is incomplete.", i4go_responsecode = 0 });
            }
            var block = Convert.ToBase64String(Guid.NewGuid().ToByteArray());
            accessBlocks[block] = details.OrderNumber;
            return StoreData.Reply(Preauthorized(Origin(request), block));
        });

        app.MapPost("thirdparty/i4go/token", (JsonObject form) =>
        {
            string card = (string)form["card"] ?? "", token = accessBlocks.ContainsKey((string)form["accessBlock"] ?? "") ? processor.Authorize(card) : null;
            var response = new ShiftPaymentResponse { i4go_response = token == null ? "DECLINED" : "SUCCESS", i4go_responsecode = token == null ? "5" : "1", i4go_uniqueid = token, i4go_postalcode = (string)form["zip"] };
            response.otn = new Otn { cardnumber = card.Length >= 4 ? "XXXX" + card[^4..] : "", shorterror = token == null ? "DECLINED" : "", responsecode = token == null ? "D" : "A" };
            return StoreData.Reply(response);
        });

        app.MapPost("api/ShiftPayment/AddPaymentLog", (ShiftPaymentLogModel log) =>
        {
            Console.WriteLine("Shift4 payment log: order " + log?.orderRefNumber + ", " + log?.shiftPaymentResponse?.i4go_response);
            return Results.Json("Saved");
        });

        // The phone app's pending payments (Data/MobilePayments.json), each given a fresh access block.
        app.MapGet("api/ShiftPayment/GetShiftPaymentDataMobile", (string mobileShiftPaymentId, HttpRequest request) =>
        {
            var pending = data.ReadNode("MobilePayments").Deserialize<Dictionary<string, ShiftPaymentMobileModel>>(StoreData.Json).GetValueOrDefault(mobileShiftPaymentId ?? "");
            if (pending == null)
            {
                return Results.NotFound();
            }
            var block = Convert.ToBase64String(Guid.NewGuid().ToByteArray());
            accessBlocks[block] = pending.orderRefNumber;
            var preauthorized = Preauthorized(Origin(request), block);
            pending.preauthorisedClientModel = new PreauthorisedClientModel { i4go_server = preauthorized.i4go_server, i4go_accessblock = block, i4go_response = "SUCCESS", i4go_responsecode = 1, i4go_countrycode = "US" };
            return StoreData.Reply(pending);
        });
    }

    static PreauthorizeClientResponceAPIModel Preauthorized(string origin, string block) => new PreauthorizeClientResponceAPIModel
    {
        i4go_response = "SUCCESS", i4go_responsecode = 1, i4go_accessblock = block, i4go_countrycode = "US",
        i4go_server = origin + "/thirdparty", i4go_i4m_url = origin + "/thirdparty/i4go.js",
    };
}
