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
    public class ExhibitorCategoryViewModel : PageViewModel
    {
        /// <summary>
        /// The exhibitor list that is filtered for search.
        /// </summary>
        private ObservableCollection<ExhibitorSearchGroup> _SearchSource;

        /// <summary>
        /// The current state of the filter text.
        /// </summary>
        private string _SearchFilter;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExhibitorCategoryViewModel"/> class.
        /// </summary>
        public ExhibitorCategoryViewModel()
            : base()
        {
        }
        /// <summary>
        /// Gets or sets the <see cref="_SearchSource"/> property.
        /// </summary>
        /// <value>The search source.</value>
        public ObservableCollection<ExhibitorSearchGroup> SearchSource
        {
            get { return _SearchSource; }
            set
            {
                _SearchSource = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the categories.
        /// </summary>
        /// <value>The categories.</value>
        public ObservableCollection<Category> Categories
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the exhibitors.
        /// </summary>
        /// <value>The exhibitors.</value>
        public ObservableCollection<Exhibitor> Exhibitors
        {
            get;
            set;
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
                // SingleOrDefault throws if two exhibitors share an Id and yields null if none
                // matches.
                ViewModelNavigation.PushAsync(new ExhibitorDetailViewModel()
                {
                    SelectedExhibitor = this.Exhibitors.SingleOrDefault(o => o.Id == searchItem.Id)
                });
            }
        }

        /// <summary>
        /// Gets the groups by first initial.
        /// </summary>
        /// <param name="exhibitors">The exhibitors.</param>
        /// <returns></returns>
        ObservableCollection<ExhibitorSearchGroup> GetGroups(List<Exhibitor> exhibitors)
        {
            var result = new ObservableCollection<ExhibitorSearchGroup>();

            // Ordering by Name before grouping makes the groups appear in the initial order of the
            // alphabetically first names; picking First yields one representative per initial.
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
                // Here the filter is an exact, case-sensitive category name, not free text; an
                // empty or unmatched value gives an empty list.
                _SearchFilter = value;

                List<Exhibitor> resultSet = new List<Exhibitor>();

                // Exhibitors must be set before the filter, since there is no null check.
                foreach (var exhibitor in this.Exhibitors)
                {
                    foreach (var category in exhibitor.Categories)
                    {
                        if (category.Name.Equals(value))
                        {
                            resultSet.Add(exhibitor);
                            // Break stops at the first matching category so an exhibitor is added
                            // once even if several categories match.
                            break;
                        }
                    }
                }

                SearchSource = GetGroups(resultSet);

                OnPropertyChanged();
            }
        }
    }

}
