/*
 * Holds a batch record with BATCHNAME, the TRNDATE date, a STATUS byte and PhiscalID. Each value
 * is kept in a private field, and its setter then calls OnPropertyChanged from BaseModel with the
 * property's name.
 */
using ImsPosLibraryCore.Helper;
using ImsPosLibrary.Helpers;
using System;
using System.Windows;

namespace POS.Models
{
    public class adjustmentBatch : BaseModel
    {
        private string _BATCHNAME;
        /// <summary>
        /// Until assigned, TRNDATE holds default(DateTime), which is DateTime.MinValue, STATUS
        /// holds 0, and the strings hold null.
        /// </summary>
        private DateTime _TRNDATE;
        private byte _STATUS;
        private string _PhiscalID;
        public string PhiscalID
        {
            get { return _PhiscalID; }
            set
            {
                _PhiscalID = value;
                OnPropertyChanged("PhiscalID");
            }
        }
        /// <summary>
        /// STATUS is a byte, so its values are limited to 0 through 255, and nothing here restricts
        /// them further.
        /// </summary>
        public byte STATUS
        {
            get { return _STATUS; }
            set
            {
                _STATUS = value;
                OnPropertyChanged("STATUS");
            }
        }

        public DateTime TRNDATE
        {
            get { return _TRNDATE; }
            set
            {
                _TRNDATE = value;
                OnPropertyChanged("TRNDATE");
            }
        }

        public string BATCHNAME
        {
            get { return _BATCHNAME; }
            set
            {
                _BATCHNAME = value;
                OnPropertyChanged("BATCHNAME");
            }
        }
    }
}
