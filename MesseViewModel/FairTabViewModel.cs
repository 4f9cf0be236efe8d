/*
 * Holds one fair for a tab and passes it to an exhibitor view model and an event view model, each
 * of which has its own LoadModel. LoadModel awaits the exhibitor load, then the event load. It
 * then builds the tab's exhibitor and category lists and numbers the events. Finally it broadcasts
 * "DomainObjectsChanged" through MessagingCenter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Messe.ViewModel;
using valbezo.Model;
using valbezo;
using valbezo.ViewModel;
using Xamarin.Forms;
using valbezo.View;
using Messe.View;

namespace Messe.ViewModel
{
    public class FairTabViewModel : PageViewModel, IViewModel
    {
        public FairTabViewModel(Fair fair) : base()
        {
            this.EventViewModel = new EventViewModel();
            this.ExhibitorViewModel = new ExhibitorViewModel();
            // This runs the SelectedFair setter, which writes to both child view models, so they
            // must be created first.
            this.SelectedFair = fair;
        }

        private Fair _SelectedFair;
        public Fair SelectedFair
        {
            get
            {
                return _SelectedFair;
            }
            set
            {
                _SelectedFair = value;
                // Both children receive the same fair before their LoadModel calls.
                this.ExhibitorViewModel.SelectedFair = value;
                this.EventViewModel.SelectedFair = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Loads the model.
        /// </summary>
        /// <returns></returns>
        public async Task<bool> LoadModel()
        {
            this.IsLoading = true;

            await this.ExhibitorViewModel.LoadModel();
            // Only the event load's result is returned; the exhibitor load's result is not used.
            bool result = await this.EventViewModel.LoadModel();

            // This must run after both loads, since it reads the children's Categories, Exhibitors
            // and Events.
            SetupDomainObjects();

            this.IsLoading = false;

            return result;
        }

        /// <summary>
        /// Gets or sets the exhibitor view model.
        /// </summary>
        /// <value>The exhibitor view model.</value>
        public ExhibitorViewModel ExhibitorViewModel
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the event view model.
        /// </summary>
        /// <value>The event view model.</value>
        public EventViewModel EventViewModel
        {
            get;
            set;
        }


        /// <summary>
        /// Gets the events.
        /// </summary>
        /// <value>The events.</value>
        public ObservableCollection<Event> Events
        {
            get
            {
                return this.EventViewModel.Events;
            }
        }

        /// <summary>
        /// Gets or sets the exhibition exhibitors.
        /// </summary>
        /// <value>The exhibition exhibitors.</value>
        public ObservableCollection<Exhibitor> Exhibitors
        {
            get;
            set;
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
        /// Keeps type-0 categories and exhibitors in name order, attaches each exhibitor's matching
        /// categories, and keeps only categories used by some exhibitor. For example, with
        /// categories A(1), B(2) and C(3), exhibitor X with CategoryIds [1, 1, 4] gets A twice and
        /// skips 4, and Y with [2] gets B. listOfIds [1, 1, 2] then becomes [1, 2], so Categories
        /// holds A and B and C is dropped.
        /// </summary>
        void SetupDomainObjects()
        {
            ObservableCollection<Category> categories = new ObservableCollection<Category>(this.ExhibitorViewModel.Categories.Where(o => o.Type == 0).OrderBy(o => o.Name).ToList());

            List<int> listOfIds = new List<int>();

            this.Exhibitors = new ObservableCollection<Exhibitor>();

            foreach (var item in this.ExhibitorViewModel.Exhibitors.Where(o => o.Type == 0).OrderBy(o => o.Name))
            {
                foreach (int categoryId in item.CategoryIds)
                {
                    Category c = categories.FirstOrDefault(o => o.Id == categoryId);

                    if (c != null)
                    {
                        item.Categories.Add(c);
                        listOfIds.Add(c.Id);
                    }
                }

                // Index is the exhibitor's zero-based position in Exhibitors, which follows name
                // order.
                item.Index = Exhibitors.Count;
                this.Exhibitors.Add(item);
            }

            listOfIds = listOfIds.GroupBy(o => o).Select(o => o.First()).ToList();

            // Filtering the name-sorted list keeps the categories in name order.
            this.Categories = new ObservableCollection<Category>(categories.Where(o => listOfIds.Contains(o.Id)));

            for (int i = 0; i < this.Events.Count; i++)
            {
                this.Events[i].Index = i;
            }

            // Exhibitors and Categories raise no property change, so listeners learn of the new
            // lists through this message.
            MessagingCenter.Send(this, "DomainObjectsChanged");
        }
    }

}
