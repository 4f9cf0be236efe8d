using valbezo.Model;

namespace Messe.ViewModel
{
    /// <summary>
    /// Exhibitors for exactly one expo.
    /// </summary>
    public class ExhibitorTabViewModel : ExhibitorSelectorViewModel
    {
        /// <summary>
        /// Adds no behaviour of its own beyond the base class.
        /// </summary>
        public ExhibitorTabViewModel()
            : base()
        {
        }
    }

}
