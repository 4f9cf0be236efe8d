/*
 * Base for exhibitor selection pages. It holds the selected fair plus the categories and
 * exhibitors that derived pages hand on to child pages, and raises a change notification on each
 * set.
 */
using valbezo.ViewModel;
using System.Collections.ObjectModel;
using valbezo.Model;

namespace Messe.ViewModel
{
    public class ExhibitorSelectorViewModel: PageViewModel
    {
        private Fair _SelectedFair ;
        private ObservableCollection<Category> _Categories;
        private ObservableCollection<Exhibitor> _Exhibitors;

        public ExhibitorSelectorViewModel()
        {
            // The page stays in the loading state until a fair is assigned, because only the
            // SelectedFair setter clears IsLoading.
            IsLoading = true;
        }

        public Fair SelectedFair
        {
            get { return _SelectedFair; }
            set {
                _SelectedFair = value;
                IsLoading = false;
                OnPropertyChanged("");
            }
        }

        public ObservableCollection<Category> Categories
        {
            get { return _Categories; }
            set { _Categories = value; OnPropertyChanged(nameof(Categories)); }
        }

        public ObservableCollection<Exhibitor> Exhibitors
        {
            get { return _Exhibitors; }
            set { _Exhibitors = value; OnPropertyChanged(nameof(Exhibitors)); }
        }

    }
}
