/*
 * A Label that starts at font size 21 and carries four bindable values: a text string, start and
 * end times as decimals, and a long display order. Each property reads and writes through its
 * BindableProperty, so it takes part in data binding and change notification like built-in Label
 * properties.
 */
using Microsoft.Maui.Controls;

namespace ZalvaZo.Portable.Component;

public class MyCustomLabel : Label
{
    public MyCustomLabel()
    {
        FontSize = 21;
    }

    /// <summary>
    /// CustomText is stored here, under the registered name TextTranslateProperty, with a null
    /// default.
    /// </summary>
    public static readonly BindableProperty TextTranslateProperty = BindableProperty.Create(
        nameof(TextTranslateProperty),
        typeof(string),
        typeof(MyCustomLabel),
        null);
    public string CustomText
    {
        get { return (string)GetValue(TextTranslateProperty); }
        set { SetValue(TextTranslateProperty, value); }
    }
    /// <summary>
    /// The cast makes the default a decimal; a plain double literal would not match the declared
    /// decimal type, and Create rejects mismatched defaults.
    /// </summary>
    public static readonly BindableProperty FromTimeProperty = BindableProperty.Create(
        nameof(FromTimeProperty),
        typeof(decimal),
        typeof(MyCustomLabel),
        (decimal)0.00);
    public decimal FromTime
    {
        get { return (decimal)GetValue(FromTimeProperty); }
        set { SetValue(FromTimeProperty, value); }
    }

    public static readonly BindableProperty ToTimeProperty = BindableProperty.Create(
        nameof(ToTimeProperty),
        typeof(decimal),
        typeof(MyCustomLabel),
        (decimal)0.00);
    public decimal ToTime
    {
        get { return (decimal)GetValue(ToTimeProperty); }
        set { SetValue(ToTimeProperty, value); }
    }
    public static readonly BindableProperty OrderShowProperty = BindableProperty.Create(
        nameof(OrderShowProperty),
        typeof(long),
        typeof(MyCustomLabel),
        0L);
    public long OrderShow
    {
        get { return (long)GetValue(OrderShowProperty); }
        set { SetValue(OrderShowProperty, value); }
    }
}
