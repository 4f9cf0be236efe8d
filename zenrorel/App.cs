/*
 * Sets the app id and the shared Theme values, turning off three modules and styling pages and
 * lists, then builds a root view model titled from the theme and wraps it in a navigation frame
 * whose root becomes the main page.
 */
using valbezo;
using valbezo.Navigation;
using System.Reflection;
using Xamarin.Forms;
using Messe.ViewModel;
using valbezo.Common;
using valbezo.ViewModel;

namespace zenrorel {
	public class App : XApp {
		public App () {
			Id = AppId.zenrorel;


			Theme.AppOwner = "WelreRix Berufsorientierung Nord";
			Theme.AppTitle = "WelreRix zenrorel";
			Theme.HasModuleWorkFlow = false;
			Theme.HasModuleTechnik = false;
			Theme.HasModuleProgrammDetails = false;

			Theme.HasLanguageBar = true;

			Theme.PageBackgroundColor = Color.Transparent;
			// The image path is the inherited AssetFolder prefix joined directly to the file name.
			Theme.PageBackgroundImage = AssetFolder + "back.png";
			Theme.TabPageHeaderTextColor = Color.Black;
			Theme.TabPageBackgroundColor = Color.Transparent;

			Theme.ListGroupDividerColor = Color.Transparent;
			Theme.ListCell1TextColor = Color.Black;
			Theme.ListCell1BackgroundColor = Color.White;
			Theme.ListCell1Opacity = 1;
			Theme.ListCell2TextColor = Color.White;
			Theme.ListCell2BackgroundColor = Color.FromHex("f7a600");
			Theme.ListHeaderTextColor = Color.White;
			Theme.ListHeaderBackgroundColor = Color.FromHex("f7a600");
			Theme.ListSeparatorColor = Color.Transparent;

			// Runs after Theme.AppTitle is assigned, so the view model receives the configured
			// title.
			RootViewModel = new FairListViewModel(Theme.AppTitle);


			MainPage = new NavigationFrame(RootViewModel).Root;
		}

		protected override void OnStart () {
			base.OnStart();
		}




		public override Assembly SpecificAssembly {
			get {
				// Reports the assembly that defines Resources, found through its reflected type
				// info.
				return typeof(Resources).GetTypeInfo().Assembly;
			}
		}

		protected override void OnSleep () {
		}

		protected override void OnResume () {
		}

	}
}
