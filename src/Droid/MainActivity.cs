/*
 * Starts the app as its Android launcher activity and hosts the shared Xamarin.Forms App. It
 * handles screen size and orientation changes itself rather than being recreated.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace Arawn.Droid
{
    [Activity(Label = "Arawn", Icon = "@drawable/icon", Theme = "@style/MainTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(bundle);

            // Forms.Init has to run before new App() so the shared pages can be built.
            global::Xamarin.Forms.Forms.Init(this, bundle);
            LoadApplication(new App());
        }
    }
}
