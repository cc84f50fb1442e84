using ZalvaZo.Portable;
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.UIModels;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using ZalvaZo.Portable.LogIn;
using Microsoft.Maui.Controls;
using ZalvaZo.Portable.CommonClass;

namespace ZalvaZo.Portable.Leitner
{
    /// <summary>
    /// Tab view model with no state or commands of its own; it only inherits what VmBaseClass
    /// provides.
    /// </summary>
    public class VMLeitnerTabMain : VmBaseClass
    {
        public VMLeitnerTabMain() { }
    }
}
