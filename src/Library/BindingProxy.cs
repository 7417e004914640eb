/*
 * A Freezable holding one object in the Data dependency property, so bindings can reach a value
 * through a resource.
 */
using System.Windows;
namespace POS.Library
{
    public class BindingProxy : Freezable
    {
        /// <summary>
        /// Freezable requires this factory when it clones or copies instances.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }
        public object Data
        {
            get
            {
                return GetValue(DataProperty);
            }

            set
            {
                SetValue(DataProperty, value);
            }
        }
        //The actual dependency property.
        public static readonly DependencyProperty DataProperty = DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy), new UIPropertyMetadata(null));
    }
}
