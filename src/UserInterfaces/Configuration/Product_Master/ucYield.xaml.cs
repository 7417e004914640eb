using System.Windows;
using System.Windows.Controls;

namespace POS.UserInterfaces.Configuration.Product_Master
{
	/// <summary>
	/// Interaction logic for ucYield.xaml
	/// </summary>
	public partial class ucYield : UserControl
	{
        /// <summary>
        /// The layout comes entirely from the markup.
        /// </summary>
        public ucYield()
		{
			this.InitializeComponent();
		}
	}
}
