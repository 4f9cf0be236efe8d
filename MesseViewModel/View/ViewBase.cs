using Xamarin.Forms;
using valbezo.View;
using valbezo.ViewModel;

namespace Messe.View
{
    /// <summary>
    /// A page bound to its view model, in the theme's background, with helpers for bound views.
    /// </summary>
    public class ViewBase : ContentPage
    {
        public ViewBase(PageViewModel viewModel)
        {
            ViewModel = viewModel;
            BindingContext = viewModel;
            this.SetBinding(TitleProperty, nameof(viewModel.Title));
            BackgroundColor = viewModel.App.Theme.PageBackgroundColor;
            BackgroundImageSource = viewModel.App.Theme.PageBackgroundImage;
        }

        protected PageViewModel ViewModel { get; private set; }

        /// <summary>
        /// A list of the rows at itemsSource, grouped by groupTitle when it is given.
        /// </summary>
        protected XListView List(string itemsSource, string groupTitle = null)
        {
            var list = new XListView(ViewModel, Rows.Create, groupTitle);
            list.SetBinding(ListView.ItemsSourceProperty, itemsSource);
            return list;
        }

        protected static Label Text(string path, string format = null)
        {
            var label = new Label { LineBreakMode = LineBreakMode.WordWrap };
            label.SetBinding(Label.TextProperty, path, stringFormat: format);
            return label;
        }
    }

    /// <summary>
    /// A page that shows the web page or file at its view model's Uri.
    /// </summary>
    public class WebPage : ViewBase
    {
        public WebPage(PageViewModel viewModel) : base(viewModel)
        {
            var web = new WebView();
            web.SetBinding(WebView.SourceProperty, "Uri");
            Content = web;
        }
    }
}
