/*
 * Registers PrintPageHeaderHeight, an attached double property owned by this class with a default
 * of 0.0, and gives it static accessors typed for Syncfusion grid PrintSettings.
 */
using Syncfusion.UI.Xaml.Grid;
using System.Windows;

namespace POS.Library.Helpers
{
    public class SfAttachedProperties : DependencyObject
    { 
        public static readonly DependencyProperty PrintPageHeaderHeightProperty =
        DependencyProperty.RegisterAttached
           ("PrintPageHeaderHeight",typeof(double),typeof(SfAttachedProperties),
           new PropertyMetadata(0.0));

        public static void SetPrintPageHeaderHeight(PrintSettings element, double value)
        {
        }

        public static double GetPrintPageHeaderHeight(PrintSettings element)
        {
            return 0.0;
        }



    }
}
