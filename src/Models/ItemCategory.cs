/*
 * Holds a menu category name and validates it through IDataErrorInfo, but only while _Action is
 * New or Edit; under any other action every check returns an empty string. Error and the indexer
 * apply the same rule to MENUCAT, and IsValid is true exactly when Error is empty.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using System;
using System.ComponentModel;

namespace POS.Models
{
    public class ItemCategory : BaseModel, IDataErrorInfo
    {
        /// <summary>
        /// Must be set before Error, IsValid or the indexer are read, since they branch on it;
        /// changing it raises no change notice.
        /// </summary>
        public ButtonAction _Action;
        
        private String _MENUCAT;
        public String MENUCAT
        {
            get { return _MENUCAT; }
            set { _MENUCAT = value; OnPropertyChanged("MENUCAT"); }
        }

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
                    if (string.IsNullOrEmpty(this.MENUCAT))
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
                        // Only MENUCAT is checked: for example, MENUCAT set to "" under Edit
                        // returns "Name is required!", while any other property name returns an
                        // empty string.
                        case "MENUCAT":
                            {
                                if (string.IsNullOrEmpty(this.MENUCAT))
                                    return "Name is required!";
                                else
                                    return string.Empty;
                            }
                        default:
                            return string.Empty;
                    }
                }
                return string.Empty;
            }
        }


    }
}
