/*
 * Builds a themed list for a page view model. Each row's cell comes from the caller's factory, or
 * from DefaultCell when the factory is absent or returns null. Text cells get the theme's text
 * colours. A group title turns on grouping with a bound header label. A tapped row goes to the
 * view model's ItemSelectedCommand, and the selection is then cleared.
 */
using System;
using Xamarin.Forms;
using valbezo.ViewModel;

namespace valbezo.View
{
    /// <summary>
    /// The list of every page: a selected row goes to the view model's ItemSelectedCommand, and the
    /// theme's colours are applied here.
    /// </summary>
    public class XListView : ListView
    {
        /// <param name="createCell">The cell of a row; rows it leaves out get DefaultCell.</param>
        /// <param name="groupTitle">For a grouped list, the groups' title property.</param>
        public XListView(PageViewModel viewModel, Func<object, Cell> createCell = null, string groupTitle = null)
        {
            var theme = viewModel.App.Theme;
            BackgroundColor = theme.ListCell1BackgroundColor;
            SeparatorColor = theme.ListSeparatorColor;
            HasUnevenRows = true;
            // The selector makes a new DataTemplate for each row, so rows of different item types
            // can get different kinds of cell.
            ItemTemplate = new RowTemplateSelector(item =>
            {
                var cell = createCell?.Invoke(item) ?? DefaultCell(item);
                // ImageCell derives from TextCell, so image rows get the theme colours too;
                // ViewCell rows keep their own colours.
                if (cell is TextCell textCell)
                {
                    textCell.TextColor = theme.ListCell1TextColor;
                    textCell.DetailColor = theme.ListCell1TextColor;
                }
                return cell;
            });
            if (groupTitle != null)
            {
                IsGroupingEnabled = true;
                GroupHeaderTemplate = new DataTemplate(() =>
                {
                    var label = new Label { TextColor = theme.ListHeaderTextColor, BackgroundColor = theme.ListHeaderBackgroundColor };
                    // groupTitle is a binding path on each group object: with "Title", the header
                    // shows group.Title.
                    label.SetBinding(Label.TextProperty, groupTitle);
                    return new ViewCell { View = label };
                });
            }
            ItemSelected += (sender, e) =>
            {
                if (e.SelectedItem != null)
                {
                    viewModel.ItemSelectedCommand.Execute(e.SelectedItem);
                    // Clearing the selection lets the same row be tapped again, and the null check
                    // skips the event that this reset raises.
                    SelectedItem = null;
                }
            };
        }

        /// <summary>
        /// The cells of valbezo's own rows.
        /// </summary>
        public static Cell DefaultCell(object item)
        {
            switch (item)
            {
                case ListItemMenu menu:
                    return new TextCell { Text = menu.Text };
                case ListItemImage image:
                    return new ImageCell { ImageSource = image.Uri };
                case ListItemGroupDivider _:
                    // The theme is read through Application.Current, so the cast throws unless the
                    // running app is an XApp.
                    return new ViewCell { View = new BoxView { HeightRequest = 1, Color = ((XApp)Application.Current).Theme.ListGroupDividerColor } };
                default:
                    return new TextCell { Text = item?.ToString() };
            }
        }

        private class RowTemplateSelector : DataTemplateSelector
        {
            private readonly Func<object, Cell> _CreateCell;

            public RowTemplateSelector(Func<object, Cell> createCell)
            {
                _CreateCell = createCell;
            }

            protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
            {
                // The template captures item, so the cell it creates is for that row alone.
                return new DataTemplate(() => _CreateCell(item));
            }
        }
    }
}
