/*
 * Base view-model that raises change notifications through SetProperty and keeps
 * ScreenWidthInPixels in step with the main display. The constructor computes the width first and
 * then checks login. When the user is logged out, it pops the navigation stack to root, goes to
 * the login menu and leaves IsValid false, so callers can test IsValid before loading data.
 * ChkInternet polls network access until internet is present and pushes a connection page at most
 * once.
 */
using System;
using System.Collections.Generic;
using ZalvaZo.Portable.Type1;
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.UIModels;


public class VmBaseClass : System.ComponentModel.INotifyPropertyChanged
{
	double _screenWidthInPixels;
	public double ScreenWidthInPixels { get { return _screenWidthInPixels; } set { SetProperty(ref _screenWidthInPixels, value); } }
	public VmBaseClass()
	{		
		// Recompute the width whenever the display changes, such as on rotation. The static event
		// holds this view-model only weakly, and drops the handler once the view-model is gone.
		var self = new WeakReference<VmBaseClass>(this);
		EventHandler<Microsoft.Maui.Devices.DisplayInfoChangedEventArgs> changed = null;
		changed = (sender, e) => { if (self.TryGetTarget(out var vm)) vm.OnMainDisplayInfoChanged(sender, e); else Microsoft.Maui.Devices.DeviceDisplay.MainDisplayInfoChanged -= changed; };
		Microsoft.Maui.Devices.DeviceDisplay.MainDisplayInfoChanged += changed;
		CalculateAll();

		// This check runs after CalculateAll, so the width is already set even when the view-model
		// ends up invalid.
		if(!ClsUtil.IsLogined()) {
			if(Application.Current.MainPage != null)
				Application.Current.MainPage.Navigation.PopToRootAsync();
			ClsUtil.GoToMenu("login", true);
			IsValid = false;
			return;
		}
		IsValid = true;
	}
	private void CalculateAll()
	{
		//----کد خوانده شده از موبایل 
		var mainDisplayInfo = Microsoft.Maui.Devices.DeviceDisplay.MainDisplayInfo;
		//---جهت صفحه
		var orientation = mainDisplayInfo.Orientation;
		//---جرخش
		var rotation = mainDisplayInfo.Rotation;
		//---عدرض صفحه
		var width = mainDisplayInfo.Width;
		//---طول صفحه
		var height = mainDisplayInfo.Height;
		//---دنیسیتی
		var density = mainDisplayInfo.Density;

		// Pixels divided by density give device-independent units, which are then scaled by 0.99.
		// For example, 1080 pixels at density 2.625 give about 411.4, and the result is about
		// 407.3.
		ScreenWidthInPixels = (width /density )* 0.99;
	}
	private void OnMainDisplayInfoChanged(object sender, Microsoft.Maui.Devices.DisplayInfoChangedEventArgs e) => CalculateAll();

	public bool IsValid { get;
		set;
		}

	//--نمایش لود کردن اطلاعات
	bool isBusy;
	public bool IsBusy
	{
		get => isBusy;
		set { SetProperty(ref isBusy, value); }

	}


	//-عنوان صفحه
	string title = string.Empty;
	public string Title
	{
		get => title;
		set { SetProperty(ref title, value); }
	}

	/// <summary>
	/// Returns false and raises nothing when the value equals the stored one. Otherwise it stores
	/// the value, runs onChanged, then notifies with the caller's property name.
	/// </summary>
	protected bool SetProperty<T>(ref T backingStore, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = "", Action onChanged = null)
    {
		if (EqualityComparer<T>.Default.Equals(backingStore, value))
			return false;

		backingStore = value;
		onChanged?.Invoke();
		OnPropertyChanged(propertyName);
		return true;
	}

    #region INotifyPropertyChanged
    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
	protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
	{
		if (PropertyChanged == null)
			return;
		PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
	}
    #endregion


    void ChkInternet()
    {
        var current = Connectivity.NetworkAccess;
        PgInternetConnection ckinternet = new PgInternetConnection();
        ckinternet.isShows = false;//--برای اینکه بار اول پیغام نمایش داده شود
        while (current != NetworkAccess.Internet)
        {
            current = Connectivity.NetworkAccess;
            if (current == NetworkAccess.Internet)
                break;
            // The push runs on the main thread, and isShows is set inside the same callback, so
            // later queued callbacks do not push the page again.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                if(!ckinternet.isShows)
				    Application.Current.MainPage.Navigation.PushModalAsync(ckinternet);
                ckinternet.isShows = true;
            });
        }
    }
}
