using System.Windows.Controls;

namespace AlvoFen.Views
{
    /// <summary>
    /// Interaction logic for DimensionsAVSGSView.xaml
    /// </summary>
    public partial class DimensionsAVSGSView : UserControl
    {
        /// <summary>
        /// Only loads the XAML; Caliburn.Micro binds the named controls by convention.
        /// </summary>
        public DimensionsAVSGSView()
        {
            InitializeComponent();
        }
    }
}
