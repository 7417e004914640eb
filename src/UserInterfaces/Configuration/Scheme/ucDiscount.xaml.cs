/*
 * Code-behind for a discount grid. After loading its markup, it marks DiscountItem as a scheme
 * member when the DataContext is a SchemeMemberViewModel. Return and Tab move between rows while
 * staying in column index 2, and selecting a cell in that column opens it for editing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace POS.UserInterfaces.Configuration.Scheme
{
	/// <summary>
	/// Interaction logic for ucDiscount.xaml
	/// </summary>
	public partial class ucDiscount : UserControl
	{
		public ucDiscount()
		{
			this.InitializeComponent();
			this.DiscountItem.isSchemeMember = (this.DataContext is ViewModel.Configuration.SchemeMemberViewModel);
		}

		#region Events

		private void DataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return || e.Key == Key.Tab)
			{
				DependencyObject originalSource = (DependencyObject)e.OriginalSource;
				// Walks up the visual tree from the focused element. Keys pressed on a column
				// header, or outside any row, keep their default behaviour.
				while (originalSource != null && !(originalSource is DataGridRow) && !(originalSource is DataGridColumnHeader))
				{
					originalSource = VisualTreeHelper.GetParent(originalSource);
				}
				if (originalSource == null)
				{
					return;
				}
				if (originalSource is DataGridRow)
				{
					DataGrid dataGrid = sender as DataGrid;
					// Shift moves up and stops at the first row; without Shift the selection moves
					// down and stops at the last row. At either edge e.Handled stays false, so the
					// grid's own key handling runs.
					if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
					{
						if (dataGrid.SelectedIndex <= 0)
						{
							return;
						}
						dataGrid.SelectedIndex--;
						dataGrid.CurrentCell = new DataGridCellInfo(dataGrid.Items[dataGrid.SelectedIndex], dataGrid.Columns[2]);
						e.Handled = true;
						return;
					}
					if (dataGrid.SelectedIndex >= dataGrid.Items.Count - 1)
					{
						return;
					}
					dataGrid.SelectedIndex++;
					dataGrid.CurrentCell = new DataGridCellInfo(dataGrid.Items[dataGrid.SelectedIndex], dataGrid.Columns[2]);
					e.Handled = true;
				}
			}
		}

		private void DataGrid_Selected(object sender, RoutedEventArgs e)
		{
			// An exact type check, so events raised by other elements or by subclasses of
			// DataGridCell are ignored.
			if (e.OriginalSource.GetType() == typeof(DataGridCell))
			{
				DataGrid dataGrid = (DataGrid)sender;
				if (dataGrid.CurrentCell.Column.DisplayIndex == 2)
				{
					dataGrid.BeginEdit(e);
				}
			}
		}

		#endregion
	}
}
