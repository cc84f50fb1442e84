using System.Collections.ObjectModel;
using System.Net;
using MonkeyCache.FileStore;
using ZalvaZo.Portable;
using ZalvaZo.Portable.CommonClass;
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.Invoice;
using ZalvaZo.Portable.Leitner;
using ZalvaZo.Portable.Listening.Eslr;
using ZalvaZo.Portable.LogIn;

namespace ZalvaZo.Tests;

/// <summary>The server stand-in's rules as the app meets them: through its own ClsHttpCallA / ClsHttpPost on the host's phone.</summary>
[Collection("Phone")]
public class ServerTests
{
    const string Content = "ESLRauth/list";

    static string Enc(object value) => EncDec.Encrypt5E(value.ToString(), EncDec.KeyForEncryptClassess2);

    static async Task<HttpStatusCode> Status(string path)
    {
        var call = new ClsHttpCallA<string>();
        await call.CallHttp(path);
        return call.Response.StatusCode;
    }

    static async Task<ClsGeneralReturn<T>> Get<T>(string path) => new ClsGeneralReturn<T>().MakeClass(await new ClsHttpCallA<string>().CallHttp(path));

    static Task<ClsGeneralReturn<T>> Post<T>(string path, T body) => new ClsHttpPost<ClsGeneralReturn<T>, T>().CallHttp(path, body);

    [Fact]
    public async Task AuthPathsAnswer401WithoutTheTokenOrWithAQazOfAnotherUserAndTheAppOpensItsLoginTab()
    {
        using var phone = Phones.Start();

        Assert.Equal(HttpStatusCode.Unauthorized, await Status("Users/GetAllPrices"));
        Assert.Contains("*Login*", phone.Run("show"));
        Assert.Equal(HttpStatusCode.OK, await Status("GetAllMenu/GetAll"));
        phone.LogIn();
        Assert.Equal(HttpStatusCode.OK, await Status("Users/GetAllPrices"));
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
        phone.Store().GivePaidInvoice(Phones.Demo, 0);
        Assert.Equal(HttpStatusCode.PaymentRequired, await Status(Content));
        phone.Store().GivePaidInvoice(Phones.Demo, 30);
        var list = await new ClsHttpCallA<ObservableCollection<ClsEnglish_Listening_Speaking>>().CallHttp(Content);
        Assert.Equal("My Morning", list[0].GTitle);
    }

    /// <summary>The app pays a package of price 0 itself (PurchaseTests); a priced one the server pays only through the gateway.</summary>
    [Fact]
    public async Task AnInvoiceOfAPricedPackageIsNotPaidWithoutTheGateway()
    {
        using var phone = Phones.Start();
        phone.LogIn();

        var priced = (await Post("Users/SaveInvoice", new ClsInvoice { IdUser = ClsLoginedUser.Id, IdPrice = 1, InvoicePriceR = 0 })).ThisReturnObject;
        var pay = await Post("Users/PayInvoice", new ClsInvoice { Id = priced.Id, DargahPaiedReference = "-----" });

        Assert.Equal(1500000, priced.InvoicePriceR);
        Assert.NotEqual(0, pay.ErrorCode);
        Assert.NotEqual(0, (await Get<ClsViewInvoice>("Users/GetEndOfPayment/" + Enc(ClsLoginedUser.Id))).ErrorCode);
    }

    [Fact]
    public async Task IKnowMovesACardUpOneBoxAndIDontKnowBackToTheFirst()
    {
        using var phone = Phones.Start();
        phone.LogIn();
        phone.Store().GivePaidInvoice(Phones.Demo);
        var user = Enc(ClsLoginedUser.Id);
        var box = (await Get<List<ClsLeinterBoxes>>("LeitnerAuth/ListUserLeinterBoxes/" + user)).ThisReturnObject[0].LeinterBoxesId;
        var card = (await new ClsFlashCards().addtoflashcard(new ClsFlashCards { Question = "hello", Answer = "salam", SubBoxNumber = 1 })).ThisReturnObject;
        async Task<int> Study()
        {
            Barrel.Current.EmptyAll();
            return (await Get<List<ClsFlashCards>>($"LeitnerAuth/GiveMeFlashCardForStudy/{user}/{Enc(box)}")).ThisReturnObject.Count;
        }
        async Task<int> Answer(string value) => (await Post($"LeitnerAuth/INowDontKnow/{user}/{Enc(value)}", card)).ThisReturnObject.SubBoxNumber;

        Assert.Equal(1, await Study());
        Assert.Equal(2, await Answer("1"));
        Assert.Equal(3, await Answer("1"));
        Assert.Equal(0, await Study());
        Assert.Equal(1, await Answer("-1"));
        Assert.Equal(1, await Study());
    }
}
