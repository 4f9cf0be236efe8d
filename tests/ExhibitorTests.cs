/*
 * Drives the exhibitor pages of a fair as a user would, through the Phone helpers and
 * FairTests.OpenFair. Each test starts the app with a fresh files folder, except the restart that
 * keeps them. It checks the menu, the A–Z and category filters, the contact rows of a detail and
 * the bookmark star.
 */
using System.Linq;
using Android.Accounts;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using valbezo.Model;
using valbezo.ViewModel;
using Messe.View;
using Messe.ViewModel;
using static Tests.Phone;
using static Tests.FairTests;

namespace Tests
{
    public class ExhibitorTests
    {
        /// <summary>
        /// Gives the text of each row's cell, or null for a row whose cell is not a TextCell.
        /// </summary>
        private static string[] Texts(ListView list)
        {
            return Rows(list).Select(o => Cell(list, o)?.Text).ToArray();
        }

        [Fact]
        public void MenuShowsBookmarksOnlyForAFairWithBookmarks()
        {
            var app = Start();
            // Children[1] is the exhibitors tab. Only the Kiel fair's menu ends with Merkliste,
            // the bookmark list.
            Assert.Equal(new[] { "A-Z", "Kategorie", "Merkliste" }, Texts(List(OpenFair(app, "Berufsmesse Kiel 2027").Children[1])));
            // The fair page is popped so that the next OpenFair finds the start page on top and
            // taps its list.
            app.MainPage.Navigation.PopAsync();
            Assert.Equal(new[] { "A-Z", "Kategorie" }, Texts(List(OpenFair(app, "Studientag Lübeck 2027").Children[1])));
        }

        [Fact]
        public void AToZGroupsByInitialAndKeepsNamesHoldingEveryKeyword()
        {
            var app = Start();
            var page = Tap(app, List(OpenFair(app, "Berufsmesse Kiel 2027").Children[1]), "A-Z");
            var list = List(page);
            var search = page.Descendants().OfType<SearchBar>().Single();

            // The five names fall under four initials. "zeta Pflegedienst" sits under "Z" and both
            // A names under "A", so sections are keyed by the capitalised first letter.
            Assert.Equal(new[] { "A", "H", "M", "Z" }, list.ItemsSource.Cast<ExhibitorSearchGroup>().Select(o => o.FirstInitial));
            // "LOG alp" keeps only Alpha Logistik GmbH: every keyword must occur, regardless of
            // case. "log" alone also keeps Hafen Logistik Kiel, and the empty text brings back all
            // five.
            search.Text = "LOG alp";
            Assert.Equal(new[] { "Alpha Logistik GmbH" }, Texts(list));
            search.Text = "log";
            Assert.Equal(new[] { "Alpha Logistik GmbH", "Hafen Logistik Kiel" }, Texts(list));
            search.Text = "";
            Assert.Equal(5, Texts(list).Length);
        }

        [Fact]
        public void CategoryPageListsTheChosenCategorysExhibitors()
        {
            var app = Start();
            var page = Tap(app, List(OpenFair(app, "Berufsmesse Kiel 2027").Children[1]), "Kategorie");
            var picker = page.Descendants().OfType<Picker>().Single();

            // Setting SelectedItem raises SelectedIndexChanged, whose handler in
            // ExhibitorCategoryView puts "Logistik" into SearchFilter.
            picker.SelectedItem = picker.ItemsSource.Cast<Category>().Single(o => o.Name == "Logistik");

            Assert.Equal(new[] { "A", "H" }, List(page).ItemsSource.Cast<ExhibitorSearchGroup>().Select(o => o.FirstInitial));
            Assert.Equal(new[] { "Alpha Logistik GmbH", "Hafen Logistik Kiel" }, Texts(List(page)));
        }

        [Fact]
        public void DetailShowsFilledFieldsAndOpensMailPhoneAndWeb()
        {
            // An account is added to the device for this test and removed in finally, so the tests
            // that follow run without it.
            var account = new Account("user@example.org", "com.example");
            AccountManager.Get(null).AddAccountExplicitly(account, null, null);
            try
            {
                var app = Start();
                var aToZ = List(Tap(app, List(OpenFair(app, "Berufsmesse Kiel 2027").Children[1]), "A-Z"));
                var detail = List(Tap(app, aToZ, "Messebau Schmidt"));

                Assert.Equal(new[] { "E-Mail", "Telefon", "Fax", "Mobil", "Web", "Halle", "Beschreibung" }, Texts(detail).Where(o => o != null));
                // Fax is shown but not tapped. Each of the four rows tapped must be enabled, and
                // opening it adds one URI to OpenedUris.
                foreach (var row in new[] { "E-Mail", "Telefon", "Mobil", "Web" })
                {
                    var cell = Cell(detail, Rows(detail).First(o => Cell(detail, o)?.Text == row));
                    Assert.True(cell.Command.CanExecute(null));
                    cell.Command.Execute(null);
                }
                // OpenedUris is static and keeps the URIs of earlier tests, hence TakeLast(4).
                // Phone numbers keep their spaces, and Uri.ToString adds the trailing slash to the
                // web address.
                Assert.Equal(new[] { "mailto:info@messebau.example", "tel:+49 431 200100", "tel:+49 170 2001001", "http://messebau.example/" },
                    AndroidPlatformServices.OpenedUris.TakeLast(4).Select(o => o.ToString()));

                app.MainPage.Navigation.PopAsync();
                // Anker Bau AG has no filled contact fields, so its detail list has no rows.
                Assert.Empty(Rows(List(Tap(app, aToZ, "Anker Bau AG"))));
            }
            finally
            {
                AccountManager.Get(null).RemoveAccountExplicitly(account);
            }
        }

        [Fact]
        public void StarTogglesTheBookmarkWhichStaysAfterARestart()
        {
            var app = Start();
            var menu = List(OpenFair(app, "Berufsmesse Kiel 2027").Children[1]);
            var detail = Tap(app, List(Tap(app, menu, "A-Z")), "Anker Bau AG");
            // The Kiel fair has bookmarks, so the star is the page's only toolbar item.
            detail.ToolbarItems.Single().Command.Execute(null);

            // star_minus marks a bookmarked exhibitor, star_plus one that is not.
            Assert.Equal("star_minus.png", ViewModel<ExhibitorDetailViewModel>(detail).BookmarkIcon);
            // BookmarkChanged is sent by hand, with the exhibitor as Parameter, before the
            // Merkliste row is tapped.
            MessagingCenter.Send(new Notification { Parameter = ViewModel<ExhibitorDetailViewModel>(detail).SelectedExhibitor }, "BookmarkChanged");
            Assert.Equal(new[] { "Anker Bau AG" }, Texts(List(Tap(app, menu, "Merkliste"))));

            // keepFiles leaves XDG_DOCUMENTS_DIR as it was, so the restarted app reads the files
            // the first run wrote.
            app = Start(keepFiles: true);
            var bookmarks = List(Tap(app, List(OpenFair(app, "Berufsmesse Kiel 2027").Children[1]), "Merkliste"));
            Assert.Equal(new[] { "Anker Bau AG" }, Texts(bookmarks));

            detail = Tap(app, bookmarks, "Anker Bau AG");
            detail.ToolbarItems.Single().Command.Execute(null);
            Assert.Equal("star_plus.png", ViewModel<ExhibitorDetailViewModel>(detail).BookmarkIcon);
            // The bookmark list opened before the toggle empties as well, without being reopened.
            Assert.Empty(Rows(bookmarks));
        }
    }
}
