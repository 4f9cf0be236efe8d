/*
 * Drives the running app's start page and the organiser's About page through the Phone helpers. It
 * covers pull-to-refresh, the language buttons, the map toolbar item, the About sections and the
 * pages their rows open, and the device id shown on Technische Info. Assertions compare visible
 * texts, section titles, page types and web view addresses. WaitUntil is used wherever a change
 * arrives after an asynchronous load.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using valbezo.Model;
using valbezo.ViewModel;
using Messe.View;
using Messe.ViewModel;
using static Tests.Phone;

namespace Tests
{
    public class StartPageTests
    {
        /// <summary>
        /// Returns the section titles of a grouped list in display order; each group is a
        /// ListItemCollection whose Title is its header.
        /// </summary>
        private static string[] Sections(ListView list)
        {
            return list.ItemsSource.Cast<ListItemCollection>().Select(o => o.Title).ToArray();
        }

        [Fact]
        public void PullingToRefreshLoadsTheFairsAgain()
        {
            var app = Start();
            var start = ViewModel<FairListViewModel>(Top(app));
            var fairs = start.FairViewModel.Items;

            List(Top(app)).BeginRefresh();

            // FairViewModel.LoadModel assigns a new collection on success, so a changed reference
            // shows that the reload finished; IsLoading must also be back to false.
            WaitUntil(() => start.FairViewModel.Items != fairs && !start.IsLoading);
            Assert.Equal(2, start.FairViewModel.Items.Count);
        }

        [Fact]
        public void LanguageButtonsRebuildTheSectionsAndGreetInTheirLanguage()
        {
            var app = Start();
            var list = List(Top(app));
            // Buttons are keyed by their text, so two buttons with the same text would make
            // ToDictionary throw.
            var buttons = Top(app).Descendants().OfType<Button>().ToDictionary(o => o.Text);

            // Printed collects console output while the command runs; the greeting arrives as a
            // toast line, while the section titles change later and are polled.
            var printed = Printed(() => buttons["EN"].Command.Execute(buttons["EN"].CommandParameter));
            Assert.Contains("toast Success: WelreRix zenrorel: Welcome!", printed);
            WaitUntil(() => Sections(list).SequenceEqual(new[] { "Video", "Our next fairs", "About us" }));

            printed = Printed(() => buttons["DE"].Command.Execute(buttons["DE"].CommandParameter));
            Assert.Contains("toast Success: WelreRix zenrorel: Willkommen!", printed);
            WaitUntil(() => Sections(list).SequenceEqual(new[] { "Video", "Unsere nächsten Messen", "Über uns" }));
        }

        [Fact]
        public void MapButtonShowsAndHidesTheMap()
        {
            var app = Start();
            var map = Top(app).Descendants().OfType<Image>().Single(o => o.Source is FileImageSource file && file.File == "map.png");

            // The page is expected to have exactly one toolbar item; running its command twice
            // toggles the map image on and then off.
            Top(app).ToolbarItems.Single().Command.Execute(null);
            Assert.True(map.IsVisible);
            Top(app).ToolbarItems.Single().Command.Execute(null);
            Assert.False(map.IsVisible);
        }

        [Fact]
        public void AboutPageShowsTheOrganiserAndOpensItsEntries()
        {
            var app = Start();
            var about = List(Tap(app, List(Top(app)), "WelreRix Berufsorientierung Nord"));

            Assert.Equal(new[] { "WelreRix Berufsorientierung Nord", "Video", "Adresse", "Telefon", "Fax", "Web", "Info" }, Sections(about));
            Cell(about, Rows(about).OfType<ItemHyper>().First(o => o.Title == "Telefon")).Command.Execute(null);
            Cell(about, Rows(about).OfType<ItemHyper>().First(o => o.Title == "Web")).Command.Execute(null);
            // Uris opened by the Telefon and Web rows are recorded in order, so the last two
            // entries are the ones these two commands produced.
            Assert.Equal(new[] { "tel:+49 431 1234560", "http://www.publisher.example/2/zenrorel" }, AndroidPlatformServices.OpenedUris.TakeLast(2).Select(o => o.ToString()));

            var pages = new Dictionary<string, Type>
            {
                ["zenrorel im Film"] = typeof(VideoView),
                ["Imprint / AGB"] = typeof(ImprintView),
                ["Konzeption, Design, Programmierung"] = typeof(AboutDialogView),
                ["Technische Info"] = typeof(TechnicalInfoView)
            };
            foreach (var entry in pages)
            {
                // Each tap should push the mapped page type; popping afterwards returns to the
                // About page before the next row is tapped.
                Assert.IsType(entry.Value, Tap(app, about, entry.Key));
                app.MainPage.Navigation.PopAsync();
            }
            // The video and imprint pages each hold a single WebView whose source is a URL source.
            Assert.Equal("http://www.publisher.example/2/video/zenrorel", ((UrlWebViewSource)Tap(app, about, "zenrorel im Film").Descendants().OfType<WebView>().Single().Source).Url);
            app.MainPage.Navigation.PopAsync();
            Assert.Equal("http://www.publisher.example/2/impressum", ((UrlWebViewSource)Tap(app, about, "Imprint / AGB").Descendants().OfType<WebView>().Single().Source).Url);
        }

        [Fact]
        public void TechnicalInfoShowsTheKeptDeviceIdAndTheManifestsVersion()
        {
            Func<zenrorel.App, TechnicalInfoViewModel> open = app =>
                ViewModel<TechnicalInfoViewModel>(Tap(app, List(Tap(app, List(Top(app)), "WelreRix Berufsorientierung Nord")), "Technische Info"));
            var info = open(Start());
            var preferences = Path.Combine(Environment.GetEnvironmentVariable("XDG_DOCUMENTS_DIR"), "de.welrerix.zenrorel_preferences.json");
            // DeviceId is kept as a GUID string in the app's preferences JSON; the id shown is the
            // lower-case hex MD5 of its UTF-8 bytes, the same formula as valbezo.MD5.GetMd5String.
            var guid = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(preferences))["DeviceId"];

            Assert.Equal(Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(guid))), info.DeviceId);
            Assert.Equal("2.1.14", info.AppVersion);
            // Restarting with keepFiles keeps the preferences file, so the same GUID, and with it
            // the same id, is expected.
            Assert.Equal(info.DeviceId, open(Start(keepFiles: true)).DeviceId);
        }

        [Fact]
        public void OrganiserWithoutContactsGetsNoEmptyOrDoubledSections()
        {
            var app = Start();
            // Only Name and Description_de are set; the expected titles show that null contact
            // fields and a missing video produce no sections.
            app.Item = new AppItem { Name = "Nord", Description_de = "Messen im Norden" };

            var titles = new AboutViewModel().Items.Select(o => o.Title).ToArray();

            Assert.Equal(new[] { "WelreRix Berufsorientierung Nord", "Info" }, titles);
        }
    }
}
