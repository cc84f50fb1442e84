/*
 * Code-behind for a page whose click handlers pass previous/next navigation to an assigned view
 * model, or call ClsUtil.ShowDic.
 */
using ZalvaZo.Portable.Component;
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.Type1;

public partial class PgType1Detail : ContentPage
{
   /// <summary>
   /// Never set here; callers must assign it before NextClick or PrevClick runs, or those handlers
   /// throw.
   /// </summary>
   public VMPgType1Detail<GeneralDetail> ViewModel;
   public PgType1Detail()
   {
      InitializeComponent();
   }
   private void DicClick(object sender, EventArgs e)
   {
      ClsUtil.ShowDic("", true);
   }
   private void NextClick(object sender, EventArgs e)
   {
      ViewModel.Next();
   }
   private void PrevClick(object sender, EventArgs e)
   {
      ViewModel.Prev();
   }
}
