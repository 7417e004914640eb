// Stands in for Syncfusion's StyleChangedEventArgs (Syncfusion.Windows.Controls.Grid), the
// argument type of a grid cell-style change handler in src/.
using System;

namespace Syncfusion.Windows.Controls.Grid
{
    public class StyleChangedEventArgs : EventArgs
    {
    }
}
