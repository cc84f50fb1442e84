/*
 * Holds one listening item. Each setter stores its value in a local field and copies it into the
 * matching GeneralDetail member, so code that works with the base type sees the same id, title,
 * audio and content.
 */
using ZalvaZo.Portable.CommonClass;
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.LIstening.RealListening
{
    public class ClsRealListening : GeneralDetail
    {

        int _id;
        public int id
        {
            get
            {
                return _id;
            }
            set
            {
                GId = value;
                _id = value;

            }

        }


        string _title;
        public string title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
                GTitle = _title;
            }
        }



        public string _audio;
        public string audio
        {
            get
            {
                return _audio;
            }
            set
            {
                _audio = value;
                GMp3 = value;
            }
        }



        public string _Mycontent;
        public string Mycontent
        {
            get
            {
                return _Mycontent;
            }
            set
            {
                // The incoming value is passed through EncDec.Decrypt2E first. Both the getter and
                // GContent return that result, not the value as it was assigned.
                _Mycontent = EncDec.Decrypt2E(value);
                GContent = _Mycontent;
            }
        }
    }

}
