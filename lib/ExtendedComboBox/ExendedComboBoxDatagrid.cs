// Stand-in for ExtendedComboBox.ExendedComboBoxDatagrid (the name as its callers spell it), which no
// package registry here serves: an editable combo box whose drop-down is a DataGrid of its items,
// narrowed to the rows that contain the typed text.
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace ExtendedComboBox
{
    /// <summary>
    /// Typing opens the drop-down and keeps the rows having a value that contains the text (any
    /// case). Down moves into the grid; Enter or a click on a row selects that row and closes the
    /// drop-down. On closing, the text shows the selected item again.
    /// </summary>
    public class ExendedComboBoxDatagrid : ComboBox
    {
        private TextBox _EditableTextBox;
        private DataGrid _Grid;
        private ListCollectionView _View;
        private string _FilterText;
        private bool _UpdatingText;

        static ExendedComboBoxDatagrid()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ExendedComboBoxDatagrid), new FrameworkPropertyMetadata(typeof(ExendedComboBoxDatagrid)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (_EditableTextBox != null)
                _EditableTextBox.TextChanged -= EditableTextBox_TextChanged;
            _EditableTextBox = GetTemplateChild("PART_EditableTextBox") as TextBox;
            if (_EditableTextBox != null)
                _EditableTextBox.TextChanged += EditableTextBox_TextChanged;
            _Grid = GetTemplateChild("PART_DataGrid") as DataGrid;
            if (_Grid != null)
            {
                _Grid.ItemsSource = _View;
                _Grid.AddHandler(MouseLeftButtonUpEvent, new MouseButtonEventHandler(Grid_MouseLeftButtonUp), true);
            }
        }

        /// <summary>The grid gets a view of its own, so filtering it leaves the combo box's items and selection alone.</summary>
        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            _View = newValue == null ? null
                : new ListCollectionView(newValue as IList ?? newValue.Cast<object>().ToList()) { Filter = Matches };
            if (_Grid != null)
                _Grid.ItemsSource = _View;
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            _UpdatingText = true;
            try { base.OnSelectionChanged(e); }
            finally { _UpdatingText = false; }
        }

        /// <summary>Opened without typing, the grid shows every item afresh (a DataView tells no view of its changes) with the selected one marked.</summary>
        protected override void OnDropDownOpened(EventArgs e)
        {
            if (_FilterText == null)
                _View?.Refresh();
            if (_Grid != null && _FilterText == null && SelectedItem != null)
            {
                _Grid.SelectedItem = SelectedItem;
                _Grid.ScrollIntoView(SelectedItem);
            }
            base.OnDropDownOpened(e);
        }

        protected override void OnDropDownClosed(EventArgs e)
        {
            if (_FilterText != null)
            {
                _FilterText = null;
                _View?.Refresh();
                SetTextQuietly(TextOf(SelectedItem));
            }
            base.OnDropDownClosed(e);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (IsDropDownOpen && _Grid != null)
            {
                if (e.Key == Key.Down && !_Grid.IsKeyboardFocusWithin && _Grid.Items.Count > 0)
                {
                    FocusGridRow();
                    e.Handled = true;
                }
                else if (e.Key == Key.Enter)
                {
                    Commit(_Grid.SelectedItem);
                    e.Handled = true;
                }
            }
            base.OnPreviewKeyDown(e);
        }

        private void EditableTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_UpdatingText || _View == null || !_EditableTextBox.IsKeyboardFocusWithin)
                return;
            _FilterText = _EditableTextBox.Text;
            _View.Refresh();
            IsDropDownOpen = true;
            if (_Grid != null)
            {
                _Grid.SelectedItem = _View.Count > 0 ? _View.GetItemAt(0) : null;
                if (_Grid.SelectedItem != null)
                    _Grid.ScrollIntoView(_Grid.SelectedItem);
            }
        }

        private void Grid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (ItemsControl.ContainerFromElement(_Grid, e.OriginalSource as DependencyObject) is DataGridRow row)
                Commit(row.Item);
        }

        /// <summary>Selects item (when there is one) and closes the drop-down.</summary>
        private void Commit(object item)
        {
            if (item != null)
                SelectedItem = item;
            IsDropDownOpen = false;
        }

        private void FocusGridRow()
        {
            object item = _Grid.SelectedItem ?? _Grid.Items[0];
            _Grid.SelectedItem = item;
            _Grid.ScrollIntoView(item);
            _Grid.UpdateLayout();
            if (_Grid.ItemContainerGenerator.ContainerFromItem(item) is DataGridRow row)
                row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            else
                _Grid.Focus();
        }

        /// <summary>A row is kept when any of its values (columns or properties) contains the typed text.</summary>
        private bool Matches(object item)
        {
            if (string.IsNullOrEmpty(_FilterText))
                return true;
            var values = item is string ? new[] { item }
                : TypeDescriptor.GetProperties(item).Cast<PropertyDescriptor>().Select(p => p.GetValue(item));
            return values.Any(v => Convert.ToString(v).IndexOf(_FilterText, StringComparison.CurrentCultureIgnoreCase) >= 0);
        }

        /// <summary>The text the combo box shows for item: its TextSearch.TextPath or DisplayMemberPath value, else the item itself.</summary>
        private string TextOf(object item)
        {
            string path = TextSearch.GetTextPath(this);
            if (string.IsNullOrEmpty(path))
                path = DisplayMemberPath;
            if (item == null || string.IsNullOrEmpty(path))
                return Convert.ToString(item);
            var probe = new TextBlock();
            probe.SetBinding(TextBlock.TextProperty, new Binding(path) { Source = item });
            return probe.Text;
        }

        private void SetTextQuietly(string text)
        {
            _UpdatingText = true;
            try { Text = text; }
            finally { _UpdatingText = false; }
        }
    }
}
