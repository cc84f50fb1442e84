/*
 * Bundles one Oal8, LongMan and MHM entry, each created empty up front.
 */
namespace ZalvaZo.Portable.Data
{
    public class ResultsOfReturn
    {
        public Oal8 OalEntry = new Oal8();
        public LongMan longman = new LongMan();
        public MHM MhmEntry = new MHM();

    }
}
