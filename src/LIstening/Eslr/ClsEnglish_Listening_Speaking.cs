/*
 * Holds one listening-speaking item and copies each value it is given into the inherited
 * GeneralDetail fields: id into GId, title into GTitle, content into GContent and audio into GMp3.
 */
using ZalvaZo.Portable.CommonClass;
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.Listening.Eslr
{
    public class ClsEnglish_Listening_Speaking : GeneralDetail
	{
        int _id;
        string _title;
        string _TContent;
        public string _audio;



        public int id
        {
            get{
                return _id;}

                set{
                GId = value;
                _id = value;}
            }

         
        public string Title{
            get{
                return _title; }

                set{
             
               
                // The incoming value goes through EncDec.Decrypt2E before it is stored, so Title
                // and GTitle both return the converted text rather than the raw input.
                _title = EncDec.Decrypt2E(value);
                GTitle = _title;
                 
                  }
            }

        public string TContent{
            get{
              return _TContent;
                }

            set{
                _TContent = value;
                GContent = value;
                   }
            }
    
        public string audio { 
            get { return _audio; }
            set { _audio = value; GMp3 = value; }
        }

        public int TLevel { get; set; }

    }

}
