using System.ComponentModel;

namespace ImsPosLibraryCore.Helper
{
    /// <summary>The base of the bindable models: raises PropertyChanged by name.</summary>
    public class BaseModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
