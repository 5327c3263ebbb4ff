using System.Windows;

namespace AlvoFen.HelperClasses
{
    /// <summary>
    /// Freezable holder whose Data can be bound; as a Freezable it picks up the DataContext of a
    /// resource section, so elements outside the visual tree can bind through it.
    /// </summary>
    public class BindingProxy : Freezable
    {
        protected override Freezable CreateInstanceCore()
        {
            // Freezable requires this factory so that clones are of this type.
            return new BindingProxy();
        }

        public object Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Data.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy), new UIPropertyMetadata(null));
    }
}
