/*
 * Describes one radio station and loads the list of stations from the server. FetchAllRadio
 * requests the RadioAuth/ListAllRadio route as a string, passes any non-empty reply to
 * ClsGeneralReturn.MakeClass, and returns its ThisReturnObject.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.Utility;
using Microsoft.Maui;


namespace ZalvaZo.Portable.Radio
{

    public class ClsRadio
    {
        public string SorceNameOfImage { get; set; } = "playnew.png";
        public int Id { get; set; }
        public string RadioName { get; set; }
        public string RadioDescription { get; set; }
        public string RadioPicture { get; set; }
        public string RadioStreamAddress { get; set; }
        public int RadioOrder { get; set; }
        public bool RadioActive { get; set; }

        public ClsRadio()
        {
        }

        public async Task<ObservableCollection<ClsRadio>> FetchAllRadio()
        {
            ClsGeneralReturn<ObservableCollection<ClsRadio>> ret = new ClsGeneralReturn<ObservableCollection<ClsRadio>>();
			string allcomment = await new ClsHttpCallA<string>().CallHttp("RadioAuth/ListAllRadio", "", "", "");

            // An empty reply skips MakeClass and gives a new empty collection, so callers still
            // receive a collection.
            if (allcomment!="")
                return await Task.FromResult(ret.MakeClass(allcomment).ThisReturnObject);
            else
                return await Task.FromResult(new ObservableCollection<ClsRadio>());

        }
    }
}
