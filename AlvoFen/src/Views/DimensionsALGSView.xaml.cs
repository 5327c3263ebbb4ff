using System.Windows.Controls;

namespace AlvoFen.Views
{
    /// <summary>
    /// Interaction logic for DimensionsALGSView.xaml
    /// </summary>
    public partial class DimensionsALGSView : UserControl
    {
        /// <summary>
        /// Only loads the XAML; Caliburn.Micro binds the named controls by convention.
        /// </summary>
        public DimensionsALGSView()
        {
            InitializeComponent();
        }
    }
}
