using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using valbezo.ViewModel;

namespace valbezo.Navigation
{
    /// <summary>
    /// Navigates by view model: each view model's page is the view of the same name in the same
    /// assembly (Messe.ViewModel.XViewModel is shown by Messe.View.XView).
    /// </summary>
    public class NavigationFrame
    {
        public NavigationFrame(PageViewModel root)
        {
            Root = new NavigationPage(CreateView(root));
        }

        public NavigationPage Root { get; private set; }

        /// <summary>
        /// Pushes the view model's page and starts its load when it has one.
        /// </summary>
        public Task PushAsync(PageViewModel viewModel)
        {
            var page = CreateView(viewModel);
            (viewModel as IViewModel)?.LoadModel().DoNotAwait();
            return Root.PushAsync(page);
        }

        private Page CreateView(PageViewModel viewModel)
        {
            viewModel.ViewModelNavigation = this;
            var type = viewModel.GetType();
            var viewType = type.Assembly.GetType(type.FullName.Replace("ViewModel", "View"), true);
            return (Page)Activator.CreateInstance(viewType, viewModel);
        }
    }
}
