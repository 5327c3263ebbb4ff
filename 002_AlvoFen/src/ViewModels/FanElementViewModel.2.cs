using Caliburn.Micro;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace AlvoFen.ViewModels
{
    /// <summary>
    /// A dialog that shows the fan power levels it was given.
    /// </summary>
    [DataContract]
    class FanElementViewModel : Screen, IShell
    {
        private ObservableCollection<double> powerLevels;

        public FanElementViewModel(double[] powerLevels)
        {
            // The levels are copied into a new collection, so changing it leaves the caller's
            // array as it was.
            PowerLevels = new ObservableCollection<double>(powerLevels);
        }

        public ObservableCollection<double> PowerLevels
        {
            get { return powerLevels; }
            set
            {
                powerLevels = value;
                NotifyOfPropertyChange(() => PowerLevels);

            }
        }

        public async void AddFan()
        {
            // Closing with true reports that a fan was added to whoever opened the dialog.
            await TryCloseAsync(true);
        }
    }
}
