/*
 * Builds a number-pad entry string one key at a time, filtering keys by the type the value is
 * meant to become. InputCommand passes each pressed key's parameter to ExecuteInput, which appends
 * it to InputText. ExpectedType must be set before keys arrive; for any type other than string,
 * int or decimal, keys are ignored. Title and InputText raise change notifications so bound views
 * refresh.
 */
using ImsPosLibrary.Helpers;
using System;
using System.Linq;

namespace POS.Controls
{
    class NumPadViewModel : BaseViewModel
    {
        private string _Title;
        public string Title
        {
            get => _Title;
            set
            {
                _Title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        private string _InputText;
        public string InputText
        {
            get => _InputText;
            set
            {
                _InputText = value;
                OnPropertyChanged(nameof(InputText));
            }
        }

        public Type ExpectedType { get; set; }

        public RelayCommand InputCommand { get; set; }
        public RelayCommand FunctionCommand { get; set; }
        public NumPadViewModel()
        {
            InputCommand = new RelayCommand(ExecuteInput);
            FunctionCommand = new RelayCommand(ExecuteFunction);
        }

        private void ExecuteFunction(object obj)
        {
        }

        private void ExecuteInput(object obj)
        {
            if (ExpectedType == typeof(string))
            {
                InputText += obj.ToString();
            }
            else if (ExpectedType == typeof(int))
            {
                // Integer entry drops the decimal point key, so "1", "." and "2" give "12".
                if (obj.ToString() != ".")
                    InputText += obj.ToString();
            }
            else if (ExpectedType == typeof(decimal))
            {
                // Decimal entry allows one point and drops a lone leading zero: from null, "5"
                // gives "5"; from "0", "." gives "0." and "7" gives "7"; from "1.2", a further "."
                // is ignored.
                if (InputText == null)
                    InputText = obj.ToString();
                else if (InputText.Contains('.') && obj.ToString() == ".")
                    return;
                else if (InputText == "0")
                    InputText = obj.ToString() == "." ? "0." : obj.ToString();
                else
                    InputText += obj.ToString();
            }
        }
    }
}
