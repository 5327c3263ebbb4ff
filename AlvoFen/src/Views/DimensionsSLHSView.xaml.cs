using System.Windows.Controls;

namespace AlvoFen.Views
{
    /// <summary>
    /// Interaction logic for DimensionsSLHSView.xaml
    /// </summary>
    public partial class DimensionsSLHSView : UserControl
    {
        /// <summary>
        /// Only loads the XAML; Caliburn.Micro binds the named controls by convention.
        /// </summary>
        public DimensionsSLHSView()
        {
            InitializeComponent();
        }
    }
}
