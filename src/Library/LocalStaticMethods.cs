using ImsPosLibrary;
using System;
using System.Dynamic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.AvalonDock.Layout;
using System.ComponentModel;

namespace POS.Library
{
    /// <summary>
    /// Creates screens and view models from type names given as strings, and keeps the main
    /// window's data context in step with the active docked pane.
    /// </summary>
    public static class LocalStaticMethods
    {
      
        /// <summary>
        /// Builds an instance through the first public constructor that reflection returns.
        /// ConstructorParameters must match that constructor in count and type, or Invoke throws.
        /// Returns null when the name cannot be resolved.
        /// </summary>
        public static object GetDataContext(string FullyQualifiedClassName, params object[] ConstructorParameters)
        {
            // Type.GetType resolves a plain namespace-qualified name only from the calling
            // assembly or mscorlib. Types in other assemblies need an assembly-qualified name.
            Type ObjectType = Type.GetType(FullyQualifiedClassName);

            if (ObjectType != null)
            {
                //Use the first constructor available for the class
                var constructor = ObjectType.GetConstructors()[0];
                
                //We will call the constructor with the variable number of parameters
                return constructor.Invoke(ConstructorParameters);
            }

            return null; //Requested class was not found
        }
        /// <summary>
        /// The type must have a public parameterless constructor. Without one, ConstructorDetails
        /// is null and the Invoke call throws.
        /// </summary>
        public static object GetUserControl(string FormPath)
        {
            Type ObjectType = Type.GetType(FormPath);

            if (ObjectType != null)
            {
                //Get the parameterless constructor of the class
                ConstructorInfo ConstructorDetails = ObjectType.GetConstructor(Type.EmptyTypes);

                return ConstructorDetails.Invoke(null); ;
            }

            return null; //Requested class was not found
        }
        /// <summary>
        /// Handler for a LayoutAnchorable's PropertyChanged event; the sender is cast directly to
        /// that type. When the pane becomes active or selected, the main window takes the
        /// DataContext of the pane's content, so window-level bindings follow the pane in front.
        /// </summary>
        public static void La_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsActive" || e.PropertyName == "IsSelected")
            {
                var x = (sender as LayoutAnchorable).Content as FrameworkElement;
                if (x != null)
                    Application.Current.MainWindow.DataContext = x.DataContext;
            }
        }
    }
}
