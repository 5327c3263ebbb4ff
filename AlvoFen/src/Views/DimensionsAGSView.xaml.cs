using System.Windows.Controls;

namespace AlvoFen.Views
{
    /// <summary>
    /// Interaction logic for DimensionsAGSView.xaml
    /// </summary>
    public partial class DimensionsAGSView : UserControl
    {
        /// <summary>
        /// Only loads the XAML; Caliburn.Micro binds the named controls by convention.
        /// </summary>
        public DimensionsAGSView()
        {
            InitializeComponent();
        }
    }
}
