using System.Windows.Controls;

namespace AlvoFen.Views
{
    /// <summary>
    /// Interaction logic for DimensionsSLVSView.xaml
    /// </summary>
    public partial class DimensionsSLVSView : UserControl
    {
        /// <summary>
        /// Only loads the XAML; Caliburn.Micro binds the named controls by convention.
        /// </summary>
        public DimensionsSLVSView()
        {
            InitializeComponent();
        }
    }
}
