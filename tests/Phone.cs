using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;

using Xamarin.Forms;
using Xunit;
using valbezo.Droid;
using valbezo.ViewModel;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The phone of the tests: stubs/server on a loopback port, a fresh files folder, and the app
    /// started through MainActivity; pages are used as a user would, through their views.
    /// </summary>
    public static class Phone
    {
        private static readonly Lazy<string> Server = new Lazy<string>(StartServer);

        public static string ServerFolder
        {
            get { return Path.Combine(Root, "stubs", "server"); }
        }

        private static string Root
        {
            get
            {
                var folder = AppContext.BaseDirectory;
                while (!Directory.Exists(Path.Combine(folder, "stubs")))
                {
                    folder = Path.GetDirectoryName(folder);
                }
                return folder;
            }
        }

        /// <summary>
        /// Starts the app, with a new files folder unless keepFiles, and waits for the start page.
        /// </summary>
        public static zenrorel.App Start(bool keepFiles = false, string serviceUrl = null)
        {
            Environment.SetEnvironmentVariable("VALBEZO_SERVICE_URL", serviceUrl ?? Server.Value);
            if (!keepFiles)
            {
                Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", Directory.CreateTempSubdirectory().FullName);
            }
            Android.App.Activity.Create(typeof(MainActivity));
            var app = (zenrorel.App)Xamarin.Forms.Application.Current;
            WaitUntil(() => !app.RootViewModel.IsLoading);
            return app;
        }

        public static Page Top(zenrorel.App app)
        {
            return ((NavigationPage)app.MainPage).CurrentPage;
        }

        public static TViewModel ViewModel<TViewModel>(Page page)
        {
            return (TViewModel)page.BindingContext;
        }

        public static ListView List(Page page)
        {
            return page.Descendants().OfType<ListView>().First();
        }

        /// <summary>
        /// The rows of a list, the rows of every section for a grouped one.
        /// </summary>
        public static object[] Rows(ListView list)
        {
            var source = list.ItemsSource.Cast<object>();
            return (list.IsGroupingEnabled ? source.SelectMany(o => ((IEnumerable)o).Cast<object>()) : source).ToArray();
        }

        /// <summary>
        /// The text cell the list shows for row; null for a cell of another kind.
        /// </summary>
        public static TextCell Cell(ListView list, object row)
        {
            return ((DataTemplateSelector)list.ItemTemplate).SelectTemplate(row, list).CreateContent() as TextCell;
        }

        /// <summary>
        /// Taps the first row whose cell shows text, and returns the page on top afterwards.
        /// </summary>
        public static Page Tap(zenrorel.App app, ListView list, string text)
        {
            list.SelectedItem = Rows(list).First(o => Cell(list, o)?.Text == text);
            return Top(app);
        }

        public static void WaitUntil(Func<bool> condition)
        {
            var clock = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(clock.Elapsed < TimeSpan.FromSeconds(20), "timed out");
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// What action printed.
        /// </summary>
        public static string Printed(Action action)
        {
            var output = Console.Out;
            var writer = new StringWriter();
            Console.SetOut(writer);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(output);
            }
            return writer.ToString();
        }

        private static string StartServer()
        {
            var listener = new TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var server = Process.Start(new ProcessStartInfo("python3", $"-m http.server {port} --bind 127.0.0.1 --directory {ServerFolder}") { RedirectStandardError = true, RedirectStandardOutput = true });
            server.ErrorDataReceived += (sender, e) => { };
            server.BeginErrorReadLine();
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => server.Kill();
            WaitUntil(() =>
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port))
                    {
                        return true;
                    }
                }
                catch (SocketException)
                {
                    return false;
                }
            });
            return $"http://127.0.0.1:{port}/";
        }
    }
}
