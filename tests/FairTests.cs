/*
 * Checks a fair's tabbed page after its data has loaded: exhibitors, categories and events, a fair
 * without data files, the web link, the stand plan download and opening an event. OpenFair is
 * shared with the exhibitor tests; it taps a fair on the start page and blocks until the fair's
 * view model stops loading.
 */
using System.IO;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using valbezo.Model;
using Messe.View;
using Messe.ViewModel;
using static Tests.Phone;

namespace Tests
{
    public class FairTests
    {
        /// <summary>
        /// Taps the fair on the start page and waits until its data is loaded.
        /// </summary>
        public static FairTabView OpenFair(zenrorel.App app, string name)
        {
            // WaitUntil fails the test if loading has not finished within 20 seconds.
            var page = (FairTabView)Tap(app, List(Top(app)), name);
            WaitUntil(() => !ViewModel<FairTabViewModel>(page).IsLoading);
            return page;
        }

        [Fact]
        public void FairPageKeepsTypeZeroExhibitorsInOrderLinkedToTheirUsedCategories()
        {
            var page = OpenFair(Start(), "Berufsmesse Kiel 2027");
            var fair = ViewModel<FairTabViewModel>(page);

            // The exhibitors keep a fixed order with "zeta Pflegedienst" last, and their Index
            // runs 0 to 4 without gaps.
            Assert.Equal(new[] { "Alpha Logistik GmbH", "Anker Bau AG", "Hafen Logistik Kiel", "Messebau Schmidt", "zeta Pflegedienst" }, fair.Exhibitors.Select(o => o.Name));
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, fair.Exhibitors.Select(o => o.Index));
            Assert.Equal(new[] { "Handwerk" }, fair.Exhibitors[1].Categories.Select(o => o.Name));
            Assert.Equal(new[] { "Logistik" }, fair.Exhibitors[2].Categories.Select(o => o.Name));
            // Each exhibitor is linked to its categories, and the fair lists the three category
            // names Handwerk, Logistik and Pflege.
            Assert.Equal(new[] { "Handwerk", "Logistik", "Pflege" }, fair.Categories.Select(o => o.Name));
            Assert.Equal(new[] { 0, 1, 2 }, fair.Events.Select(o => o.Index));
            // Children[2] is the events tab, which shows the fair's three events.
            Assert.Equal(3, Rows(List(page.Children[2])).Length);
        }

        [Fact]
        public void FairWithoutExhibitorOrEventFilesOpensWithEmptyLists()
        {
            // The Lübeck fair has no exhibitor or event files, and both lists simply stay empty.
            var page = OpenFair(Start(), "Studientag Lübeck 2027");

            Assert.Empty(ViewModel<FairTabViewModel>(page).Exhibitors);
            Assert.Empty(Rows(List(page.Children[2])));
        }

        [Fact]
        public void DetailTabOpensTheFairsWebPage()
        {
            var page = OpenFair(Start(), "Berufsmesse Kiel 2027");
            // The button labelled Web is the translation of "URL"; it passes SelectedFair.Url,
            // which ends up last in OpenedUris.
            var web = page.Children[0].Descendants().OfType<Button>().First(o => o.Text == "Web");

            web.Command.Execute(web.CommandParameter);

            Assert.Equal("http://www.publisher.example/2/messe/kiel", AndroidPlatformServices.OpenedUris.Last().ToString());
        }

        [Fact]
        public void StandplanIsDownloadedOnceAndThenShownFromTheLocalCopy()
        {
            var app = Start();
            var button = OpenFair(app, "Berufsmesse Kiel 2027").Children[0].Descendants().OfType<Button>().First(o => o.Text == "Standplan");

            // Opens the stand plan page, then waits for the download to finish before checking the
            // file.
            button.Command.Execute(button.CommandParameter);
            var plan = ViewModel<StandplanViewModel>(Top(app));
            WaitUntil(() => !plan.IsLoading);

            // The plan is saved in the files folder as standplan_1.png, byte for byte the server's
            // copy, and the page's Uri is that bare file name.
            var file = Path.Combine(System.Environment.GetEnvironmentVariable("XDG_DOCUMENTS_DIR"), "standplan_1.png");
            Assert.Equal(File.ReadAllBytes(Path.Combine(ServerFolder, "standplan_1.png")), File.ReadAllBytes(file));
            Assert.Equal("standplan_1.png", plan.Uri);

            // After the local copy is deleted, a second tap neither loads nor downloads again: the
            // file stays absent.
            File.Delete(file);
            button.Command.Execute(button.CommandParameter);
            Assert.False(ViewModel<StandplanViewModel>(Top(app)).IsLoading);
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void StandplanButtonOfAFairWithoutPlanOpensNothing()
        {
            var app = Start();
            var button = OpenFair(app, "Studientag Lübeck 2027").Children[0].Descendants().OfType<Button>().First(o => o.Text == "Standplan");

            // A fair without a plan pushes no page, so the fair page stays on top.
            button.Command.Execute(button.CommandParameter);

            Assert.IsType<FairTabView>(Top(app));
        }

        [Fact]
        public void EventOpensItsDetailOnlyWithTheProgrammeDetailsModule()
        {
            var app = Start();
            var events = List(OpenFair(app, "Berufsmesse Kiel 2027").Children[2]);

            // Without the programme-details module, tapping an event leaves the fair page on top.
            Assert.IsType<FairTabView>(Tap(app, events, "Eröffnung"));

            // The theme flag is read when the row is tapped, so the same list now opens the
            // event's detail page without a restart.
            app.Theme.HasModuleProgrammDetails = true;
            Assert.Equal("Eröffnung", ViewModel<EventDetailViewModel>(Tap(app, events, "Eröffnung")).SelectedEvent.Name);
        }
    }
}
