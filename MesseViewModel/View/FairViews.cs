/*
 * Builds the fair pages: the start page with its fair list, a fair's tabbed page, its detail,
 * stand plan and event pages. FairTabView creates the view models of its tabs, all sharing the
 * fair and its ViewModelNavigation. It then waits for its own view model to send
 * DomainObjectsChanged and copies the loaded exhibitors, categories, bookmarks and events into
 * them. Until that message arrives, the tabs show whatever their view models start with.
 */
using System.Linq;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using valbezo.Model;
using valbezo.ViewModel;
using Messe.ViewModel;

namespace Messe.View
{
    /// <summary>
    /// The start page: language bar, map and the grouped list of fairs.
    /// </summary>
    public class FairListView : ViewBase
    {
        public FairListView(FairListViewModel viewModel) : base(viewModel)
        {
            // IsVisible is read from the theme once, not bound, so a later change to
            // HasLanguageBar neither shows nor hides the bar.
            var bar = new StackLayout { Orientation = StackOrientation.Horizontal, IsVisible = viewModel.App.Theme.HasLanguageBar };
            // Both buttons run LanguageCommand and differ only in the language code they pass,
            // "de" or "en".
            bar.Children.Add(new Button { Text = "DE", ImageSource = viewModel.LanguageDEImage, Command = viewModel.LanguageCommand, CommandParameter = "de" });
            bar.Children.Add(new Button { Text = "EN", ImageSource = viewModel.LanguageENImage, Command = viewModel.LanguageCommand, CommandParameter = "en" });

            var map = new Image { Source = viewModel.MapImage };
            // The map's image is fixed but its visibility follows IsMapVisible; the toolbar item
            // with the same image runs MapCommand.
            map.SetBinding(IsVisibleProperty, nameof(viewModel.IsMapVisible));
            ToolbarItems.Add(new ToolbarItem { IconImageSource = viewModel.MapImage, Command = viewModel.MapCommand });

            var list = List(nameof(viewModel.Items), nameof(ListItemCollection.Title));
            // Pulling the list down runs RefreshCommand, and IsRefreshing is bound to the view
            // model.
            list.IsPullToRefreshEnabled = true;
            list.SetBinding(ListView.RefreshCommandProperty, nameof(viewModel.RefreshCommand));
            list.SetBinding(ListView.IsRefreshingProperty, nameof(viewModel.IsRefreshing));

            Content = new StackLayout { Children = { bar, map, list } };
        }
    }

    /// <summary>
    /// One fair: its details, exhibitors and events in tabs, filled when the fair's data is loaded.
    /// </summary>
    public class FairTabView : TabbedPage
    {
        /// <summary>
        /// A TabbedPage rather than a ViewBase, so the binding context, title and theme colours are
        /// set here by hand. The title is the fair's name at construction and is not bound.
        /// </summary>
        public FairTabView(FairTabViewModel viewModel)
        {
            BindingContext = viewModel;
            Title = viewModel.SelectedFair.Name;
            BarTextColor = viewModel.App.Theme.TabPageHeaderTextColor;
            BackgroundColor = viewModel.App.Theme.TabPageBackgroundColor;

            var navigation = viewModel.ViewModelNavigation;
            var detail = new FairDetailViewModel { SelectedFair = viewModel.SelectedFair, Title = viewModel.Translate("DETAILS"), ViewModelNavigation = navigation };
            var bookmarks = new BookmarkListViewModel { SelectedFair = viewModel.SelectedFair, Title = viewModel.Translate("BOOKMARKS"), ViewModelNavigation = navigation };
            // The bookmark view model gets no tab of its own; it is handed to the exhibitor
            // selector. Only detail, exhibitors and events become tabs, in that order, which is
            // why the tests reach them as Children[0], [1] and [2].
            var selector = new ExhibitorListSelectorViewModel(bookmarks) { SelectedFair = viewModel.SelectedFair, Title = viewModel.Translate("EXHIBITOR"), ViewModelNavigation = navigation };
            var events = new EventListViewModel { Title = viewModel.Translate("EVENTS"), ViewModelNavigation = navigation };
            Children.Add(new FairDetailView(detail));
            Children.Add(new ExhibitorListSelectorView(selector));
            Children.Add(new EventListView(events));

            // The last argument limits the handler to messages from this page's own view model.
            // Bookmarks become the exhibitors with a Rating above zero, copied into a new
            // collection each time the message arrives.
            MessagingCenter.Subscribe<FairTabViewModel>(this, "DomainObjectsChanged", sender =>
            {
                selector.Exhibitors = sender.Exhibitors;
                selector.Categories = sender.Categories;
                bookmarks.Bookmarks = new ObservableCollection<Exhibitor>(sender.Exhibitors.Where(o => o.Rating > 0));
                events.Events = sender.Events;
            }, viewModel);
        }
    }

    public class FairDetailView : ViewBase
    {
        public FairDetailView(FairDetailViewModel viewModel) : base(viewModel)
        {
            var logo = new Image();
            logo.SetBinding(Image.SourceProperty, nameof(viewModel.Logo));
            var web = new Button { Text = viewModel.Translate("URL"), Command = viewModel.OpenUrlCommand };
            // The web button passes the fair's Url to OpenUrlCommand, while the stand plan button
            // passes the whole SelectedFair.
            web.SetBinding(Button.CommandParameterProperty, "SelectedFair.Url");
            var standplan = new Button { Text = viewModel.Translate("STANDPLAN"), Command = viewModel.OpenStandplanCommand };
            standplan.SetBinding(Button.CommandParameterProperty, nameof(viewModel.SelectedFair));
            // The date is shown in the current culture's short date format, "{0:d}"; event details
            // use "{0:g}", which adds the short time.
            Content = new StackLayout
            {
                Children = { logo, Text("SelectedFair.Name"), Text("SelectedFair.Date", "{0:d}"), Text("SelectedFair.Location"), web, standplan }
            };
        }
    }

    public class StandplanView : WebPage
    {
        public StandplanView(StandplanViewModel viewModel) : base(viewModel)
        {
        }
    }

    public class EventListView : ViewBase
    {
        public EventListView(EventListViewModel viewModel) : base(viewModel)
        {
            Content = List(nameof(viewModel.Events));
        }
    }

    public class EventDetailView : ViewBase
    {
        public EventDetailView(EventDetailViewModel viewModel) : base(viewModel)
        {
            Content = new StackLayout
            {
                Children = { Text("SelectedEvent.Name"), Text("SelectedEvent.Date", "{0:g}"), Text("SelectedEvent.Description") }
            };
        }
    }
}
