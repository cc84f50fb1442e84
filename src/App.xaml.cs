using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
        }

        protected override Window CreateWindow(IActivationState activationState) => new(new AppShell());

        /// <summary>Applies the theme the user chose last, which ClsUtil.ChangeTheme saved.</summary>
        protected override async void OnStart() => ClsUtil.ChangeTheme(await SecureStorage.GetAsync("theme"));
    }
}
