/*
 * Holds two lists, SwedishEng and SwedishPer rows, each starting empty rather than null.
 */
using System.Collections.Generic;

namespace ZalvaZo.Portable.Data
{
    public class ResultSwedish
    {
        public List<SwedishEng> swedisheng = new List<SwedishEng>();

        public List<SwedishPer> swedishper = new List<SwedishPer>();

    }
}
