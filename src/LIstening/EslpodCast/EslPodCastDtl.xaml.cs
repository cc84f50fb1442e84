/*
 * Content page whose constructor only builds its XAML-declared layout.
 */
using ZalvaZo.Portable.Component;

namespace ZalvaZo.Portable.Listening.EslpodCast;

public partial class EslPodCastDtl : ContentPage
{
   public EslPodCastDtl()
   {
      // Named elements from the XAML exist only after this call.
      InitializeComponent();
   }
}
