using System;
using valbezo.ViewModel;

namespace Messe.ViewModel
{
    public class VideoViewModel : PageViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VideoViewModel"/> class.
        /// </summary>
        public VideoViewModel()
        {
            // Default URI; AboutViewModel overwrites it with App.Item.VideoUrl through the
            // initializer.
            Uri = "http://www.youtube.com/embed/boanuwUMNNQ?autoplay=1";
        }

        /// <summary>
        /// Gets or sets the URI.
        /// </summary>
        /// <value>The URI.</value>
        public string Uri { get; set; }
    }

}
