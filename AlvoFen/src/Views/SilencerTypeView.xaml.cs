using System.Windows.Controls;

namespace AlvoFen.Views
{
    /// <summary>
    /// Interaction logic for SilencerTypeView.xaml
    /// </summary>
    public partial class SilencerTypeView : UserControl
    {
        /// <summary>
        /// Only loads the XAML; Caliburn.Micro binds the named controls by convention.
        /// </summary>
        public SilencerTypeView()
        {
            InitializeComponent();
        }
    }
}
