// Stands in for Syncfusion's SfDataGrid search (Syncfusion.UI.Xaml.Grid.SearchHelper): finds the
// cells whose shown text contains the searched text and moves the grid to them one by one.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;

namespace Syncfusion.UI.Xaml.Grid
{
    public class SearchHelper
    {
        private readonly List<GridCellInfo> _matches = new List<GridCellInfo>();
        private int _position = -1;
        private string _searchedText;

        public SearchHelper(SfDataGrid dataGrid)
        {
            DataGrid = dataGrid;
        }

        protected SfDataGrid DataGrid { get; }

        /// <summary>Collects, in row and column order, the visible cells that match the text.</summary>
        public virtual void Search(string text)
        {
            ClearSearch();
            _searchedText = text;
            if (string.IsNullOrEmpty(text))
                return;
            foreach (object record in DataGrid.View.Cast<object>().Where(x => x != CollectionView.NewItemPlaceholder))
            {
                foreach (GridColumn column in DataGrid.Columns.Where(c => !c.IsHidden))
                {
                    if (IsMatch(record, column, text))
                        _matches.Add(new GridCellInfo(column, record));
                }
            }
        }

        /// <summary>
        /// Selects the next match (after the last one, the first again) and scrolls to it; a text
        /// other than the one last searched is searched first.
        /// </summary>
        public virtual void FindNext(string text)
        {
            if (text != _searchedText)
                Search(text);
            if (_matches.Count == 0)
                return;
            _position = (_position + 1) % _matches.Count;
            GridCellInfo match = _matches[_position];
            DataGrid.SelectedItem = match.RowData;
            DataGrid.CurrentCell = new DataGridCellInfo(match.RowData, match.Column.DataGridColumn);
            DataGrid.ScrollIntoView(match.RowData, match.Column.DataGridColumn);
        }

        /// <summary>Forgets the matches, so the next FindNext searches again.</summary>
        public virtual void ClearSearch()
        {
            _matches.Clear();
            _position = -1;
            _searchedText = null;
        }

        /// <summary>Whether a cell matches: its shown text contains the text, ignoring case.</summary>
        protected virtual bool IsMatch(object record, GridColumn column, string text)
        {
            return column.GetCellText(record).IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }
    }
}
