/*
 * Groups Italian-English rows in one list that starts empty rather than null.
 */
using System.Collections.Generic;

namespace ZalvaZo.Portable.Data
{
    public class ResultItalian
    {
        public List<ItalianEnglish> italianeng = new List<ItalianEnglish>();
    }
}
