// The server stand-in's store: the content of data.json, read once, and the users, tokens, invoices
// and Leitner cards it keeps in memory. Content goes out in the app's model shapes, each field that
// the model's setter decrypts encrypted here with the same EncDec and key.
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZalvaZo.Portable;
using ZalvaZo.Portable.CommonClass;

namespace ZalvaZo.Server;

public class User
{
    public long Id { get; set; }
    public string UserEmail { get; set; }
    public string UserPassWord { get; set; }
    public string UserName { get; set; }
    public string UserFamily { get; set; }
    public string UserMobile { get; set; }
    public bool UserIsActive { get; set; } = true;
    public string UserDescription { get; set; } = "";
    public string Device { get; set; }
}

public class Price
{
    public int id { get; set; }
    public string ShortDesc { get; set; }
    public int ExpireAfterDays { get; set; }
    public long BasePriceR { get; set; }
    public long BasePriceT { get; set; }
    public int Discount { get; set; }
    public string DiscountDesc { get; set; }
    public bool IsActive { get; set; }
    [JsonIgnore] public long Final => BasePriceR != 0 ? BasePriceR * (100 - Discount) / 100 : 0;
}

public class Invoice
{
    public long Id { get; set; }
    public DateTime InvoiceDate { get; set; }
    public int IdPrice { get; set; }
    public long IdUser { get; set; }
    public int InvoiceExpireAfterDays { get; set; }
    public long InvoicePriceR { get; set; }
    public string InvoiceDescription { get; set; }
    public string DargahPaiedReference { get; set; } = "";
    public int Dargah { get; set; }
    public DateTime BeginTime { get; set; }
    public DateTime PaiedTime { get; set; }
    public DateTime CurrentServerTime { get; set; }
    public string authority { get; set; }
    public string card_pan { get; set; }
    public string card_hash { get; set; }
    [JsonIgnore] public bool Paid => !string.IsNullOrEmpty(DargahPaiedReference);
    [JsonIgnore] public DateTime End => BeginTime.AddDays(InvoiceExpireAfterDays);
}

public class Card
{
    public long LeinterBoxesId { get; set; }
    public long FlashCardId { get; set; }
    public int SubBoxNumber { get; set; }
    public string Question { get; set; }
    public string IPA { get; set; }
    public string Answer { get; set; }
    public string UserNote { get; set; }
    public string UserExample { get; set; }
    public DateTime DueDate { get; set; }
    public DateTime LastReview { get; set; }
    [JsonIgnore] public long UserId { get; set; }
}

public class Box
{
    public long LeinterBoxesId { get; set; }
    public string LeinterBoxesName { get; set; }
    public long UserId { get; set; }
}

public class Store
{
    public const int LastBox = 5;

    // Fields the app's models decrypt on set: 2E and 4E with their fixed keys, 3E and 5E keyed by the record's id.
    static readonly Dictionary<string, string> Cipher = new()
    {
        ["EslBit"] = "Mycontent:2E", ["RealListening"] = "Mycontent:2E", ["Eslr"] = "Title:2E",
        ["ListenAMinute"] = "Mycontent:2E", ["BritishCouncil"] = "Mycontent:2E", ["EslPodcast"] = "Mycontent:2E",
        ["Bbc"] = "Mycontent:2E", ["Voa"] = "Mycontent:2E", ["EnglishPod"] = "Mycontent:2E",
        ["TalkEnglish"] = "MyContent:2E", ["Ancedotes"] = "text:2E", ["Sta"] = "text:2E",
        ["NewLSDtl"] = "conversation:3E mainConversation_dec:3E", ["NewStoriesDtl"] = "conversation:2E mainConversation_dec:2E",
        ["ShortStories"] = "Description:4E", ["NovelChapters"] = "Content:4E", ["Books"] = "chapter_text:4E",
        ["Ello"] = "Transcript:2E Vocabulary:2E AudioURL:2E", ["Conversation"] = "TContent:2E",
        ["Ecp"] = "Dialogue:2E", ["Esp"] = "Dialogue:2E", ["SkeslBc"] = "Dialogue:2E",
        ["CollinsUsage"] = "description:2E", ["CollinsGrammar"] = "description:2E", ["PracticalEntries"] = "description:5E",
        ["Letters"] = "description:2E", ["Essays"] = "description:2E", ["Episodes"] = "conversation:3E",
        ["TestGroups"] = "Name:5E Picture:5E",
        ["Tests"] = "RQuestion:4E RRadioButton1:4E RRadioButton2:4E RRadioButton3:4E RRadioButton4:4E RRadioButton5:4E RAnswer:4E",
    };

    readonly object gate = new();
    JObject data;
    readonly Dictionary<string, User> tokens = new();
    readonly List<Invoice> invoices = new();
    readonly List<Box> boxes = new();
    readonly List<Card> cards = new();
    public List<User> Users { get; private set; }
    public List<Price> Prices { get; private set; }
    public JObject Version => (JObject)data["Version"];

    /// <summary>Reads data.json, putting <paramref name="root"/> (this server's address) for each "{base}".</summary>
    public void Load(string file, string root)
    {
        data = JObject.Parse(File.ReadAllText(file).Replace("{base}", root.TrimEnd('/')));
        Users = data["Users"].ToObject<List<User>>();
        Prices = data["Prices"].ToObject<List<Price>>();
    }

    static ClsGeneralReturn<object> R(object o, int code = 0, string desc = "") => new() { ThisReturnObject = o, ErrorCode = code, ErrorDescription = desc };
    static ResponseStatus Status(int code, string desc = "") => new() { ErrorCode = code, ErrorDescription = desc };
    static bool Same(JToken t, object v) => string.Equals(t?.ToString(), v?.ToString(), StringComparison.OrdinalIgnoreCase);

    // ---- content --------------------------------------------------------------------------

    /// <summary>The first field of a collection's records is its key.</summary>
    public string Key(string col) => ((JObject)data[col].First).Properties().First().Name;

    /// <summary>The records whose fields equal every given value (null values are skipped), as sent.</summary>
    public List<JObject> Filter(string col, IEnumerable<KeyValuePair<string, object>> by) =>
        data[col].Children<JObject>()
            .Where(i => by.All(v => v.Value == null || Same(i.GetValue(v.Key, StringComparison.OrdinalIgnoreCase), v.Value)))
            .Select(i => Out(col, i)).ToList();

    /// <summary>The record after (dir 1) or before (dir -1) the keyed one among those matching the other values, wrapping round.</summary>
    public JObject Step(string col, IDictionary<string, object> by, int dir)
    {
        var key = Key(col);
        var items = Filter(col, by.Where(v => !v.Key.Equals(key, StringComparison.OrdinalIgnoreCase)));
        if (items.Count == 0) return null;
        var i = items.FindIndex(x => Same(x[key], by[key]));
        return i < 0 ? items[0] : items[(i + dir + items.Count) % items.Count];
    }

    public IEnumerable<string> Distinct(string col, string field) => data[col].Select(i => i[field]?.ToString()).Distinct();

    /// <summary>The stored record with that key, for a test to change before the app asks for it.</summary>
    public JObject Record(string col, object key) => data[col].Children<JObject>().Single(i => Same(i[Key(col)], key));

    JObject Out(string col, JObject item)
    {
        var o = (JObject)item.DeepClone();
        if (Cipher.TryGetValue(col, out var spec))
            foreach (var f in spec.Split(' ').Select(s => s.Split(':')))
            {
                var v = (string)o[f[0]];
                var id = (o["Id"] ?? o["id"])?.ToString();
                o[f[0]] = f[1] switch { "2E" => EncDec.Encrypt2E(v), "4E" => EncDec.Encrypt4E(v), "3E" => v.Encrypt3E(id), _ => EncDec.Encrypt5E(v, id) };
            }
        return o;
    }

    /// <summary>Subtitle lines of the series episodes that hold the word, as ClsGetWordsInSrt rows.</summary>
    public List<object> WordsInSubtitles(string word)
    {
        if (string.IsNullOrWhiteSpace(word)) return new();
        var re = new Regex(@"\b" + Regex.Escape(word.Trim()) + @"\b", RegexOptions.IgnoreCase);
        return data["Episodes"].SelectMany(e => e["subVideo"]["LstTimeTxt"]
                .Where(l => re.IsMatch((string)l["Txt"]))
                .Select(l => (object)new { IdLink = (int)l["IdLink"], Name = $"{e["GroupName"]} - {e["chapter"]}", Text = (string)l["Txt"], FromTime = (double)l["FromTime"], Totime = (double)l["Totime"], conversation_a = (string)e["conversation_a"], IsAudioVideo = 2 }))
            .ToList();
    }

    public JObject Word(string word) => data["Words"].Children<JObject>().FirstOrDefault(w => Same(w["Word"], word?.Trim()));

    /// <summary>The dictionary's entries for a word: the word itself, or else the words that start with it.</summary>
    public List<object> Dictionary(string word)
    {
        var words = data["Words"].Children<JObject>().ToList();
        var hits = words.Where(w => Same(w["Word"], word)).ToList();
        if (hits.Count == 0) hits = words.Where(w => ((string)w["Word"]).StartsWith(word ?? "", StringComparison.OrdinalIgnoreCase)).ToList();
        if (hits.Count == 0 || string.IsNullOrWhiteSpace(word)) return new();
        var entries = hits.Select(w => new { Id = (int)w["Id"], word = (string)w["Word"], meaning = $"<b>{w["Word"]}</b> /{w["WordIPA"]}/<br/>{w["Definition"]}<br/>{w["WordMeningF"]}" });
        return new() { new { id = 1, DictionaryName = "ZalvaZo Learner's Dictionary", Dictionarytxt = "", ldic = entries } };
    }

    /// <summary>Each word replaced by its meaning where the word data holds one.</summary>
    public string Translate(string text) =>
        string.Join(" ", (text ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries)
            .Select(t => (string)Word(t.Trim('.', ',', '!', '?', ';', ':', '-'))?["WordMeningF"] ?? t));

    // ---- users and tokens -----------------------------------------------------------------

    /// <summary>The user whose token is in the Bearer header, when "qaz" is that token's encryption of the user's e-mail.</summary>
    public User UserOf(string authorization, string qaz)
    {
        var token = authorization?.StartsWith("Bearer ") == true ? authorization[7..].Trim() : null;
        lock (gate)
            return token != null && tokens.TryGetValue(token, out var u) && EncDec.Decrypt2(token, qaz) == u.UserEmail ? u : null;
    }

    public ResponseStatus Register(JObject b)
    {
        var email = ((string)b["UserEmail"])?.Trim().ToLower();
        var pass = EncDec.Decrypt2(email, (string)b["UserPassWord"]);
        if (string.IsNullOrEmpty(email) || !email.Contains('@') || EncDec.Decrypt2E((string)b["extra"]) != email)
            return Status(1, "The e-mail is not valid.");
        if (string.IsNullOrEmpty(pass) || (string)b["ConfirmPassword"] != (string)b["UserPassWord"])
            return Status(2, "The passwords are not valid or do not match.");
        lock (gate)
        {
            if (Users.Any(u => u.UserEmail == email)) return Status(3, "This e-mail is already registered.");
            Users.Add(new User { Id = Users.Max(u => u.Id) + 1, UserEmail = email, UserPassWord = pass, UserName = (string)b["UserName"], UserFamily = (string)b["UserFamily"], UserMobile = (string)b["UserMobile"] ?? "" });
        }
        return Status(0);
    }

    /// <summary>
    /// A wrong e-mail or password gives ErrorCode 2 and no token, which the app shows as a notice; an app
    /// older than the lowest version allowed, ErrorCode 1 and no token; an account not activated, ErrorCode 200 with the token.
    /// </summary>
    public ClsGeneralReturn<object> Login(string email, string pass, string version)
    {
        User u;
        lock (gate) u = Users.FirstOrDefault(x => x.UserEmail == email?.Trim().ToLower() && x.UserPassWord == pass);
        if (u == null) return R(null, 2, "The e-mail or the password is wrong.");
        if (System.Version.TryParse(version, out var v) && v < System.Version.Parse((string)Version["LowestVersion"]))
            return R(null, 1, "This version of the app is no longer served: please download the new version.");
        var token = Guid.NewGuid().ToString();
        lock (gate) tokens[token] = u;
        return R(new
        {
            u.Id, u.UserName, u.UserFamily, u.UserEmail, u.UserMobile, u.UserIsActive, u.UserDescription,
            Token = new { Token = token, CachForHours = 24, ErrorCode = 0, ErrorDescription = "" },
            LastPaymentValidation = PaidUntil(u) ?? DateTime.MinValue, CurrentMobileVersion = version,
            LastPublishedMobileVersion = (string)Version["LastVersionPublished"], LastPublishedVersionApkPath = (string)Version["LastVersionApkPath"]
        }, u.UserIsActive ? 0 : 200, u.UserIsActive ? "" : "The account is not activated.");
    }

    /// <summary>The device JSON (encrypted by the app) is kept on the user whose id it names.</summary>
    public ResponseStatus SaveDevice(User u, ClsGeneralReturn<string> b)
    {
        var device = JObject.Parse(b?.ThisReturnObject?.Decrypt5E() ?? "{}");
        if ((long?)device["Id"] != u.Id) return Status(1, "The device is not of this user.");
        lock (gate) u.Device = device.ToString(Formatting.None);
        return Status(0);
    }

    /// <summary>No mail goes out from the stand-in: it only says whether the e-mail has an account.</summary>
    public ResponseStatus ForgetPassword(ClsGeneralReturn<string> b)
    {
        var email = ((string)JObject.Parse(b?.ThisReturnObject?.Decrypt5E() ?? "{}")["UserEmail"])?.Trim().ToLower();
        lock (gate)
            return Users.Any(u => u.UserEmail == email) ? Status(0, "A link to set a new password was sent to your e-mail.") : Status(1, "No account has this e-mail.");
    }

    public ClsGeneralReturn<object> Profile(User u, string name, string token, string bearer) =>
        name?.Trim().ToLower() == u.UserEmail && token == bearer
            ? R(new { u.UserName, u.UserFamily, u.UserEmail, u.UserMobile, Token = token })
            : R(null, 1, "Log in first.");

    public ResponseStatus UpdateProfile(User u, JObject b, string bearer)
    {
        if ((string)b["Token"] != bearer) return Status(1, "Log in first.");
        lock (gate) (u.UserName, u.UserFamily, u.UserMobile) = ((string)b["UserName"], (string)b["UserFamily"], (string)b["UserMobile"] ?? "");
        return Status(0);
    }

    // ---- invoices -------------------------------------------------------------------------

    public DateTime? PaidUntil(User u)
    {
        lock (gate)
            return invoices.Where(i => i.IdUser == u.Id && i.Paid && i.End > DateTime.Now).Select(i => (DateTime?)i.End).Max();
    }

    public bool IsPaid(User u) => PaidUntil(u) != null;

    /// <summary>For tests only: gives the user a paid invoice of the given length, as no endpoint does.</summary>
    public void GivePaidInvoice(string email, int days = 30)
    {
        lock (gate)
        {
            var u = Users.First(x => x.UserEmail == email);
            invoices.Add(new Invoice { Id = invoices.Count + 1, IdUser = u.Id, InvoiceDate = DateTime.Now, BeginTime = DateTime.Now, PaiedTime = DateTime.Now, InvoiceExpireAfterDays = days, DargahPaiedReference = "test" });
        }
    }

    /// <summary>A new unpaid invoice for an active package, at the price the server works out.</summary>
    public ClsGeneralReturn<object> SaveInvoice(User u, Invoice b)
    {
        var p = Prices.FirstOrDefault(x => x.id == b?.IdPrice && x.IsActive);
        if (p == null) return R(null, 1, "This package is not offered.");
        lock (gate)
        {
            var inv = new Invoice { Id = invoices.Count + 1, IdUser = u.Id, IdPrice = p.id, InvoiceDate = DateTime.Now, CurrentServerTime = DateTime.Now, InvoiceExpireAfterDays = p.ExpireAfterDays, InvoicePriceR = p.Final, InvoiceDescription = b.InvoiceDescription };
            invoices.Add(inv);
            return R(inv);
        }
    }

    Invoice InvoiceOf(User u, long id) => invoices.FirstOrDefault(i => i.Id == id && i.IdUser == u.Id);

    /// <summary>Notes the gateway's authority on the invoice; the payment itself is never reported.</summary>
    public ClsGeneralReturn<object> PrePay(User u, Invoice b)
    {
        lock (gate)
        {
            var inv = InvoiceOf(u, b?.Id ?? 0);
            if (inv == null || inv.Paid) return R(null, 1, "There is no unpaid invoice with this number.");
            (inv.authority, inv.InvoiceDescription, inv.Dargah) = (b.authority, b.InvoiceDescription, b.Dargah);
            return R(inv);
        }
    }

    /// <summary>Marks an invoice paid without a gateway only when its package costs nothing.</summary>
    public ClsGeneralReturn<object> Pay(User u, Invoice b)
    {
        lock (gate)
        {
            var inv = InvoiceOf(u, b?.Id ?? 0);
            if (inv == null || inv.Paid) return R(null, 1, "There is no unpaid invoice with this number.");
            if (inv.InvoicePriceR != 0) return R(null, 2, "This package is paid through the payment gateway.");
            (inv.DargahPaiedReference, inv.PaiedTime, inv.BeginTime, inv.InvoiceDescription) = ("free-" + inv.Id, DateTime.Now, DateTime.Now, b.InvoiceDescription);
            return R(inv);
        }
    }

    /// <summary>The invoice joined with its package, gateway and user, as ClsViewInvoice reads it.</summary>
    public ClsGeneralReturn<object> InvoiceView(User u, long id)
    {
        lock (gate)
        {
            var inv = InvoiceOf(u, id);
            if (inv == null) return R(null, 1, "There is no invoice with this number.");
            var p = Prices.First(x => x.id == inv.IdPrice);
            var v = JObject.FromObject(inv);
            v.Merge(JObject.FromObject(new
            {
                p.ShortDesc, p.ExpireAfterDays, p.BasePriceR, p.BasePriceT, p.Discount, p.IsActive,
                DargahName = "Payment gateway (stand-in)", DargahPicture = "", DargahTozih = "",
                u.UserName, u.UserFamily, UserNumbers = 1, u.UserEmail, u.UserMobile, u.UserIsActive, u.UserDescription
            }));
            return R(v);
        }
    }

    /// <summary>ErrorDescription carries the end of the last paid time, as the app reads it; ErrorCode 1 when there is none.</summary>
    public ClsGeneralReturn<object> EndOfPayment(User u)
    {
        var end = PaidUntil(u);
        return end == null ? R(null, 1, "No payment") : R(null, 0, end.Value.ToString("s"));
    }

    public ClsGeneralReturn<object> Invoices(User u)
    {
        lock (gate) return R(invoices.Where(i => i.IdUser == u.Id).ToList());
    }

    // ---- Leitner --------------------------------------------------------------------------

    Box BoxOf(User u)
    {
        var b = boxes.FirstOrDefault(x => x.UserId == u.Id);
        if (b == null) boxes.Add(b = new Box { LeinterBoxesId = boxes.Count + 1, LeinterBoxesName = "My Words", UserId = u.Id });
        return b;
    }

    public ClsGeneralReturn<object> Boxes(User u)
    {
        lock (gate) return R(new[] { BoxOf(u) });
    }

    /// <summary>All cards of a box, or only those due now when <paramref name="due"/>.</summary>
    public ClsGeneralReturn<object> Cards(User u, long box, bool due)
    {
        lock (gate)
            return R(cards.Where(c => c.UserId == u.Id && c.LeinterBoxesId == box && (!due || c.DueDate <= DateTime.Now)).OrderBy(c => c.DueDate).ToList());
    }

    Card CardOf(User u, long id) => cards.FirstOrDefault(c => c.FlashCardId == id && c.UserId == u.Id);

    public ClsGeneralReturn<object> GetCard(User u, long id)
    {
        lock (gate) return CardOf(u, id) is { } c ? R(c) : R(null, 1, "There is no such card.");
    }

    /// <summary>A new card goes into the user's box (when the app names none) at the first sub-box, due now.</summary>
    public ClsGeneralReturn<object> AddCard(User u, Card b)
    {
        if (string.IsNullOrWhiteSpace(b?.Question)) return R(null, 1, "The card has no question.");
        lock (gate)
        {
            b.UserId = u.Id;
            b.FlashCardId = cards.Count == 0 ? 1 : cards.Max(c => c.FlashCardId) + 1;
            if (boxes.All(x => x.LeinterBoxesId != b.LeinterBoxesId || x.UserId != u.Id)) b.LeinterBoxesId = BoxOf(u).LeinterBoxesId;
            (b.SubBoxNumber, b.DueDate, b.LastReview) = (1, DateTime.Now, DateTime.Now);
            cards.Add(b);
            return R(b);
        }
    }

    public ClsGeneralReturn<object> EditCard(User u, long id, Card b)
    {
        lock (gate)
        {
            var c = CardOf(u, id);
            if (c == null || b == null) return R(null, 1, "There is no such card.");
            (c.Question, c.IPA, c.Answer, c.UserNote, c.UserExample) = (b.Question, b.IPA, b.Answer, b.UserNote, b.UserExample);
            return R(c);
        }
    }

    public ClsGeneralReturn<object> DeleteCard(User u, long id)
    {
        lock (gate) return cards.Remove(CardOf(u, id)) ? R(null) : R(null, 1, "There is no such card.");
    }

    /// <summary>"I know" moves the card up one sub-box (to the last at most), due again after as many days as its sub-box number; "I don't know" moves it back to the first, due now.</summary>
    public ClsGeneralReturn<object> Answer(User u, string value, Card b)
    {
        lock (gate)
        {
            var c = CardOf(u, b?.FlashCardId ?? 0);
            if (c == null) return R(null, 1, "There is no such card.");
            c.SubBoxNumber = value == "1" ? Math.Min(c.SubBoxNumber + 1, LastBox) : 1;
            c.LastReview = DateTime.Now;
            c.DueDate = value == "1" ? DateTime.Now.AddDays(c.SubBoxNumber) : DateTime.Now;
            return R(c);
        }
    }
}
