/*
 * Runs the sign-in window. It lists the configured database connections, loads the fiscal years of
 * the chosen one, checks the typed credentials against the server and then through the application
 * login, and fills the shared GlobalClass state before opening or returning to the main window.
 * The same window serves a first sign-in and a re-login from an open session, told apart by
 * NewLogin. A re-login keeps the current connection, and when the user changes it clears the main
 * window's documents through mWindow. A second panel lets a user replace a weak or known password
 * directly in the userprofiles table.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using POS.UserInterfaces.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Data.SqlClient;
using Dapper;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for Login.xaml
    /// </summary>
    public partial class Login : Window
    {
        /// <summary>
        /// True for a first sign-in and false for a re-login. It decides whether GlobalClass is
        /// reinitialised, whether the company can be changed and whether a new MainWindow opens.
        /// </summary>
        internal bool NewLogin { get; set; } = true;
        public Login()
        {
            InitializeComponent();
            Initialize();
        }

        public Login(bool newLogin)
        {
            InitializeComponent();
            Initialize(newLogin);
        }

        /// <summary>
        /// The running main window, read only when a re-login switches user. It is not assigned
        /// here, so the caller must set it before such a login.
        /// </summary>
        internal MainWindow mWindow { get; set; }
        /// <summary>
        /// Both constructors route here, so the parameterless one behaves as a new login. Any
        /// exception during setup is shown in a message box and the window stays open.
        /// </summary>
        private void Initialize(bool newLogin = true)
        {
            try
            {
                Loaded += new RoutedEventHandler(delegate
                {
                    MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                });

                // Companies are shown and keyed by COMPANYNAME. Fiscal years set only a display
                // path, so login reads the whole FiscalYear object from SelectedItem.
                cmbCompany.DisplayMemberPath = "COMPANYNAME";
                cmbCompany.SelectedValuePath = "COMPANYNAME";
                cmbFYear.DisplayMemberPath = "PhiscalID";

                POS.Library.Helpers.ErrorMessageSingleton.Instance.WriteErrorLog("Login", "Application start up");

                cmbCompany.ItemsSource = ConnectionDbInfo.ConnectionList;
                NewLogin = newLogin;

                // With exactly one configured connection the company picker is hidden, though that
                // connection is still selected below.
                spCompany.Visibility = ConnectionDbInfo.ConnectionList.Count == 1 ? Visibility.Hidden : Visibility.Visible;

                // A new login starts on the first connection. A re-login shows the current
                // connection and locks the box, so the session cannot switch company.
                if (NewLogin)
                    cmbCompany.SelectedIndex = 0;
                else
                {
                    cmbCompany.SelectedItem = ConnectionDbInfo.currentConnection;
                    cmbCompany.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "IMS POS [Login]", MessageBoxButton.OK, MessageBoxImage.Stop);
            }
        }


        /// <summary>
        /// These hold the count of sign-ins that came back as 401 and the time of the latest one.
        /// Together they drive the lockout at the top of btnLogin_Click.
        /// </summary>
        private int LogInAttempts = 0;
        private DateTime LastFailedLogInTime;
        /// <summary>
        /// Async so it can await a license refresh. The steps run in this order: lockout,
        /// connection test, application login, license checks, user and division setup, then the
        /// window switch. Each failed step shows a message and returns, leaving this window open.
        /// </summary>
        private async void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //Login brute force attack prevention
                if (LogInAttempts >= 5)
                {
                    // Once five 401 failures have built up, any click within five minutes of the
                    // latest failure is refused. After that window one attempt goes through, and a
                    // further 401 refreshes the time. Nothing in this class lowers the count, so
                    // that next 401 locks again straight away.
                    if (LastFailedLogInTime >= DateTime.Now.AddMinutes(-5))
                    {
                        MessageBox.Show("Too many failed attempts to login. Please try again later", "Login", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                }

                if (NewLogin)
                    GlobalClass.Initialize();

                GlobalClass.UpdateDatabase();




                // If no year is selected, fy is null and reading PhiscalID below throws; the catch
                // then shows the error.
                ImsPosLibraryCore.Models.FiscalYear fy = cmbFYear.SelectedItem as ImsPosLibraryCore.Models.FiscalYear;



                // The typed credentials go into the shared connection settings. CheckConnection
                // returns an empty string when they work; any other text is the reason shown in
                // the message. These failures do not count toward the lockout.
                ConnectionDbInfo.USER    = txtUserName.Text;
                ConnectionDbInfo.PASSWORD = txtPassword.Password;

                string err = ConnectionDbInfo.CheckConnection();
                if (err != "") {
                    MessageBox.Show("Invalid Username or Password.(" + err + ")");
                    return;
                }
                //Do Login
                UserDataAccess da = new UserDataAccess();
                da.ConnString = ConnectionDbInfo.ConnectionString;
                FunctionResponse f = da.GetLoginInfo(new ImsPosLibraryCore.Models.ApplicationUser()
                {
                    username = txtUserName.Text,
                    password = txtPassword.Password,
                    FiscalYear = fy.PhiscalID
                });
                if (f.status != "ok")
                {
                    // A weak stored password swaps the login grid for the change-password grid,
                    // which btnChange_Click handles.
                    if (f.status == "Weak Password")
                    {
                        MessageBox.Show("Your current password does not meet the minimum Password Strength requirement. Please change your password to continue.", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                        LoginGrid.Visibility = Visibility.Hidden;
                        ChangePwdGrid.Visibility = Visibility.Visible;
                        return;
                    }
                    else if (f.status == "QsnAns")
                    {
                        // With no security questions set, the user may set them now. This branch
                        // has no return, so sign-in then carries on as if the status were ok.
                        if (MessageBox.Show("You have not set security Questions. Do You want to set Security Questions?",
                            GlobalClass.AppName, MessageBoxButton.YesNo, MessageBoxImage.Warning)
                            ==
                            MessageBoxResult.Yes)
                        {
                            ForgetPasswordQuestions forgetPsw = new ForgetPasswordQuestions();
                            forgetPsw.ShowDialog();
                        }

                    }
                    else if (f.status == "401")
                    {
                        // Only a 401 status counts toward the lockout.
                        LogInAttempts++;
                        LastFailedLogInTime = DateTime.Now;
                        MessageBox.Show(f.result.ToString(), "IMS POS [LOGIN]", MessageBoxButton.OK, MessageBoxImage.Stop);
                        return;
                    }
                    else {
                        MessageBox.Show(f.result.ToString(), "IMS POS [LOGIN]", MessageBoxButton.OK, MessageBoxImage.Stop);
                        return;
                    }
                }

                //license verification
                UpdateModule.CheckAppVersion("POS", App.debugMode);
                // LicenseWarning is a count of days. Any positive value only warns, and sign-in
                // continues.
                if (UpdateModule.LicenseWarning > 0)
                    MessageBox.Show("Your software license will expire after " + UpdateModule.LicenseWarning + " days." + System.Environment.NewLine + "You will not be able to use software after expiration." + System.Environment.NewLine + "Please contact software vendor for Re - Activation", "License Warning", MessageBoxButton.OK, MessageBoxImage.Information);

                //reset layout if user has changed
                if (!NewLogin && !GlobalClass.CurUser.UNAME.Equals(txtUserName.Text, StringComparison.InvariantCultureIgnoreCase))
                {
                    // When a re-login switches to a different user (compared without case), open
                    // documents are removed one at a time, always the first child, and the title
                    // is rebuilt. This runs before the division check, so a user later refused for
                    // this branch still clears the layout.
                    while (mWindow.LayDocPane.Children.Count > 0)
                    {
                        mWindow.LayDocPane.Children.Remove(mWindow.LayDocPane.Children[0]);
                    }

                    mWindow.Title = GlobalClass.AppName + " [" + GlobalClass.CurDivision.NAME + " - " + GlobalClass.CurFiscalYear.PhiscalID + "]";
                }



                //store user data
                var previousUser = GlobalClass.CurUser;
                // The new profile is stored before its divisions are checked. If the connected
                // division is not among them, the previous user is restored and sign-in stops.
                GlobalClass.CurUser = (ImsPosLibraryCore.Models.UserProfiles)f.result;
                if (!GlobalClass.CurUser.divisions.Any(x => x == ConnectionDbInfo.DIVISION)) { 
                  GlobalClass.CurUser = previousUser;
                  MessageBox.Show("User doesn't have rights to log in to this Branch.", "Unauthorized", MessageBoxButton.OK, MessageBoxImage.Warning);
                  return;
                }
                // Company info and global settings load only after the division check passes.
                GlobalClass.company = GlobalClass.CurUser.CompanyInfo;
                GlobalSetting.Load();
                // The accounts a voucher posts to where none is chosen (TrnMainBaseModel reads them).
                POS.Library.LocalSettings.GetDefaultAccounts();
                
                // An expired license gets one fresh fetch. If it is still expired the user is
                // warned and stays here, with the new user already stored in GlobalClass.
                if (UpdateModule.LicenseExpired)
                {
                    //get latest license
                    await ImsPosLibrary.Helpers.UpdateModule.GetLicense();
                    if (UpdateModule.LicenseExpired)
                    {
                        //show error
                        MessageBox.Show(UpdateModule.LicenseMessage, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                }

                ImsPosLibraryCore.Helper.ActivityLog.CreateLogTables();


                // A first sign-in stamps DataOrigin with the build number and opens a titled
                // MainWindow. A re-login only closes this dialog.
                if (NewLogin) {
                    GlobalClass.DataOrigin = "POS_BACKEND | " + Assembly.GetExecutingAssembly().GetName().Version.Build;
                    MainWindow mainWindow = new MainWindow();
                    mainWindow.Title = GlobalClass.AppName + " [" + GlobalClass.CurDivision.NAME + " - " + GlobalClass.CurFiscalYear.PhiscalID + "]";
                    mainWindow.Show();
                }
                this.Close();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Login Error", MessageBoxButton.OK, MessageBoxImage.Stop);
            }
            finally
            {
                // Runs on every exit path, including the early returns.
                GC.Collect();
            }
        }

        /// <summary>
        /// Cancel ends the whole application, not only this window.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
            Application.Current.Shutdown();
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox t = (TextBox)sender;
            t.SelectionStart = 0;
            t.SelectionLength = t.Text.Length;
        }

        private void txtPassword_GotFocus(object sender, RoutedEventArgs e)
        {
            PasswordBox p = (PasswordBox)sender;
            p.SelectAll();
        }

        private void txtPassword_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Enter in the password box runs the same login handler with a null event
                // argument, which the handler never reads.
                btnLogin_Click(this, null);
            }

        }

        private void cmbDB_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Checks run in this order: an empty old or new password, a mismatch between the two new
        /// entries, any ';', then weak strength. The database is touched only after all four pass.
        /// </summary>
        private void btnChange_Click(object sender, RoutedEventArgs e) {
            try {
                if (txtOldPwd.Password == "" || txtNewPwd1.Password == "") {
                    MessageBox.Show("Password cannot be empty.");
                    return;
                }
                if (txtNewPwd1.Password != txtNewPwd2.Password)
                {
                    MessageBox.Show("Password doesnot match.");
                    return;
                }
                if (txtOldPwd.Password.Contains(";") || txtNewPwd1.Password.Contains(";") || txtNewPwd2.Password.Contains(";"))
                {
                    MessageBox.Show("Password cannot contain ';'");
                    return;
                }
                if (PasswordValidator.CheckPasswordStrength(txtNewPwd1.Password) == "Weak") {
                    MessageBox.Show("Your new password does not meet the minimum Password Strength requirement. Please fullfill the password requirement and try again.", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                // The old password is encrypted with the same call and key as the new one and
                // compared as text with the stored value. A match therefore depends on Encrypt
                // giving the same output for the same input.
                string psw = GlobalClass.Encrypt(txtOldPwd.Password, "ENCRYPTION_KEY_PLACEHOLDER");

               string databasePWD, uname = txtUserName.Text;
                // Uses the SaConnectionString set when a company is picked, not the typed
                // credentials.
                using (SqlConnection myConnection = new SqlConnection(ConnectionDbInfo.SaConnectionString))
                {
                    myConnection.Open();
                    databasePWD = myConnection.ExecuteScalar<string>("SELECT password FROM userprofiles where uname=@uname", new { uname });

                    // An unknown user and a wrong old password give the same message.
                    if (string.IsNullOrEmpty(databasePWD))
                    {
                        MessageBox.Show("Username or old password entered is incorrect");
                        return;
                    }

                    if (databasePWD != psw)
                    {
                        MessageBox.Show("Username or old password entered is incorrect");
                        return;
                    }

                    var newPwd = GlobalClass.Encrypt(txtNewPwd1.Password, "ENCRYPTION_KEY_PLACEHOLDER");
                    myConnection.Execute("update userprofiles set password =@pwd where uname = @uname", new { pwd = newPwd, uname });
                    MessageBox.Show("Password updated. Please login with new password");
                    // On success the login grid returns, so the user signs in again with the new
                    // password.
                    LoginGrid.Visibility = Visibility.Visible;
                    ChangePwdGrid.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnCancelPwd_Click(object sender, RoutedEventArgs e)
        {
            LoginGrid.Visibility = Visibility.Visible;
            ChangePwdGrid.Visibility = Visibility.Hidden;
        }

        private void btnChangePwd_Click(object sender, RoutedEventArgs e)
        {
            LoginGrid.Visibility = Visibility.Hidden;
            ChangePwdGrid.Visibility = Visibility.Visible;
        }

        private void cmbCompany_Selected(object sender, RoutedEventArgs e)
        {
            try
            {
                // Runs when a company is picked: it points ConnectionDbInfo at that connection and
                // fills the fiscal-year list from its database.
                ConnectionDbInfo.SetConnectionString(cmbCompany.SelectedItem as ConnectionModel);



                List<ImsPosLibraryCore.Models.FiscalYear> fiscalYears;
                DateTime curDate;


                using (var conn = new System.Data.SqlClient.SqlConnection(ConnectionDbInfo.SaConnectionString))
                {
                    conn.Open();
                    // Years are read newest first by BeginDate, and the newest must end on or
                    // after the server's date. The .Date drops the time, so a year ending today
                    // still passes. While it has ended, wFiscalYear opens and the list is read
                    // again; the loop exits only once such a year exists. An empty table makes
                    // fiscalYears[0] throw, which the catch shows.
                    do
                    {
                        fiscalYears = conn.Query<ImsPosLibraryCore.Models.FiscalYear>("SELECT * FROM PhiscalYear ORDER BY BeginDate Desc").ToList();
                        curDate = conn.ExecuteScalar<DateTime>("SELECT GETDATE()").Date;
                        if (fiscalYears[0].EndDate < curDate)
                        {
                            MessageBox.Show("Current Fiscal year has been completed. Please create a new Fiscal year.", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Information);

                            wFiscalYear fw = new wFiscalYear(fiscalYears[0].PhiscalID);
                            fw.ShowDialog();
                        }
                    } while (fiscalYears[0].EndDate < curDate);
                    cmbFYear.ItemsSource = fiscalYears;
                    // The newest fiscal year is preselected.
                    cmbFYear.SelectedIndex = 0;
                    fiscalYears = null;
                }
                GC.Collect();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Stop);
            }
        }

        private void txtNewPwd1_LostFocus(object sender, RoutedEventArgs e)
        {
            // Weak shows a cross, Medium an orange tick, and any other result a tick.
            var strength = PasswordValidator.CheckPasswordStrength(txtNewPwd1.Password);
            if (strength == "Weak")
            {
                imgPassword1.Source = new BitmapImage(new Uri("pack://application:,,,/Images/cancel.png"));
            }
            else if (strength == "Medium")
                imgPassword1.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Selected-Orange28.png"));
            else
                imgPassword1.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Selected.png"));


        }

        private void txtNewPwd2_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Re-evaluated on each key release: the confirm tick shows only when the new password
            // is not weak and both entries match.
            if (PasswordValidator.CheckPasswordStrength(txtNewPwd1.Password) != "Weak" && txtNewPwd1.Password == txtNewPwd2.Password)
                imgPassword2.Visibility = Visibility.Visible;
            else
                imgPassword2.Visibility = Visibility.Hidden;
        }

        private void btnForgetPsw_Click(object sender, RoutedEventArgs e)
        {
            // Opens the question-based recovery dialog for the typed user name.
            ForgetPswQsnAndAnsRetrieve forgetPsw = new ForgetPswQsnAndAnsRetrieve(txtUserName.Text);
            forgetPsw.ShowDialog();
        }

        private void btnCancelForgetPsw_Click(object sender, RoutedEventArgs e)
        {
            LoginGrid.Visibility = Visibility.Visible;
            ForgetPswGrid.Visibility = Visibility.Hidden;
        }

        private void btnSubmitForgPwd_Click(object sender, RoutedEventArgs e)
        {

        }
    }

    /// <summary>
    /// Pairs a question number with its text.
    /// </summary>
    public class Qsn
    {
        private int sn;
        private string qsn;
        public int SN
        {
            get { return sn; }
            set { sn = value; }
        }
        public string Question
        {
            get { return qsn; }
            set { qsn = value; }
        }
    }
}
