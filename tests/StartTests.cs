/*
 * Checks the start page right after Start: its title, its three sections and the fair rows read
 * from the server. It also checks that with an unreachable service address the list shows the
 * no-fairs text and no Fair rows.
 */
using System.Linq;
using Xunit;
using valbezo.Model;
using valbezo.ViewModel;
using static Tests.Phone;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void StartPageListsTheServersFairs()
        {
            var app = Start();
            var page = Top(app);
            var list = List(page);

            Assert.Equal("WelreRix zenrorel", page.Title);
            Assert.Equal(new[] { "Video", "Unsere nächsten Messen", "Über uns" }, list.ItemsSource.Cast<ListItemCollection>().Select(o => o.Title));
            Assert.Equal(new[] { "Berufsmesse Kiel 2027", "Studientag Lübeck 2027" }, Rows(list).OfType<Fair>().Select(o => Cell(list, o).Text));
        }

        [Fact]
        public void WithoutServerTheStartPageSaysThereAreNoFairs()
        {
            // Only the service address differs from the normal start, so the failed fairs load
            // alone accounts for the different list.
            var app = Start(serviceUrl: "http://127.0.0.1:9/");
            var list = List(Top(app));

            Assert.Contains("Zurzeit sind keine Messen geplant.", Rows(list).OfType<ListItemMenu>().Select(o => o.Text));
            Assert.Empty(Rows(list).OfType<Fair>());
        }
    }
}
