using System;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using Xamarin.Forms;
using valbezo.Common;
using valbezo.Model;
using valbezo.ViewModel;

namespace valbezo
{
    /// <summary>
    /// Base of every app: its id, theme, organiser item, root view model and data service address.
    /// </summary>
    public abstract class XApp : Application
    {
        private AppItem _Item;

        public XApp()
        {
            Theme = new Theme();
        }

        public new AppId Id { get; set; }

        public Theme Theme { get; set; }

        public string AssetFolder
        {
            get { return Device.OnPlatform("", "", "Assets/"); }
        }

        public PageViewModel RootViewModel { get; set; }

        /// <summary>
        /// The app's own assembly: it holds Resources and the embedded Item.json.
        /// </summary>
        public abstract Assembly SpecificAssembly { get; }

        /// <summary>
        /// The organiser, read from Item.json embedded in SpecificAssembly on first use.
        /// </summary>
        public AppItem Item
        {
            get
            {
                if (_Item == null)
                {
                    var name = SpecificAssembly.GetManifestResourceNames().First(o => o.EndsWith("Item.json"));
                    using (var stream = SpecificAssembly.GetManifestResourceStream(name))
                    {
                        _Item = JsonSerializer.Deserialize<AppItem>(stream);
                    }
                }
                return _Item;
            }
            set { _Item = value; }
        }

        public string DeviceId
        {
            get { return DependencyService.Get<IPlatformService>().DeviceId; }
        }

        /// <summary>
        /// The data server, from the environment variable VALBEZO_SERVICE_URL when it is set.
        /// </summary>
        public string ServiceUrl
        {
            get { return Environment.GetEnvironmentVariable("VALBEZO_SERVICE_URL") ?? "http://www.publisher.example/2/"; }
        }

        /// <summary>
        /// Shows the alerts that view models send as "ShowAlert" and starts loading the root page.
        /// </summary>
        protected override void OnStart()
        {
            MessagingCenter.Subscribe<Application, DisplayAlertMessage>(this, "ShowAlert", async (sender, message) =>
            {
                message.Complete(await MainPage.DisplayAlert(message.Title, message.Message, message.Accept, message.Cancel));
            }, this);

            (RootViewModel as IViewModel)?.LoadModel().DoNotAwait();
        }
    }
}
