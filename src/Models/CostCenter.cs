/*
 * Holds a cost center's name and DIVISION and reports validation errors through IDataErrorInfo.
 * Validation runs only when the public _Action field is ButtonAction.New or ButtonAction.Edit. For
 * any other action, both Error and the indexer return an empty string.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using System.ComponentModel;

namespace POS.Models
{
    public class CostCenter : BaseModel, IDataErrorInfo
    {
        #region Properties

        public string CostCenterName
        {
            get { return _CostCenterName; }
            set
            {
                _CostCenterName = value;
                OnPropertyChanged("CostCenterName");
            }
        }
        public string DIVISION
        {
            get { return _DIVISION; }
            set
            {
                _DIVISION = value;
                OnPropertyChanged("DIVISION");
            }
        }
        #endregion

        #region Fields
        /// <summary>
        /// Set this before reading Error, IsValid or the indexer, because its value decides whether
        /// the name check runs at all.
        /// </summary>
        public ButtonAction _Action;

        private string _CostCenterName;
        private string _DIVISION;
        #endregion

        #region Implementation of IDataErrorInfo

        /// <summary>
        /// IsValid is true when Error is empty. For example, with _Action set to New and
        /// CostCenterName empty, Error returns "Name is required!" and IsValid is false.
        /// </summary>
        public bool IsValid
        {
            get { return string.IsNullOrEmpty(Error); }
        }
        public string Error
        {
            get
            {
                if (_Action == ButtonAction.New || _Action == ButtonAction.Edit)
                {
                    // Only the name is checked and DIVISION is never validated. A name made only
                    // of spaces passes, because IsNullOrEmpty does not trim.
                    if (string.IsNullOrEmpty(CostCenterName))
                        return "Name is required!";
                }
                return string.Empty;
            }
        }
        public string this[string propertyName]
        {
            get
            {
                if (_Action == ButtonAction.New || _Action == ButtonAction.Edit)
                {
                    switch (propertyName)
                    {
                        // The indexer reports the name error for CostCenterName and for
                        // the name "MENUCAT".
                        case "CostCenterName":
                        case "MENUCAT":
                            if (string.IsNullOrEmpty(CostCenterName))
                                return "Name is required!";
                            else
                                return string.Empty;
                        default:
                            return string.Empty;
                    }
                }
                return string.Empty;
            }
        }
        #endregion
    }
}
