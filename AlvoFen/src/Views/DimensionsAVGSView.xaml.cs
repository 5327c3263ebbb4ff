using System.Windows.Controls;

namespace AlvoFen.Views
{
    /// <summary>
    /// Interaction logic for DimensionsAVGSView.xaml
    /// </summary>
    public partial class DimensionsAVGSView : UserControl
    {
        /// <summary>
        /// Only loads the XAML; Caliburn.Micro binds the named controls by convention.
        /// </summary>
        public DimensionsAVGSView()
        {
            InitializeComponent();
        }
    }
}
