/*
 * Builds the exhibitor pages of a fair: the menu, the A–Z search, the category page, one
 * exhibitor's details and the bookmark list. Each page binds its controls by path to its view
 * model. The A–Z and category pages both drive the same SearchFilter property and show
 * SearchSource grouped by FirstInitial; they differ only in whether a search bar or a picker feeds
 * it.
 */
using Xamarin.Forms;
using valbezo.Model;
using Messe.ViewModel;

namespace Messe.View
{
    public class ExhibitorListSelectorView : ViewBase
    {
        public ExhibitorListSelectorView(ExhibitorListSelectorViewModel viewModel) : base(viewModel)
        {
            Content = List(nameof(viewModel.ExhibitorMenuItems));
        }
    }

    /// <summary>
    /// A–Z: the exhibitors by initial, filtered by the search bar's keywords.
    /// </summary>
    public class ExhibitorListView : ViewBase
    {
        public ExhibitorListView(ExhibitorListViewModel viewModel) : base(viewModel)
        {
            var search = new SearchBar { Placeholder = viewModel.SearchbarPlaceholder };
            // TwoWay, so whatever the user types is written back into SearchFilter, and the
            // grouped list beside it is bound to SearchSource.
            search.SetBinding(SearchBar.TextProperty, nameof(viewModel.SearchFilter), BindingMode.TwoWay);
            Content = new StackLayout { Children = { search, List(nameof(viewModel.SearchSource), nameof(ExhibitorSearchGroup.FirstInitial)) } };
        }
    }

    /// <summary>
    /// The exhibitors of the category chosen in the picker, by initial.
    /// </summary>
    public class ExhibitorCategoryView : ViewBase
    {
        public ExhibitorCategoryView(ExhibitorCategoryViewModel viewModel) : base(viewModel)
        {
            var picker = new Picker { ItemsSource = viewModel.Categories, ItemDisplayBinding = new Binding(nameof(Category.Name)) };
            // The chosen category's name goes into the same SearchFilter that the A–Z search bar
            // writes. When nothing is selected, or the selection is not a Category, the filter
            // becomes null.
            picker.SelectedIndexChanged += (sender, e) => viewModel.SearchFilter = (picker.SelectedItem as Category)?.Name;
            Content = new StackLayout { Children = { picker, List(nameof(viewModel.SearchSource), nameof(ExhibitorSearchGroup.FirstInitial)) } };
        }
    }

    /// <summary>
    /// One exhibitor's contact rows, with a star that toggles the bookmark where the fair has them.
    /// </summary>
    public class ExhibitorDetailView : ViewBase
    {
        public ExhibitorDetailView(ExhibitorDetailViewModel viewModel) : base(viewModel)
        {
            // The page title is set once from the selected exhibitor, so SelectedExhibitor must be
            // set before the page is built.
            Title = viewModel.SelectedExhibitor.Name;
            // Without bookmarks the page gets no toolbar item at all; with them the star is its
            // only one.
            if (viewModel.HasBookmarks)
            {
                var star = new ToolbarItem { Command = viewModel.BookmarkCommand };
                star.SetBinding(MenuItem.IconImageSourceProperty, nameof(viewModel.BookmarkIcon));
                ToolbarItems.Add(star);
            }
            // A literal path, because nameof(viewModel.SelectedExhibitor.Name) would give only
            // "Name" and bind to the wrong property.
            Content = new StackLayout { Children = { Text("SelectedExhibitor.Name"), List(nameof(viewModel.ListViewItems)) } };
        }
    }

    public class BookmarkListView : ViewBase
    {
        public BookmarkListView(BookmarkListViewModel viewModel) : base(viewModel)
        {
            Content = List(nameof(viewModel.Bookmarks));
        }
    }
}
