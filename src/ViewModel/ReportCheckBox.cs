/*
 * Holds one check box option for a report: its label, name, value, parameter name and an integer
 * checked state. Name, Value and Checked raise change notification through BaseModel; Label and
 * ParamenterName do not, so changes to them after binding are not announced.
 */
using ImsPosLibraryCore.Helper;
using System.Collections.Generic;
#region #################### Namespace List ####################

#endregion

namespace POS.ViewModel
{
    public class ReportCheckBox : BaseModel
    {
        private string _Label;

        public string Label
        {
            get { return _Label; }
            set { _Label = value;
               }
        }


        private string _Name;
        public string Name
        {
            get { return _Name; }
            set { _Name = value;
            OnPropertyChanged("Name");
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
        private string _ParameterName;
        public string ParamenterName
        {
            get { return _ParameterName; }
            set { _ParameterName = value; }
        }
    }
}
