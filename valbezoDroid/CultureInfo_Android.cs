using System.Globalization;

namespace valbezo.Droid
{
    /// <summary>
    /// Sets the app's cultures for the current thread and for every thread started later.
    /// </summary>
    public class CultureInfo_Android : ICultureInfo
    {
        public CultureInfo CurrentCulture
        {
            get { return CultureInfo.CurrentCulture; }
            set { CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = value; }
        }

        public CultureInfo CurrentUICulture
        {
            get { return CultureInfo.CurrentUICulture; }
            set { CultureInfo.CurrentUICulture = CultureInfo.DefaultThreadCurrentUICulture = value; }
        }
    }
}
