/*
 * Supplies the writing menu's entries: two fixed ClsPageIndex items, keyed "1" and "2", held in a
 * ListPages collection whose setter raises a change notice for bindings.
 */
using System.Collections.ObjectModel;

namespace ZalvaZo.Portable.UIModels
{
    class VmMenuWriting : VmBaseClass
    {

        private ObservableCollection<ClsPageIndex> _listPages;

        public ObservableCollection<ClsPageIndex> ListPages
        {
            get { return _listPages; }
            set
            {
                _listPages = value;
                OnPropertyChanged("ListPages");
            }
        }

        public VmMenuWriting()
        {



                    ListPages = new ObservableCollection<ClsPageIndex>();
                    ListPages.Add(new ClsPageIndex()
                    {
                        _Name = "1", 
                        _Description="English Letter Writing",
                        _Img="imgletterWriting.jpg"
                    });

                    ListPages.Add(new ClsPageIndex()
                    {
                        _Name = "2",
                        _Description = "English Essay Writing",
                        _Img = "imgEssayWriting.jpg"
                    });


                    // Reassigning the same collection reruns the setter, so "ListPages" is raised
                    // here and again on the next line.
                    ListPages = ListPages;
                    OnPropertyChanged("ListPages");
    

               

        }
    }
}
