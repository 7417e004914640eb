using System.Windows;

namespace POS.Controls
{
    /// <summary>The variant chooser window of the new stock conversion; its DataContext is a VarientWiseItemChoice.</summary>
    public partial class wVareintWiseItemChooseDialog : Window
    {
        public wVareintWiseItemChooseDialog()
        {
            InitializeComponent();
        }
    }
}
