using System.Windows.Controls;

namespace AlvoFen.Views
{
    /// <summary>
    /// Interaction logic for SupressionElementView.xaml
    /// </summary>
    public partial class SupressionElementView : UserControl
    {
        /// <summary>
        /// Only loads the XAML; Caliburn.Micro binds the named controls by convention.
        /// </summary>
        public SupressionElementView()
        {
            InitializeComponent();
        }
    }
}
