using System.Windows.Controls;

namespace AlvoFen.Views
{
    /// <summary>
    /// Interaction logic for IntegratedSilencerView.xaml
    /// </summary>
    public partial class IntegratedSilencerView : UserControl
    {
        /// <summary>
        /// Only loads the XAML; Caliburn.Micro binds the named controls by convention.
        /// </summary>
        public IntegratedSilencerView()
        {
            InitializeComponent();
        }
    }
}
