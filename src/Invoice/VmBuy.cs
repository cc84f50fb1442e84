/*
 * Drives the purchase screen. It loads prices, shows the end date of the user's current paid
 * period, and runs a purchase when a price is tapped. Tapping saves an invoice, reloads it as a
 * view, then pays it. A zero base price is paid directly on the server. Any other price gets an
 * authority from the payment gateway, which is recorded through PrePayInvoice before the browser
 * opens the gateway page. wait and EnableCollection are shared busy flags that both the load and
 * the purchase path toggle.
 */
using ZalvaZo.Portable.CommonClass;
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.LogIn;
using ZalvaZo.Portable.UIModels;
using ZalvaZo.Portable.Utility;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;
using System.Net.Http;
using Microsoft.Maui.ApplicationModel;

namespace ZalvaZo.Portable.Invoice
{
    public class VmBuy : VmBaseClass
    {
        /// <summary>
        /// Starts true so the price list can be tapped before any purchase begins.
        /// </summary>
        private bool _EnableCollection = true;
        public VmBuy()
        {
            // The returned Task is not awaited, so the constructor finishes before prices arrive.
            InitializeAsync();
        }
        public async Task InitializeAsync()
        {
            wait = true;
            ClsGeneralReturn<ObservableCollection<ClsPrice>> rtn1 = new ClsGeneralReturn<ObservableCollection<ClsPrice>>();
            ObservableCollection<ClsPrice> thisReturnObject1 = new ObservableCollection<ClsPrice>();
            ClsHttpCallA<string> httpcall1 = new ClsHttpCallA<string>();
            // The raw JSON string is fetched and then parsed by MakeClass into the return wrapper.
            string jsonstrreturn1 = await httpcall1.CallHttp("Users/GetAllPrices", "", "", "");
            rtn1 = rtn1.MakeClass(jsonstrreturn1);

            // The null-conditional leaves ListPages null when MakeClass returns null.
            ListPages = rtn1?.ThisReturnObject;
            await UpdateLastPayment();
            // Raised again after UpdateLastPayment. That method raises nothing when its parse
            // gives null, so this line covers that case too.
            OnPropertyChanged(nameof(LastPaymentEndDate));
            wait = false;
        }
        public bool EnableCollection
        {
            get { return _EnableCollection; }
            set
            {
                _EnableCollection = value;
                // Posted to the main thread because NavigateDetail sets this flag after awaits.
                Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(() =>
                {
                    OnPropertyChanged(nameof(EnableCollection));
                }
              );

            }
        }
        private bool _wait;
        public bool wait
        {
            get { return _wait; }
            set
            {
                _wait = value;

                // داخل بلوک MainThread قرار می‌گیرد
                Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(() =>
                {
                    OnPropertyChanged(nameof(wait));
                });
            }
        }
        private ObservableCollection<ClsPrice> _listPages;
        public ObservableCollection<ClsPrice> ListPages
        {
            get => _listPages;
            set
            {
                _listPages = value;
                OnPropertyChanged(nameof(ListPages));
            }
        }

        /// <summary>
        /// A plain auto-property with no notification. Every place that sets it raises
        /// OnPropertyChanged itself.
        /// </summary>
        public string LastPaymentEndDate { get; set; }
        private ClsPrice _ItemSelected;

        public ClsPrice ItemSelected
        {
            get => _ItemSelected;
            set
            {
                _ItemSelected = value;
                if (value != null)
                {
                    // The tapped price is handled first, then the selection is cleared to null, so
                    // the same price can be tapped again.
                    NavigateDetail(_ItemSelected);
                }
                _ItemSelected = null;
                OnPropertyChanged(nameof(ItemSelected));
            }
        }
        /// <summary>
        /// Blocks the list and shows busy while the invoice is saved. The invoice price comes from
        /// _dBasepriceRFinal, and its validity from the price's ExpireAfterDays.
        /// </summary>
        private async void NavigateDetail(ClsPrice itemSelected)
        {
            this.EnableCollection = false;
            wait = true;
            ClsInvoice inv = new ClsInvoice();
            inv.IdUser = ClsLoginedUser.Id;
            inv.InvoicePriceR = itemSelected._dBasepriceRFinal;
            inv.IdPrice = itemSelected.id;
            inv.InvoiceDescription = "MSaved1";
            inv.InvoiceExpireAfterDays = itemSelected.ExpireAfterDays;
            ClsGeneralReturn<ClsInvoice> rtn1 = new ClsGeneralReturn<ClsInvoice>();
            ClsHttpPost<ClsGeneralReturn<ClsInvoice>, ClsInvoice> httpcall = new ClsHttpPost<ClsGeneralReturn<ClsInvoice>, ClsInvoice>();
            ClsGeneralReturn<ClsInvoice> rtn1234 = await httpcall.CallHttp("Users/SaveInvoice", inv);
            rtn1 = rtn1234;
            // A nonzero ErrorCode or a missing invoice shows the server's ErrorDescription, or a
            // fallback text. Both flags are restored before returning, so the list becomes usable
            // again.
            if (rtn1.ErrorCode != 0 || rtn1.ThisReturnObject == null)
            {
                await Application.Current.MainPage.DisplayAlert(
                "Attention", rtn1.ErrorDescription ?? "No answer from the server", "exit");
                wait = false;
                this.EnableCollection = true;
                return;
            }
            // The server-assigned invoice id is used to fetch the full invoice view that FinalPay
            // needs.
            long thisReturnObject1234 = rtn1234.ThisReturnObject.Id;
            // FinalPay is async void, so control returns here at its first await. The two lines
            // below therefore re-enable the list and clear wait while the payment step may still
            // be running.
            FinalPay(await LoadData(thisReturnObject1234.ToString()));
            this.EnableCollection = true;
            wait = false;
        }
        /// <summary>
        /// Fetches the invoice view through Users/GetThisInvoiceAndMore/{id}. It returns
        /// ThisReturnObject as parsed, which may be null, and FinalPay reads BasePriceR from it
        /// first.
        /// </summary>
        private async Task<ClsViewInvoice> LoadData(string InvoiceId)
        {
            ClsGeneralReturn<ClsViewInvoice> rtn1 = new ClsGeneralReturn<ClsViewInvoice>();
            ClsViewInvoice thisReturnObject1 = new ClsViewInvoice();
            var invoiceid = InvoiceId;

            ClsHttpCallA<string> httpcall1 = new ClsHttpCallA<string>();
            string jsonstrreturn1 = await httpcall1.CallHttp("Users/GetThisInvoiceAndMore" + "/" + invoiceid, "", "", "");
            rtn1 = rtn1.MakeClass(jsonstrreturn1);
            return rtn1.ThisReturnObject;
        }
        private async void FinalPay(ClsViewInvoice clsInvoice1)
        {
            ClsInvoice inv = new ClsInvoice();
            // A zero BasePriceR skips the gateway. The invoice is posted to Users/PayInvoice as
            // paid now, with Dargah 0 and placeholder reference and authority.
            if (clsInvoice1.BasePriceR == 0)
            {
                inv.Id = clsInvoice1.Id;
                inv.IdUser = clsInvoice1.IdUser;
                inv.InvoicePriceR = clsInvoice1.InvoicePriceR;
                inv.IdPrice = clsInvoice1.IdPrice;
                inv.InvoiceDescription = "MSaved";
                inv.Dargah = 0;
                // The reference is non-empty, so the invoice list, which drops invoices with an
                // empty DargahPaiedReference, can still show this purchase.
                inv.DargahPaiedReference = "-----";
                inv.PaiedTime = DateTime.Now;
                inv.InvoiceExpireAfterDays = clsInvoice1.InvoiceExpireAfterDays;
                inv.authority = "-----";

                ClsGeneralReturn<ClsInvoice> rtnPrePost = new ClsGeneralReturn<ClsInvoice>();
                var httpcallPrePost = new ClsHttpPost<ClsGeneralReturn<ClsInvoice>, ClsInvoice>();
                var rtn1234PrePost = await httpcallPrePost.CallHttp("Users/PayInvoice", inv);
                if (rtn1234PrePost.ErrorCode != 0 || rtn1234PrePost.ThisReturnObject == null)
                {
                    await Application.Current.MainPage.DisplayAlert(
                    "Attention", rtn1234PrePost.ErrorDescription ?? "No answer from the server", "exit");
                    return;
                }

                // On success the user is told the service can be used, and the end date is
                // refreshed.
                await Application.Current.MainPage.DisplayAlert(
                "Attention", "شما میتوانید از امکانات سایت استفاده نمایید", "exit");
                await UpdateLastPayment();
            }
            else
            {
                // Any exception in the gateway exchange, such as a network failure, unparsable
                // JSON or a missing "errors" or "data" key, ends in an alert that shows
                // ex.Message.
                try
                {
                    {

                        using (var client = new HttpClient())
                        {
                            // Joins user id, invoice id, price and token with "-;-". For example,
                            // user 12, invoice 345 and price 50000 give "12-;-345-;-50000-;-"
                            // followed by the token. The result is encrypted and placed in the
                            // callback URL path before "/mobile".
                            string returnvalue = ClsLoginedUser.Id.ToString() + "-;-" + clsInvoice1.Id.ToString() + "-;-" + clsInvoice1.InvoicePriceR.ToString() + "-;-" + ClsLoginedUser.UserToken;
                            returnvalue = EncDec.Encrypt5E(returnvalue, EncDec.KeyForEncryptClassess2);
                            // The amount is InvoicePriceR as text, and the description is
                            // ShortDesc, "/" and the trimmed email. Mobile and email are passed as
                            // empty strings, not null, so both metadata slots hold "".
                            var ClsRequestParameters = new RequestParameters(
                              "YOUR_MERCHANT_ID",
                              clsInvoice1.InvoicePriceR.ToString(),
                              clsInvoice1.ShortDesc + "/" + clsInvoice1.UserEmail.Trim(),
                              ClsUrls.callbackurl + "/" + returnvalue + "/mobile", "", "");
                            var content2 = new StringContent(JsonConvert.SerializeObject(ClsRequestParameters), System.Text.Encoding.UTF8, "application/json");
                            HttpResponseMessage response = await client.PostAsync(ClsUrls.requestUrl, content2);
                            var responseResult = await response.Content.ReadAsStringAsync();
                            var errors = JObject.Parse(responseResult)["errors"].ToString();
                            dynamic json = JObject.Parse(responseResult);
                            var data = json["data"].ToString();
                            var authority = "";
                            // A "data" value that serializes as "[]" means the gateway returned no
                            // authority, and the "errors" text is shown instead.
                            if (data != "[]")
                            {
                                authority = json["data"]["authority"].ToString();

                                // The gateway page address is the base URL with the authority
                                // appended directly.
                                string gatewayUrl = ClsUrls.gateWayUrl + authority;

                                // The authority is stored on the server through PrePay first. The
                                // browser opens only when that call returns ErrorCode 0; any other
                                // code is shown in an alert.
                                var rtn = await PrePay(clsInvoice1, authority);
                                if (rtn.ErrorCode == 0)
                                {
                                    try
                                    {
                                        // OpenAsync returns once the browser is launched, not once
                                        // payment is done. The UpdateLastPayment call below may
                                        // therefore still see the old end date, and the alert says
                                        // the date updates after a successful payment.
                                        await Microsoft.Maui.ApplicationModel.Browser.OpenAsync(gatewayUrl, BrowserLaunchMode.SystemPreferred);
                                        await Application.Current.MainPage.DisplayAlert(
                                        "Attention", "در صورت پرداخت موفق (آخرین  اعتبار استفاده از سیستم) آپدیت خواهد شد" + Environment.NewLine +
                                        "همچنین در لیست خرید میتوانید جزییات پرداخت مربوطه را مشاهده فرمایید", "exit");
                                        await UpdateLastPayment();
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }
                                else
                                {
                                    await Application.Current.MainPage.DisplayAlert(
                                   "Attention", "error code" + rtn.ErrorCode.ToString(), "exit");
                                }
                            }
                            else
                            {
                                await Application.Current.MainPage.DisplayAlert(
                                      "Attention", "error code" + errors, "exit");
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    await Application.Current.MainPage.DisplayAlert(
                    "Attention", ex.Message, "exit");
                }
            }
        }
        /// <summary>
        /// Copies the invoice view into a new invoice with description "2", an empty
        /// DargahPaiedReference and the gateway authority. It posts this to Users/PrePayInvoice and
        /// returns the server reply unchanged.
        /// </summary>
        public async Task<ClsGeneralReturn<ClsInvoice>> PrePay(ClsViewInvoice clsInvoice1, string authority1)
        {
            ClsGeneralReturn<ClsInvoice> rtnPrePost = new ClsGeneralReturn<ClsInvoice>();
            ClsHttpPost<ClsGeneralReturn<ClsInvoice>, ClsInvoice> httpcallPrePost = new ClsHttpPost<ClsGeneralReturn<ClsInvoice>, ClsInvoice>();
            ClsInvoice inv = new ClsInvoice();
            inv.Id = clsInvoice1.Id;
            inv.IdUser = clsInvoice1.IdUser;
            inv.InvoicePriceR = clsInvoice1.InvoicePriceR;
            inv.IdPrice = clsInvoice1.IdPrice;
            inv.InvoiceDescription = "2";
            inv.Dargah = clsInvoice1.Dargah;
            inv.DargahPaiedReference = "";
            inv.authority = authority1;

            ClsGeneralReturn<ClsInvoice> rtn1PrePost = await httpcallPrePost.CallHttp("Users/PrePayInvoice", inv);
            return rtn1PrePost;
        }
        /// <summary>
        /// Asks Users/GetEndOfPayment for the encrypted user id. If the reply cannot be parsed into
        /// a wrapper, LastPaymentEndDate is left unchanged. A nonzero ErrorCode shows a "no payment
        /// made" message.
        /// </summary>
        public async Task UpdateLastPayment()
        {
            {
                ClsHttpCallA<string> httpcall1 = new ClsHttpCallA<string>();
                string jsonstrreturn1 = await httpcall1.CallHttp("Users/GetEndOfPayment" + "/" + EncDec.Encrypt5E(ZalvaZo.Portable.LogIn.ClsLoginedUser.Id.ToString(), EncDec.KeyForEncryptClassess2), "", "", "");
                ClsGeneralReturn<ClsViewInvoice> rtn1 = new ClsGeneralReturn<ClsViewInvoice>();
                rtn1 = rtn1.MakeClass(jsonstrreturn1);
                if (rtn1 == null) return;
                if (rtn1.ErrorCode != 0)
                {
                    LastPaymentEndDate = @"هیچ پرداختی توسط شما انجام نشده ";
                    OnPropertyChanged(nameof(LastPaymentEndDate));
                }
                else
                {
                    // On success the end date arrives in ErrorDescription. DateTime.Parse reads it
                    // with the current culture and throws if it cannot. The date is then converted
                    // by ClsUtil.DateToPersian and placed into the message.
                    LastPaymentEndDate = "آخرین اعتبار استفاده از سیستم منتهی به تاریخ :" + ZalvaZo.Portable.Utility.ClsUtil.DateToPersian(DateTime.Parse(rtn1.ErrorDescription)) + " میباشد";
                    OnPropertyChanged(nameof(LastPaymentEndDate));
                }
            }
        }
    }
}
