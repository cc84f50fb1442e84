/*
 * Describes one package that can be bought, and derives its display strings and discounted amounts
 * in rials and tomans from the base prices and a whole-percent discount.
 */
namespace ZalvaZo.Portable.Invoice
{
    public class ClsPrice
    {
        public int id { get; set; }
        public string ShortDesc { get; set; }
        public int ExpireAfterDays { get; set; }
        public Int64 BasePriceR { get; set; }
        public Int64 BasePriceT { get; set; }
        public int Discount { get; set; }
        public string DiscountDesc { get; set; }
        public bool IsActive { get; set; }

        public string _ddesc { get { return "با خرید این بسته میتوانید به مدت " + ShortDesc + " از امکانات سایت/موبایل استفاده نمایید"; } }
        /// <summary>
        /// A zero rial price marks the package as free and shows the "without payment" text. The
        /// toman texts below also test BasePriceR, so a zero rial price makes them free too.
        /// </summary>
        public string _dBasepriceR { get { return (BasePriceR != 0) ? BasePriceR.ToString("#,#") + " ریال " + ShortDesc : " بدون پرداخت "; } }

        public string _dBasepriceT { get { return (BasePriceR != 0) ? BasePriceT.ToString("#,#") + " تومان " + ShortDesc : " بدون پرداخت "; } }
        public string _dDiscountText { get { return (Discount != 0) ? Discount.ToString() + " درصد " + DiscountDesc : ""; } }
        /// <summary>
        /// The final price drops the remainder through integer division: 99999 rials at Discount 15
        /// gives 99999*85/100 = 84999.
        /// </summary>
        public string _dBasepriceRFinalTxt { get { return (BasePriceR != 0) ? ((BasePriceR * (100 - Discount)) / 100).ToString("#,#") + " ریال " + ShortDesc : " بدون پرداخت "; } }
        public string _dBasepriceTFinalTxt { get { return (BasePriceR != 0) ? ((BasePriceT * (100 - Discount)) / 100).ToString("#,#") + " تومان " + ShortDesc : " بدون پرداخت "; } }
        public Int64 _dBasepriceRFinal { get { return (BasePriceR != 0) ? (BasePriceR * (100 - Discount)) / 100 : 0; } }
        public Int64 _dBasepriceTFinal { get { return (BasePriceR != 0) ? (BasePriceT * (100 - Discount)) / 100 : 0; } }

        /// <summary>
        /// True whenever a nonzero discount is set, which is exactly when _dDiscountText is not
        /// empty.
        /// </summary>
        public bool EnableDisableDiscount { get { return Discount != 0; } }


    }
}
