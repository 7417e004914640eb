using System.Windows.Controls;

namespace POS.Controls
{
    /// <summary>
    /// The date entry of the stock conversion screen (the expiry date of the produced batch): a
    /// date picker whose text can be typed as well as picked.
    /// </summary>
    public class Dameer : DatePicker
    {
    }
}
