/*
 * Window where security questions and answers are entered through a vmForgetPswQuestion bound as
 * its DataContext. Submit closes the window only when the view model's Save returns true, so a
 * failed save leaves the input in place. Escape or Cancel close the window without saving.
 */
using Dapper;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System.Windows;
using System.Windows.Input;

namespace POS.UserInterfaces.Utilities
{
    /// <summary>
    /// Interaction logic for ForgetPasswordQuestions.xaml
    /// </summary>
    public partial class ForgetPasswordQuestions : Window
    {
        public ForgetPasswordQuestions()
        {
            InitializeComponent();
            this.DataContext = new ViewModel.vmForgetPswQuestion();
            // PreviewKeyUp is raised on the window before child controls handle the key, so Escape
            // closes the window from any focused field.
            this.PreviewKeyUp += new KeyEventHandler(ForgetPasswordQuestions_PreviewKeyUp);
        }

        private void ForgetPasswordQuestions_PreviewKeyUp(object sender, KeyEventArgs e)
        {
          if(e.Key==Key.Escape)
            {
                this.Close();
            }
        }

        private void btnSubmitForgPwd_Click(object sender, RoutedEventArgs e)
        {
            var VM = (this.DataContext as ViewModel.vmForgetPswQuestion);
            if (VM.Save())
            {
                this.Close();
            }
        }

        private void btnCancelForgetPsw_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
