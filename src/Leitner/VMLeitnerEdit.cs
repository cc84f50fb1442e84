/*
 * A view model for the Leitner edit tab. On construction it fetches the user's Leitner boxes and
 * selects the first one, and that selection loads the box's flash cards into flashCards.
 * flashCardsBakup holds the unfiltered list, and Searchtext filters by question. Tapping a card,
 * or the add command, pushes the shared AddToLeitner page bound to a VMAddToLeitner, whose
 * callbacks put added or edited cards back into the lists. Delete asks for confirmation, posts to
 * the service and removes the card from the lists only on success.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using ZalvaZo.Portable.CommonClass;
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.LogIn;
using ZalvaZo.Portable.UIModels;


namespace ZalvaZo.Portable.Leitner;
class VMLeitnerEdit : VmBaseClass{

    public ObservableCollection<ClsLeinterBoxes> CategoriesData { get; set; }
   
    public Command<object> DeleteFromFlashCard { get; set; }

    public Command btnAddNew { get; set; }

    private string _Searchtext;

    /// <summary>
    /// Setting the text filters immediately; this setter raises Lessons, while SearchList raises
    /// flashCards itself.
    /// </summary>
    public string Searchtext
    {
        get { return _Searchtext; }
        set
        {
            _Searchtext = value;
            SearchList(_Searchtext);
            OnPropertyChanged("Lessons");
        }
    }
    /// <summary>
    /// A null text leaves the list as it is, and an empty text restores the full list. Otherwise
    /// matching ignores case: for example, "Ap" is lowered to "ap" and keeps questions such as
    /// "Apple" and "grape".
    /// </summary>
    private void SearchList(string str)
    {
        if (str == null) return;
        if (string.IsNullOrEmpty(str))
        {
            flashCards = flashCardsBakup;
        }
        else
        {
            // The filter runs on a worker thread, but Wait blocks until it is done, so flashCards
            // is replaced before the setter returns.
            Task.Run(() =>
            {
                var newitems = new ObservableCollection<ClsFlashCards>(flashCardsBakup.Where(itm => itm.Question.ToLowerInvariant().Contains(str.ToString().ToLower())).ToList());
                flashCards = new ObservableCollection<ClsFlashCards>(newitems);
                OnPropertyChanged(nameof(flashCards));
            }).Wait();
        }
        OnPropertyChanged(nameof(flashCards));
    }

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
            OnPropertyChanged(nameof(wait));

        }
    }

    /// <summary>
    /// A single page instance is reused for every add and edit; only its BindingContext changes.
    /// </summary>
    public AddToLeitner Editpg = new AddToLeitner();

    public ObservableCollection<ClsFlashCards> flashCards { get; set; } = new ObservableCollection<ClsFlashCards>();
    public ObservableCollection<ClsFlashCards> flashCardsBakup { get; set; } = new ObservableCollection<ClsFlashCards>();

    public VMLeitnerEdit()
    {
        // Not awaited, so the constructor returns before the boxes arrive, and the lists fill in
        // later through property notifications.
        InitializeAsync();

    }


    private async Task InitializeAsync()
    {
        wait = true;
        // The commands are created before the first await, so they already exist when the
        // constructor returns.
        DeleteFromFlashCard = new Command<object>(DeleteFromFlashCardClick);
        btnAddNew = new Command<string>(btnAddNewClick);

        string IdEnc = EncDec.Encrypt5E(ClsLoginedUser.Id.ToString().Trim(), EncDec.KeyForEncryptClassess2);

        ClsGeneralReturn<ObservableCollection<ClsLeinterBoxes>> rtn1 = new ClsGeneralReturn<ObservableCollection<ClsLeinterBoxes>>();
        
        ClsHttpCallA<string> hc = new ClsHttpCallA<string>();
        string rslt = "";

         rslt = await hc.CallHttp("LeitnerAuth/ListUserLeinterBoxes/" + IdEnc);
         rtn1 = rtn1.MakeClass(rslt);

        // Selecting the first box runs the SelectedItem setter, which starts loading that box's
        // cards.
        if (rtn1!=null &&rtn1.ThisReturnObject != null)
        {
            CategoriesData = rtn1.ThisReturnObject;
            if(CategoriesData.Count>0)
            SelectedItem = CategoriesData[0];
            else
            {
                wait = false;
                Utility.ClsUtil.ShowMessageMe("لیست لغات شما خالی میباشد ");
            }
            OnPropertyChanged(nameof(CategoriesData));
            OnPropertyChanged(nameof(SelectedItem));
        }

    }


    async void DeleteFromFlashCardClick(object obj) {

        var CurrentPage = Microsoft.Maui.Controls.Application.Current.MainPage;
        // The id is encrypted for the URL and parsed as plain digits (NumberStyles.None allows no
        // sign or spaces) to find the card in the shown list.
        var id1 = EncDec.Encrypt5E(obj.ToString(), EncDec.KeyForEncryptClassess2);
        long id = long.Parse(obj.ToString(),System.Globalization.NumberStyles.None);
        var item = flashCards.Where(e => e.FlashCardId == id).FirstOrDefault();


        // A copy of the card's text fields and sub-box is sent as the post body.
        ClsFlashCards itemFlashCard = new ClsFlashCards();
        itemFlashCard.SubBoxNumber = item.SubBoxNumber;
        itemFlashCard.IPA = item.IPA;
        itemFlashCard.Answer = item.Answer;
        itemFlashCard.Question = item.Question;

        if (await CurrentPage.DisplayAlert("Confirm Delete", "Are you sure you want Delete [ " + item.Question + " ] ?", "Yes", "No"))
        {
            ClsHttpPost<ClsGeneralReturn<ClsFlashCards>, ClsFlashCards> hp = new ClsHttpPost<ClsGeneralReturn<ClsFlashCards>, ClsFlashCards>();
            var rslt = await hp.CallHttp("LeitnerAuth/DeleteThisFlashcard/" + id1, itemFlashCard);
            // Treated as a failure when the HTTP status is not a success, the response is missing,
            // or ErrorCode is nonzero; the lists then stay as they were.
            if (hp.Response?.IsSuccessStatusCode != true || rslt?.ErrorCode != 0)
            {
                Utility.ClsUtil.ShowMessageMe(itemFlashCard.Question + " was not deleted! try again");
                return;
            }

            var toastErro = ServiceHelper.GetService<IToast>();
            toastErro.ShortToast(itemFlashCard.Question +" Deleted ");

            if (item != null)
            {
                // Removed from both lists; when no search is active they are the same collection,
                // so the second Remove finds nothing.
                flashCards.RemoveAt(flashCards.IndexOf(item));
                flashCardsBakup.Remove(item);
                OnPropertyChanged(nameof(flashCards));
            }
        }

    }

    ClsLeinterBoxes selectedItem;
    public ClsLeinterBoxes SelectedItem
    {
        get { return selectedItem; }
        set
        {
            selectedItem = value;
            LoadLeitner(value);
        }
    }

    ClsFlashCards _ItemSelected { get; set; }

    /// <summary>
    /// The setter opens the editor for the tapped card and then clears the backing field, so the
    /// getter returns null again.
    /// </summary>
    public ClsFlashCards ItemSelected { get
        {
            return _ItemSelected;
        }
        set
        {
            _ItemSelected = value;
            EditThis(value);
            _ItemSelected = null;
        }
    }

    async void EditThis(ClsFlashCards value)
    {
        if (value == null) return;
        long flashCardId = value.FlashCardId;
        wait = true;
        // The edit view model fetches the card synchronously here, before the page is pushed.
        VMAddToLeitner vm = new VMAddToLeitner(flashCardId);
        vm.onFlashCardChanged = FlashCardChanged;
        vm.onAfterAdd = FlashCardAdded;


        Editpg.BindingContext = vm;

       


        await Microsoft.Maui.Controls.Application.Current.MainPage.Navigation.PushAsync(Editpg);
        wait = false;
    }

    /// <summary>
    /// The card goes into flashCardsBakup too when a search shows a filtered list, so clearing the
    /// search still shows it.
    /// </summary>
    private void FlashCardAdded(ClsFlashCards flashcard1) {
        if (flashcard1 != null)
        {
            flashCards.Add(flashcard1);
            if (flashCardsBakup != flashCards) flashCardsBakup.Add(flashcard1);
        }
    }

    /// <summary>
    /// Give ClsFlashCards to update it on List
    /// </summary>
    /// <param name="flashcard1"></param>
    public void FlashCardChanged(ClsFlashCards flashcard1) {
        var item = flashCards.Where(e => e.FlashCardId == flashcard1.FlashCardId).FirstOrDefault();
        if (item != null)
        {
            // The card is replaced at the same index in both lists; the second replacement runs
            // only while a search has made them separate collections.
            flashCards[flashCards.IndexOf(item)] = flashcard1;
            if (flashCardsBakup != flashCards) flashCardsBakup[flashCardsBakup.IndexOf(item)] = flashcard1;
            OnPropertyChanged(nameof(flashCards));
        }

    }

    /// <summary>
    /// Called from the SelectedItem setter without awaiting. Both lists are set to the same fetched
    /// collection, so they share changes until a search replaces flashCards.
    /// </summary>
    private async Task LoadLeitner(ClsLeinterBoxes ThisItem)
    {
        if (ThisItem == null) 
        { wait = false; 
            return; }


        wait = true;
        var id = ClsLoginedUser.Id;
        string IdEnc = EncDec.Encrypt5E(id.ToString().Trim(), EncDec.KeyForEncryptClassess2);
        ClsHttpCallA<string> hc = new ClsHttpCallA<string>();
        string rslt = await hc.CallHttp("LeitnerAuth/GiveMeAllFlashCard/" + EncDec.Encrypt5E(id.ToString().Trim(), EncDec.KeyForEncryptClassess2) + "/" + EncDec.Encrypt5E(ThisItem.LeinterBoxesId.ToString().Trim(), EncDec.KeyForEncryptClassess2));

        ClsGeneralReturn<ObservableCollection<ClsFlashCards>> rtn1 = new ClsGeneralReturn<ObservableCollection<ClsFlashCards>>();
        rtn1 = rtn1.MakeClass(rslt);

        flashCards = rtn1.ThisReturnObject;
        flashCardsBakup = flashCards;
        OnPropertyChanged(nameof(flashCards));
        wait = false;


    }



    /// <summary>
    /// Opens the shared page in add mode; only onAfterAdd is wired, because in add mode OnSave
    /// never raises onFlashCardChanged.
    /// </summary>
    async void btnAddNewClick(string obj)
    {
        wait = true;
        VMAddToLeitner vm = new VMAddToLeitner();
        vm.onAfterAdd = FlashCardAdded;
        Editpg.BindingContext = vm;

        await Microsoft.Maui.Controls.Application.Current.MainPage.Navigation.PushAsync(Editpg);
        wait = false;
    }
}
