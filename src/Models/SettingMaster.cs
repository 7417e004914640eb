/*
 * Describes one configurable setting for an editing view. It holds the column, display text,
 * description and data type, optional key/value choices, and an SQL string. The current value is
 * kept as a selected key, as text content or as a checkbox state. Every setter raises
 * PropertyChanged, and raising it also marks the model dirty.
 */
using ImsPosLibraryCore.Helper;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
namespace POS.Models
{
    public class SettingMaster : INotifyPropertyChanged
    {
        private string _SettingColumn;
        private string _DisplayText;
        private string _Description;
        private string _DataType;
        private List<SettingMasterOption> _Options;
        private string _SelectedKey;
        private string _TxtContent;
        private bool _IsChecked;
        private string _SqlString;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Set only inside OnPropertyChanged and never cleared in this class, so callers must reset
        /// it themselves, for example after saving.
        /// </summary>
        public bool IsModelDirty { get; set; }
        /// <summary>
        /// The dirty flag is set only when a handler is attached, so values assigned before binding
        /// leave IsModelDirty false. Setters raise the event even when the new value equals the old
        /// one, so reassigning an unchanged value still marks the model dirty once a view is bound.
        /// </summary>
        public void OnPropertyChanged(string propname)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propname));
                IsModelDirty = true;
            }
        }

        public string SettingColumn
        {
            get { return _SettingColumn; }
            set { _SettingColumn = value; OnPropertyChanged("SettingColumn"); }
        }

        public string DisplayText
        {
            get { return _DisplayText; }
            set { _DisplayText = value; OnPropertyChanged("DisplayText"); }
        }

        public string Description
        {
            get { return _Description; }
            set { _Description = value; OnPropertyChanged("Description"); }
        }

        public string DataType
        {
            get { return _DataType; }
            set { _DataType = value; OnPropertyChanged("DataType"); }
        }

        public List<SettingMasterOption> Options
        {
            get { return _Options; }
            set { _Options = value; OnPropertyChanged("Options"); }
        }

        public string SelectedKey
        {
            get { return _SelectedKey; }
            set { _SelectedKey = value; OnPropertyChanged("SelectedKey"); }
        }

        public string TxtContent
        {
            get { return _TxtContent; }
            set { _TxtContent = value; OnPropertyChanged("TxtContent"); }
        }

        public bool IsChecked
        {
            get { return _IsChecked; }
            set { _IsChecked = value; OnPropertyChanged("IsChecked"); }
        }

        public string SqlString
        {
            get { return _SqlString; }
            set { _SqlString = value; OnPropertyChanged("SqlString"); }
        }
    }

    /// <summary>
    /// One key/value choice held in SettingMaster.Options; its change notification comes from the
    /// OnPropertyChanged inherited from BaseModel.
    /// </summary>
    public class SettingMasterOption : BaseModel
    {
        private string _key;
        private string _Value;

        public string key
        {
            get { return _key; }
            set { _key = value; OnPropertyChanged("key"); }
        }

        public string Value
        {
            get { return _Value; }
            set { _Value = value; OnPropertyChanged("Value"); }
        }
    }
}
