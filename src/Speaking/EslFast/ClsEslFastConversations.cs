/*
 * Conversation record that fills GId, GContent, GTitle and GMp3 from its setters.
 */
using System;

namespace ZalvaZo.Portable.Speaking.EslFast
{
    public class ClsEslFastConversations: ZalvaZo.Portable.Utility.GeneralDetail
    {
        private int _id;
        public int id { get { return _id; } set{ _id = value; GId=value; } }
        public int Category1ID { get; set; }
        public int Category2ID { get; set; }
        public string Category1Name { get; set; }
        public string Category2Name { get; set; }
        public string levels { get; set; }
       private string _MyContent;
        /// <summary>
        /// GTitle is the content with every "&lt;br&gt;" removed, plus "...": "Hi&lt;br&gt;there"
        /// gives "Hithere...". A null value throws at Replace after GContent has already been set.
        /// </summary>
        public string MyContent { get { return _MyContent; } set { _MyContent = value; GContent = value; GTitle = value.Replace("<br>",""); GTitle += "..."; } }
        private string _AudioURL;
        public string AudioURL {get { return _AudioURL; } set {_AudioURL = value; GMp3 =value; } }
    }
}
