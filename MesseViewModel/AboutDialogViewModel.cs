/*
 * A page view model with no members of its own beyond PageViewModel.
 */
using valbezo.ViewModel;

namespace Messe.ViewModel
{
    public class AboutDialogViewModel : PageViewModel
    {
        public AboutDialogViewModel()
        {

        }
    }
}
