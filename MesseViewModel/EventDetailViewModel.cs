/*
 * Holds the event shown on an event detail page and raises a change whenever SelectedEvent is
 * replaced.
 */
using Xamarin.Forms;
using valbezo.Model;
using valbezo.ViewModel;

namespace Messe.ViewModel
{
  public class EventDetailViewModel : PageViewModel
  {
    private Event _SelectedEvent;

    public EventDetailViewModel ()
    {
    }

    public Event SelectedEvent
    {
      get { return _SelectedEvent; }
      set
      {
        _SelectedEvent = value;
        OnPropertyChanged ("SelectedEvent");
      }
    }
  }
}
