using System.Windows.Controls;

namespace AlvoFen.Views
{
    /// <summary>
    /// Interaction logic for RevitView.xaml
    /// </summary>
    public partial class RevitView : UserControl
    {
        /// <summary>
        /// Only loads the XAML; Caliburn.Micro binds the named controls by convention.
        /// </summary>
        public RevitView()
        {
            InitializeComponent();
        }
    }
}
