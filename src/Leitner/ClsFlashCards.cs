/*
 * Holds one flash card's text, notes and scheduling dates, and sends cards to a remote service
 * over HTTP POST. Adding posts to a path carrying the logged-in user's id. Editing posts to a path
 * carrying the card id, encrypted with a shared key. Both await the call and return the service's
 * wrapped result.
 */
using System;
using System.Threading.Tasks;

namespace ZalvaZo.Portable.Leitner
{
    public class ClsFlashCards
    {
        public long LeinterBoxesId { get; set; }
        [System.ComponentModel.DataAnnotations.Key]
        public long FlashCardId { get; set; }
        public int _SubBoxNumber { get; set; }
        public int SubBoxNumber { get; set; }
        public string Question { get; set; }
        public string IPA { get; set; }
        public string Answer { get; set; }
        public string UserNote { get; set; }
        public string UserExample { get; set; }
        /// <summary>
        /// Both dates default to the moment the object is constructed.
        /// </summary>
        public DateTime DueDate { get; set; } = DateTime.Now;
        public DateTime LastReview { get; set; } = DateTime.Now;
        public async System.Threading.Tasks.Task<ClsGeneralReturn<ClsFlashCards>> addtoflashcard(ClsFlashCards clsFlashCards)
        {


            // The card posted is the argument, not necessarily the instance this method is called
            // on.
            return await new FetchBusiness.ClsHttpPost<ClsGeneralReturn<ClsFlashCards>, ClsFlashCards>()
                .CallHttp("LeitnerAuth/AddThisFlashcard/" + ZalvaZo.Portable.LogIn.ClsLoginedUser.Id.ToString(), clsFlashCards);
        }


        public async Task<ClsGeneralReturn<ClsFlashCards>> UpdateThisFlashCard(long ThisFlashCardId, ClsFlashCards clsFlashCards)
        {





            return await new FetchBusiness.ClsHttpPost<ClsGeneralReturn<ClsFlashCards>, ClsFlashCards>()
                .CallHttp("LeitnerAuth/EditThisFlashcard/" + CommonClass.EncDec.Encrypt5E(ThisFlashCardId.ToString().Trim(), CommonClass.EncDec.KeyForEncryptClassess2)
                , clsFlashCards);
        }

    }

}
