extern alias server;
using System.Collections.ObjectModel;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZalvaZo.Portable;
using ZalvaZo.Portable.CommonClass;
using ZalvaZo.Portable.Listening.Eslr;
using ZalvaZo.Portable.LogIn;
using Server = server::ZalvaZo.Server;

namespace ZalvaZo.Tests;

/// <summary>The server stand-in, started in this process on a free port.</summary>
public sealed class ServerFixture : IAsyncLifetime
{
    Microsoft.AspNetCore.Builder.WebApplication app;
    public string Url { get; private set; }
    public Server.Store Store => (Server.Store)app.Services.GetService(typeof(Server.Store));

    public async Task InitializeAsync()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
        listener.Stop();
        app = await Server.Program.StartAsync(Url);
    }

    public Task DisposeAsync() => app.StopAsync();
}

/// <summary>
/// Calls the server as ClsHttpCallA / ClsHttpPost do (same headers, EncDec, MakeClass), which stay out
/// of the app build for now.
/// </summary>
sealed class AppClient(string url)
{
    static readonly string Key = EncDec.KeyForEncryptClassess2;
    readonly HttpClient http = new();
    public string Email = $"u{Guid.NewGuid():N}@test.example";
    public string Token;
    public long Id;

    public Task<HttpResponseMessage> Get(string path) => Send(new HttpRequestMessage(HttpMethod.Get, url + "api/" + path));

    public async Task<ClsGeneralReturn<T>> Env<T>(string path) =>
        new ClsGeneralReturn<T>().MakeClass(JsonConvert.DeserializeObject<string>(await (await Get(path)).Content.ReadAsStringAsync()));

    public async Task<T> Post<T>(string path, object body)
    {
        var req = new HttpRequestMessage(HttpMethod.Post, url + "api/" + path) { Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json") };
        return JsonConvert.DeserializeObject<T>(await (await Send(req)).Content.ReadAsStringAsync());
    }

    Task<HttpResponseMessage> Send(HttpRequestMessage req)
    {
        req.Headers.Authorization = new AuthenticationHeaderValue("Bearer", Token);
        req.Headers.Add("Vr", "3.31");
        req.Headers.Add("qaz", EncDec.Encrypt2(Token, Email));
        return http.SendAsync(req);
    }

    public Task<ClsGeneralReturn<ClsUserToken>> Login(string password) =>
        Env<ClsUserToken>($"users/LoginUser2/{EncDec.Encrypt5E(Email, Key)}/{EncDec.Encrypt5E(password, Key)}");

    /// <summary>Registers as PgNewRegisteration does and logs in as ClsUtil.LoginMe does.</summary>
    public async Task<AppClient> SignUp()
    {
        var pass = EncDec.Encrypt(Email, "secret1");
        var reg = await Post<ResponseStatus>("Users/NewUser", new { extra = EncDec.Encrypt2E(Email), UserEmail = Email, UserName = "Test", UserFamily = "User", UserPassWord = pass, ConfirmPassword = pass, UserMobile = "" });
        Assert.Equal(0, reg.ErrorCode);
        var login = (await Login("secret1")).ThisReturnObject;
        (Token, Id) = (login.Token.Token, login.Id);
        return this;
    }

    public string Enc(object value) => EncDec.Encrypt5E(value.ToString(), Key);
}

public class ServerTests(ServerFixture server) : IClassFixture<ServerFixture>
{
    const string Content = "ESLRauth/list";

    [Fact]
    public async Task LoginGivesATokenAndAWrongPasswordANoticeWithout()
    {
        var user = await new AppClient(server.Url).SignUp();

        var wrong = await user.Login("secret2");

        Assert.NotEqual(0, wrong.ErrorCode);
        Assert.DoesNotContain(wrong.ErrorCode, new[] { 1, 200 });
        Assert.Equal("", wrong.ThisReturnObject.Token.Token);
        Assert.False(string.IsNullOrEmpty(user.Token));
        Assert.Equal(HttpStatusCode.OK, (await user.Get("Users/GetAllPrices")).StatusCode);
    }

    [Fact]
    public async Task AuthPathsAnswer401WithoutTheTokenOrWithAQazOfAnotherUser()
    {
        var guest = new AppClient(server.Url);
        var user = await new AppClient(server.Url).SignUp();
        var other = new AppClient(server.Url) { Token = user.Token };

        Assert.Equal(HttpStatusCode.Unauthorized, (await guest.Get(Content)).StatusCode);
        Assert.Equal(HttpStatusCode.Unauthorized, (await guest.Get("Users/GetAllPrices")).StatusCode);
        Assert.Equal(HttpStatusCode.Unauthorized, (await other.Get("Users/GetAllPrices")).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await guest.Get("GetAllMenu/GetAll")).StatusCode);
    }

    [Fact]
    public async Task ContentAnswers402UntilTheUserHasAPaidUnexpiredInvoice()
    {
        var user = await new AppClient(server.Url).SignUp();
        Assert.Equal(HttpStatusCode.PaymentRequired, (await user.Get(Content)).StatusCode);

        server.Store.GivePaidInvoice(user.Email, 0);
        Assert.Equal(HttpStatusCode.PaymentRequired, (await user.Get(Content)).StatusCode);

        server.Store.GivePaidInvoice(user.Email, 30);
        var list = JsonConvert.DeserializeObject<ObservableCollection<ClsEnglish_Listening_Speaking>>(await (await user.Get(Content)).Content.ReadAsStringAsync());
        Assert.Equal("My Morning", list[0].GTitle);
    }

    [Fact]
    public async Task OnlyAPackageOfPriceZeroIsPaidWithoutTheGateway()
    {
        var user = await new AppClient(server.Url).SignUp();
        var priced = (await user.Post<ClsGeneralReturn<JObject>>("Users/SaveInvoice", new { IdUser = user.Id, IdPrice = 1, InvoicePriceR = 0 })).ThisReturnObject;
        Assert.NotEqual(0, (long)priced["InvoicePriceR"]);

        var gateway = JObject.Parse(await (await new HttpClient().PostAsync(server.Url + "payment/request.json", new StringContent("{\"amount\":\"1500000\"}"))).Content.ReadAsStringAsync());
        var prePay = await user.Post<ClsGeneralReturn<JObject>>("Users/PrePayInvoice", new { Id = (long)priced["Id"], authority = (string)gateway["data"]["authority"] });
        var pay = await user.Post<ClsGeneralReturn<JObject>>("Users/PayInvoice", new { Id = (long)priced["Id"] });

        Assert.Equal(0, prePay.ErrorCode);
        Assert.NotEqual(0, pay.ErrorCode);
        Assert.Equal(HttpStatusCode.PaymentRequired, (await user.Get(Content)).StatusCode);
        Assert.NotEqual(0, (await user.Env<JObject>("Users/GetEndOfPayment/" + user.Enc(user.Id))).ErrorCode);

        server.Store.Prices.Add(new Server.Price { id = 99, ShortDesc = "trial", ExpireAfterDays = 7, IsActive = true });
        var free = (await user.Post<ClsGeneralReturn<JObject>>("Users/SaveInvoice", new { IdUser = user.Id, IdPrice = 99 })).ThisReturnObject;
        pay = await user.Post<ClsGeneralReturn<JObject>>("Users/PayInvoice", new { Id = (long)free["Id"] });

        Assert.Equal(0, pay.ErrorCode);
        Assert.Equal(HttpStatusCode.OK, (await user.Get(Content)).StatusCode);
        Assert.Equal(0, (await user.Env<JObject>("Users/GetEndOfPayment/" + user.Enc(user.Id))).ErrorCode);
    }

    [Fact]
    public async Task IKnowMovesACardUpOneBoxAndIDontKnowBackToTheFirst()
    {
        var user = await new AppClient(server.Url).SignUp();
        server.Store.GivePaidInvoice(user.Email);
        var box = (await user.Env<List<JObject>>("LeitnerAuth/ListUserLeinterBoxes/" + user.Enc(user.Id))).ThisReturnObject[0]["LeinterBoxesId"];
        var card = (await user.Post<ClsGeneralReturn<JObject>>("LeitnerAuth/AddThisFlashcard/" + user.Id, new { Question = "hello", Answer = "salam", SubBoxNumber = 1 })).ThisReturnObject;
        async Task<List<JObject>> Study() => (await user.Env<List<JObject>>($"LeitnerAuth/GiveMeFlashCardForStudy/{user.Enc(user.Id)}/{user.Enc(box)}")).ThisReturnObject;
        async Task<int> Answer(string value) =>
            (int)(await user.Post<ClsGeneralReturn<JObject>>($"LeitnerAuth/INowDontKnow/{user.Enc(user.Id)}/{user.Enc(value)}", card)).ThisReturnObject["SubBoxNumber"];

        Assert.Single(await Study());
        Assert.Equal(2, await Answer("1"));
        Assert.Equal(3, await Answer("1"));
        Assert.Empty(await Study());
        Assert.Equal(1, await Answer("-1"));
        Assert.Single(await Study());
    }
}
