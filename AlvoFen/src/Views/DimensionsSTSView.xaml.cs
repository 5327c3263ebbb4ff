using System.Windows.Controls;

namespace AlvoFen.Views
{
    /// <summary>
    /// Interaction logic for DimensionsSTSView.xaml
    /// </summary>
    public partial class DimensionsSTSView : UserControl
    {
        /// <summary>
        /// Only loads the XAML; Caliburn.Micro binds the named controls by convention.
        /// </summary>
        public DimensionsSTSView()
        {
            InitializeComponent();
        }
    }
}
