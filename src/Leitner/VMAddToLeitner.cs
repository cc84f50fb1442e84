/*
 * A view model for a form that adds a new flash card or edits an existing one. The constructor
 * used sets the mode: the id constructor loads the card in edit mode (1), and the other two use
 * add mode (2). The Save command validates Question, Answer and IPA, sends the card through
 * ClsFlashCards and, on success, shows a toast and reports the card through onAfterAdd or
 * onFlashCardChanged. A successful edit always closes the page. A successful add closes it only
 * when IsItModal is true; otherwise the form is cleared for the next card. The wait flag drives a
 * busy indicator.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using ZalvaZo.Portable.Component;
using ZalvaZo.Portable.CommonClass;
using ZalvaZo.Portable.Utility;
using ZalvaZo.Portable.UIModels;
using ZalvaZo.Portable.LogIn;






namespace ZalvaZo.Portable.Leitner;
public class VMAddToLeitner : VmBaseClass
{
    readonly ICommand IBackTo;
    /// <summary>
    /// Called after a successful add with the card the service returned; VMLeitnerEdit uses it to
    /// append to its lists.
    /// </summary>
    public Action<ClsFlashCards> onAfterAdd { get; set; }
    
    /// <summary>
    /// When true, closing pops a modal page; when false, closing goes to the Leitner menu, and a
    /// successful add keeps the form open.
    /// </summary>
    public bool IsItModal { get; set; }

    /// <summary>
    /// Called after a successful edit with the edited card, before the page closes.
    /// </summary>
    public Action<ClsFlashCards> onFlashCardChanged { get; set; }

    /// <summary>
    /// Edit mode: fetches the card synchronously by its encrypted id. If the response is null or
    /// empty, FlashCarditem stays null, and saving in edit mode then says the card was not loaded.
    /// </summary>
    public VMAddToLeitner(long Flashcardid) {
        wait = true;
        ISave = new Command(OnSave);
        IBackTo = new Command(OnBackTo);

        EditNewMode = 1;//Edit
        var rr = "";
        FetchBusiness.ClsHttpCallA<string> hc = new FetchBusiness.ClsHttpCallA<string>();
        var id = Flashcardid;
        // The id is encrypted before it goes into the URL path.
        var idenc = EncDec.Encrypt5E(id.ToString().Trim(), EncDec.KeyForEncryptClassess2);
        // Blocks the calling thread until the HTTP call finishes, so the fields are filled before
        // the constructor returns.
        Task.Run(async () => { rr = await hc.CallHttp("LeitnerAuth/GetThisFlashcard/" + idenc); }).Wait();
        // Replaces the default instance from the property initializer, so a failed fetch leaves no
        // card and the null check in OnSave catches it.
        FlashCarditem = null;
        if (rr != null && !string.IsNullOrEmpty(rr)) 
        {
            ClsGeneralReturn<ClsFlashCards> rt = new ClsGeneralReturn<ClsFlashCards>();
            rt = rt.MakeClass(rr);
            FlashCarditem = rt.ThisReturnObject;
            Question = FlashCarditem.Question;
            IPA = FlashCarditem.IPA;
            Answer = FlashCarditem.Answer;
        }
        wait = false;
    }
    /// <summary>
    /// Add mode with the fields prefilled; only this constructor sets IsItModal, so the other two
    /// close through menu navigation.
    /// </summary>
    public VMAddToLeitner( bool _IsItModal, string _Question, string _Answer, string _Ipa = "") {
        ISave = new Command(OnSave);
        IBackTo = new Command(OnBackTo);
        EditNewMode = 2;

        Question = _Question;
        Answer = _Answer;
        IPA = _Ipa;
        IsItModal = _IsItModal;
        
    }

    public VMAddToLeitner()
    {
        ISave = new Command(OnSave);
        IBackTo = new Command(OnBackTo);
        EditNewMode = 2;
    }

    async void OnBackTo(object obj)
    {
        await closethispage();
    }

    /// <summary>
    /// wait is set first and cleared on every early return, so the busy indicator does not stay on
    /// after a failure.
    /// </summary>
    async void OnSave(object obj) {
        wait = true;
        if (!IsValid())
        {
            wait = false;
            // The alert is queued on the main thread and not awaited, so the method returns at
            // once.
            MainThread.BeginInvokeOnMainThread(() => {
                Application.Current.MainPage.DisplayAlert("", "Data Is not valid! try again", "OK");
            });
            return;
        }


        // The toast and the callback run only when the service returned the added card; else the
        // form keeps what was typed. onAfterAdd receives that card.
        if (EditNewMode == 2) {
            ClsFlashCards flashCard = new ClsFlashCards();
            flashCard.Answer = this.Answer;
            flashCard.IPA = this.IPA;
            flashCard.Question = this.Question;
            // New cards start in sub-box 1.
            flashCard.SubBoxNumber = 1;
            var rslt = await flashCard.addtoflashcard(flashCard);
            // If rslt is null, rslt?.ErrorCode is null, which is not equal to 0, so the condition
            // is already true and rslt.ThisReturnObject is never read.
            if (rslt?.ErrorCode != 0 || rslt.ThisReturnObject == null)
            {
                wait = false;
                await Application.Current.MainPage.DisplayAlert("", flashCard.Question + " was not added! try again", "OK");
                return;
            }
            
            var toastErro = ServiceHelper.GetService<IToast>();
            toastErro.ShortToast(flashCard.Question + " was added");

            wait = false;

            if (IsItModal == false)
            {

                // Clears the inputs and moves focus back to the entry named QuestionTxt on the
                // current Shell page, so the next card can be typed straight away.
                this.Question = "";
                this.IPA = "";
                this.Answer = "";
                if (Shell.Current?.CurrentPage != null)
                {
                    var TxtName = Shell.Current?.CurrentPage?.FindByName<ZalvaZo.Portable.Component.MyEntery>("QuestionTxt");
                    TxtName?.Focus();
                }
            }
            else
            {


                await closethispage();
            }
            
            

            onAfterAdd?.Invoke(rslt.ThisReturnObject);
        }
        else { //Edit
            if (FlashCarditem == null)
            {
                wait = false;
                await Application.Current.MainPage.DisplayAlert("", "This card was not loaded! try again", "OK");
                return;
            }
            // The typed values are copied onto the loaded card, which keeps its FlashCardId for
            // the update call.
            FlashCarditem.Answer = this.Answer;
            FlashCarditem.IPA = this.IPA;
            FlashCarditem.Question = this.Question;
            var rslt = await FlashCarditem.UpdateThisFlashCard(FlashCarditem.FlashCardId, FlashCarditem);
            if (rslt?.ErrorCode != 0 || rslt.ThisReturnObject == null)
            {
                wait = false;
                await Application.Current.MainPage.DisplayAlert("", FlashCarditem.Question + " was not updated! try again", "OK");
                return;
            }
            var toastErro = ServiceHelper.GetService<IToast>();
            toastErro.ShortToast(FlashCarditem.Question + " was updated");
            await Task.Delay(2);
            wait = false;
            // The callback gets the edited FlashCarditem object, not the object the service
            // returned.
            onFlashCardChanged?.Invoke(FlashCarditem);
            await closethispage();
            
        }


    }


    /// <summary>
    /// Any exception from navigation is caught and ignored, so the save flow that calls this always
    /// finishes.
    /// </summary>
    private async Task closethispage()
    {
        try
        {
            if (IsItModal)
            {
                await Application.Current.MainPage.Navigation.PopModalAsync();
            }
            else
            {
                Portable.Utility.ClsUtil.GoToMenu("Leitner", true);
            }

        }
        catch (Exception)
        {
        }
    }


    public long _LeinterBoxesId { get; set; }

    public long LeinterBoxesId
    {
        get { return _LeinterBoxesId; }
        set { _LeinterBoxesId = value; OnPropertyChanged(nameof(LeinterBoxesId)); }
    }



    private ClsLeinterBoxes _SelectedItemLeinterBox;

    public ClsLeinterBoxes SelectedItemLeinterBox
    {
        get { return _SelectedItemLeinterBox; }
        set { _SelectedItemLeinterBox = value; OnPropertyChanged(nameof(SelectedItemLeinterBox)); }
    }


    public ObservableCollection<ClsLeinterBoxes> ListLeinterBox { get; set; } = new ObservableCollection<ClsLeinterBoxes>(); 

    bool _wait;

    public bool wait
    {
        get
        {
            return _wait;
        }
        set
        {
            _wait = value;
            
            // The change notice is posted to the main thread, so the bound busy indicator can
            // update even when wait is set from another thread.
            MainThread.BeginInvokeOnMainThread(() => { this.OnPropertyChanged("wait"); });

        }
    }
    public string _Question { get; set; }
    public string Question
    {
        get { return this._Question; }
        set
        {
            this._Question = value;
            this.OnPropertyChanged(nameof(Question));
        }
    }

    string _IPA { get; set; }
    public string IPA
    {
        get { return this._IPA; }
        set
        {
            this._IPA = value;
            this.OnPropertyChanged(nameof(IPA));
        }
    }


    string _Answer { get; set; }
    public string Answer {
        get { return this._Answer; }
        set
        {
            this._Answer = value;
            this.OnPropertyChanged(nameof(Answer));
        }
    }


    /// <summary>
    /// 2 means add and 1 means edit; OnSave treats any value other than 2 as edit.
    /// </summary>
    public int EditNewMode { get; set; } = 2;//add

    public ClsFlashCards FlashCarditem { get; set; } = new ClsFlashCards();

    public ClsFlashCards itemFlashCard = new ClsFlashCards();

    public ICommand BackTo => IBackTo;

    ICommand ISave;

    public ICommand Save => ISave;



    /// <summary>
    /// Question and Answer must be non-empty and shorter than 150 characters, while IPA may be
    /// empty and may be up to 150 characters. For example, a 150-character Answer fails but a
    /// 150-character IPA passes.
    /// </summary>
    public bool IsValid()
    {
        if (string.IsNullOrEmpty(this.Question) || string.IsNullOrEmpty(this.Answer))
        {
            return false;
        }
        if (this.Question.Length >= 150 || this.Answer.Length >= 150) { return false; }
        if (!string.IsNullOrEmpty(this.IPA))
        {
            if(this.IPA.Length>150) { return false; }
        }

        return true;
    }
}
