// Stand-in for MahApps.Metro's dialog coordinator (own code, written from its callers): a plain message box.
using System.Threading.Tasks;
using System.Windows;

namespace MahApps.Metro.Controls.Dialogs
{
    public enum MessageDialogResult { Negative, Affirmative }

    public interface IDialogCoordinator
    {
        Task<MessageDialogResult> ShowMessageAsync(object context, string title, string message);
    }

    public class DialogCoordinator : IDialogCoordinator
    {
        public static readonly IDialogCoordinator Instance = new DialogCoordinator();

        public Task<MessageDialogResult> ShowMessageAsync(object context, string title, string message)
        {
            // context goes unused here; MahApps.Metro uses it to find the window that shows the
            // dialog.
            return Application.Current.Dispatcher.InvokeAsync(() =>
                MessageBox.Show(message, title) == MessageBoxResult.OK ? MessageDialogResult.Affirmative : MessageDialogResult.Negative).Task;
        }
    }
}
