/*
 * Dialog model for editing a fan's power levels: the constructor copies the given array into an
 * observable collection, so edits stay out of the caller's array, and AddFan closes the dialog
 * with a true result so the caller reads the edited levels back.
 */
using Caliburn.Micro;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace AlvoFen.ViewModels
{
    [DataContract]
    class FanElementViewModel : Screen, IShell
    {
        #region Constructor
        public FanElementViewModel(double[] powerLevels)
        {
            PowerLevels = new ObservableCollection<double>(powerLevels);
        }
        #endregion Constructor

        #region Properties  
        public ObservableCollection<double> PowerLevels
        {
            get { return powerLevels; }
            set
            {
                powerLevels = value;
                NotifyOfPropertyChange(() => PowerLevels);
            }
        }
        ObservableCollection<double> powerLevels;
        #endregion Properties

        #region Events  
        public async void AddFan()
        {
            await TryCloseAsync(true);
        }
        #endregion Events
    }
}
