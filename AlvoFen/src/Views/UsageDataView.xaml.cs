using System.Windows.Controls;

namespace AlvoFen.Views
{
    /// <summary>
    /// Interaction logic for UsageDataView.xaml
    /// </summary>
    public partial class UsageDataView : UserControl
    {
        /// <summary>
        /// Only loads the XAML; Caliburn.Micro binds the named controls by convention.
        /// </summary>
        public UsageDataView()
        {
            InitializeComponent();
        }
    }
}
