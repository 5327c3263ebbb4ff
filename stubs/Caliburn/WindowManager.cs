// Stand-in for Caliburn.Micro's WPF window manager (own code, written from its callers).
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Caliburn.Micro
{
    public interface IWindowManager
    {
        Task<bool?> ShowDialogAsync(object rootModel, object context = null, IDictionary<string, object> settings = null);
    }

    public class WindowManager : IWindowManager
    {
        // Shows the model's view modally; the result is what the model's TryCloseAsync(bool?) set.
        public async Task<bool?> ShowDialogAsync(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            var window = ViewBinder.CreateWindow(rootModel, settings);
            window.Owner = Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive);
            if (rootModel is IActivate activate) await activate.ActivateAsync();
            var result = window.ShowDialog();
            if (rootModel is IDeactivate deactivate) await deactivate.DeactivateAsync(true);
            return result;
        }
    }
}
