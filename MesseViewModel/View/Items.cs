/*
 * Turns each row object of the app into a Xamarin.Forms cell according to its type. Rows.Create is
 * the factory that ViewBase.List hands to XListView. ItemHyper, ItemContent and ItemSeparator are
 * plain rows that a view model can mix with model objects in one list.
 */
using System.Windows.Input;
using Xamarin.Forms;
using valbezo.Model;
using valbezo.View;
using valbezo.ViewModel;
using Messe.ViewModel;

namespace Messe.View
{
    /// <summary>
    /// A row that runs Command with Content when tapped, while CanExecute.
    /// </summary>
    public class ItemHyper
    {
        public string Title { get; set; }
        public string Content { get; set; }
        public string Icon { get; set; }
        public ICommand Command { get; set; }
        public bool CanExecute { get; set; }
        public double WidthRequest { get; set; }
        public double HeightRequest { get; set; }
    }

    public class ItemContent
    {
        public string Title { get; set; }
        public string Content { get; set; }
    }

    public class ItemSeparator
    {
    }

    /// <summary>
    /// The cells of the fair app's rows, for XListView.
    /// </summary>
    public static class Rows
    {
        public static Cell Create(object item)
        {
            // The cases are tried top to bottom, so an object of several matching types gets the
            // first. Any other type gives null.
            switch (item)
            {
                case Fair fair:
                    // Fairs show the short date, "d"; events show date and short time, "g", both
                    // in the current culture.
                    return new TextCell { Text = fair.Name, Detail = fair.Date.ToString("d") };
                case Event post:
                    // An event row is disabled unless its EnableSelection is set.
                    return new TextCell { Text = post.Name, Detail = post.Date.ToString("g"), IsEnabled = post.EnableSelection };
                case Exhibitor exhibitor:
                    return new TextCell { Text = exhibitor.Name };
                case ExhibitorSearchItem searchItem:
                    return new TextCell { Text = searchItem.Name };
                case ExhibitorMenuItem menuItem:
                    return new ImageCell { Text = menuItem.Name, ImageSource = menuItem.Thumbnail };
                case ItemHyper hyper:
                    return new ImageCell
                    {
                        Text = hyper.Title,
                        Detail = hyper.Content,
                        ImageSource = hyper.Icon,
                        IsEnabled = hyper.CanExecute,
                        Command = new Command(() => hyper.Command.Execute(hyper.Content), () => hyper.CanExecute)
                    };
                case ItemContent content:
                    return new TextCell { Text = content.Title, Detail = content.Content };
                case ItemSeparator _:
                    return XListView.DefaultCell(new ListItemGroupDivider());
                default:
                    return null;
            }
        }
    }
}
