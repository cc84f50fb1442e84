/*
 * Displays one flash card: a question word with its IPA and a hidden answer, plus buttons for
 * pronouncing, dictionary lookup, media search, editing and speech practice. The hosting list sets
 * bindable properties, and OnPropertyChanged pushes them into the named XAML elements; the
 * constructor copies their defaults once, because no change notification fires for a default
 * value. Setting the question text also clears the speech result and starts a remote image fetch.
 * The know and don't-know commands and their parameters are forwarded straight to the two buttons
 * by property-changed callbacks. The pronounce, dictionary, media and edit handlers share one
 * semaphore and one activity indicator.
 */
using System;
using System.Threading.Tasks;
using ZalvaZo.Portable.CommonClass;
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.GeneralDictionary;
using ZalvaZo.Portable.SpeachToText;
using ZalvaZo.Portable.Utility;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Storage;

namespace ZalvaZo.Portable.Leitner;

[XamlCompilation(XamlCompilationOptions.Compile)]

public partial class CardView1 : ContentView
{
    /// <summary>
    /// Identifies the card in storage; it is never shown, only passed to VMAddToLeitner when the
    /// edit page opens.
    /// </summary>
    public static readonly BindableProperty FlashCardIdProperty =
        BindableProperty.Create("FlashCardId", typeof(long),
            typeof(long), null, BindingMode.OneWay);

    public long FlashCardId
    {
        get => (long)GetValue(FlashCardIdProperty);
        set
        {
            SetValue(FlashCardIdProperty, value);
        }
    }

    /// <summary>
    /// The default is an empty string rather than null, so Setimage can trim it. Each change also
    /// resets SpeechTextLabel and fetches a new image.
    /// </summary>
    public static readonly BindableProperty QuestionLabelTxtProperty =
        BindableProperty.Create("QuestionLabelTxt", typeof(string),
            typeof(Label), "",BindingMode.OneWay);

    public string QuestionLabelTxt
    {
        get => (string)GetValue(QuestionLabelTxtProperty);
        set => SetValue(QuestionLabelTxtProperty, value);
    }

    public static readonly BindableProperty QuestionLabelTextColorProperty =
       BindableProperty.Create("QuestionLabelTextColor", typeof(Color),
           typeof(Label), Colors.Blue, BindingMode.OneWay);

    public Color QuestionLabelTextColor
    {
        get => (Color)GetValue(QuestionLabelTextColorProperty);
        set => SetValue(QuestionLabelTextColorProperty, value);
    }

    /// <summary>
    /// OnPropertyChanged matches on the registered PropertyName string, here
    /// "QuestionFontSizeProperty", not on the C# property name, so both must stay as they are to
    /// keep the label in sync.
    /// </summary>
    public static readonly BindableProperty QuestionFontSizeProperty =
     BindableProperty.Create("QuestionFontSizeProperty", typeof(int), typeof(Label), 15,BindingMode.OneWay);

    public int QuestionFontSize
    {
        get => (int)GetValue(QuestionFontSizeProperty);
        set => SetValue(QuestionFontSizeProperty, value);
    }

    public static readonly BindableProperty IpaLabelTxtProperty =
    BindableProperty.Create("IpaLabelTxt", typeof(string), typeof(Label), "Ipa", BindingMode.OneWay);
    public string IpaLabelTxt
    {
        get => (string)GetValue(IpaLabelTxtProperty);
        set => SetValue(IpaLabelTxtProperty, value);
    }

    public static readonly BindableProperty IpaLabelTextColorProperty =
        BindableProperty.Create("IpaLabelTextColor", typeof(Color), typeof(Label), Colors.Blue, BindingMode.OneWay);

    public Color IpaLabelTextColor
    {
        get => (Color)GetValue(IpaLabelTextColorProperty);
        set => SetValue(IpaLabelTextColorProperty, value);
    }

    public static readonly BindableProperty IpaLabelFontSizeProperty =
        BindableProperty.Create("IpaLabelFontSizeProperty", typeof(int), typeof(Label), 15,BindingMode.OneWay);

    public int IpaLabelFontSize
    {
        get => (int)GetValue(IpaLabelFontSizeProperty);
        set => SetValue(IpaLabelFontSizeProperty, value);
    }

    public static readonly BindableProperty AnswerLabelTxtProperty =
    BindableProperty.Create("AnswerLabelTxt", typeof(string), typeof(Label), "Answer", BindingMode.OneWay);

    public string AnswerLabelTxt
    {
        get => (string)GetValue(AnswerLabelTxtProperty);
        set => SetValue(AnswerLabelTxtProperty, value);
    }

    public static readonly BindableProperty AnswerLabelTextColorProperty =
      BindableProperty.Create("AnswerLabelTextColor", typeof(Color), typeof(Label), Colors.Blue, BindingMode.OneWay);

    public Color AnswerLabelTextColor
    {
        get => (Color)GetValue(AnswerLabelTextColorProperty);
        set => SetValue(AnswerLabelTextColorProperty, value);
    }

    /// <summary>
    /// Drives AnswerLayout rather than the label itself. The default false keeps the answer hidden
    /// until the card is tapped, and onFrameTapped flips it on each tap.
    /// </summary>
    public static readonly BindableProperty AnswerLabelIsVisibleProperty =
    BindableProperty.Create("AnswerLabelIsVisible", typeof(bool), typeof(Label),false,BindingMode.OneWay);

    public bool AnswerLabelIsVisible
    {
        get => (bool)GetValue(AnswerLabelIsVisibleProperty);
        set => SetValue(AnswerLabelIsVisibleProperty, value);
    }

    public static readonly BindableProperty QuestionPronounceIsVisibleProperty =
    BindableProperty.Create("QuestionPronounceIsVisible", typeof(bool), typeof(Image), true, BindingMode.OneWay);

    public bool QuestionPronounceIsVisible
    {
        get => (bool)GetValue(QuestionPronounceIsVisibleProperty);
        set => SetValue(QuestionPronounceIsVisibleProperty, value);
    }

    public static readonly BindableProperty ShowInDictionaryIsVisibleProperty =
BindableProperty.Create("AnswerLabelIsVisible", typeof(bool), typeof(Button), false, BindingMode.OneWay);

    public bool ShowInDictionaryIsVisible
    {
        get => (bool)GetValue(ShowInDictionaryIsVisibleProperty);
        set => SetValue(ShowInDictionaryIsVisibleProperty, value);
    }

    /// <summary>
    /// One colour shared by five elements: the main layout, the button layout and the three
    /// buttons. The constructor and OnPropertyChanged both set that same list.
    /// </summary>
    public static readonly BindableProperty BackgroundColorThisProperty =
          BindableProperty.Create("BackgroundColorThis", typeof(Color),
              typeof(Frame), Colors.Gray, BindingMode.OneWay);

    public Color BackgroundColorThis
    {
        get => (Color)GetValue(BackgroundColorThisProperty);
        set => SetValue(BackgroundColorThisProperty, value);
    }

    public static readonly BindableProperty TextColorThisProperty =
         BindableProperty.Create("TextColorThis", typeof(Color),
             typeof(Frame), Colors.Black, BindingMode.OneWay);

    public Color TextColorThis
    {
        get => (Color)GetValue(TextColorThisProperty);
        set => SetValue(TextColorThisProperty, value);
    }

    /// <summary>
    /// The value is copied onto ButtonKnow by CommandKnowUpdated, so the button's Command binding
    /// is set from outside rather than from the XAML.
    /// </summary>
    public static readonly BindableProperty CommandKnowProperty =
       BindableProperty.Create("CommandKnow", typeof(System.Windows.Input.ICommand),
           typeof(CardView1), null, BindingMode.TwoWay, null, CommandKnowUpdated);
    public System.Windows.Input.ICommand CommandKnow
    {
        get => (System.Windows.Input.ICommand)GetValue(CommandKnowProperty);
        set => SetValue(CommandKnowProperty, value);
    }

    /// <summary>
    /// A null or non-ICommand value fails the pattern match and leaves the button's previous
    /// command in place.
    /// </summary>
    static void CommandKnowUpdated(BindableObject sender, object oldValue, object newValue)
    {
        CardView1 control = sender as CardView1;
        if (control != null)
        {
            if (newValue is System.Windows.Input.ICommand _command) control.ButtonKnow.Command = _command;
        }
    }

    public static readonly BindableProperty CommandKnowParameterProperty =
        BindableProperty.Create("CommandKnowParameter", typeof(object),
            typeof(CardView1), null, BindingMode.TwoWay, null, CommandKnowParameterUpdated);
    public object CommandKnowParameter
    {
        get => GetValue(CommandKnowParameterProperty);
        set => SetValue(CommandKnowParameterProperty, value);
    }

    /// <summary>
    /// A null parameter is ignored, so the button keeps its last CommandParameter rather than being
    /// cleared.
    /// </summary>
    static void CommandKnowParameterUpdated(BindableObject sender, object oldValue, object newValue)
    {
        CardView1 control = sender as CardView1;
        if (control != null)
            if (newValue != null) control.ButtonKnow.CommandParameter = newValue;
    }

    public static readonly BindableProperty CommandDontKnowProperty =
       BindableProperty.Create("CommandDontKnow", typeof(System.Windows.Input.ICommand),
           typeof(CardView1), null, BindingMode.TwoWay, null, CommandDontKnowUpdated);
    public System.Windows.Input.ICommand CommandDontKnow
    {
        get => (System.Windows.Input.ICommand)GetValue(CommandDontKnowProperty);
        set => SetValue(CommandDontKnowProperty, value);
    }

    /// <summary>
    /// Mirrors CommandKnowUpdated for ButtonDontKnow, with the same rule that a null value leaves
    /// the old command.
    /// </summary>
    static void CommandDontKnowUpdated(BindableObject sender, object oldValue, object newValue)
    {
        CardView1 control = sender as CardView1;
        if (control != null)
        {
            if (newValue is System.Windows.Input.ICommand _command) control.ButtonDontKnow.Command = _command;
        }
    }

    public static readonly BindableProperty CommandDontKnowParameterProperty =
        BindableProperty.Create("CommandDontKnowParameter", typeof(object),
            typeof(CardView1), null, BindingMode.TwoWay, null, CommandDontKnowParameterUpdated);
    public object CommandDontKnowParameter
    {
        get => GetValue(CommandDontKnowParameterProperty);
        set => SetValue(CommandDontKnowParameterProperty, value);
    }

    static void CommandDontKnowParameterUpdated(BindableObject sender, object oldValue, object newValue)
    {
        CardView1 control = sender as CardView1;
        if (control != null)
            if (newValue != null) control.ButtonDontKnow.CommandParameter = newValue;
    }

    /// <summary>
    /// One edit page per card view, reused on every edit; onEdit replaces its BindingContext each
    /// time before pushing it.
    /// </summary>
    public AddToLeitner Editpg = new AddToLeitner();
    public ClsPronSound cpron = new ClsPronSound();
   
    /// <summary>
    /// Resolved from the service container in the constructor and used only by the speech practice
    /// handler.
    /// </summary>
    private MySpeachToText ThisSpechToText;

    public  CardView1()
    {
        InitializeComponent();
        this.ThisSpechToText = ServiceHelper.GetService<MySpeachToText>();

        // OnPropertyChanged only runs when a value changes, so the defaults are applied here by
        // hand. Without this the answer layout, pronounce image and colours would keep their XAML
        // values until the first change.
        this.AnswerLabel.TextColor = AnswerLabelTextColor;
        this.AnswerLayout.IsVisible =AnswerLabelIsVisible;
        this.IpaLabelTextColor = IpaLabelTextColor;
        this.IpaLabel.FontSize = IpaLabelFontSize;
        this.QuestionLabelTextColor = QuestionLabelTextColor;
        this.QuestionLabel.FontSize = QuestionFontSize;
        this.ImgPronounce.IsVisible = QuestionPronounceIsVisible;
        this.ShowInDictionary.IsVisible=ShowInDictionaryIsVisible;
        this.MainLayout.BackgroundColor = BackgroundColorThis;
        this.ButtonLayout.BackgroundColor = BackgroundColorThis;
        this.ButtonKnow.BackgroundColor = BackgroundColorThis;
        this.ButtonDontKnow.BackgroundColor = BackgroundColorThis;
        this.ShowInDictionary.BackgroundColor = BackgroundColorThis;
        this.ShowInDictionary.TextColor = TextColorThis;

    }

    /// <summary>
    /// Each bindable property is routed to the control that shows it. The branches are independent
    /// ifs, so a name matches at most the branches registered with that same string.
    /// </summary>
    protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
        base.OnPropertyChanged(propertyName);
        if (propertyName != null)
        {
            if (propertyName == IpaLabelTxtProperty.PropertyName) IpaLabel.Text = IpaLabelTxt;
            if (propertyName == IpaLabelTextColorProperty.PropertyName) IpaLabel.TextColor = IpaLabelTextColor;
            if (propertyName == IpaLabelFontSizeProperty.PropertyName) IpaLabel.FontSize = IpaLabelFontSize;
            if (propertyName == AnswerLabelTxtProperty.PropertyName) AnswerLabel.Text = AnswerLabelTxt;
            // A new question invalidates the previous speech result and image, so both are reset
            // here, and the image fetch starts without awaiting.
            if (propertyName == QuestionLabelTxtProperty.PropertyName)
            {
                QuestionLabel.Text = QuestionLabelTxt;
                SpeechTextLabel.Text = "";
                Setimage(QuestionLabelTxt);

            }
            if (propertyName == QuestionLabelTextColorProperty.PropertyName) QuestionLabel.TextColor = QuestionLabelTextColor;
            if (propertyName == QuestionFontSizeProperty.PropertyName) QuestionLabel.FontSize = QuestionFontSize;
            if (propertyName == AnswerLabelTextColorProperty.PropertyName) AnswerLabel.TextColor = AnswerLabelTextColor;
            if (propertyName == AnswerLabelIsVisibleProperty.PropertyName) AnswerLayout.IsVisible = AnswerLabelIsVisible;
            if (propertyName == QuestionPronounceIsVisibleProperty.PropertyName) ImgPronounce.IsVisible = QuestionPronounceIsVisible;
            if (propertyName == ShowInDictionaryIsVisibleProperty.PropertyName) ShowInDictionary.IsVisible = ShowInDictionaryIsVisible;
            if (propertyName == BackgroundColorThisProperty.PropertyName)
            {
                this.MainLayout.BackgroundColor = BackgroundColorThis;
                this.ButtonLayout.BackgroundColor = BackgroundColorThis;
                this.ButtonKnow.BackgroundColor = BackgroundColorThis;
                this.ButtonDontKnow.BackgroundColor =BackgroundColorThis;
                this.ShowInDictionary.BackgroundColor=BackgroundColorThis;
            }
            if (propertyName == TextColorThisProperty.PropertyName)
            {
                this.ShowInDictionary.TextColor = TextColorThis;
            }


        }
    }

    /// <summary>
    /// Toggling AnswerLabelIsVisible reaches AnswerLayout through OnPropertyChanged. Cancelling
    /// running animations first lets a rapid second tap restart the flip from 180 degrees to 0 over
    /// 400 ms instead of fighting the first.
    /// </summary>
    private async void onFrameTapped(object sender, EventArgs e)
    {
        AnswerLabelIsVisible = !AnswerLabelIsVisible;
        this.CancelAnimations();
        this.RotationY = 180;
        await this.RotateYTo(0, 400, Easing.Linear);
    }

    /// <summary>
    /// One permit shared by pronounce, dictionary, media and edit, so only one of these card
    /// actions runs at a time. Each waits for it asynchronously, so the UI thread stays free for
    /// the action that holds it.
    /// </summary>
    private System.Threading.SemaphoreSlim semaphore = new System.Threading.SemaphoreSlim(1, 1);

    private async void onPronounce(object sender, EventArgs e)
    {
        // Waits for the shared permit, so a tap during another card action queues instead of
        // running alongside it.
        await semaphore.WaitAsync();
        try
        {
            activityindicatorset(true);
            // The short delay yields to the UI thread so the indicator can appear before the HTTP
            // call starts.
            await Task.Delay(1);

            ClsHttpCallA<ClsPronSound> callA = new ClsHttpCallA<ClsPronSound>();
            // Asks the server for a sound record for the raw question text. A usable result needs
            // a non-empty UsSound URL, which is played through the audio service from position 0.
            ClsPronSound ResultSound = await callA.CallHttp("GeneralDicAuth/FindSound/" + QuestionLabelTxt, "", "", "");

            if (ResultSound != null && !string.IsNullOrEmpty(ResultSound?.UsSound))
            {
                var ThisPlayer = ServiceHelper.GetService<IAudioPlayerService>();
                if (ThisPlayer != null)
                {
                    ThisPlayer.PlayAudioFromUrl(ResultSound.UsSound, 0);
                    await Task.Delay(1);
                }
            }
            else
            {
                // Without a recorded sound, the word is spoken with platform text-to-speech. If no
                // speech engine is available, the exception becomes a toast.
                try
                {
                    await Microsoft.Maui.Media.TextToSpeech.Default.SpeakAsync(QuestionLabelTxt);
                }
                catch (Exception x)
                {
                    ServiceHelper.GetService<IToast>().ShortToast("Please install/active text to speach");
                }
            }
            this.activityindicatorset(false);
        }
        finally
        {
            // Releasing in finally returns the permit even if the HTTP call or playback throws, so
            // later card actions are not blocked for good.
            semaphore.Release();
        }
    }

    /// <summary>
    /// Runs from OnPropertyChanged without the semaphore, so it can overlap the other card actions.
    /// The trimmed word is encrypted with Encrypt5E before going into the URL, and the reply is
    /// expected as a Base64 image.
    /// </summary>
    private async void Setimage(string thisstr)
    {
        activityindicatorset(true);
        ClsHttpCallA<String> callA = new ClsHttpCallA<String>();
        string enc = EncDec.Encrypt5E(thisstr.Trim(), EncDec.KeyForEncryptClassess2);
        string AnswerResult = await callA.CallHttp("NewVocabAllAuth/GetImageForThisWord/" + enc, "", "", "");
        if (!string.IsNullOrEmpty(AnswerResult))
        {
            byte[] Base64Stream = Convert.FromBase64String(AnswerResult);
            // The factory makes a new MemoryStream over the same bytes on each call, so the image
            // can reload its stream without reading a disposed one.
            this.xfImage.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(Base64Stream));
            this.imgsection.IsVisible = true;
        }
        else
        {
            // An empty reply clears the previous card's picture, so a stale image is not left
            // showing under the new word.
            this.xfImage.Source = null;
            this.imgsection.IsVisible = true;
        }
        activityindicatorset(false);
    }
    private async void onShowInDictionary(object sender, EventArgs e)
    {
        await semaphore.WaitAsync();
        try
        {
            activityindicatorset(true);
            // ShowDic is not awaited, so the indicator turns off as soon as the call returns.
            ClsUtil.ShowDic(QuestionLabelTxt, true);
            activityindicatorset(false);
        }
        finally
        {
            semaphore.Release();
        }
    }
    private async void onShowMedia(object sender, EventArgs e)
    {
        // The button is disabled for the whole search, so a tap that lands while a search is
        // running fails this check and does nothing.
        if (this.ShowMedia.IsEnabled)
        {

            await semaphore.WaitAsync();
            try
            {
                this.ShowMedia.IsEnabled = false;
                activityindicatorset(true);
                // Uses the text the label shows, trimmed, rather than QuestionLabelTxt.
                await ClsUtil.SearchWordInAll(QuestionLabel.Text.Trim());
                this.ShowMedia.IsEnabled = true;
                activityindicatorset(false);
            }
            finally
            {
                semaphore.Release();
            }


        }
    }

    private async void onEdit(object sender, EventArgs e)
    {
        // An enabled indicator means some card action is in progress, so the edit is skipped
        // rather than queued.
        if (this.activityindicator.IsEnabled) return;
        await semaphore.WaitAsync();
        try
        {
            activityindicatorset(true);

            // The view model is built for this card's id, and its callback sends saved changes to
            // FlashCardChanged.
            VMAddToLeitner vMAddToleitner = new VMAddToLeitner(this.FlashCardId);

            vMAddToleitner.onFlashCardChanged = new Action<ClsFlashCards>(this.FlashCardChanged);
            this.Editpg.BindingContext = vMAddToleitner;
            // Only the push is awaited, so the permit and indicator are freed once the page is
            // shown, not when the user finishes editing.
            await Microsoft.Maui.Controls.Application.Current.MainPage.Navigation.PushAsync(Editpg);
            return;
        }
        catch (Exception x)
        {
            return;
        }
        finally
        {
            semaphore.Release();
            this.activityindicatorset(false);
        }
    }

    /// <summary>
    /// The labels follow the study list's bindings, so the edit goes into the card shown there.
    /// </summary>
    public void FlashCardChanged(ClsFlashCards flashcards)
    {
        (BindingContext as VmLeitnerList)?.FlashCardChanged(flashcards);
    }

    public void activityindicatorset(bool th)
    {
        // Enabled, running and visible always move together. onEdit reads IsEnabled as the busy
        // flag.
        this.activityindicator.IsEnabled = th;
        this.activityindicator.IsRunning = th;
        this.activityindicator.IsVisible = th;
    }

    private async void OnStartSpeechRecognitionClicked(object sender, EventArgs e)
    {
        SpeechTextLabel.Text = "";
        try
        {
            string speechtxt = "";
            // An empty or null result leaves the label blank; any exception during recognition is
            // caught below and also clears it.
            string resultstr = await this.ThisSpechToText.StartSpeachToText();
            SpeechTextLabel.Text = "";
            // A null label text becomes an empty string, so normalization never receives null.
            string question = QuestionLabel.Text ?? "";
            question = ClsUtil.NormalizeSentence(question);

            if (!string.IsNullOrEmpty(resultstr))
            {
                // Both sides go through the same NormalizeSentence and are then compared ignoring
                // case. So if normalization leaves "Apple" and "apple" unchanged, the two match
                // and are shown in green as correct.
                if (ClsUtil.NormalizeSentence(resultstr).Equals(question, StringComparison.OrdinalIgnoreCase))
                {
                    speechtxt = "Correct : " + resultstr;
                    SpeechTextLabel.TextColor = Colors.Green;
                }
                else
                {
                    // A wrong answer shows what was heard and the expected question, split by " #
                    // ", in red.
                    speechtxt = "Incorrect : " + resultstr + " # " + QuestionLabel.Text;
                    SpeechTextLabel.TextColor = Colors.Red;
                }
                SpeechTextLabel.Text = speechtxt;
            }

        }
        catch (Exception x)
        {
            SpeechTextLabel.Text = "";
        }
    }
}
