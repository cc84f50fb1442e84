/*
 * Loads the logged-in user's invoices for a bound list. The constructor starts the load without
 * waiting for it. The user id is encrypted and sent to Users/GetAllInvoice. Only invoices with a
 * payment reference are kept, sorted newest payment first. The result then replaces ListPages,
 * whose setter notifies the UI.
 */
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.LogIn;
using ZalvaZo.Portable.UIModels;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Maui.ApplicationModel;
namespace ZalvaZo.Portable.Invoice
{


    public class VMListAlInvoice : VmBaseClass
    {
        private bool _wait;
        public bool wait
        {
            get { return _wait; }
            set
            {
                _wait = value;

                // داخل بلوک MainThread قرار می‌گیرد
                Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(() =>
                {
                    OnPropertyChanged(nameof(wait));
                });
            }
        }
        private ObservableCollection<ClsInvoice> _listPages;
        public ObservableCollection<ClsInvoice> ListPages
        {
            get => _listPages;
            set
            {
                _listPages = value;
                OnPropertyChanged(nameof(ListPages));
            }
        }
        private ClsInvoice _ItemSelected;
        public ClsInvoice ItemSelected
        {
            get => _ItemSelected;
            set
            {
                _ItemSelected = value;
                // The selection is cleared to null right after it is handled and the change is
                // raised. The list then shows nothing selected, and tapping the same invoice again
                // sets a new value.
                if (value != null)
                {
                    NavigateDetail(_ItemSelected);
                }
                _ItemSelected = null;
                OnPropertyChanged(nameof(ItemSelected));
            }
        }
        private void NavigateDetail(ClsInvoice itemSelected)
        {
        }
        public VMListAlInvoice()
        {
            // InitializeAsync is async void, so the constructor returns at once, and ListPages
            // stays null until the server answers.
            InitializeAsync();

        }
        private async void InitializeAsync()
        {
            ClsGeneralReturn<ObservableCollection<ClsInvoice>> rtn1 = new ClsGeneralReturn<ObservableCollection<ClsInvoice>>();
            ObservableCollection<ClsInvoice> thisReturnObject1 = new ObservableCollection<ClsInvoice>();
            // The user id is trimmed, encrypted with Encrypt5E and KeyForEncryptClassess2, and
            // appended as a URL path segment.
            var encstr = ZalvaZo.Portable.CommonClass.EncDec.Encrypt5E(ZalvaZo.Portable.LogIn.ClsLoginedUser.Id.ToString().Trim(),
                ZalvaZo.Portable.CommonClass.EncDec.KeyForEncryptClassess2);
            ClsHttpCallA<ClsGeneralReturn<ObservableCollection<ClsInvoice>>> httpcall1 = new ClsHttpCallA<ClsGeneralReturn<ObservableCollection<ClsInvoice>>>();
            rtn1 = await httpcall1.CallHttp("Users/GetAllInvoice" + "/" + encstr, "", "", "");
            // If the call returns nothing or has no list, ListPages is left as it was, null on
            // first load.
            if (rtn1 != null && rtn1.ThisReturnObject != null)
            {
                // Invoices whose DargahPaiedReference is null or empty are dropped. The rest are
                // ordered by PaiedTime descending, so the latest payment comes first.
                var sortrtn = rtn1.ThisReturnObject.Where(itm => !string.IsNullOrEmpty(itm.DargahPaiedReference)).OrderByDescending(e => e.PaiedTime).ToList();


                ObservableCollection<ClsInvoice> ListOfItems = new ObservableCollection<ClsInvoice>(sortrtn);
                ListPages = ListOfItems;




            }
        }

    }
}
