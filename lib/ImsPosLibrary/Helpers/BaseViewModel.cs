using ImsPosLibraryCore.Helper;
using System.Windows;

namespace ImsPosLibrary.Helpers
{
    /// <summary>
    /// The base of the screens' view models: the current ButtonAction mode, the commands of the
    /// toolbar and the methods they call, which each screen overrides.
    /// </summary>
    public class BaseViewModel : BaseModel
    {
        private ButtonAction _Mode;
        public ButtonAction Mode
        {
            get { return _Mode; }
            set { _Mode = value; OnPropertyChanged("Mode"); }
        }

        public RelayCommand SaveCommand { get; }
        public RelayCommand UndoCommand { get; }

        public BaseViewModel()
        {
            SaveCommand = new RelayCommand(SaveMethod);
            UndoCommand = new RelayCommand(obj => UndoMethod(obj));
        }

        /// <summary>Puts the screen into a mode; the object is the record the mode concerns.</summary>
        public virtual void SetAction(ButtonAction action, object obj = null)
        {
            Mode = action;
        }

        public virtual void SaveMethod(object obj)
        {
        }

        public virtual bool UndoMethod(object obj)
        {
            return true;
        }
    }
}
