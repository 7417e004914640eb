/*
 * Window that retrieves a password for the username passed to its constructor, using its own
 * vmForgetPswQuestion instance. Submit calls RetrievePassword with that username and closes only
 * when it returns true; Cancel closes at once.
 */
using System.Windows;
using System.Windows.Controls;

namespace POS.UserInterfaces.Utilities
{
    /// <summary>
    /// Interaction logic for ForgetPswQsnAndAnsRetrieve.xaml
    /// </summary>
    public partial class ForgetPswQsnAndAnsRetrieve : Window
    {
        string user = "";
        public ForgetPswQsnAndAnsRetrieve(string user)
        {
            InitializeComponent();
            this.user = user;
            this.DataContext = new ViewModel.vmForgetPswQuestion();
        }

        private void btnCancelForgetPsw_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnSubmitForgPwd_Click(object sender, RoutedEventArgs e)
        {
            var VM = (this.DataContext as ViewModel.vmForgetPswQuestion);
            if (VM.RetrievePassword(user))
            {
                Close();
            }
        }
    }
}
