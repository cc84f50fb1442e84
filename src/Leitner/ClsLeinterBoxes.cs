/*
 * A named, keyed box owned by a user id, holding its flash cards.
 */
using System.Collections.Generic;

namespace ZalvaZo.Portable.Leitner
{
   public class ClsLeinterBoxes
    {
        [System.ComponentModel.DataAnnotations.Key]
        public long LeinterBoxesId { get; set; }
        public string LeinterBoxesName { get; set; }
        public long UserId { get; set; }
        /// <summary>
        /// A public field that starts as an empty list, so it is not null after construction.
        /// </summary>
        public List<ClsFlashCards> flashCards = new List<ClsFlashCards>();


    }

    

}
