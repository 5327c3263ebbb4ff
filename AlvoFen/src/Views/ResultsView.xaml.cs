using System.Windows.Controls;

namespace AlvoFen.Views
{
    /// <summary>
    /// Interaction logic for ResultsView.xaml
    /// </summary>
    public partial class ResultsView : UserControl
    {
        /// <summary>
        /// Only loads the XAML; the named DataGrid binds by Caliburn.Micro convention.
        /// </summary>
        public ResultsView()
        {
            InitializeComponent();
        }
    }
}
