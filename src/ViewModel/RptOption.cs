/*
 * Holds one selectable report choice with its option text, value, label and integer checked state.
 * Every property setter raises change notification with its own name, so bound controls follow
 * each update, including changes to Checked.
 */
using ImsPosLibraryCore.Helper;
using System.Data.SqlClient;
using System.Collections.Generic;
#region #################### Namespace List ####################


#endregion

namespace POS.ViewModel
{
    public class RptOption : BaseModel
    {
        private string _Option;
        public string Option
        {
            get { return _Option; }
            set { _Option = value;
            OnPropertyChanged("Option");
            }
        }
        private string _Value;
        public string Value
        {
            get { return _Value; }
            set { _Value = value;
            OnPropertyChanged("Value");
            }
        }
        /// <summary>
        /// Checked is stored as an int rather than a bool.
        /// </summary>
        private int _Checked;

        public int Checked
        {
            get { return _Checked; }
            set { _Checked = value;
            OnPropertyChanged("Checked");
            }
        }
        private string _Label;
        public string Label
        {
            get { return _Label; }
            set { _Label = value;
            OnPropertyChanged("Label");
            }
        }
    }
}
