using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using valbezo.Model;
using Xamarin.Forms;
using valbezo.ViewModel;

namespace Messe.ViewModel
{
    /// <summary>
    /// Exhibitors for exactly one expo.
    /// </summary>
    public class ExhibitorListViewModel : PageViewModel
    {
        private string _SearchFilter;

        /// <summary>
        /// Gets or sets a value indicating whether this instance has bookmarks.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has bookmarks; otherwise, <c>false</c>.
        /// </value>
        public bool HasBookmarks { get; set; }

        /// <summary>
        /// The exhibitor list that is filtered for search.
        /// </summary>
        private ObservableCollection<ExhibitorSearchGroup> _SearchSource;

        /// <summary>
        /// The exhibitors.
        /// </summary>
        private ObservableCollection<Exhibitor> _Exhibitors;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExhibitorListViewModel"/> class.
        /// </summary>
        public ExhibitorListViewModel()
            : base()
        {
            // The initial empty source gives the list something to bind to before Exhibitors is
            // set.
            SearchbarPlaceholder = Translate("LOOKING_FOR");
            SearchSource = new ObservableCollection<ExhibitorSearchGroup>();
        }

        public string SearchbarPlaceholder
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the groups by first initial.
        /// </summary>
        /// <param name="exhibitors">The exhibitors.</param>
        /// <returns></returns>
        ObservableCollection<ExhibitorSearchGroup> GetGroups(List<Exhibitor> exhibitors)
        {
            var result = new ObservableCollection<ExhibitorSearchGroup>();

            foreach (var groupedExhibitor in exhibitors.OrderBy(o => o.Name).GroupBy(o => o.FirstInitial).Select(o => o.First()).ToList())
            {
                ExhibitorSearchGroup group = new ExhibitorSearchGroup(groupedExhibitor.FirstInitial);

                foreach (var item in exhibitors.OrderBy(o => o.Name).Where(o => o.FirstInitial.Equals(groupedExhibitor.FirstInitial)))
                {
                    group.Add(new ExhibitorSearchItem(item));
                }

                result.Add(group);
            }

            return result;
        }

        /// <summary>
        /// Gets or sets the search bar filter string.
        /// </summary>
        /// <value>The search filter.</value>
        public string SearchFilter
        {
            get
            {
                return _SearchFilter;
            }
            set
            {
                _SearchFilter = value;

                if (this.Exhibitors != null)
                {
                    if (string.IsNullOrEmpty(_SearchFilter))
                    {
                        SearchSource = this.GetGroups(this.Exhibitors.ToList());
                    }
                    else
                    {
                        // Splitting on single spaces yields empty keywords for repeated spaces,
                        // and these match every name, so "a  b" behaves like "a b".
                        var keywords = SearchFilter.ToLowerInvariant().Split(' ').ToList();
                        List<Exhibitor> resultSet = new List<Exhibitor>();

                        foreach (var exhibitor in this.Exhibitors)
                        {
                            // An exhibitor matches only if its name contains every keyword, e.g.
                            // "mes bau" matches "Messebau" but not "Messe".
                            if (keywords.All(kw => exhibitor.Name.ToLowerInvariant().Contains(kw)))
                            {
                                resultSet.Add(exhibitor);
                            }
                        }

                        // Duplicates by name are dropped before grouping, keeping the first
                        // exhibitor of each name.
                        SearchSource = this.GetGroups(resultSet.GroupBy(o => o.Name).Select(o=>o.First()).ToList());
                    }
                }

                // The SearchSource setter raises no notification, so it is raised here, also when
                // Exhibitors is null.
                OnPropertyChanged("SearchSource");
            }
        }

        /// <summary>
        /// Gets or sets the searchable exhibitors.
        /// </summary>
        /// <value>The exhibitors that are filtered for search.</value>
        public ObservableCollection<ExhibitorSearchGroup> SearchSource
        {
            get { return _SearchSource; }
            set
            {
                _SearchSource = value;

            }
        }

        /// <summary>
        /// Gets or sets the exhibitors.
        /// </summary>
        /// <value>The exhibitors.</value>
        public ObservableCollection<Exhibitor> Exhibitors
        {
            get
            {
                return _Exhibitors;
            }
            set
            {
                _Exhibitors = value;

                // Here we call the setter of the property although it is not refreshed 
                // via the normal binding mechanism.
                this.SearchFilter = string.Empty;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Pushes a new view in case if the <see cref="ExhibitorSearchItem"/> gets selected.
        /// <para>Opens the detail view of the selected exhibitor.</para>
        /// </summary>
        /// <param name="parameter">Exhibitor search item.</param>
        protected override void OnItemSelected(object parameter)
        {
            ExhibitorSearchItem searchItem = parameter as ExhibitorSearchItem;

            if (ViewModelNavigation != null && searchItem != null)
            {
                ViewModelNavigation.PushAsync(new ExhibitorDetailViewModel()
                {
                    SelectedExhibitor = this.Exhibitors.SingleOrDefault(o => o.Id == searchItem.Id),
                    HasBookmarks = this.HasBookmarks
                });
            }
        }
    }

}
