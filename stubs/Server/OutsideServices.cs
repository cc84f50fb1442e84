// Stand-ins for the two outside services the app calls beside its own web service:
// - the payment gateway (ClsUrls.requestUrl and the start-pay page at ClsUrls.gateWayUrl): it takes the
//   app's payment request, answers with an authority, and never reports a payment, so the user stays unpaid;
// - the translation address of ClsUtil.Translate: it answers in the reply shape Translate parses, with a
//   plain word-by-word rendering from the meanings in the server's own word data.
using Newtonsoft.Json.Linq;

namespace ZalvaZo.Server;

static class OutsideServices
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapPost("/payment/request.json", Program.Async(async c =>
        {
            var req = JObject.Parse(await new StreamReader(c.Request.Body).ReadToEndAsync());
            return long.TryParse((string)req["amount"], out var amount) && amount > 0
                ? Program.Json(new { data = new { code = 100, message = "Success", authority = "A" + Guid.NewGuid().ToString("N"), fee_type = "Merchant", fee = 0 }, errors = Array.Empty<object>() })
                : Program.Json(new { data = Array.Empty<object>(), errors = new { code = -9, message = "The amount is not valid." } });
        }));
        app.MapGet("/payment/StartPay/{authority}", (string authority) => Results.Content(
            $"<html><body><h3>Payment gateway stand-in</h3><p>Request {authority}: no payment is taken here and none is ever reported.</p></body></html>", "text/html"));

        app.MapGet("/translate_a/single", (string q) => Program.Json(new object[] { new object[] { new object[] { store.Translate(q), q, null, null, 1 } }, null, "en" }));
    }
}
