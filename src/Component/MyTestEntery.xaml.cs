/*
 * A MAUI content view that wraps an Entry named entry1 and binds its text, placeholder, password
 * flag and text color to this view's own bindable properties, so consumers set them on the view.
 * Each text change resets the color, raises TxtChanged and TextChangedCommand, then compares Text
 * with TextAnswer and publishes the result through AnswerAssess, OnAnswerAssess and
 * AnswerAssessCommand. Tapping an image runs speech recognition through a service resolved in the
 * constructor and writes any non-null result into the entry, which goes through the same
 * text-change path.
 */
using Microsoft.Maui.Controls;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;

using ZalvaZo.Portable.SpeachToText;


namespace ZalvaZo.Portable.Component
{
    public partial class MyTestEntery : ContentView, IDisposable
    {
        MySpeachToText ThisSpechToText;

        public MyTestEntery()
        {
            InitializeComponent();
            // Resolved once per instance and reused for every speech tap.
            ThisSpechToText = ServiceHelper.GetService<MySpeachToText>();
            // With source set to this, the entry follows the view's Text. BindingMode.Default
            // takes the mode of Entry.TextProperty, which is TwoWay, so typing also updates Text.
            entry1.SetBinding(Entry.TextProperty, new Binding("Text", mode: BindingMode.Default, source: this));

            entry1.SetBinding(Entry.PlaceholderProperty, new Binding("PlaceHolder", mode: BindingMode.Default, source: this));
            entry1.SetBinding(Entry.IsPasswordProperty, new Binding("IsPassword", mode: BindingMode.Default, source: this));
            // TwoWay, so a color set on the entry flows back into MyTextColor.
            entry1.SetBinding(Entry.TextColorProperty, new Binding("MyTextColor", mode: BindingMode.TwoWay, source: this));
        }

        /// <summary>
        /// The default color is computed once, when the static field is initialised, from the
        /// dark-mode flag at that moment. Later theme switches rely on the resets in the handlers
        /// below.
        /// </summary>
        public static readonly BindableProperty MyTextColorProperty =
            BindableProperty.Create(nameof(MyTextColor), typeof(Color), typeof(MyTestEntery), Utility.ClsUtil.MyDarkMode ? Colors.White : Colors.Black,BindingMode.TwoWay);

        public Color MyTextColor
        {
            get { return (Color)GetValue(MyTextColorProperty); }
            set { SetValue(MyTextColorProperty, value); }
        }



        public static readonly BindableProperty IsPasswordProperty =
            BindableProperty.Create(nameof(IsPassword), typeof(bool), typeof(MyTestEntery), false,BindingMode.TwoWay);
        public bool IsPassword
        {
            get { return (bool)GetValue(IsPasswordProperty); }

            set { SetValue(IsPasswordProperty, value); }
        }

        public static readonly BindableProperty TextProperty =
      BindableProperty.Create(nameof(Text), typeof(string), typeof(MyTestEntery), "", BindingMode.TwoWay);

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }


        public static readonly BindableProperty PlaceHolderProperty =
      BindableProperty.Create(nameof(PlaceHolder), typeof(string), typeof(MyTestEntery), "Say/Type", BindingMode.TwoWay);

        public string PlaceHolder
        {
            get { return (string)GetValue(PlaceHolderProperty); }
            set { SetValue(PlaceHolderProperty, value); }
        }


        public static readonly BindableProperty TextAnswerProperty =
      BindableProperty.Create(nameof(TextAnswer), typeof(string), typeof(MyTestEntery), "", BindingMode.TwoWay);

        public string TextAnswer
        {
            get { return (string)GetValue(TextAnswerProperty); }
            set { SetValue(TextAnswerProperty, value); }
        }

        public static readonly BindableProperty AnswerAssessProperty =
      BindableProperty.Create(nameof(AnswerAssess), typeof(bool), typeof(MyTestEntery), false, BindingMode.TwoWay);

        public bool AnswerAssess
        {
            get { return (bool)GetValue(AnswerAssessProperty); }
            set
            {
                SetValue(AnswerAssessProperty, value );
            }
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
        }

       
        public static readonly BindableProperty TextChangedCommandProperty =
    BindableProperty.Create(nameof(TextChangedCommand), typeof(ICommand), typeof(MyTestEntery), null, BindingMode.OneWay);

        public ICommand TextChangedCommand
        {
            get { return (ICommand)GetValue(TextChangedCommandProperty); }
            set { SetValue(TextChangedCommandProperty, value); }
        }
        public delegate void TxtChangedHandler(string sender);
        public event EventHandler<bool> OnAnswerAssess;

        public static readonly BindableProperty AnswerAssessCommandProperty =
    BindableProperty.Create(nameof(AnswerAssessCommand), typeof(ICommand), typeof(MyTestEntery), null, BindingMode.OneWay);

        public ICommand AnswerAssessCommand
        {
            get { return (ICommand)GetValue(AnswerAssessCommandProperty); }
            set { SetValue(AnswerAssessCommandProperty, value); }
        }

        public event TxtChangedHandler TxtChanged;
        private void entry1_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Overwrites any MyTextColor a consumer has set, on every keystroke.
            MyTextColor = Utility.ClsUtil.MyDarkMode? Colors.White:Colors.Black;
            // Subscribers get only the new text, not the old text or the sender.
            TxtChanged?.Invoke(e.NewTextValue);
            // The command receives a two-element array holding the new text first and the old text
            // second. It runs only when it is set and CanExecute returns true.
            if (TextChangedCommand?.CanExecute(new[] { e.NewTextValue, e.OldTextValue }) == true)
            {
                TextChangedCommand.Execute(new[] { e.NewTextValue, e.OldTextValue });
            }
         
        
                // The comparison ignores case and surrounding spaces: Text " Paris " against
                // TextAnswer "paris" becomes "paris" == "paris", so AnswerAssess is true. It is
                // recomputed on every change, including the clearing done before speech input.
                if (this.Text.Trim().ToLower() == TextAnswer.ToLower().Trim())
            {
                AnswerAssess = true;
                
            }
            else
            {
                AnswerAssess = false;
                
            }

            // Passes the handler's sender, not this view, as the event source.
            OnAnswerAssess?.Invoke(sender, AnswerAssess);
            if (AnswerAssessCommand?.CanExecute(AnswerAssess) == true)
            {
                AnswerAssessCommand?.Execute(AnswerAssess);
            }
        }

        public void Dispose()
        {
        }
        /// <summary>
        /// Only an Image sender starts recognition; any other sender only resets the color.
        /// </summary>
        private async void OnStartSpeechRecognitionClicked(object sender, TappedEventArgs e)
        {
            MyTextColor = Utility.ClsUtil.MyDarkMode ? Colors.White : Colors.Black;

            if (sender is Image ThisImgC)
            {
                // Disabling the image blocks further taps while recognition runs. It is re-enabled
                // after the scale-back.
                ThisImgC.IsEnabled = false;
                await ThisImgC.ScaleTo(1.2, 100, Easing.Linear);
                // Clearing first means a null result leaves the entry empty, and the clear itself
                // triggers a text-change evaluation.
                entry1.Text = "";

                var ss = await ThisSpechToText.StartSpeachToText(default);
                if (ss != null) { entry1.Text= ss; }
                await ThisImgC.ScaleTo(1, 100, Easing.Linear);
                ThisImgC.IsEnabled = true;
            }

        }

    }
}
