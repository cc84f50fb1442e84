/*
 * Calls the server through the app's own ClsHttpCallA and checks both the status code and the tab
 * the app switches to. Status makes a call typed as string and returns the response's status code.
 * The first test shows that auth paths need the login's token and a matching user name, while the
 * menu path does not. The second shows that content paths need a paid invoice that has not yet
 * expired.
 */
using System.Collections.ObjectModel;
using System.Net;
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.Listening.Eslr;
using ZalvaZo.Portable.LogIn;

namespace ZalvaZo.Tests;

/// <summary>The server stand-in's rules as the app meets them: through its own ClsHttpCallA / ClsHttpPost on the host's phone.</summary>
[Collection("Phone")]
public class ServerTests
{
    /// <summary>
    /// A content path, refused with 402 until the user has a paid, unexpired invoice.
    /// </summary>
    const string Content = "ESLRauth/list";

    static async Task<HttpStatusCode> Status(string path)
    {
        var call = new ClsHttpCallA<string>();
        await call.CallHttp(path);
        return call.Response.StatusCode;
    }

    [Fact]
    public async Task AuthPathsAnswer401WithoutTheTokenOrWithAQazOfAnotherUserAndTheAppOpensItsLoginTab()
    {
        using var phone = Phones.Start();

        Assert.Equal(HttpStatusCode.Unauthorized, await Status("Users/GetAllPrices"));
        Assert.Contains("*Login*", phone.Run("show"));
        Assert.Equal(HttpStatusCode.OK, await Status("GetAllMenu/GetAll"));
        phone.LogIn();
        Assert.Equal(HttpStatusCode.OK, await Status("Users/GetAllPrices"));
        // Changing only the logged-in user name is enough for a 401 again.
        ClsLoginedUser.UserName = "someone@test.example";
        Assert.Equal(HttpStatusCode.Unauthorized, await Status("Users/GetAllPrices"));
        Assert.Contains("*Login*", phone.Run("show"));
    }

    [Fact]
    public async Task ContentAnswers402UntilTheUserHasAPaidUnexpiredInvoiceAndTheAppOpensItsPayTab()
    {
        using var phone = Phones.Start();
        phone.LogIn();

        Assert.Equal(HttpStatusCode.PaymentRequired, await Status(Content));
        Assert.Contains("*Pay*", phone.Run("show"));
        // After visiting the invoice-list tab and Home, a second 402 opens the Buy page.
        phone.Run("tab لیست خرید");
        phone.Run("tab Home");
        await Status(Content);
        Assert.Contains("== Buy ==", phone.Run("show"));
        // An invoice valid for 0 days has already expired, so 402 remains; a 30-day one lets the
        // typed list through.
        phone.Store().GivePaidInvoice(Phones.Demo, 0);
        Assert.Equal(HttpStatusCode.PaymentRequired, await Status(Content));
        phone.Store().GivePaidInvoice(Phones.Demo, 30);
        var list = await new ClsHttpCallA<ObservableCollection<ClsEnglish_Listening_Speaking>>().CallHttp(Content);
        Assert.Equal("My Morning", list[0].GTitle);
    }
}
