/*
 * Hosts the matrix settings view on a MatrixSettingViewModel and limits the prefix box to numeric
 * keystrokes.
 */
using POS.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for MatrixSetting.xaml
    /// </summary>
    public partial class MatrixSetting : UserControl
    {
        public MatrixSetting()
        {
            InitializeComponent();
            DataContext = new MatrixSettingViewModel();
        }
        private void txtprefix_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            CheckIsNumeric(e);
        }

        /// <summary>
        /// Input passes when it parses as an int or is exactly "."; anything else, such as "a" or
        /// "-", is marked handled and never reaches the box.
        /// </summary>
        private void CheckIsNumeric(TextCompositionEventArgs e)
        {
            int result;

            if (!int.TryParse(e.Text, out result))
            {
                if (e.Text == ".")
                    return;

                e.Handled = true;   // Mark as handled (do not process)
            }
        }


    }
}
