/*
 * Pairs a page view model with the name and thumbnail shown for it in a menu. The view model is
 * fixed at construction, while the name and thumbnail can still be changed.
 */
using valbezo.ViewModel;

namespace Messe.ViewModel
{
    public class ExhibitorMenuItem
    {
        public string Name { get; set; }

        private string _thumbnail;
        public string Thumbnail
        {
            get { return _thumbnail; }
            set { _thumbnail = value; }
        }
        
        public PageViewModel ViewModel { get; private set; }
        public ExhibitorMenuItem(PageViewModel viewModel)
        {
            this.ViewModel = viewModel;
        }
    }
}
