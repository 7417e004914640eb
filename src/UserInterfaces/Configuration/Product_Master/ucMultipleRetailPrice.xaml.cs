using System.Windows.Controls;

namespace POS.UserInterfaces.Configuration.Product_Master
{
	/// <summary>
	/// Interaction logic for ucMultipleRetailPrice.xaml
	/// </summary>
	public partial class ucMultipleRetailPrice : UserControl
	{
		/// <summary>
		/// Price details are shown by the MRDetails grid declared in the markup.
		/// </summary>
		public ucMultipleRetailPrice()
		{
			this.InitializeComponent();
		}
	}
}
