/*
 * Moves keyboard focus, and optionally edit mode, to a DataGrid cell chosen by item or by row
 * index. Rows may be virtualized, so each path asks the container generator for the row, scrolls
 * it into view when no container exists yet, and asks again. The cell is then taken from the row's
 * DataGridCellsPresenter, and the row template is applied first if that presenter has not been
 * built. FindVisualChild is the tree search that both cell lookups rely on.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace POS.Library.Helpers
{
    public static class DataGridFunctions
    {
        /// <summary>
        /// Works from cellInfo.Item alone. Unlike SelectRowByIndex, it neither checks SelectionUnit
        /// nor sets SelectedItem, and it quietly does nothing when no row or cell turns up.
        /// </summary>
        public static void SelectRowByItem(DataGrid dataGrid, DataGridCellInfo cellInfo, bool editmode = false)
        {
            object item = cellInfo.Item;
            DataGridRow rowContainer = dataGrid.ItemContainerGenerator.ContainerFromItem(item) as DataGridRow;
            if (rowContainer == null)
            {
                // Scrolling to the item lets the grid create the row container that virtualization
                // had left out, so the retry below has something to find.
                dataGrid.ScrollIntoView(item);
                rowContainer = dataGrid.ItemContainerGenerator.ContainerFromItem(item) as DataGridRow;
            }
            if (rowContainer != null)
            {
                DataGridCell cell = GetCellByItem(dataGrid, rowContainer, item);
                if (cell != null)
                {
                    cell.Focus();
                    if (editmode) cell.IsEditing = true;
                }
            }
        }

        public static void SelectRowByIndex(DataGrid dataGrid, int rowIndex, bool editmode = false)
        {
            try
            {
                // Throws ArgumentException unless the grid selects whole rows.
                if (!dataGrid.SelectionUnit.Equals(DataGridSelectionUnit.FullRow))
                    throw new ArgumentException("The SelectionUnit of the DataGrid must be set to FullRow.");

                // Valid indexes run from 0 to Items.Count-1. With 5 rows, index 5 throws, and on
                // an empty grid every index throws.
                if (rowIndex < 0 || rowIndex > (dataGrid.Items.Count - 1))
                    throw new ArgumentException(string.Format("{0} is an invalid row index.", rowIndex));

                object item = dataGrid.Items[rowIndex];

                // The item is selected before its row is looked up, so the selection holds even
                // when no cell can be focused.
                dataGrid.SelectedItem = item;

                DataGridRow rowContainer = dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex) as DataGridRow;
                if (rowContainer == null)
                {
                    dataGrid.ScrollIntoView(item);
                    rowContainer = dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex) as DataGridRow;
                }

                if (rowContainer != null)
                {
                    // Focus goes to column 0, the first generated cell of the row.
                    DataGridCell cell = GetCell(dataGrid, rowContainer, 0);
                    if (cell != null)
                    {
                        cell.Focus();
                        if (editmode) cell.IsEditing = true;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public static DataGridCell GetCellByItem(DataGrid dataGrid, DataGridRow rowContainer, object item)
        {
            if (rowContainer != null)
            {
                // The presenter sits inside the row's template. If the row has not been templated
                // yet, ApplyTemplate builds it so that the second search can succeed.
                DataGridCellsPresenter presenter = FindVisualChild<DataGridCellsPresenter>(rowContainer);
                if (presenter == null)
                {
                    rowContainer.ApplyTemplate();
                    presenter = FindVisualChild<DataGridCellsPresenter>(rowContainer);
                }
                if (presenter != null)
                {
                    return presenter.ItemContainerGenerator.ContainerFromItem(item) as DataGridCell;
                }
            }
            return null;
        }

        public static DataGridCell GetCell(DataGrid dataGrid, DataGridRow rowContainer, int column)
        {
            if (rowContainer != null)
            {
                DataGridCellsPresenter presenter = FindVisualChild<DataGridCellsPresenter>(rowContainer);

                if (presenter == null)
                {
                    rowContainer.ApplyTemplate();
                    presenter = FindVisualChild<DataGridCellsPresenter>(rowContainer);
                }

                if (presenter != null)
                {
                    // The column is a zero-based index into the presenter's generated cells. If
                    // that cell is not generated, the grid scrolls to the row and column and looks
                    // once more, and returns null if the cell is still missing.
                    DataGridCell cell = presenter.ItemContainerGenerator.ContainerFromIndex(column) as DataGridCell;

                    if (cell == null)
                    {
                        dataGrid.ScrollIntoView(rowContainer, dataGrid.Columns[column]);
                        cell = presenter.ItemContainerGenerator.ContainerFromIndex(column) as DataGridCell;
                    }
                    return cell;
                }

            }
            return null;
        }

        //Finds the first visual child of the given type
        public static T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            try
            {
                // Searches depth first: each child is tested before its own descendants, and a
                // later sibling is visited only when the earlier subtree has no match. Returns
                // default(T), which is null, when nothing matches.
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                    if (child != null && child is T)
                    {
                        return (T)child;
                    }
                    else
                    {
                        T childOfChild = FindVisualChild<T>(child);
                        if (childOfChild != null)
                            return childOfChild;
                    }
                }
                return default(T);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }
    }
}
