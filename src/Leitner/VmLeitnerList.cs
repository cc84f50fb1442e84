/*
 * A view model type with nothing in it but a parameterless constructor, so it only carries what
 * VmBaseClass supplies.
 */
using ZalvaZo.Portable;
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.UIModels;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ZalvaZo.Portable.LogIn;
using Microsoft.Maui.Controls;
using ZalvaZo.Portable.CommonClass;
using Newtonsoft.Json;

namespace ZalvaZo.Portable.Leitner
{
    public class VmLeitnerList : VmBaseClass
    {
        /// <summary>
        /// Holds the current card's IPA wrapped in slashes; the setter raises no change
        /// notification, so every writer raises OnPropertyChanged(nameof(Ipa)) itself.
        /// </summary>
        private string _Ipa;
        public string Ipa
        {
            get { return _Ipa; }
            set { _Ipa = value;
                
            }
        }
        /// <summary>
        /// Always set as opposites: true/false while a card is shown, false/true when the box has
        /// no cards or the last card has been answered.
        /// </summary>
        public bool ISVisibleContent { get; set; } = true;
        public bool NotISVisibleContent { get; set; }

        public Command btnClick { get; set; }
        public Command btnAddNew { get; set; }
        public Command btnList { get; set; }

        /// <summary>
        /// Cards of the selected box, replaced on each load; flashCardsIndex is the position of
        /// CurrentFlashCard within it.
        /// </summary>
        private ObservableCollection<ClsFlashCards> flashCards = new ObservableCollection<ClsFlashCards>();
        public ObservableCollection<ClsLeinterBoxes> CategoriesData { get; set; }
       
        private Int32 flashCardsIndex = 0;
        public  ClsFlashCards CurrentFlashCard { get; set; }
        /// <summary>
        /// Created once with the view model, so every btnAddNew click pushes this same page
        /// instance.
        /// </summary>
        public AddToLeitner pgAddToLeitner = new AddToLeitner(); 

        public VmLeitnerList()
        {
            // Not awaited; the three commands are assigned before the first await, so they already
            // exist when the constructor returns.
            InitializeAsync();
        }

        private async Task InitializeAsync()
        {
            try
            {
                
                wait = true;
                btnClick = new Command<string>(ButtonClick);
                btnAddNew = new Command<string>(btnAddNewClick);
                btnList = new Command<string>(btnListClick);
                wait = true;
                // The user id is encrypted with Encrypt5E and sent as a URL path segment.
                var Uid = EncDec.Encrypt5E(ClsLoginedUser.Id.ToString().Trim(), EncDec.KeyForEncryptClassess2);
               var aReturn=new ClsGeneralReturn<ObservableCollection<ClsLeinterBoxes> > ();

                 var httpGet = new ClsHttpCallA<string>();
                 string myReturn = "";
                 myReturn = await httpGet.CallHttp($"LeitnerAuth/ListUserLeinterBoxes/{Uid}", "", "", "" );
                 aReturn = aReturn.MakeClass(myReturn);

                if (aReturn != null && aReturn.ThisReturnObject != null)
                {
                     CategoriesData = aReturn.ThisReturnObject;
                    if (CategoriesData.Count > 0)
                    {
                        // Goes through the SelectedItem setter, which loads this box's study
                        // cards.
                        SelectedItem = CategoriesData[0];
                    }
                    OnPropertyChanged(nameof(CategoriesData));
                }
                wait = false;
            }
            catch (Exception e)
            {
                wait = false;
            }

            // Clears wait on every path, including the exception path.
            wait = false;
        }


        private async void btnListClick(string obj)
        {
            wait = true;
            // A new edit page is built for each click.
            var myPage = new LeitnerEdit();
            await Application.Current.MainPage.Navigation.PushAsync(myPage);
            wait = false;
        }
        private async void btnAddNewClick(string obj)
        {
            wait = true;
            await Application.Current.MainPage.Navigation.PushAsync(pgAddToLeitner);
            wait = false;
        }

        private ClsLeinterBoxes selectedItem;
        public ClsLeinterBoxes SelectedItem
        {
            get { return selectedItem; }
            set
            {
                // Choosing the box already selected does nothing; a different box starts
                // LoadLeitner without awaiting it.
                if (selectedItem != value)
                {
                    selectedItem = value;
                    LoadLeitner(value);
                }
            }
        }

        private async void LoadLeitner(ClsLeinterBoxes ThisItem)
        {
            if (ThisItem == null)
                return;

            wait = true;

            var httpGet = new ClsHttpCallA<string>();

            // The user id and the box id are encrypted separately, and each becomes its own path
            // segment.
            var fvResult = await httpGet.CallHttp($"LeitnerAuth/GiveMeFlashCardForStudy/{EncDec.Encrypt5E(ClsLoginedUser.Id.ToString().Trim(), EncDec.KeyForEncryptClassess2)}/{EncDec.Encrypt5E(ThisItem.LeinterBoxesId.ToString().Trim(), EncDec.KeyForEncryptClassess2)}", "", "", "");
            var aReturn = new ClsGeneralReturn<ObservableCollection<ClsFlashCards>>();
            flashCards = new ObservableCollection<ClsFlashCards>();
            aReturn = aReturn.MakeClass(fvResult);
            flashCards =aReturn.ThisReturnObject;
            if (flashCards.Count > 0)
            {
                // Each load starts again at the first card; an IPA of "kæt" is shown as "/kæt/".
                flashCardsIndex = 0;
                CurrentFlashCard = flashCards[flashCardsIndex];
                Ipa = "/" + CurrentFlashCard.IPA + "/";

                ISVisibleContent = true;
                NotISVisibleContent = false;
                OnPropertyChanged(nameof(ISVisibleContent));
                OnPropertyChanged(nameof(NotISVisibleContent));
                OnPropertyChanged(nameof(flashCards));
                OnPropertyChanged(nameof(CurrentFlashCard));
                OnPropertyChanged(nameof(Ipa));
            }
            else
            {
                // The empty-box flags are set on the main thread.
                MainThread.BeginInvokeOnMainThread(async () =>
                {                    
                    ISVisibleContent = false;
                    NotISVisibleContent = true;
                    OnPropertyChanged(nameof(ISVisibleContent));
                    OnPropertyChanged(nameof(NotISVisibleContent));

                });
            }
            
           
            wait = false;
        }

        public async void ButtonClick(string value)
        {
            try
            {


                wait = true;

                var KeyForSingnalR = EncDec.Encrypt5E(JsonConvert.SerializeObject(CurrentFlashCard), EncDec.KeyForEncryptClassess2);


                var httpGet = new ClsHttpPost<string, ClsFlashCards>();

                // The command parameter names the answer given; it is encrypted into the path, and
                // the current card is posted as the body.
                var fvResult = await httpGet.CallHttp($"LeitnerAuth/INowDontKnow/{EncDec.Encrypt5E(ClsLoginedUser.Id.ToString().Trim(), EncDec.KeyForEncryptClassess2)}/{EncDec.Encrypt5E(value.ToString().Trim(), EncDec.KeyForEncryptClassess2)}", CurrentFlashCard);
                // On an empty reply the current card stays, so the same card can be answered
                // again.
                if (string.IsNullOrEmpty(fvResult))
                {
                    wait = false;
                    Utility.ClsUtil.ShowMessageMe("Your answer was not saved! try again");
                    return;
                }

                // With 3 cards, answers at index 0 and 1 move to 1 and 2; at index 2 this test (2
                // < 2) fails, and the empty view is shown instead.
                if (flashCardsIndex < (flashCards.Count - 1))
                {
                    flashCardsIndex++;
                    CurrentFlashCard = flashCards[flashCardsIndex];
                    Ipa = "/" + CurrentFlashCard.IPA + "/";
                }
                else
                {
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        ISVisibleContent = false;
                        NotISVisibleContent = true;
                        OnPropertyChanged(nameof(ISVisibleContent));
                        OnPropertyChanged(nameof(NotISVisibleContent));

                    });
                }

                // Hides the answer so the next card starts with only its question showing.
                AnswerLabelIsVisible = false;
                OnPropertyChanged(nameof(CurrentFlashCard));
                OnPropertyChanged(nameof(AnswerLabelIsVisible));
                OnPropertyChanged(nameof(Ipa));
                wait = false;
            }
            catch (Exception e)
            {
                wait = false;
            }
        }

        /// <summary>
        /// Writes an edit made from the study card into the card shown.
        /// </summary>
        public void FlashCardChanged(ClsFlashCards flashcard)
        {
            CurrentFlashCard.Question = flashcard.Question;
            CurrentFlashCard.IPA = flashcard.IPA;
            CurrentFlashCard.Answer = flashcard.Answer;
            // Ipa is stored apart from the card, so it is rebuilt from the edited IPA.
            Ipa = "/" + CurrentFlashCard.IPA + "/";
            OnPropertyChanged(nameof(CurrentFlashCard));
            OnPropertyChanged(nameof(Ipa));
        }

        public bool _AnswerLabelIsVisible;
        public bool AnswerLabelIsVisible
        {
            get
            {
                return _AnswerLabelIsVisible;
            }

            set
            {
                _AnswerLabelIsVisible = value;
                OnPropertyChanged(nameof(AnswerLabelIsVisible));
            }
        }

        private bool _wait;
        /// <summary>
        /// Busy flag set before and cleared after each server call or navigation; the setter
        /// notifies the view every time.
        /// </summary>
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
    }
}
