using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace valbezo.ViewModel
{
    /// <summary>
    /// One section of a grouped list; Title is its header.
    /// </summary>
    public class ListItemCollection : ObservableCollection<object>
    {
        public ListItemCollection(string title)
        {
            Title = title;
        }

        public string Title { get; set; }
    }

    /// <summary>
    /// A row of text; selecting it pushes ViewModel when there is one.
    /// </summary>
    public class ListItemMenu
    {
        public ListItemMenu(string text)
        {
            Text = text;
            LineBreakMode = LineBreakMode.TailTruncation;
        }

        public string Text { get; set; }
        public PageViewModel ViewModel { get; set; }
        public LineBreakMode LineBreakMode { get; set; }
    }

    public class ListItemHyperMenu : ListItemMenu
    {
        public ListItemHyperMenu(string text) : base(text)
        {
        }
    }

    public class ListItemImage
    {
        public string Uri { get; set; }
    }

    public class ListItemGroupDivider
    {
    }

    /// <summary>
    /// A message sent through MessagingCenter with one parameter.
    /// </summary>
    public class Notification
    {
        public object Parameter { get; set; }
    }
}
