/*
 * Changes the password of the username passed to the window. The new password must match its
 * confirmation and must not be rated "Weak". Then the user's stored password is read from
 * userprofiles, and the new password is encrypted and written back. Any exception during these
 * steps is shown in a message box.
 */
using Dapper;
using ImsPosLibraryCore.Helper;
using System;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;

namespace POS.UserInterfaces.Utilities
{
    /// <summary>
    /// Interaction logic for changePsw.xaml
    /// </summary>
    public partial class changePsw : Window
    {
        string user = "";

        public changePsw(string user)
        {
            InitializeComponent();
            this.user = user;
        }

        private void btnCancelPwd_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnChange_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Both password boxes must match exactly; on a mismatch the database is never
                // opened.
                if (txtNewPwd1.Password != txtNewPwd2.Password)
                {
                    MessageBox.Show("Password doesnot match.");
                    return;
                }
                // Only the exact string "Weak" from PasswordValidator blocks the change; any other
                // rating lets it proceed.
                if (PasswordValidator.CheckPasswordStrength(txtNewPwd1.Password) == "Weak")
                {
                    MessageBox.Show("Your new password does not meet the minimum Password Strength requirement. Please fullfill the password requirement and try again.", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                var user = this.user;
                using (SqlConnection conn = new SqlConnection(ConnectionDbInfo.SaConnectionString))
                {
                    conn.Open();
                    var str2 = conn.ExecuteScalar<String>("SELECT password FROM userprofiles where uname=@uname", new { uname = user });
                    // A null or empty result means no stored password was found for this username,
                    // so the update is skipped and the window stays open.
                    if (String.IsNullOrEmpty(str2))
                    {
                        MessageBox.Show("Username or old password entered is incorrect");
                        return;
                    }
                    // The new password is stored encrypted by GlobalClass.Encrypt rather than as
                    // typed.
                    string str3 = GlobalClass.Encrypt(txtNewPwd1.Password, "ENCRYPTION_KEY_PLACEHOLDER");
                    conn.Execute("update userprofiles set password =@pwd where uname = @uname", new { uname = user, pwd = str3 });
                    MessageBox.Show("Password updated. Please login with new password");

                    this.Close();

                }
            }
            catch (Exception ex)
            {
                // Connection, query or encryption failures end up here and show the raw exception
                // message; the window stays open.
                MessageBox.Show(ex.Message);
            }    
        }
    }
}
