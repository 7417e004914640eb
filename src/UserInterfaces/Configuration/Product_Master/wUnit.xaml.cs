/*
 * Dialog window whose buttons share one click handler that sets DialogResult, closing the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace POS.UserInterfaces.Configuration.Product_Master
{
	/// <summary>
	/// Interaction logic for wUnit.xaml
	/// </summary>
	public partial class wUnit : Window
	{
		public wUnit()
		{
			this.InitializeComponent();
		}

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // True only for a button whose content is exactly "Ok"; any other button gives false.
            this.DialogResult = new bool?((sender as Button).Content.ToString().Equals("Ok"));
        }
	}
}
