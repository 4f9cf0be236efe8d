/*
 * Builds the exhibitor start menu and sends each chosen entry to its page view model, handing on
 * the exhibitors and categories this selector holds. The constructor creates the child view models
 * once and wraps each in an ExhibitorMenuItem. OnItemSelected fills in their data and pushes them,
 * so a child page gets whatever Exhibitors and Categories contain at the moment of the tap.
 */
using System.Collections.ObjectModel;
using valbezo.ViewModel;

namespace Messe.ViewModel
{
    public class ExhibitorListSelectorViewModel: ExhibitorSelectorViewModel
    {
        private ObservableCollection<ExhibitorMenuItem> _exhibitorMenuItems;
        public ObservableCollection<ExhibitorMenuItem> ExhibitorMenuItems
        {
            get { return _exhibitorMenuItems; }
            set { _exhibitorMenuItems = value; OnPropertyChanged(nameof(ExhibitorMenuItems)); }
        }

        /// <summary>
        /// The A-Z list and the category entry are always added. The bookmarks entry is added third
        /// only when the bookmark view model's SelectedFair is set and its HasBookmarks equals 1.
        /// The list view model's HasBookmarks flag is set by the same test.
        /// </summary>
        public ExhibitorListSelectorViewModel(BookmarkListViewModel bookmarkViewModel)
        {
            ExhibitorMenuItems = new ObservableCollection<ExhibitorMenuItem>();

            ExhibitorMenuItem exhibitorItem;
            ExhibitorMenuItem categoryItem;

            exhibitorItem = new ExhibitorMenuItem(new ExhibitorListViewModel()
            {
                Title = Translate("EXHIBITOR"),
                HasBookmarks = bookmarkViewModel.SelectedFair != null && bookmarkViewModel.SelectedFair.HasBookmarks == 1              
            })
            {
                Name = "A-Z",
                Thumbnail = $"{AssetFolder}group.png"
            };
            ExhibitorMenuItems.Add(exhibitorItem);


            categoryItem = new ExhibitorMenuItem(new ExhibitorCategoryViewModel() {
                    Title = Translate("CATEGORIES")
                })
            {
                Name = Translate("CATEGORY"),
                Thumbnail = $"{AssetFolder}group.png"
            };
            ExhibitorMenuItems.Add(categoryItem);

            if (bookmarkViewModel.SelectedFair!=null && bookmarkViewModel.SelectedFair.HasBookmarks== 1)
            {
                var bookmarkItem = new ExhibitorMenuItem(bookmarkViewModel)
                {
                    Name = Translate("BOOKMARKS"),
                    Thumbnail = $"{AssetFolder}star.png"
                };
                ExhibitorMenuItems.Add(bookmarkItem);
            }
        }

        protected override void OnItemSelected(object parameter)
        {
            // Data is reassigned on every selection, so reopening an entry after Exhibitors
            // changed shows the new collection. The bookmark page is pushed as it came in. Any
            // other parameter or view model type falls through to the base handler.
            if (parameter is ExhibitorMenuItem item)
            {
                if (item.ViewModel is ExhibitorListViewModel listViewModel)
                {
                    listViewModel.Exhibitors = Exhibitors;
                    ViewModelNavigation.PushAsync(listViewModel);
                    return;
                }
                else if (item.ViewModel is ExhibitorCategoryViewModel categoryViewModel)
                {
                    categoryViewModel.Exhibitors = Exhibitors;
                    categoryViewModel.Categories = Categories;
                    ViewModelNavigation.PushAsync(categoryViewModel);
                    return;
                }
                else if (item.ViewModel is BookmarkListViewModel bookmarkViewModel)
                {
                    ViewModelNavigation.PushAsync(bookmarkViewModel);
                    return;
                }
            }
            base.OnItemSelected(parameter);
        }

    }
}
