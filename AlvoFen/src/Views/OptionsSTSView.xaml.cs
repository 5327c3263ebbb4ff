using System.Windows.Controls;

namespace AlvoFen.Views
{
    /// <summary>
    /// Interaction logic for OptionsSTSView.xaml
    /// </summary>
    public partial class OptionsSTSView : UserControl
    {
        /// <summary>
        /// Only loads the XAML; Caliburn.Micro binds the named controls by convention.
        /// </summary>
        public OptionsSTSView()
        {
            InitializeComponent();
        }
    }
}
