// Stands in for Syncfusion's ComboBoxAdv (Syncfusion.Windows.Tools.Controls): a WPF ComboBox,
// with its look and behaviour.
using System.Windows.Controls;

namespace Syncfusion.Windows.Tools.Controls
{
    public class ComboBoxAdv : ComboBox
    {
    }
}
