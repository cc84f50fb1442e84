// Stand-in for the app's own web service (FetchData.BaseAllAddress): a small working replacement that
// answers every endpoint the app calls under /api/, from its data file (data.json) and its in-memory
// store, with the encryption the app decrypts (src/CommonClass/EncDec.cs, linked). Every path needs the
// app's Bearer token and "qaz" header (401 otherwise) but for login, registration, forgotten password,
// last version and the menu; every content path answers 402 to a user with no paid, unexpired invoice.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZalvaZo.Portable;
using ZalvaZo.Portable.CommonClass;

namespace ZalvaZo.Server;

public static class Program
{
    static readonly string[] Open = ["users/loginuser2/", "users/newuser", "users/pushnotifyforgetpass", "users/getlastversion", "getallmenu/getall"];
    static readonly string[] NotContent = ["users/", "userprofileauth/"];

    /// <summary>Runs alone on 127.0.0.1, port from the setting "Port" (command line --Port or ZALVAZO_Port), 5332 by default.</summary>
    public static async Task Main(string[] args)
    {
        var port = new ConfigurationBuilder().AddEnvironmentVariables("ZALVAZO_").AddCommandLine(args).Build()["Port"] ?? "5332";
        var app = await StartAsync($"http://127.0.0.1:{port}");
        Console.WriteLine($"ZalvaZo server stand-in: http://127.0.0.1:{port}/api/");
        await app.WaitForShutdownAsync();
    }

    /// <summary>Starts the server on <paramref name="url"/> (e.g. http://127.0.0.1:5332) in this process; the store is among its services.</summary>
    public static async Task<WebApplication> StartAsync(string url)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
        builder.WebHost.UseUrls(url);
        builder.Logging.ClearProviders();
        var store = new Store();
        store.Load(Path.Combine(AppContext.BaseDirectory, "data.json"), url);
        builder.Services.AddSingleton(store);
        var app = builder.Build();
        app.Use(async (c, next) =>
        {
            var path = c.Request.Path.Value ?? "";
            if (path.StartsWith("/api/", StringComparison.OrdinalIgnoreCase))
            {
                path = path[5..].ToLowerInvariant();
                if (!Open.Any(path.StartsWith))
                {
                    var user = store.UserOf(c.Request.Headers.Authorization, c.Request.Headers["qaz"]);
                    if (user == null) { c.Response.StatusCode = 401; return; }
                    if (!NotContent.Any(path.StartsWith) && !store.IsPaid(user)) { c.Response.StatusCode = 402; return; }
                    c.Items["user"] = user;
                    c.Items["token"] = c.Request.Headers.Authorization.ToString()[7..].Trim();
                }
            }
            await next();
        });
        MapAccount(app.MapGroup("/api"), store);
        MapContent(app.MapGroup("/api"), store);
        OutsideServices.Map(app, store);
        // Any media address answers with zero bytes, whatever file it names, where the real
        // service sends that file's content.
        app.MapGet("/media/{**file}", () => Results.Bytes([], "application/octet-stream"));
        await app.StartAsync();
        return app;
    }

    internal static IResult Json(object o) => Results.Text(JsonConvert.SerializeObject(o), "application/json", System.Text.Encoding.UTF8);
    /// <summary>The reply a ClsHttpCallA&lt;string&gt; caller reads with MakeClass: a JSON string of the encrypted envelope.</summary>
    static IResult Env(ClsGeneralReturn<object> r) => Json(EncDec.Encrypt5E(JsonConvert.SerializeObject(r), EncDec.KeyForEncryptClassess2));
    static IResult Env(object o) => Env(new ClsGeneralReturn<object> { ThisReturnObject = o });
    /// <summary>An async handler taking only the HttpContext, kept from binding as a RequestDelegate (which drops its result).</summary>
    internal static Delegate Async(Func<HttpContext, Task<IResult>> f) => f;
    static async Task<T> Body<T>(HttpContext c) => JsonConvert.DeserializeObject<T>(await new StreamReader(c.Request.Body).ReadToEndAsync());
    static User Me(HttpContext c) => (User)c.Items["user"];
    // A word with no recording has no address (null), not an empty one.
    static string Recording(JObject word, string accent) => (string)word?[accent] is { Length: > 0 } url ? url : null;
    static long? Id(string encrypted) => long.TryParse(encrypted?.Decrypt5E(), out var v) ? v : null;

    /// <summary>Runs <paramref name="f"/> when the encrypted id in the path is the caller's own; 401 otherwise.</summary>
    static IResult Own(HttpContext c, string encryptedUserId, Func<User, IResult> f) => Id(encryptedUserId) == Me(c).Id ? f(Me(c)) : Results.Unauthorized();

    static void MapAccount(RouteGroupBuilder api, Store s)
    {
        api.MapPost("Users/NewUser", Async(async c => Json(s.Register(await Body<JObject>(c)))));
        api.MapGet("users/LoginUser2/{email}/{pass}", (string email, string pass, HttpContext c) => Env(s.Login(email.Decrypt5E(), pass.Decrypt5E(), c.Request.Headers["Vr"])));
        api.MapPost("users/SaveDeviceInfo", Async(async c => Json(s.SaveDevice(Me(c), await Body<ClsGeneralReturn<string>>(c)))));
        api.MapPost("users/PushNotifyForgetPass", Async(async c => Json(s.ForgetPassword(await Body<ClsGeneralReturn<string>>(c)))));
        api.MapGet("Users/GetLastVersion", () => Env(s.Version));
        api.MapGet("UserProfileAuth/GetUserProfile/{name}/{token}", (string name, string token, HttpContext c) => Env(s.Profile(Me(c), name, token, (string)c.Items["token"])));
        api.MapPost("UserProfileAuth/UpdateUserProfile", Async(async c => Json(s.UpdateProfile(Me(c), await Body<JObject>(c), (string)c.Items["token"]))));

        api.MapGet("Users/GetAllPrices", () => Env(s.Prices.Where(p => p.IsActive).ToList()));
        api.MapPost("Users/SaveInvoice", Async(async c => Json(s.SaveInvoice(Me(c), await Body<Invoice>(c)))));
        api.MapPost("Users/PrePayInvoice", Async(async c => Json(s.PrePay(Me(c), await Body<Invoice>(c)))));
        api.MapPost("Users/PayInvoice", Async(async c => Json(s.Pay(Me(c), await Body<Invoice>(c)))));
        api.MapGet("Users/GetThisInvoiceAndMore/{id:long}", (long id, HttpContext c) => Env(s.InvoiceView(Me(c), id)));
        api.MapGet("Users/GetEndOfPayment/{uid}", (string uid, HttpContext c) => Own(c, uid, u => Env(s.EndOfPayment(u))));
        api.MapGet("Users/GetAllInvoice/{uid}", (string uid, HttpContext c) => Own(c, uid, u => Json(s.Invoices(u))));

        api.MapGet("LeitnerAuth/ListUserLeinterBoxes/{uid}", (string uid, HttpContext c) => Own(c, uid, u => Env(s.Boxes(u))));
        api.MapGet("LeitnerAuth/GiveMeFlashCardForStudy/{uid}/{box}", (string uid, string box, HttpContext c) => Own(c, uid, u => Env(s.Cards(u, Id(box) ?? 0, true))));
        api.MapGet("LeitnerAuth/GiveMeAllFlashCard/{uid}/{box}", (string uid, string box, HttpContext c) => Own(c, uid, u => Env(s.Cards(u, Id(box) ?? 0, false))));
        api.MapGet("LeitnerAuth/GetThisFlashcard/{card}", (string card, HttpContext c) => Env(s.GetCard(Me(c), Id(card) ?? 0)));
        api.MapPost("LeitnerAuth/AddThisFlashcard/{uid:long}", async (long uid, HttpContext c) => uid == Me(c).Id ? Json(s.AddCard(Me(c), await Body<Card>(c))) : Results.Unauthorized());
        api.MapPost("LeitnerAuth/EditThisFlashcard/{card}", async (string card, HttpContext c) => Json(s.EditCard(Me(c), Id(card) ?? 0, await Body<Card>(c))));
        api.MapPost("LeitnerAuth/DeleteThisFlashcard/{card}", (string card, HttpContext c) => Json(s.DeleteCard(Me(c), Id(card) ?? 0)));
        api.MapPost("LeitnerAuth/INowDontKnow/{uid}/{value}", async (string uid, string value, HttpContext c) =>
            Id(uid) == Me(c).Id ? Json(s.Answer(Me(c), value.Decrypt5E(), await Body<Card>(c))) : Results.Unauthorized());
    }

    static void MapContent(RouteGroupBuilder api, Store s)
    {
        // Each route's {Field} values pick the records whose field is equal; a route naming the
        // collection's key field (its records' first field) answers that one record.
        void Map(bool envelope, string col, params string[] routes)
        {
            foreach (var route in routes)
                api.MapGet(route, (HttpContext c) =>
                {
                    var items = s.Filter(col, c.Request.RouteValues);
                    if (!c.Request.RouteValues.ContainsKey(s.Key(col))) return envelope ? Env(items) : Json(items);
                    return items.Count == 0 ? Results.NotFound() : envelope ? Env(items[0]) : Json(items[0]);
                });
        }
        void D(string col, params string[] routes) => Map(false, col, routes);
        void E(string col, params string[] routes) => Map(true, col, routes);

        E("Menu", "GetAllMenu/GetAll");

        D("EslBit", "Esl_bitAuth/List", "Esl_bitAuth/findthis/{id}");
        D("RealListening", "RealListeningauth/list", "RealListeningauth/findthis/{id}");
        D("Eslr", "ESLRauth/list", "ESLRauth/findthis/{id}");
        D("ListenAMinute", "ListenAMinuteAuth/list", "ListenAMinuteAuth/findthis/{id}");
        D("BritishCouncil", "BBCAuth/BritishCouncil/ListAll", "BBCAuth/BritishCouncil/findthis/{id}");
        D("EslPodcast", "EslPodCastAuth/list", "EslPodCastAuth/findthis/{id}");
        foreach (var (col, prefix) in new[] { ("Bbc", "BBCAuth/"), ("Voa", "NewVoaAuth/"), ("EnglishPod", "EnglishPodAuth/") })
        {
            D(col + "Cats", prefix + "ListCategory");
            D(col, prefix + "ListThisCategory/{CategoryId}", prefix + "findthis/{id}");
        }
        D("VoaVideo", "VoaVideoAuth/List/{Kind}", "VoaVideoAuth/findthis/{Id}");
        D("TalkEnglish", "TalkEnglishMainAuth/ListTalkEnglishListening/{PackageGroup}/{Level}",
            "talkenglishmainAuth/ListAllThisPackageGroup/{PackageGroup}", "talkenglishmainAuth/findthis/{Id}");
        D("Ancedotes", "Ancedotes/ListThisCategory/{booklevel}", "Ancedotes/findthis/{id}");
        D("Sta", "staauth/ListThisCategory/{booklevel}", "StaAuth/findthis/{id}");
        D("NewLSGroups", "NewLSAuth/ListNewLSMainGroup/{Type1}");
        D("NewLSBooks", "NewLSAuth/ListNewLSBook/{GroupId}");
        D("NewLSDtl", "NewLSAuth/ListNewLSDtl/{GroupBooksId}/{BookNameId}", "NewLSAuth/FindThis/{Id}");

        D("NewStoriesGroups", "NewStoriesAuth/ListNewStoriesMainGroup");
        D("NewStoriesBooks", "NewStoriesAuth/ListNewStoriesBook/{GroupBooksId}");
        D("NewStoriesDtl", "NewStoriesAuth/ListNewStoriesDtl/{GroupBooksId}/{BookNameId}", "NewStoriesAuth/FindThis/{Id}");
        D("ShortStoryCats", "ShortStoriesAuth/ListShortStoriesCat");
        D("ShortStories", "ShortStoriesAuth/ListShortStoriesDetail/{CatId}", "ShortStoriesAuth/findthis/{Id}");
        D("Novels", "EnglishNovelBooksAuth/list");
        D("NovelChapters", "EnglishNovelBooksAuth/ListChapterAll/{BookId}");
        D("Books", "BooksAuth/ListChapterAll/{book_id_book}", "BooksAuth/findthis/{rowid}");
        E("Ebooks", "EbookReader/ListAllBooksWithLevel");
        E("EbookChapters", "EbookReader/ListChapterAll/{parentid}");
        D("EbookChapters", "EbookReader/findthis/{id}");

        D("EslFastCats", "EslFastAuth/ListCategories1");
        D("EslFast", "EslFastAuth/ListEslFastConversations/{Category1ID}", "EslFastAuth/FindThis/{id}");
        D("ElloCats", "EllloAuth/ListCategory");
        D("Ello", "EllloAuth/ListThisCategory/{CategoryId}", "EllloAuth/findthis/{LessonID}");
        D("Conversation", "ConversationAuth/list", "ConversationAuth/findthis/{id}");
        D("EcpCats", "ECPAuth/ListCategory");
        D("Ecp", "ECPAuth/ListThisCategory/{CategoryId}", "ECPAuth/findthis/{id}");
        D("EspCats", "ESPAuth/ListCategory");
        D("Esp", "ESPAuth/ListThisCategory/{CategoryId}", "ESPAuth/findthis/{id}");
        D("SkeslBc", "SkeslBccAuth/ListThisCategory/{Category}", "SkeslBccAuth/findthis/{id}");

        D("CommonMistakes", "CommonMistakeAuth/List", "CommonMistakeAuth/findthis/{id}");
        D("CollinsUsage", "CollinsEnglishUsageAuth/List", "CollinsEnglishUsageAuth/findthis/{id}");
        D("CollinsGrammar", "CollinsGrammarAuth/List2", "CollinsGrammarAuth/findthis/{id}");
        D("PracticalWords", "PracticalEnglishUsageAuth/list");
        D("PracticalEntries", "PracticalEnglishUsageAuth/findthis/{word}");
        D("Letters", "EssayLetterAuth/ListLetter", "EssayLetterAuth/FindLetter/{id}");
        D("EssayCats", "EssayLetterAuth/ListEssayCat");
        D("Essays", "EssayLetterAuth/ListEssay/{CatId}", "EssayLetterAuth/FindEssay/{id}");

        D("ConfusedWords", "ConfusedWordsAuth/List", "ConfusedWordsAuth/findthis/{id}");
        D("VocabGroups", "NewVocabAllAuth/ListNewVocabGroup");
        D("VocabBooks", "NewVocabAllAuth/ListNewVocabBook/{BookGroupId}");
        D("VocabLessons", "NewVocabAllAuth/ListNewVocabLesson/{BookGroupId}/{BookId}");
        D("Words", "NewVocabAllAuth/ListNewVocabDtlList/{BookGroupId}/{BookId}/{Lessonid}");
        D("Units4000", "_4000Auth/_4000Main/{bookid}", "_4000Auth/findthis/{id}");
        D("Lessons504", "T504Auth/List", "T504Auth/findthis/{id}");
        D("VocabInUse", "VocabularyInUseAuth/ListThisCategory/{bookid}", "VocabularyInUseAuth/findthis/{id}");

        D("SeriesGroups", "NewSeriesAuth/ListMainGroup");
        D("Seasons", "NewSeriesAuth/ListNewSeriesSeason/{GroupId}");
        D("Episodes", "NewSeriesAuth/ListNewSeriesEpisode/{GroupId}/{SeasonId}", "NewSeriesAuth/FindThis/{Id}");
        D("TestGroups", "NewTestAuth/ListNewTestParrent/{ParrentId}");
        D("Tests", "NewTestAuth/ListTest/{IdGroupQuestion}");

        E("Radios", "RadioAuth/ListAllRadio");
        E("PodcastCats", "PodcastOnlineAuth/ListAllCategory");
        E("Podcasts", "PodcastOnlineAuth/ListAllThisGroup/{GroupName}");
        E("AllDbDtl", "AllDbAuth/GetAllListDtl/{ParrentId}", "AllDbAuth/GetAllDbDtl2/{Id}");
        E("AllDbLines", "AllDbAuth/GetAllDbDtlDtl/{IdAllDtlParrent}");
        // A section ("listenings", "readings", ...) shows the groups flagged In<Section>.
        api.MapGet("AllDbAuth/GroupAll/{section}/{ParrentId}", (string section, string ParrentId) =>
            Env(s.Filter("AllDbGroups", new Dictionary<string, object> { ["ParrentId"] = ParrentId, ["In" + section] = true })));

        // Categories are the distinct values the lessons hold; next/previous step within a category.
        api.MapGet("Ancedotes/listcategory", () => Json(s.Distinct("Ancedotes", "booklevel").Select(v => new { booklevel = v })));
        api.MapGet("staauth/listcategory", () => Json(s.Distinct("Sta", "booklevel").Select(v => new { booklevel = v })));
        api.MapGet("SkeslBccAuth/listCategory", () => Json(s.Distinct("SkeslBc", "Category").Select((v, i) => new { Id = i + 1, MyPropertyId = i + 1, MyProperty1 = v })));
        api.MapGet("VocabularyInUseAuth/ListCategory", () => Json(s.Distinct("VocabInUse", "bookid").Select(v => new { Id = int.Parse(v), MyPropertyId = int.Parse(v), MyProperty1 = "Book " + v })));
        foreach (var (col, prefix) in new[] { ("Ancedotes", "Ancedotes/"), ("Sta", "StaAuth/"), ("SkeslBc", "SkeslBccAuth/") })
            foreach (var (verb, dir) in new[] { ("FindNext", 1), ("FindPrev", -1) })
                api.MapGet(prefix + verb + "/{id}/{booklevel?}", (HttpContext c) => s.Step(col, c.Request.RouteValues, dir) is { } o ? Json(o) : Results.NotFound());
        // One row per book: the books' first chapters.
        api.MapGet("BooksAuth/List", () => Json(s.Filter("Books", []).DistinctBy(b => b["book_id_book"].ToString())));

        api.MapGet("NewSeriesAuth/GetWordsInSrt/{word}", (string word) => Env(s.WordsInSubtitles(word.Decrypt5E())));
        api.MapGet("GeneralDicAuth/FindAllDictionary/{word}", (string word) => Json(s.Dictionary(word)));
        api.MapGet("GeneralDicAuth/FindSound/{word}", (string word) => Json(new { UsSound = Recording(s.Word(word), "UsSound"), UkSound = Recording(s.Word(word), "UkSound") }));
        api.MapGet("NewVocabAllAuth/GetImageForThisWord/{word}", (string word) => Json((string)s.Word(word.Decrypt5E())?["Image"] ?? ""));
    }
}
