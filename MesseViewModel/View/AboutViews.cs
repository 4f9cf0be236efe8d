/*
 * Builds the pages of the about section from ViewBase's helpers, each bound by path to a property
 * of its view model. VideoView and ImprintView add nothing to WebPage, so they show the web view
 * bound to their view model's Uri.
 */
using Xamarin.Forms;
using valbezo.ViewModel;
using Messe.ViewModel;

namespace Messe.View
{
    public class AboutView : ViewBase
    {
        public AboutView(AboutViewModel viewModel) : base(viewModel)
        {
            Content = List(nameof(viewModel.Items), nameof(ListItemCollection.Title));
        }
    }

    public class AboutDialogView : ViewBase
    {
        public AboutDialogView(AboutDialogViewModel viewModel) : base(viewModel)
        {
            Content = Text(nameof(viewModel.Title));
        }
    }

    public class TechnicalInfoView : ViewBase
    {
        public TechnicalInfoView(TechnicalInfoViewModel viewModel) : base(viewModel)
        {
            // Device id and app version are stacked as two word-wrapped labels, one below the
            // other.
            Content = new StackLayout { Children = { Text(nameof(viewModel.DeviceId)), Text(nameof(viewModel.AppVersion)) } };
        }
    }

    public class VideoView : WebPage
    {
        public VideoView(VideoViewModel viewModel) : base(viewModel)
        {
        }
    }

    public class ImprintView : WebPage
    {
        public ImprintView(ImprintViewModel viewModel) : base(viewModel)
        {
        }
    }
}
