using Xamarin.Forms;
using valbezo;
using valbezo.ViewModel;
using System.Collections.ObjectModel;
using valbezo.Model;
using System.Linq;

namespace Messe.ViewModel
{
    /// <summary>
    /// View model for the event page.
    /// </summary>
    public class EventListViewModel : PageViewModel
    {
        /// <summary>
        /// The events.
        /// </summary>
        private ObservableCollection<Event> _Events;

        /// <summary>
        /// Initializes a new instance of the <see cref="EventListViewModel"/> class.
        /// </summary>
        public EventListViewModel()
        {
        }

        /// <summary>
        /// Gets or sets the exhibition events.
        /// <para>Refreshed each time an item is set.</para>
        /// </summary>
        public ObservableCollection<Event> Events
        {
            get
            {
                return _Events;
            }
            set
            {
                _Events = value;

                if (_Events != null)
                {
                    // All is used as a loop: the lambda always returns true so every event is
                    // visited.
                    _Events.All(c =>
                    {
                        c.EnableSelection = this.App.Theme.HasModuleProgrammDetails;
                        return true;
                    });
                }
                
                OnPropertyChanged();
                // HasItems is computed, so it must be notified whenever Events is replaced.
                OnPropertyChanged("HasItems");
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has items.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has items; otherwise, <c>false</c>.
        /// </value>
        public bool HasItems
        {
            get
            {
                return this.Events != null && this.Events.Count > 0;
            }
        }

        /// <summary>
        /// Command that executes when an event is selected.
        /// </summary>
        /// <param name="parameter">Event.</param>
        protected override void OnItemSelected(object parameter)
        {
            // Without the program-details module, selecting an event does nothing, matching the
            // disabled selection set on each event.
            if (!App.Theme.HasModuleProgrammDetails)
            {
                return;
            }

            Event post = parameter as Event;

            if (ViewModelNavigation != null && post != null)
            {
                ViewModelNavigation.PushAsync(new EventDetailViewModel()
                {
                    SelectedEvent = post
                });
            }
        }
    }
}
