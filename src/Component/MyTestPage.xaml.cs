using System.Collections.ObjectModel;
using System.Windows.Input;
using Microsoft.Maui;
using Microsoft.Maui.Animations;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Compatibility;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Devices;
using ZalvaZo.Portable.AllDb;
using ZalvaZo.Portable.MakeTest;
using ZalvaZo.Portable.Utility;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Graphics;


#if ANDROID
using Android.Media;
using Android.Webkit;
using Microsoft.Maui.Handlers;
#endif



using Microsoft.Maui.Platform;
using System.Runtime.Versioning;
using static Microsoft.Maui.ApplicationModel.Permissions;
using static System.Net.Mime.MediaTypeNames;
using ClsAllDtl = ZalvaZo.Portable.AllDb.ClsAllDtl;
using ClsAllDtlDtl = ZalvaZo.Portable.AllDb.ClsAllDtlDtl;
using WebView = Microsoft.Maui.Controls.WebView;


namespace ZalvaZo.Portable.Component;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MyTestPage : ContentPage
{
    private readonly Task<bool> _initializationTask;
    private bool _shouldClose = false;
    public bool wait
    {
        get { return _wait; }
        set
        {
            _wait = value;
            OnPropertyChanged();
        }
    }

    public string mp3
    {
        get { return _mp3; }
        set
        {
            _mp3 = value;
            OnPropertyChanged();
        }
    }

    public int HeighOfWebview
    {
        get { return _HeighOfWebview; }
        set
        {
            _HeighOfWebview = value;
            OnPropertyChanged();
        }
    }

    public int IsAudioVideo { get { return _IsAudioVideo; } set { _IsAudioVideo = value; OnPropertyChanged(); } }


    public ICommand PlayMp3Command { get; }
    private string _mp3 { get; set; } = "";
    public int _HeighOfWebview = 60;
    private int _IsAudioVideo = 1;

    public ICommand PositionChangedCommand
    {
        get
        {
            return new Command<TimeSpan>(
       execute: (TimeSpan position) =>
       {
           CurrentPosition = position;
           if (CurrentPosition.TotalSeconds >= _PlayTo)
           {
               MyMedia1.PauseIt();
               MyMedia1.SeekTo(TimeSpan.FromSeconds(_PlayFrom));
           }
       });
        }
    }

    private TimeSpan CurrentPosition { get; set; }
    private double _PlayFrom;
    private double _PlayTo;
    private bool _wait;

    private ClsAllDtlDtl CurrentDtlDtl;

    public MyTestPage()
    {
        InitializeComponent();
        PlayMp3Command = new Command<ClsAllDtlDtl>(PlayMp3);
        BindingContext = this;
        _initializationTask = Task.FromResult(true);
    }

    public MyTestPage(long thisid)
    {
        InitializeComponent();
        PlayMp3Command = new Command<ClsAllDtlDtl>(PlayMp3);
        BindingContext = this;
        _initializationTask = LoadTest(thisid);
    }

    public MyTestPage(ClsAllDtl ThisContent2)
    {
        InitializeComponent();
        PlayMp3Command = new Command<ClsAllDtlDtl>(PlayMp3);
        BindingContext = this;
        _initializationTask = MakeTestForThisDtlTl(ThisContent2);
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        var result = await _initializationTask;

        if (!result)
        {
            _shouldClose = true;

            Dispatcher.Dispatch(() =>
            {
                ClosePage();
            });
        }
    }

    private async void ClosePage()
    {
        var LastPage = Navigation.NavigationStack.LastOrDefault();
        if (LastPage == this)
        {
            await DisplayAlert("Note", "Random test not Initiated please try again", "OK");
            await Navigation.PopAsync();
        }
    }



    private void PlayMp3(ClsAllDtlDtl dtl)
    {
        PlayThisMedia(dtl);
    }

    private async Task<bool> MakeTestForThisDtlTl(ClsAllDtl ThisContent1)
    {
        bool Rtn1 = true;
        if (ThisContent1 != null)
        {
            ObservableCollection<ClsAllDtlDtl> Lst1 = new ObservableCollection<ClsAllDtlDtl>();
            if (ThisContent1.Subtitle.LstTimeTxt.Count > 0)
            {
                for (int i = 0; i < ThisContent1.Subtitle.LstTimeTxt.Count; i++)
                {
                    ClsTimeText ThisTimeTxt = ThisContent1.Subtitle.LstTimeTxt[i];
                    Lst1.Add(new ClsAllDtlDtl()
                    {
                        OrderDtlDtl = i + 1,
                        IsAudioVideo = ThisContent1.IsAudioVideo.Value,
                        conversation_a = ThisContent1.conversation_a,
                        Txt = ClsUtil.HtmlToPlainText(ThisTimeTxt.Txt),
                        FromTime = Convert.ToDecimal(ThisTimeTxt.FromTime),
                        ToTime = Convert.ToDecimal(ThisTimeTxt.Totime)
                    });
                }

                Portable.MakeTest.ClsMakeTest ThisTest
                    = new Portable.MakeTest.ClsMakeTest();
                var RndLst2 = ThisTest.MakeTestMe(Lst1);
                foreach (var o in RndLst2)
                {
                    var thissent = new MyTestSentence
                    {
                        DtlDtl = o,
                        Margin = new Thickness(5, 10, 5, 10),
                        PlayThisMediCommand = this.PlayMp3Command
                    };
                    MyVerticalStack1.Children.Add(thissent);
                }
                if (RndLst2.Count > 0)
                {
                    PlayThisMedia(RndLst2[0]);
                }
            }
        }
        else
        {
            Rtn1 = false;
        }

        await Task.Delay(100);
        return await Task.FromResult(Rtn1);
    }

    private async Task<bool> LoadTest(long thisid)
    {
        bool Rtn1 = true;
        wait = true;
        await Task.Delay(100);
        ClsAllDtl thisAllDtl = new ClsAllDtl();
        ClsAllDtl ThisContent1 = await thisAllDtl.GetAllDbDtl(thisid);
        await MakeTestForThisDtlTl(ThisContent1);
        wait = false;
        await Task.Delay(100);
        return await Task.FromResult(Rtn1);
    }

    private async void PlayThisMedia(ClsAllDtlDtl itemSelected)
    {
        CurrentDtlDtl = itemSelected;
        mp3 = "";

        await Task.Delay(100);

        mp3 = itemSelected.conversation_a;
        IsAudioVideo = itemSelected.IsAudioVideo;


        if (itemSelected.IsAudioVideo == 1)
        {
            HeighOfWebview = 90;
        }
        else
        {
            HeighOfWebview = 280;
        }

        _PlayFrom = (double)itemSelected.FromTime - 3;
        if (_PlayFrom <= 0) { _PlayFrom = 0; };

        _PlayTo = (double)itemSelected.ToTime + 3;

        MyMedia1?.PauseIt();
        MyMedia1?.SeekTo(TimeSpan.FromSeconds(_PlayFrom));
        MyMedia1?.PlayIt(_PlayFrom);
    }

    private void MyTestEntery_OnAnswerAssess(object sender, bool e)
    {
        
    }
    
    private void onPronounce(object sender, TappedEventArgs e)
    {
       
    }

    protected override bool OnBackButtonPressed()
    {
        MyMedia1.ReleaseAll();
        MyMedia1.Handler?.DisconnectHandler();
        return base.OnBackButtonPressed();
    }

    protected override void OnDisappearing()
    {
        MyMedia1.ReleaseAll();
        MyMedia1.PauseIt();
        base.OnDisappearing();
    }
}
