/*
 * Wraps an inner Entry, entry1, in a reusable view that exposes Text, PlaceHolder and IsPassword
 * as bindable properties and forwards them to the entry through bindings set up in the
 * constructor. Typing flows back into Text, and each text change is reported twice: first through
 * TxtChanged with the new text, then through TextChangedCommand with new and old text.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.Xaml;
using System.Windows.Input;
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;
using Microsoft.Maui.Platform;
using Microsoft.Maui.ApplicationModel;

namespace ZalvaZo.Portable.Component
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyEntery : ContentView, IDisposable
    {
        public static readonly BindableProperty IsPasswordProperty = BindableProperty.Create(
        nameof(IsPassword),
        typeof(bool),
        typeof(MyEntery),
        false,
        BindingMode.TwoWay);

        public MyEntery()
        {
            // Must run before the bindings below, because it creates entry1 from the XAML markup.
            InitializeComponent();
            // Entry.Text binds two-way by default, so typing in entry1 writes back to this view's
            // Text, and setting Text updates the entry.
            entry1.SetBinding(Microsoft.Maui.Controls.Entry.TextProperty, new Binding("Text", BindingMode.Default, source: this));
            entry1.SetBinding(Microsoft.Maui.Controls.Entry.PlaceholderProperty, new Binding("PlaceHolder", BindingMode.Default, source: this));

            entry1.SetBinding(Microsoft.Maui.Controls.Entry.IsPasswordProperty, new Binding("IsPassword", BindingMode.Default, source: this));
        }

        public bool IsPassword
        {
            set { SetValue(IsPasswordProperty, value); }
            get { return (bool)GetValue(IsPasswordProperty); }
        }
        public static readonly BindableProperty TextProperty = BindableProperty.Create(
           nameof(Text),
           typeof(string),
           typeof(MyEntery),
           "",
           BindingMode.TwoWay);


        public string Text
        {
            set { SetValue(TextProperty, value); }
            get { return (string)GetValue(TextProperty); }
        }
        /// <summary>
        /// When no placeholder is set, the entry shows this default text.
        /// </summary>
        public static readonly BindableProperty PlaceHolderProperty = BindableProperty.Create(
          nameof(PlaceHolder),
          typeof(string),
          typeof(MyEntery),
          "Search ",
          BindingMode.TwoWay);
        public string PlaceHolder
        {
            set { SetValue(PlaceHolderProperty, value); }
            get { return (string)GetValue(PlaceHolderProperty); }
        }
        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
        }

        public ICommand TextChangedCommand
        {
            set { SetValue(TextChangedCommandProperty, value); }
            get { return (ICommand)GetValue(TextChangedCommandProperty); }
        }

        /// <summary>
        /// With no command set, a text change only raises TxtChanged.
        /// </summary>
        public static readonly BindableProperty TextChangedCommandProperty =
            BindableProperty.Create(nameof(TextChangedCommand), typeof(ICommand), 
                typeof(MyEntery), null, BindingMode.OneWay);

        public event TxtChangedHandler TxtChanged;

        /// <summary>
        /// The command argument is a string array with the new text at index 0 and the old text at
        /// index 1, built once for CanExecute and again for Execute. Execute runs only when
        /// CanExecute returns true; a null command yields null, which fails the == true check.
        /// </summary>
        private void entry1_TextChanged(object sender, TextChangedEventArgs e)
        {
            TxtChanged?.Invoke(e.NewTextValue);
            if (TextChangedCommand?.CanExecute(new[] { e.NewTextValue, e.OldTextValue }) == true)
                TextChangedCommand.Execute(new[] { e.NewTextValue, e.OldTextValue });
        }

        public void Dispose()
        {
        }
    }
}
