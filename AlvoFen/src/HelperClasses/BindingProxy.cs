/*
 * A Freezable that carries one object in its Data dependency property, so it can be placed as a
 * resource and bound to as a source.
 */
using System.Windows;

namespace AlvoFen.HelperClasses
{
    public class BindingProxy : Freezable
    {

        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }

        public object Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        public static readonly DependencyProperty DataProperty =
          DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy), new UIPropertyMetadata(null));
    }
}
