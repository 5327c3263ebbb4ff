using System.Windows.Controls;

namespace AlvoFen.Views
{
    /// <summary>
    /// Interaction logic for ProjectInfoView.xaml
    /// </summary>
    public partial class ProjectInfoView : UserControl
    {
        /// <summary>
        /// Only loads the XAML; Caliburn.Micro binds the named controls by convention.
        /// </summary>
        public ProjectInfoView()
        {
            InitializeComponent();
        }
    }
}
