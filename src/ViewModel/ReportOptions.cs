/*
 * Describes one report option group: a name, label, parameter name, the selected option value and
 * a list of RptOption choices. None of its properties raise change notification.
 */
using ImsPosLibraryCore.Helper;
using System.Collections.Generic;
using System.Collections.ObjectModel;
#region #################### Namespace List ####################

#endregion

namespace POS.ViewModel
{
    public class ReportOptions : BaseModel
    {
        public string Name { get; set; }
        
        public string Label { get; set; }
       
        public string ParamName { get; set; }

        public ObservableCollection<RptOption> Options { get; set; }

        public string OptionValue { get; set; }

        /// <summary>
        /// Options starts as an empty collection, so it is not null unless a caller assigns null.
        /// </summary>
        public ReportOptions()
        {
            Options = new ObservableCollection<RptOption>();
        }
        /// <summary>
        /// Lets list and combo controls display the group by its Label; a null Label yields null.
        /// </summary>
        public override string ToString()
        {
            return Label;
        }
    }
}
