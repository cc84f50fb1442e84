/*
 * Collects the payment gateway settings (merchant id, start-pay page, request and verify
 * endpoints, and callback address). It also defines ClsViewInvoice, a flat shape that joins one
 * invoice with its price package, gateway and user fields.
 */
using ZalvaZo.Portable.FetchBusiness;

namespace ZalvaZo.Portable.Invoice
{
    public class ClsUrls
    {
        public string authority { get; set; } //تراکنش

        public const string MerchantId = "YOUR_ZARINPAL_MERCHANT_ID"; //zarinpal

        /// <summary>
        /// gateWayUrl, callbackurl and requestUrl are mutable statics that can be reassigned at run
        /// time. MerchantId and verifyUrl are constants fixed at compile time.
        /// </summary>
        public static string gateWayUrl = "https://www.zarinpal.com/pg/StartPay/";

        /// <summary>
        /// Copied from FetchData.BaseAllAddressHTTP once, when this class's statics are first
        /// initialized. Later changes to that source do not reach this field.
        /// </summary>
        public static string callbackurl = FetchData.BaseAllAddressHTTP;

        public static string requestUrl = "https://api.zarinpal.com/pg/v4/payment/request.json";
        public const string verifyUrl = "https://api.zarinpal.com/pg/v4/payment/verify.json";

    }


    #region jsonInvoice
    /// <summary>
    /// Carries the invoice, price, gateway and user columns side by side. It has none of the
    /// derived Persian-date or paid properties that ClsInvoice has.
    /// </summary>
    public class ClsViewInvoice
    {
        public long Id { get; set; }
        public DateTime InvoiceDate { get; set; }
        public int IdPrice { get; set; }
        public long IdUser { get; set; }
        public int InvoiceExpireAfterDays { get; set; }
        public Int64 InvoicePriceR { get; set; }
        public string InvoiceDescription { get; set; }
        public string DargahPaiedReference { get; set; }
        public int Dargah { get; set; }
        public DateTime PaiedTime { get; set; }
        public DateTime BeginTime { get; set; }
        /// <summary>
        /// Defaults to the local clock of whatever process constructs the object, unless a caller
        /// or deserializer overwrites it.
        /// </summary>
        public DateTime CurrentServerTime { get; set; } = DateTime.Now;

        #region paymentStuff
        public string authority { get; set; }
        public string card_pan { get; set; }
        public string card_hash { get; set; }
        #endregion

        public string ShortDesc { get; set; }
        public int ExpireAfterDays { get; set; }
        public Int64 BasePriceR { get; set; }
        public Int64 BasePriceT { get; set; }
        public int Discount { get; set; }
        public bool IsActive { get; set; }

        public string DargahName { get; set; }
        public string DargahPicture { get; set; }
        public string DargahTozih { get; set; }

        public string UserName { get; set; }
        public string UserFamily { get; set; }
        public int UserNumbers { get; set; }
        public string UserEmail { get; set; }
        public string UserMobile { get; set; }
        public bool UserIsActive { get; set; }
        public string UserDescription { get; set; }
        public string UserActivationEmail { get; set; }
        public DateTime UserActivationEmailExpire { get; set; }

    }
    #endregion
}
