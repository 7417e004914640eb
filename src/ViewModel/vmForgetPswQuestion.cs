/*
 * Handles security questions for password recovery. The constructor loads every row of the
 * questions table into qsns, which the view fills with answers. Save hashes each answer with
 * GetEncryptedPWD and a fixed salt, then inserts one tbl_answer row per question for the logged-in
 * user. RetrievePassword hashes the answers the same way and looks each one up for the given user;
 * only when every question matches does it open the changePsw dialog. Both rely on qsns already
 * being loaded, and both report through message boxes and a bool result.
 */
using Dapper;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using POS.UserInterfaces.Utilities;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows;


namespace POS.ViewModel
{

    public class vmForgetPswQuestion : BaseViewModel
    {
        private Qsn _question;

        private List<Qsn> _qsn;

        private RelayCommand saveCommand;

        private RelayCommand retrieveCommand;



        public Qsn qsn
        {
            get { return _question; }
            set
            {
                _question = value;
                OnPropertyChanged("qsn");
            }
        }

        public List<Qsn> qsns
        {
            get
            {
                return _qsn;
            }
            set
            {
                _qsn = value;
                OnPropertyChanged("qsns");
            }
        }


        public RelayCommand SaveCommand
        {
            get
            {
                return saveCommand;
            }
        }

        public RelayCommand RetrieveCommand
        {
            get
            {
                return retrieveCommand;
            }
        }


        public vmForgetPswQuestion()
        {

            LoadMethod();

        }


        /// <summary>
        /// Selects every column of questions and lets Dapper map the columns to Qsn properties by
        /// name. On any failure, the error's base message is shown and qsns keeps its previous
        /// value.
        /// </summary>
        public void LoadMethod()
        {
            try
            {

                using (var con = new SqlConnection(ConnectionDbInfo.ConnectionString))
                {

                    string query = "select * from questions";
                    qsns = con.Query<Qsn>(query).ToList();
                    SetAction(ButtonAction.View, null);




                }


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "RenriLix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Returns true once every answer is stored. The Any check rejects the whole set before the
        /// first insert, so a single blank answer stops any row from being written.
        /// </summary>
        internal bool Save()
        {
            var currentusr = ConnectionDbInfo.USER;
            // This salt text must match the one in RetrievePassword, or the stored hashes never
            // match the lookups.
            string salt = "YOUR_SECURITY_ANSWER_SALT";


            try
            {

                using (var con = new SqlConnection(ConnectionDbInfo.ConnectionString))
                {
                    con.Open();
                    if (qsns.Any(q => string.IsNullOrEmpty(q.Answer)))
                    {
                        MessageBox.Show("Answer is not entered. Please enter Answer and try again", "RenriLix", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }
                    foreach (var item in qsns)
                    {
                        if (string.IsNullOrEmpty(item.Answer))
                        {
                            MessageBox.Show("Answer is not entered. Please enter Answer and try again", "RenriLix", MessageBoxButton.OK, MessageBoxImage.Warning);
                            return false;
                        }
                        string encryptedAnswer = GetEncryptedPWD(item.Answer, salt);
                        // The property names match the @ placeholders, which Dapper binds from the
                        // anonymous object.
                        var anonymusers = new { username = currentusr, questionid = item.SN, answer = encryptedAnswer };
                        string query = "insert into tbl_answer(username,questionid,answer) values(@username,@questionid,@answer)";
                        con.Execute(query, anonymusers);
                    }

                    MessageBox.Show("Answer saved successfully", "Security Question", MessageBoxButton.OK, MessageBoxImage.Information);
                    return true;
                }



            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        /// <summary>
        /// Unlike Save, an empty answer is caught only when the loop reaches it, after the earlier
        /// answers have already been queried.
        /// </summary>
        internal bool RetrievePassword(string user)
        {
            string salt = "YOUR_SECURITY_ANSWER_SALT";
            var isOk = false;


            try
            {

                using (var con = new SqlConnection(ConnectionDbInfo.ConnectionString))
                {
                    con.Open();
                    // Every question is queried even after a mismatch; isOk just records that at
                    // least one lookup found no row.
                    foreach (var item in qsns)
                    {
                        if (string.IsNullOrEmpty(item.Answer))
                        {
                            MessageBox.Show("Answer is not entered. Please enter Answer and try again", "Retrieve Password", MessageBoxButton.OK, MessageBoxImage.Warning);
                            return false;
                        }
                        string encryptedAnswer = GetEncryptedPWD(item.Answer, salt);
                        var query = "select * from tbl_answer where username=@user and questionid=@sn and answer=@encrptedAnswer";
                        var prams = new { user, sn = item.SN, encrptedAnswer = encryptedAnswer };
                        // Mapping to Qsn only tests whether a row exists. Null means no stored
                        // hash exists for this user, question and answer.
                        var isValid = con.Query<Qsn>(query, prams).FirstOrDefault();

                        if (isValid == null)
                        {
                            isOk = true;
                        }

                    }
                    if (isOk)
                    {
                        MessageBox.Show("Answer is not Correct", "Retrieve Password", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }

                    // ShowDialog blocks until the change-password window closes, and true is
                    // returned whatever happens there.
                    new changePsw(user).ShowDialog();

                    return true;


                }



            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        /// <summary>
        /// Hashes pwd followed by the salt with SHA-256 and returns the 32-byte digest as 64
        /// lowercase hex characters. Encoding.ASCII turns each non-ASCII character into '?', so
        /// such answers hash the same as their '?' form. With a null or empty salt, a random 8-byte
        /// non-zero salt (16 hex characters) is used instead, and it is not returned to the caller.
        /// </summary>
        public static string GetEncryptedPWD(string pwd, string Salt)
        {
            StringBuilder Sbuilder;

            if (string.IsNullOrEmpty(Salt))
            {
                RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
                byte[] SaltBytes = new byte[8];
                rng.GetNonZeroBytes(SaltBytes);
                Sbuilder = new StringBuilder();
                for (int x = 0; x < SaltBytes.Length; x++)
                {
                    Sbuilder.Append(SaltBytes[x].ToString("x2"));
                }
                Salt = Sbuilder.ToString();
            }

            SHA256CryptoServiceProvider pswHash = new SHA256CryptoServiceProvider();
            byte[] bytes = Encoding.ASCII.GetBytes(pwd + Salt);
            bytes = pswHash.ComputeHash(bytes);
            Sbuilder = new StringBuilder();
            for (int x = 0; x < bytes.Length; x++)
            {
                Sbuilder.Append(bytes[x].ToString("x2"));
            }
            return Sbuilder.ToString();
        }

    }

    /// <summary>
    /// Represents one security question with the user's answer; SN is the question id saved as
    /// questionid. Question and Answer raise change notifications for binding, but SN does not.
    /// </summary>
    public class Qsn : BaseModel
    {
        private int sn;

        private string qsn;

        private string answer;

        public int SN { get => sn; set => sn = value; }
        public string Question { get => qsn; set { qsn = value; OnPropertyChanged("Question"); } }
        public string Answer { get => answer; set { answer = value; OnPropertyChanged("Answer"); } }
    }
}
