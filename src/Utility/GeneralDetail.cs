/*
 * Data holder for one content item: title, text, audio, image, caption and chapter, plus two
 * sub-objects that the constructor creates so they are non-null on a new instance.
 */
using System;

namespace ZalvaZo.Portable.Utility
{
    public class GeneralDetail
    {

        public int GId { set; get; }

        public String GTitle { set; get; }

        public String GContent { set; get; }

        public String GMp3 { set; get; }

        public String GImageTitle { set; get; }

        public String GCaption { set; get; }

        public string GChapter { get; set; }

        public ClsSubVideoSrt GsubVideo { set; get; }

        public ClsSub2 Gsub2 { get; set; }

        
        public GeneralDetail()
        {

            GsubVideo = new ClsSubVideoSrt();
            Gsub2 = new ClsSub2();

        }


    }
}
