using System.Windows;

namespace POS
{
    /// <summary>
    /// Print preview of a report grid: PrintPreviewArea shows (and prints) the pages of the print
    /// manager its caller sets.
    /// </summary>
    public partial class PreviewWindow : Window
    {
        public PreviewWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Preview of the report of the given view model, which the window's title shows.
        /// </summary>
        public PreviewWindow(ReportSelectionViewModel reportViewModel) : this()
        {
            DataContext = reportViewModel;
        }
    }
}
