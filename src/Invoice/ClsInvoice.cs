/*
 * Holds one invoice's stored values and derives display text from them. Each ...Farsi property
 * turns its matching DateTime field into a Persian date string through ClsUtil.DateToPersian. Paid
 * status comes from the gateway reference, and the expiry text adds the invoice's day count to its
 * begin time. Nothing here talks to the gateway; the authority and card fields only carry values
 * set elsewhere.
 */
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.Invoice
{
    public class ClsInvoice
    {
        public long Id { get; set; }
        public DateTime _InvoiceDate;
        public DateTime InvoiceDate
        {
            get { return _InvoiceDate; }
            set { _InvoiceDate = value; }
        }
        private string _InvoiceDateFarsi;
        public string InvoiceDateFarsi
        {
            // Computed from _InvoiceDate on every read, so it follows any later change to
            // InvoiceDate.
            get { return ClsUtil.DateToPersian(_InvoiceDate); }
            set { _InvoiceDateFarsi = ClsUtil.DateToPersian(_InvoiceDate); }
        }
        public int IdPrice { get; set; }
        public long IdUser { get; set; }
        public int InvoiceExpireAfterDays { get; set; }
        public Int64 InvoicePriceR { get; set; }
        public string InvoiceDescription { get; set; }
        public string DargahPaiedReference { get; set; }
        public int Dargah { get; set; }

        private DateTime _BeginTime;
        public DateTime BeginTime
        {
            get { return _BeginTime; }
            set { _BeginTime = value; }
        }
        private string _BeginTimeFarsi;
        public string BeginTimeFarsi
        {
            get { return ClsUtil.DateToPersian(_BeginTime); }
            set { _BeginTimeFarsi = ClsUtil.DateToPersian(_BeginTime); }
        }

        private DateTime _PaiedTime;
        public DateTime PaiedTime
        {
            get { return _PaiedTime; }
            set { _PaiedTime = value; }
        }
        private string _PaiedTimeFarsi;
        public string PaiedTimeFarsi
        {
            get { return ClsUtil.DateToPersian(_PaiedTime); }
            set { try { _PaiedTimeFarsi = ClsUtil.DateToPersian(_PaiedTime); } catch (Exception) { _PaiedTimeFarsi = ""; } }
        }
        public DateTime CurrentServerTime { get; set; }
        private bool _IsPaid;
        /// <summary>
        /// Paid status rests only on DargahPaiedReference: any non-empty reference counts as paid,
        /// and null or empty counts as unpaid.
        /// </summary>
        public bool IsPaid { get { return (!string.IsNullOrEmpty(DargahPaiedReference)); } set { _IsPaid = value; } }
        /// <summary>
        /// Uses the same test as IsPaid and gives the Persian "not paid" or "paid" label.
        /// </summary>
        public string IsPaidTxt { get { return (string.IsNullOrEmpty(DargahPaiedReference)) ? "پرداخت نشده" : "پرداخت شده"; } }

        #region paymentStuff
        public string authority { get; set; }
        public string card_pan { get; set; }
        public string card_hash { get; set; }
        #endregion
        public string ExpiredDateForThis
        {
            get
            {
                // An unpaid invoice has no expiry, so it gets an empty string.
                if (!string.IsNullOrEmpty(DargahPaiedReference))
                {
                    // Expiry counts from BeginTime, not from InvoiceDate or PaiedTime. With
                    // InvoiceExpireAfterDays = 30, the date shown is exactly 30 days after
                    // BeginTime, converted to Persian form.
                    return ClsUtil.DateToPersian(_BeginTime.AddDays(InvoiceExpireAfterDays)).ToString();
                }
                else
                    return "";

            }
        }
    }
}
