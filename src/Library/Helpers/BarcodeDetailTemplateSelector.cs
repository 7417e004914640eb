/*
 * Picks the data template for each barcode detail row from the application resources by the row's
 * DATA_TYPE value, so each field gets a text, date or check-box editor.
 */
using ImsPosLibraryCore.Models;
using System.Windows;
using System.Windows.Controls;

namespace POS.Library.Helpers
{
    public class BarcodeDetailTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            switch((item as BarcodeDetail).DATA_TYPE)
            {
                case "varchar":
                    return Application.Current.Resources["BCodeDetailTextTemplate"] as DataTemplate;
                case "date":
                    return Application.Current.Resources["BCodeDetailDateTemplate"] as DataTemplate;
                case "bit":
                    return Application.Current.Resources["BCodeDetailCheckBoxTemplate"] as DataTemplate;
                // Any other type, including a null DATA_TYPE, falls back to the same text template
                // that "varchar" uses.
                default:
                    return Application.Current.Resources["BCodeDetailTextTemplate"] as DataTemplate;
            }
        }
    }
}
