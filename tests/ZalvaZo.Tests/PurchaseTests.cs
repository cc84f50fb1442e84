/*
 * Checks the Pay tab against the server's prices and invoices. The first test adds a trial package
 * with no price, reads the price list, taps a priced package, which opens the gateway in a browser
 * and leaves no payment, repeats that tap with the gateway request going nowhere and with the
 * service unreachable, then takes the free package and expects it valid until seven days from
 * today. The second test grants invoices in the store and reads the invoice list.
 */
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Tests;

/// <summary>The pay tab: the price list, buying a package and the list of paid invoices.</summary>
[Collection("Phone")]
public class PurchaseTests
{
    /// <summary>
    /// Shown while the user has no paid invoice; both the price list and the page after the gateway
    /// opens must contain it, because opening the gateway pays nothing.
    /// </summary>
    const string NoPayment = "هیچ پرداختی توسط شما انجام نشده";

    [Fact]
    public void APricedPackageGoesToTheGatewayAndStaysUnpaidAPackageOfPriceZeroIsPaid()
    {
        using var phone = Phones.Start();
        phone.LogIn();
        phone.Store().Prices.Add(new() { id = 9, ShortDesc = "trial week", ExpireAfterDays = 7, IsActive = true });
        var prices = phone.Run("tab Pay") + phone.Run("show");
        var priced = phone.Run("tap one month") + phone.Run("show");
        // The request URL is a static field the whole app reads; it is saved, pointed at a local
        // address for one tap, and put back at once so later taps and tests reach the real
        // gateway.
        var gateway = Portable.Invoice.ClsUrls.requestUrl;
        Portable.Invoice.ClsUrls.requestUrl = "http://127.0.0.1:9/payment/request.json";
        var noGateway = phone.Run("tap one month");
        Portable.Invoice.ClsUrls.requestUrl = gateway;
        var noService = phone.Unreachable("tap one month");
        var free = phone.Run("tap trial week") + phone.Run("show");

        Assert.Contains("150,000 تومان one month", prices);
        Assert.Contains("340,000 تومان three months", prices);
        Assert.Contains("trial week از امکانات سایت/موبایل استفاده نمایید | بدون پرداخت", prices);
        Assert.Contains(NoPayment, prices);
        Assert.Contains("[browser] " + Portable.Invoice.ClsUrls.gateWayUrl, priced);
        Assert.Contains(NoPayment, priced);
        Assert.Contains("[alert] Attention: ", noGateway);
        Assert.Contains("[alert] Attention: ", noService);
        Assert.DoesNotContain("[crash]", noGateway + noService);
        Assert.Contains("شما میتوانید از امکانات سایت استفاده نمایید", free);
        // The expiry date is the Persian form of today plus the package's ExpireAfterDays, 7.
        Assert.Contains("منتهی به تاریخ :" + ClsUtil.DateToPersian(DateTime.Now.AddDays(7)), free);
    }

    [Fact]
    public void TheInvoiceListShowsThePaidInvoicesNewestFirstWithTheirDates()
    {
        using var phone = Phones.Start();
        phone.Run("tab Pay");
        phone.Run("tab لیست خرید");
        phone.LogIn();
        var store = phone.Store();
        store.GivePaidInvoice(Phones.Demo, 30);
        // The pause keeps the two invoices' times apart, so newest-first order is defined and the
        // 90-day invoice is listed first.
        Thread.Sleep(10);
        store.GivePaidInvoice(Phones.Demo, 90);
        // This invoice with IdPrice 1 is saved but never paid, and the list is expected to hold
        // only the two paid ones, with no third entry.
        store.SaveInvoice(store.Users[0], new() { IdPrice = 1 });
        phone.Run("tab Pay");
        var list = phone.Run("tab لیست خرید") + phone.Run("show");

        var today = ClsUtil.DateToPersian(DateTime.Now);
        Assert.Contains($"1. مبلغ: | 0 | تاریخ پرداخت: | {today} | تاریخ شروع: | {today} | اعتبار (روز): | 90 | اعتبار تا: | {ClsUtil.DateToPersian(DateTime.Now.AddDays(90))}", list);
        Assert.Contains("2. مبلغ: | 0 | تاریخ پرداخت: | " + today, list);
        Assert.DoesNotContain("3. ", list);
    }
}
