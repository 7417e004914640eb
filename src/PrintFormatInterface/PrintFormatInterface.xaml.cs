/*
 * Lets the user reorder the rows of five print-format grids by double-clicking a row and dragging
 * it onto another row of the same grid. A double-click records the row under the pointer and its
 * grid in two shared fields, then starts a modal drag. While that drag runs, the Drop handler
 * finds the row under the drop point and moves the item within the grid's ObservableCollection
 * from the recorded index to the target index. Both handlers find rows through GetCurrentRowIndex,
 * which scans the generated row containers and hit-tests each one against the pointer. When the
 * drag ends, the shared fields are cleared, so a drop has an effect only during the drag begun in
 * that same grid.
 */
namespace POS.PrintFormatInterface
{
    using ImsPosLibraryCore.Models;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Printing;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Threading;

    public partial class PrintFormatInterface : UserControl
    {
        /// <summary>
        /// Matches the signature of GetPosition on both MouseButtonEventArgs and DragEventArgs.
        /// This lets either handler pass e.GetPosition as a method group, so rows are hit-tested
        /// against the pointer in each row's own coordinate space.
        /// </summary>
        public delegate Point GetPosition(IInputElement element);

        /// <summary>
        /// Index of the row picked up by the last double-click on any reorderable grid; -1 means
        /// nothing is being dragged. It is shared by all five grids and is reset once the drag
        /// started by that double-click ends.
        /// </summary>
        private int rowIndex = -1;

        /// <summary>
        /// Grid whose row is recorded in rowIndex; only a drop on this grid reorders rows.
        /// </summary>
        private DataGrid dragSourceGrid;

        /// <summary>
        /// Builds the visual tree, gives it a fresh view model as DataContext, and wires each
        /// reorderable grid to the same two handlers. Any failure during construction is shown in a
        /// message box instead of propagating.
        /// </summary>
        public PrintFormatInterface()
        {
            try
            {
                this.InitializeComponent();
                printFormatViewModel viewModel = new printFormatViewModel();
                this.DataContext = viewModel;

                // A double-click, not a plain button press, starts the drag. Both shared handlers
                // dispatch on the grid's Name, so each name must match one of their case labels
                // exactly, or the grid is ignored.
                TitleDataGrid.PreviewMouseDoubleClick += TitleDataGrid_PreviewMouseLeftButtonDown;
                TitleDataGrid.Drop += TitleDataGrid_Drop;

                VisibleMultiColumnLinesDataGrid.PreviewMouseDoubleClick += TitleDataGrid_PreviewMouseLeftButtonDown;
                VisibleMultiColumnLinesDataGrid.Drop += TitleDataGrid_Drop;

                VisibleTableHeaderDataGrid.PreviewMouseDoubleClick += TitleDataGrid_PreviewMouseLeftButtonDown;
                VisibleTableHeaderDataGrid.Drop += TitleDataGrid_Drop;

                VisibleTableFootersDataGrid.PreviewMouseDoubleClick += TitleDataGrid_PreviewMouseLeftButtonDown;
                VisibleTableFootersDataGrid.Drop += TitleDataGrid_Drop;

                VisibleFooterMultiColumnLinesDataGrid.PreviewMouseDoubleClick += TitleDataGrid_PreviewMouseLeftButtonDown;
                VisibleFooterMultiColumnLinesDataGrid.Drop += TitleDataGrid_Drop;


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void TreeViewItem_Selected(object sender, RoutedEventArgs e)
        {
        }

        private void ComboBox_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void Titles_KeyDown(object sender, KeyEventArgs e)
        {
            DataGrid data = TitleDataGrid;
            if (data.SelectedIndex >= 0)
            {
                for (int i = 0; i <= data.SelectedItems.Count; i++)
                    data.Items.Remove(data.SelectedItems[i]);
            }
        }

        /// <summary>
        /// Runs inside the modal DoDragDrop call started by the double-click handler, so rowIndex
        /// and dragSourceGrid still hold the dragged row and its grid. It moves that row to the
        /// position of the row under the drop point.
        /// </summary>
        private void TitleDataGrid_Drop(object sender, DragEventArgs e)
        {
            try
            {
                // A drop with no recorded source row, for example an empty-area double-click or an
                // external drag, has nothing to move, nor does a drop on a grid other than the source.
                if (rowIndex < 0 || sender != this.dragSourceGrid)
                    return;

                // Each case repeats the same steps for one grid and differs only in the
                // collection's element type: SingleText for the title and table-header grids,
                // TextRow for the other three. A name with no case does nothing.
                string gridname = (sender as DataGrid).Name;
                switch (gridname)
                {
                    case "TitleDataGrid":
                        // Passing e.GetPosition lets GetCurrentRowIndex measure the drop point
                        // relative to each candidate row. It returns -1 when the drop lands
                        // outside every generated row, such as below the last row.
                        int index = this.GetCurrentRowIndex(e.GetPosition, gridname);

                        if (index < 0)
                            return;

                        // Dropping a row onto itself would remove and re-insert it at the same
                        // place, so it is skipped.
                        if (index == this.rowIndex)
                            return;

                        // The rows are moved in the bound collection, not in Items, so the grid
                        // refreshes through the collection's change notifications. If ItemsSource
                        // is not this exact collection type, the cast yields null and the
                        // resulting exception is shown by the catch below.
                        var ItemsSource = TitleDataGrid.ItemsSource as ObservableCollection<SingleText>;
                        SingleText convertGrid = ItemsSource[rowIndex];
                        // The item is removed first and then inserted at the target index, so the
                        // dragged item takes the target's index and the rows between shift one
                        // place toward the source. For example, with rows A,B,C,D, dragging index
                        // 0 onto index 2 gives B,C,D and then B,C,A,D. Dragging index 3 onto index
                        // 1 gives A,D,B,C.
                        ItemsSource.RemoveAt(rowIndex);
                        ItemsSource.Insert(index, convertGrid);
                        break;

                    case "VisibleMultiColumnLinesDataGrid":
                        int visibleMultiColumnLinesrowIndex = this.GetCurrentRowIndex(e.GetPosition, gridname);

                        if (visibleMultiColumnLinesrowIndex < 0)
                            return;

                        if (visibleMultiColumnLinesrowIndex == this.rowIndex)
                            return;

                        // Same move for a TextRow collection. The indexes are counted in the
                        // grid's Items, so this assumes the view is not sorted or filtered and
                        // each index matches the position in the collection.
                        var visibleMultiColumnLinesItemsSource = VisibleMultiColumnLinesDataGrid.ItemsSource as ObservableCollection<TextRow>;
                        TextRow visibleMultiColumnLinesconvertCells = visibleMultiColumnLinesItemsSource[rowIndex];
                        visibleMultiColumnLinesItemsSource.RemoveAt(rowIndex);
                        visibleMultiColumnLinesItemsSource.Insert(visibleMultiColumnLinesrowIndex, visibleMultiColumnLinesconvertCells);
                        break;

                    case "VisibleTableHeaderDataGrid":
                        int visibleTableHeaderrowIndex = this.GetCurrentRowIndex(e.GetPosition, gridname);

                        if (visibleTableHeaderrowIndex < 0)
                            return;

                        if (visibleTableHeaderrowIndex == this.rowIndex)
                            return;

                        var visibleTableHeaderItemsSource = VisibleTableHeaderDataGrid.ItemsSource as ObservableCollection<SingleText>;
                        SingleText visibleTableHeaderconvertCell = visibleTableHeaderItemsSource[rowIndex];
                        visibleTableHeaderItemsSource.RemoveAt(rowIndex);
                        visibleTableHeaderItemsSource.Insert(visibleTableHeaderrowIndex, visibleTableHeaderconvertCell);
                        break;

                    case "VisibleTableFootersDataGrid":
                        int tableFootersVisiblerowIndex = this.GetCurrentRowIndex(e.GetPosition, gridname);

                        if (tableFootersVisiblerowIndex < 0)
                            return;

                        if (tableFootersVisiblerowIndex == this.rowIndex)
                            return;

                        var tableFootersVisibleItemsSource = VisibleTableFootersDataGrid.ItemsSource as ObservableCollection<TextRow>;
                        TextRow tableFootersVisibleconvertCell = tableFootersVisibleItemsSource[rowIndex];
                        tableFootersVisibleItemsSource.RemoveAt(rowIndex);
                        tableFootersVisibleItemsSource.Insert(tableFootersVisiblerowIndex, tableFootersVisibleconvertCell);
                        break;

                    case "VisibleFooterMultiColumnLinesDataGrid":
                        int ColumnLinesVisiblerowIndex = this.GetCurrentRowIndex(e.GetPosition, gridname);

                        if (ColumnLinesVisiblerowIndex < 0)
                            return;

                        if (ColumnLinesVisiblerowIndex == this.rowIndex)
                            return;

                        var ColumnLinesVisibleItemsSource = VisibleFooterMultiColumnLinesDataGrid.ItemsSource as ObservableCollection<TextRow>;
                        TextRow ColumnLinesVisibleconvertCell = ColumnLinesVisibleItemsSource[rowIndex];
                        ColumnLinesVisibleItemsSource.RemoveAt(rowIndex);
                        ColumnLinesVisibleItemsSource.Insert(ColumnLinesVisiblerowIndex, ColumnLinesVisibleconvertCell);
                        break;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Handles a double-click on any reorderable grid: it records the clicked row, selects it
        /// and runs the whole drag to completion before returning. The finally block then clears
        /// the drag state, whichever path the method took.
        /// </summary>
        private void TitleDataGrid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                string gridname = (sender as DataGrid).Name;
                // The source grid is recorded before the row lookup, so the Drop handler can
                // reject drops on other grids. The finally block clears it again even after an
                // early return.
                this.dragSourceGrid = sender as DataGrid;
                switch (gridname)
                {
                    case "TitleDataGrid":
                        {
                            // This is -1 when the double-click hits the header or the empty space
                            // below the rows. The method then returns without starting a drag.
                            this.rowIndex = this.GetCurrentRowIndex(e.GetPosition, gridname);
                            if (this.rowIndex < 0)
                            {
                                return;
                            }
                            // Selecting the row first gives visible feedback for the row being
                            // dragged while the modal drag runs.
                            TitleDataGrid.SelectedIndex = this.rowIndex;
                            SingleText selectedEmployee = TitleDataGrid.Items[this.rowIndex] as SingleText;
                            if (selectedEmployee == null)
                            {
                                return;
                            }
                            DragDropEffects dragdropeffects = DragDropEffects.Move;

                            // DoDragDrop blocks until the user drops or cancels. The Drop handler
                            // runs during this call, which is why rowIndex and dragSourceGrid must
                            // stay set until the finally block.
                            if (DragDrop.DoDragDrop(TitleDataGrid, selectedEmployee, dragdropeffects) != DragDropEffects.None)
                            {
                                // After a completed drop, the moved item sits at a new index, so
                                // it is selected again by reference so that the selection follows
                                // it.
                                TitleDataGrid.SelectedItem = selectedEmployee;
                            }
                        }
                        break;
                    case "VisibleMultiColumnLinesDataGrid":
                        {
                            this.rowIndex = this.GetCurrentRowIndex(e.GetPosition, gridname);
                            if (this.rowIndex < 0)
                            {
                                return;
                            }
                            VisibleMultiColumnLinesDataGrid.SelectedIndex = this.rowIndex;
                            TextRow selectedEmployee = VisibleMultiColumnLinesDataGrid.Items[this.rowIndex] as TextRow;
                            if (selectedEmployee == null)
                            {
                                return;
                            }
                            DragDropEffects dragdropeffects = DragDropEffects.Move;

                            // Every case passes TitleDataGrid as the drag source element. The Drop
                            // handler therefore tells the grids apart by dragSourceGrid and by the
                            // sender's Name, not by the drag source.
                            if (DragDrop.DoDragDrop(TitleDataGrid, selectedEmployee, dragdropeffects) != DragDropEffects.None)
                            {
                                VisibleMultiColumnLinesDataGrid.SelectedItem = selectedEmployee;
                            }
                        }
                        break;
                    case "VisibleTableHeaderDataGrid":
                        {
                            this.rowIndex = this.GetCurrentRowIndex(e.GetPosition, gridname);
                            if (this.rowIndex < 0)
                            {
                                return;
                            }
                            VisibleTableHeaderDataGrid.SelectedIndex = this.rowIndex;
                            SingleText selectedEmployee = VisibleTableHeaderDataGrid.Items[this.rowIndex] as SingleText;
                            if (selectedEmployee == null)
                            {
                                return;
                            }
                            DragDropEffects dragdropeffects = DragDropEffects.Move;

                            if (DragDrop.DoDragDrop(TitleDataGrid, selectedEmployee, dragdropeffects) != DragDropEffects.None)
                            {
                                VisibleTableHeaderDataGrid.SelectedItem = selectedEmployee;
                            }
                        }
                        break;
                    case "VisibleTableFootersDataGrid":
                        {
                            this.rowIndex = this.GetCurrentRowIndex(e.GetPosition, gridname);
                            if (this.rowIndex < 0)
                            {
                                return;
                            }
                            VisibleTableFootersDataGrid.SelectedIndex = this.rowIndex;
                            TextRow selectedEmployee = VisibleTableFootersDataGrid.Items[this.rowIndex] as TextRow;
                            if (selectedEmployee == null)
                            {
                                return;
                            }
                            DragDropEffects dragdropeffects = DragDropEffects.Move;

                            if (DragDrop.DoDragDrop(TitleDataGrid, selectedEmployee, dragdropeffects) != DragDropEffects.None)
                            {
                                VisibleTableFootersDataGrid.SelectedItem = selectedEmployee;
                            }
                        }
                        break;
                    case "VisibleFooterMultiColumnLinesDataGrid":
                        {
                            this.rowIndex = this.GetCurrentRowIndex(e.GetPosition, gridname);
                            if (this.rowIndex < 0)
                            {
                                return;
                            }
                            VisibleFooterMultiColumnLinesDataGrid.SelectedIndex = this.rowIndex;
                            TextRow selectedCocktail = VisibleFooterMultiColumnLinesDataGrid.Items[this.rowIndex] as TextRow;
                            if (selectedCocktail == null)
                            {
                                return;
                            }
                            DragDropEffects dragdropeffects = DragDropEffects.Move;

                            if (DragDrop.DoDragDrop(TitleDataGrid, selectedCocktail, dragdropeffects)
                                != DragDropEffects.None)
                            {
                                VisibleFooterMultiColumnLinesDataGrid.SelectedItem = selectedCocktail;
                            }
                        }
                        break;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // This runs on every exit path, including the early returns and caught exceptions,
                // so the next drag always starts from the empty state of -1 and null.
                this.rowIndex = -1;
                this.dragSourceGrid = null;
            }
        }

        /// <summary>
        /// Reports whether the pointer lies within the rendered bounds of one row. A null row,
        /// meaning one whose container has not been generated, counts as a miss.
        /// </summary>
        private bool GetMouseTargetRow(Visual theTarget, GetPosition position)
        {
            if (theTarget == null)
                return false;
            // The bounds and the pointer position are both taken in the row's own coordinates. For
            // example, a row with bounds (0,0,200,24) contains a pointer at (50,10) but not one at
            // (50,30), which lies in the next row down.
            Rect rect = VisualTreeHelper.GetDescendantBounds(theTarget);
            Point point = position((IInputElement)theTarget);
            return rect.Contains(point);
        }

        /// <summary>
        /// Maps an item index to its DataGridRow container in the named grid. It returns null if
        /// the grid's containers are not fully generated, if the row at that index has no
        /// container, or if the name is unknown.
        /// </summary>
        private DataGridRow GetRowItem(int index, string DataGridName)
        {
            DataGridRow row = null;
            switch (DataGridName)
            {
                case "TitleDataGrid":
                    // While the generator is still building containers, ContainerFromIndex could
                    // return partial results, so the whole lookup is abandoned and null is
                    // returned.
                    if (TitleDataGrid.ItemContainerGenerator.Status != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated) return null;
                    row = TitleDataGrid.ItemContainerGenerator.ContainerFromIndex(index) as DataGridRow;
                    break;
                case "VisibleMultiColumnLinesDataGrid":
                    if (VisibleMultiColumnLinesDataGrid.ItemContainerGenerator.Status != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated) return null;
                    row = VisibleMultiColumnLinesDataGrid.ItemContainerGenerator.ContainerFromIndex(index) as DataGridRow;
                    break;
                case "VisibleTableHeaderDataGrid":
                    if (VisibleTableHeaderDataGrid.ItemContainerGenerator.Status != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated) return null;
                    row = VisibleTableHeaderDataGrid.ItemContainerGenerator.ContainerFromIndex(index) as DataGridRow;
                    break;
                case "VisibleTableFootersDataGrid":
                    if (VisibleTableFootersDataGrid.ItemContainerGenerator.Status != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated) return null;
                    row = VisibleTableFootersDataGrid.ItemContainerGenerator.ContainerFromIndex(index) as DataGridRow;
                    break;
                case "VisibleFooterMultiColumnLinesDataGrid":
                    if (VisibleFooterMultiColumnLinesDataGrid.ItemContainerGenerator.Status != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated) return null;
                    row = VisibleFooterMultiColumnLinesDataGrid.ItemContainerGenerator.ContainerFromIndex(index) as DataGridRow;
                    break;
            }
            return row;
        }

        /// <summary>
        /// Returns the index of the first row in the named grid whose bounds contain the pointer,
        /// or -1 if no row does or the name is unknown. It is a linear scan over all items.
        /// </summary>
        private int GetCurrentRowIndex(GetPosition pos, string DataGridName)
        {
            int curIndex = -1;
            switch (DataGridName)
            {
                case "TitleDataGrid":
                    for (int i = 0; i < TitleDataGrid.Items.Count; ++i)
                    {
                        // Rows without a generated container come back as null, and
                        // GetMouseTargetRow treats them as misses. Only rows that currently have a
                        // container can be found.
                        DataGridRow itm = this.GetRowItem(i, DataGridName);
                        if (this.GetMouseTargetRow(itm, pos))
                        {
                            curIndex = i;
                            break;
                        }
                    }
                    break;
                case "VisibleMultiColumnLinesDataGrid":
                    for (int i = 0; i < VisibleMultiColumnLinesDataGrid.Items.Count; ++i)
                    {
                        DataGridRow itm = this.GetRowItem(i, DataGridName);
                        if (this.GetMouseTargetRow(itm, pos))
                        {
                            curIndex = i;
                            break;
                        }
                    }
                    break;
                case "VisibleTableHeaderDataGrid":
                    for (int i = 0; i < VisibleTableHeaderDataGrid.Items.Count; ++i)
                    {
                        DataGridRow itm = this.GetRowItem(i, DataGridName);
                        if (this.GetMouseTargetRow(itm, pos))
                        {
                            curIndex = i;
                            break;
                        }
                    }
                    break;
                case "VisibleTableFootersDataGrid":
                    for (int i = 0; i < VisibleTableFootersDataGrid.Items.Count; ++i)
                    {
                        DataGridRow itm = this.GetRowItem(i, DataGridName);
                        if (this.GetMouseTargetRow(itm, pos))
                        {
                            curIndex = i;
                            break;
                        }
                    }
                    break;
                case "VisibleFooterMultiColumnLinesDataGrid":
                    for (int i = 0; i < VisibleFooterMultiColumnLinesDataGrid.Items.Count; ++i)
                    {
                        DataGridRow itm = this.GetRowItem(i, DataGridName);
                        if (this.GetMouseTargetRow(itm, pos))
                        {
                            curIndex = i;
                            break;
                        }
                    }
                    break;
            }


            return curIndex;
        }
    }
}
