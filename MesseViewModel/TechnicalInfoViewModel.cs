using valbezo;
using valbezo.ViewModel;
using Xamarin.Forms;

namespace Messe.ViewModel
{
    /// <summary>
    /// Technical infos about the application.
    /// </summary>
    public class TechnicalInfoViewModel : PageViewModel
    {
        /// <summary>
        /// Values are read once at construction and do not update afterwards.
        /// </summary>
        public TechnicalInfoViewModel()
        {
            var platformService = DependencyService.Get<IPlatformService>();
            this.DeviceId = App.DeviceId;
            this.AppVersion = platformService.AppVersion;
        }
        /// <summary>
        /// Gets or sets the device identifier.
        /// </summary>
        /// <value>The device identifier.</value>
        public string DeviceId { get; set; }

        /// <summary>
        /// Gets or sets the application version.
        /// </summary>
        /// <value>The application version.</value>
        public string AppVersion { get; set; }
    }

}
