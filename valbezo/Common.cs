/*
 * Declares the contracts that the shared app code depends on: IPlatformService for device files,
 * identity and capabilities, ICultureInfo for the current cultures, and Theme for the app's look.
 * Beside them sit small helpers: an MD5 hex string, an alert question whose answer comes back
 * through an event, and DoNotAwait for starting a task without waiting for it.
 */
using System;
using System.Threading.Tasks;
using System.Globalization;
using Xamarin.Forms;

namespace valbezo
{
    public enum AppId
    {
        zenrorel,
        GZU,
        HMT
    }

    /// <summary>
    /// Carries no data, so handlers learn only that something changed.
    /// </summary>
    public class NetworkAccessEventArgs : EventArgs
    {
    }

    /// <summary>
    /// What the device offers the app: its files, its identity and what it can do.
    /// </summary>
    public interface IPlatformService
    {
        string DeviceName { get; }
        /// <summary>
        /// The tests expect the manufacturer to be put in front of Model unless Model already
        /// starts with it.
        /// </summary>
        string DeviceModel { get; }
        string OSVersion { get; }
        string Platform { get; }
        string AppVersion { get; }
        /// <summary>
        /// Expected as 32 lower-case hex characters that stay the same across calls, and across
        /// restarts while the app's files are kept.
        /// </summary>
        string DeviceId { get; }
        event EventHandler<NetworkAccessEventArgs> NetworkAvailabilityChanged;
        bool IsTelephonyAvailable();
        bool IsMailAvailable();
        bool IsInternetReachable();
        Size GetImageSize(string fileName);
        Size MeasureTextSize(string text, double width, double fontSize, string fontName = null);
        /// <summary>
        /// File names are relative to the app's files folder; the tests expect an empty string, not
        /// a path, for a file that does not exist.
        /// </summary>
        string GetFullFileName(string filename);
        bool FileExists(string filename);
        void DeleteFile(string filename);
        void WriteAllText(string filename, string text);
        void WriteAllBytes(string filename, byte[] bytes);
        string ReadAllText(string filename);
        byte[] ReadAllBytes(string filename);
    }

    public interface ICultureInfo
    {
        CultureInfo CurrentCulture { get; set; }
        CultureInfo CurrentUICulture { get; set; }
    }

    public static class MD5
    {
        /// <summary>
        /// Lower-case hex MD5 of the string's UTF-8 bytes.
        /// </summary>
        public static string GetMd5String(string text)
        {
            // MD5 yields 16 bytes, so the result always has 32 characters.
            return Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(text)));
        }
    }

    /// <summary>
    /// A question for the user; the app shows it on "ShowAlert" and reports the answer.
    /// </summary>
    public class DisplayAlertMessage
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string Accept { get; set; }
        public string Cancel { get; set; }

        /// <summary>
        /// Calling Complete with no handler attached does nothing, since the event is invoked only
        /// when it is set.
        /// </summary>
        public event Action<bool> OnCompleted;

        public void Complete(bool accept)
        {
            OnCompleted?.Invoke(accept);
        }
    }

    public static class TaskExtensions
    {
        /// <summary>
        /// Lets the task run without waiting for it; a fault is written to the console.
        /// </summary>
        public static async void DoNotAwait(this Task task)
        {
            // The method is async void, so it returns at the first await and no caller can observe
            // the task; without this catch a fault would be rethrown on the synchronization
            // context instead of being logged.
            try
            {
                await task;
            }
            catch (Exception e)
            {
                // Writes the whole exception with its stack trace, whereas the view models log
                // only Message.
                Console.WriteLine("DoNotAwait. Exception: {0}", e);
            }
        }
    }
}

namespace valbezo.Common
{
    /// <summary>
    /// The app's title, modules and colours.
    /// </summary>
    public class Theme
    {
        public string AppOwner { get; set; }
        public string AppTitle { get; set; }
        public bool HasModuleWorkFlow { get; set; }
        public bool HasModuleTechnik { get; set; }
        public bool HasModuleProgrammDetails { get; set; }
        public bool HasLanguageBar { get; set; }
        public Color PageBackgroundColor { get; set; }
        public string PageBackgroundImage { get; set; }
        public Color TabPageHeaderTextColor { get; set; }
        public Color TabPageBackgroundColor { get; set; }
        public Color ListGroupDividerColor { get; set; }
        public Color ListCell1TextColor { get; set; }
        public Color ListCell1BackgroundColor { get; set; }
        public double ListCell1Opacity { get; set; }
        public Color ListCell2TextColor { get; set; }
        public Color ListCell2BackgroundColor { get; set; }
        public Color ListHeaderTextColor { get; set; }
        public Color ListHeaderBackgroundColor { get; set; }
        public Color ListSeparatorColor { get; set; }
    }
}
