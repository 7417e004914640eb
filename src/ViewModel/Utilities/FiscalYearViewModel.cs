/*
 * Prepares the fiscal year that follows a given one and saves it. The constructor takes the
 * current year's id and the owning window. It looks up the next year's id, begin and end dates and
 * two date strings in a fixed table, then puts the result in NewFiscalYear for binding. SaveMethod
 * passes that object to DataAccess and closes the window once the save reports success.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;

using System.Windows;

namespace POS.ViewModel.Utilities
{
    class FiscalYearViewModel : BaseViewModel
    {
        #region fields
        private FiscalYear _NewFiscalYear;
        #endregion /fields

        #region properties
        /// <summary>
        /// Null when the id passed to the constructor is not in the table.
        /// </summary>
        public FiscalYear NewFiscalYear
        {
            get { return _NewFiscalYear; }
            set
            {
                _NewFiscalYear = value;
                OnPropertyChanged("NewFiscalYear");
            }
        }
        #endregion /properties


        /// <summary>
        /// The owning window, which SaveMethod closes after a successful save.
        /// </summary>
        Window w;
        /// <summary>
        /// The current year's id, accepted with or without a leading zero, as "80/81" or "080/81".
        /// </summary>
        string FYID;
        /// <summary>
        /// The lookup runs before SetAction, so the form opens in New mode already filled, or with
        /// NewFiscalYear null for an unknown id.
        /// </summary>
        public FiscalYearViewModel(string FYID, Window w)
        {
            this.w = w;
            this.FYID = FYID;
            NewFiscalYear = GetFiscalYear();
            SetAction(ButtonAction.New);
        }


        /// <summary>
        /// Maps a current-year id to the next year, so "80/81" gives PhiscalID "81/82". Each begin
        /// date is the day after the previous entry's end date. The end dates and the day part of
        /// FEDATE_BS differ between years, so no single formula yields them and each year is
        /// written out.
        /// </summary>
        FiscalYear GetFiscalYear()
        {
            switch (FYID)
            {
                case "75/76": //2019-07-17 TO 2020-07-15
                case "075/76": //2019-07-17 TO 2020-07-15
                    {
                        return new FiscalYear
                        {
                            PhiscalID = "76/77",
                            BeginDate = new DateTime(2019, 7, 17),
                            EndDate = new DateTime(2020, 7, 15),
                            FBDATE_BS = "01/04/2076",
                            FEDATE_BS = "31/03/2077"
                        };
                    }
                case "76/77": //2020-07-16 TO 2021-07-15
                case "076/77": //2020-07-16 TO 2021-07-15
                    {
                        return new FiscalYear
                        {
                            PhiscalID = "77/78",
                            BeginDate = new DateTime(2020, 7, 16),
                            EndDate = new DateTime(2021, 7, 15),
                            FBDATE_BS = "01/04/2077",
                            FEDATE_BS = "31/03/2078"
                        };
                    }
                case "77/78": //2021-07-16 TO 2022-07-16
                case "077/78": //2021-07-16 TO 2022-07-16
                    {
                        return new FiscalYear
                        {
                            PhiscalID = "78/79",
                            BeginDate = new DateTime(2021, 7, 16),
                            EndDate = new DateTime(2022, 7, 16),
                            FBDATE_BS = "01/04/2078",
                            FEDATE_BS = "32/03/2079"
                        };
                    }
                case "78/79": //2022-07-17 TO 2023-07-16
                case "078/79": //2022-07-17 TO 2023-07-16
                    {
                        return new FiscalYear
                        {
                            PhiscalID = "79/80",
                            BeginDate = new DateTime(2022, 7, 17),
                            EndDate = new DateTime(2023, 7, 16),
                            FBDATE_BS = "01/04/2079",
                            FEDATE_BS = "31/03/2080"
                        };
                    }
                case "79/80": //2023-07-17 TO 2024-07-15
                case "079/80": //2023-07-17 TO 2024-07-15
                    {
                        return new FiscalYear
                        {
                            PhiscalID = "80/81",
                            BeginDate = new DateTime(2023, 7, 17),
                            EndDate = new DateTime(2024, 7, 15),
                            FBDATE_BS = "01/04/2080",
                            FEDATE_BS = "31/03/2081"
                        };
                    }
                case "80/81": //2024-07-16 TO 2025-07-15
                case "080/81": //2024-07-16 TO 2025-07-15
                    {
                        return new FiscalYear
                        {
                            PhiscalID = "81/82",
                            BeginDate = new DateTime(2024, 7, 16),
                            EndDate = new DateTime(2025, 7, 15),
                            FBDATE_BS = "01/04/2081",
                            FEDATE_BS = "31/03/2082"
                        };
                    }
                case "81/82": //2025-07-16 TO 2026-07-16
                case "081/82": //2025-07-16 TO 2026-07-16
                    {
                        return new FiscalYear
                        {
                            PhiscalID = "82/83",
                            BeginDate = new DateTime(2025, 7, 16),
                            EndDate = new DateTime(2026, 7, 16),
                            FBDATE_BS = "01/04/2082",
                            FEDATE_BS = "32/03/2083"
                        };
                    }
                case "82/83": //2026-07-17 TO 2027-07-16
                case "082/83": //2026-07-17 TO 2027-07-16
                    {
                        return new FiscalYear
                        {
                            PhiscalID = "83/84",
                            BeginDate = new DateTime(2026, 7, 17),
                            EndDate = new DateTime(2027, 7, 16),
                            FBDATE_BS = "01/04/2083",
                            FEDATE_BS = "32/03/2084"
                        };
                    }
                // Ids outside the table, including any after "82/83", give null.
                default:
                    return null;


            }
        }


        /// <summary>
        /// Saves the new year, then closes the window; a failed save leaves it open.
        /// </summary>
        public override void SaveMethod(object obj)
        {
            using (var db = new DataAccess())
            {
                // DataAccess is disposed when the block ends, on success or failure.
                var FunID = db.SaveNewFiscalYear(NewFiscalYear);
                // Any status other than "ok" counts as failure, and result holds the text shown to
                // the user.
                if (FunID.status != "ok")
                {
                    MessageBox.Show(FunID.result.ToString(), GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                MessageBox.Show("New Fiscal Year '" + NewFiscalYear.PhiscalID + "' has been created successfully", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Information);
                // The window closes only after the success message is dismissed, because
                // MessageBox.Show blocks until then.
                w.Close();
            }
        }
    }
}
