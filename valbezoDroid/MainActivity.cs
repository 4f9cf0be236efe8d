using Android.App;
using Android.OS;
using Plugin.Toasts;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace valbezo.Droid
{
    /// <summary>
    /// The app's start on Android: sets up Forms and the platform's services, then loads the app.
    /// </summary>
    [Activity(Label = "zenrorel", MainLauncher = true)]
    public class MainActivity : FormsApplicationActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            Forms.Init(this, bundle);
            DependencyService.Register<IPlatformService, PlatformService_Android>();
            DependencyService.Register<ICultureInfo, CultureInfo_Android>();
            DependencyService.Register<IToastNotificator, ToastNotificatorImplementation>();
            LoadApplication(new zenrorel.App());
        }
    }
}
