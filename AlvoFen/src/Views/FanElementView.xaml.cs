using System.Windows.Controls;

namespace AlvoFen.Views
{
    /// <summary>
    /// Interaction logic for FanElementView.xaml
    /// </summary>
    public partial class FanElementView : UserControl
    {
        /// <summary>
        /// Only loads the XAML; Caliburn.Micro binds the named controls by convention.
        /// </summary>
        public FanElementView()
        {
            InitializeComponent();
        }
    }
}
