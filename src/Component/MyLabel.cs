/*
 * Extends Label with four extra bindable values, CustomText, FromTime, ToTime and Order, which the
 * label only stores and exposes for binding; none of them changes what the label draws.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;
using Microsoft.Maui.Platform;

namespace ZalvaZo.Portable.Component
{
    public class MyLabel : Label
    {
		/// <summary>
		/// CustomText is stored under this field, so code that binds it must use
		/// TexTranslatetProperty; it reads null until set.
		/// </summary>
		public static readonly BindableProperty TexTranslatetProperty = BindableProperty.Create(
		 nameof(CustomText),
		 typeof(string),
		 typeof(MyLabel),
		 null,
		 BindingMode.TwoWay);


		public string CustomText
		{
			set { SetValue(TexTranslatetProperty, value); }
			get { return (string)GetValue(TexTranslatetProperty); }
		}
		/// <summary>
		/// The default is written as 0m so the boxed value is a decimal, matching the (decimal)
		/// unbox in the FromTime getter.
		/// </summary>
		public static readonly BindableProperty FromTimeProperty = BindableProperty.Create(
          nameof(FromTime),
          typeof(decimal),
          typeof(MyLabel),
          0m,
          BindingMode.TwoWay);


        public decimal FromTime
        {
            set { SetValue(FromTimeProperty, value); }
            get { return (decimal)GetValue(FromTimeProperty); }
        }
        public static readonly BindableProperty ToTimeProperty = BindableProperty.Create(
          nameof(ToTime),
          typeof(decimal),
          typeof(MyLabel),
          0m,
          BindingMode.TwoWay);


        public decimal ToTime
        {
            set { SetValue(ToTimeProperty, value); }
            get { return (decimal)GetValue(ToTimeProperty); }
        }
        /// <summary>
        /// The 0L literal keeps the boxed default a long, matching the (long) unbox in the Order
        /// getter.
        /// </summary>
        public static readonly BindableProperty OrderProperty = BindableProperty.Create(
          nameof(Order),
          typeof(long),
          typeof(MyLabel),
          0L,
          BindingMode.TwoWay);


        public long Order
        {
            set { SetValue(OrderProperty, value); }
            get { return (long)GetValue(OrderProperty); }
        }                
    }
}
