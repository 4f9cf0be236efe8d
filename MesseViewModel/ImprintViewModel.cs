using System;
using valbezo.ViewModel;

namespace Messe.ViewModel
{
    /// <summary>
    /// ViewModel for the imprint view.
    /// </summary>
    public class ImprintViewModel : PageViewModel
    {
        public ImprintViewModel()
        {
            // Fixed address of the imprint page, set as the default for every instance.
            Uri = "http://www.publisher.example/2/impressum";
        }
        /// <summary>
        /// Gets or sets the URI.
        /// </summary>
        /// <value>The URI.</value>
        public string Uri { get; set; }
    }

}
