// Stand-in for the Plugin.Toasts package (not served here): the notificator interface and an
// Android notificator that prints each toast instead of showing it.
using System;
using System.Threading.Tasks;

namespace Plugin.Toasts
{
    public enum ToastNotificationType
    {
        Info,
        Success,
        Warning,
        Error
    }

    public interface IToastNotificator
    {
        Task<bool> Notify(ToastNotificationType type, string title, string description, TimeSpan duration);
    }

    public class ToastNotificatorImplementation : IToastNotificator
    {
        public Task<bool> Notify(ToastNotificationType type, string title, string description, TimeSpan duration)
        {
            Console.WriteLine("toast {0}: {1}: {2}", type, title, description);
            return Task.FromResult(true);
        }
    }
}
