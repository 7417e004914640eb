using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace POS.ViewModel.Utilities
{
    /// <summary>
    /// The variant chooser of a recipe: one line per raw item (from rows carrying MCODE and
    /// RMCODE), each to be given a barcode; Ok closes the chooser's window.
    /// </summary>
    public class VarientWiseItemChoice : BaseViewModel
    {
        private readonly Window window;

        public VarientWiseItemChoice(IEnumerable<object> data, Window window)
        {
            this.window = window;
            VarientWiseItemList = new ObservableCollection<VarientWiseItem>(
                data.Select(x => (dynamic)x).Select(x => new VarientWiseItem { MCODE = x.MCODE, RMCODE = x.RMCODE }));
            OkCommand = new RelayCommand(obj => this.window.Close());
        }

        public ObservableCollection<VarientWiseItem> VarientWiseItemList { get; }
        public RelayCommand OkCommand { get; }
    }
}
