using System.Windows.Controls;

namespace AlvoFen.Views
{
    /// <summary>
    /// Interaction logic for DimensionsASTSView.xaml
    /// </summary>
    public partial class DimensionsASTSView : UserControl
    {
        /// <summary>
        /// Only loads the XAML; Caliburn.Micro binds the named controls by convention.
        /// </summary>
        public DimensionsASTSView()
        {
            InitializeComponent();
        }
    }
}
