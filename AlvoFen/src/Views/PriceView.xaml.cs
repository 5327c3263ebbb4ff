using System.Windows.Controls;

namespace AlvoFen.Views
{
    /// <summary>
    /// Interaction logic for PriceView.xaml
    /// </summary>
    public partial class PriceView : UserControl
    {
        /// <summary>
        /// Only loads the XAML; Caliburn.Micro binds the named controls by convention.
        /// </summary>
        public PriceView()
        {
            InitializeComponent();
        }
    }
}
