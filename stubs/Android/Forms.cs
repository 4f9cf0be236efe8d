// Stand-in for Xamarin.Forms' Android platform: Forms.Init, the application activity and the
// platform services that let Xamarin.Forms run without a device. Main-thread work runs inline, and
// each opened URI is printed as `open <uri>` where a phone hands it to another app.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static Context Context { get; private set; }

        /// <summary>
        /// Sets up Xamarin.Forms for the activity; the app's files folder is XDG_DOCUMENTS_DIR, or a
        /// folder `files` beside the program, which .NET gives as SpecialFolder.Personal.
        /// </summary>
        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("XDG_DOCUMENTS_DIR")))
            {
                Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", Path.Combine(AppContext.BaseDirectory, "files"));
            }
            Directory.CreateDirectory(Environment.GetEnvironmentVariable("XDG_DOCUMENTS_DIR"));
            Device.PlatformServices = new AndroidPlatformServices();
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
        }

        private class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                return new ResourceDictionary();
            }
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsApplicationActivity : Activity
    {
        protected void LoadApplication(Application application)
        {
            application.SendStart();
        }
    }

    public class AndroidPlatformServices : IPlatformServices
    {
        private static readonly HttpClient Http = new HttpClient();

        /// <summary>
        /// Every URI the app opened, oldest first.
        /// </summary>
        public static readonly List<Uri> OpenedUris = new List<Uri>();

        public bool IsInvokeRequired
        {
            // Always false in this stub, where Android reports true for calls made off the main
            // thread.
            get { return false; }
        }

        public string RuntimePlatform
        {
            get { return Device.Android; }
        }

        public OSAppTheme RequestedTheme
        {
            get { return OSAppTheme.Unspecified; }
        }

        public void BeginInvokeOnMainThread(Action action)
        {
            action();
        }

        public void OpenUriAction(Uri uri)
        {
            Console.WriteLine("open {0}", uri);
            OpenedUris.Add(uri);
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Task.Run(async () =>
            {
                do
                {
                    await Task.Delay(interval);
                }
                while (callback());
            });
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public string GetHash(string input)
        {
            return GetMD5Hash(input);
        }

        public string GetMD5Hash(string input)
        {
            return Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(input)));
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            // Every named size is 14 here, whereas Android gives a different size for each
            // NamedSize.
            return 14;
        }

        public Color GetNamedColor(string name)
        {
            return Color.Default;
        }

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            return Http.GetStreamAsync(uri, cancellationToken);
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            // Throws here, where Android returns the app's isolated storage store.
            throw new NotSupportedException();
        }

        public Ticker CreateTicker()
        {
            // This ticker's timer never starts, so animations get no frames, unlike Android, whose
            // ticker fires on each frame.
            return new NoTicker();
        }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            return new SizeRequest();
        }

        public void QuitApplication()
        {
        }

        private class NoTicker : Ticker
        {
            protected override void EnableTimer()
            {
            }

            protected override void DisableTimer()
            {
            }
        }
    }
}
