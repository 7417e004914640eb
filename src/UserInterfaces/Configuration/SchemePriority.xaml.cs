/*
 * Moves the selected scheme one row up or down in the view model's LoadedSchemeList, which the
 * grid shows, and keeps that row selected.
 */
using System.Windows;
using System.Windows.Controls;
using POS.ViewModel.Configuration;

namespace POS.UserInterfaces.Configuration
{
    /// <summary>Orders the discount schemes and saves that order as their priority (SchemePriorityViewModel).</summary>
    public partial class SchemePriority : UserControl
    {
        public SchemePriority()
        {
            InitializeComponent();
            this.DataContext = new SchemePriorityViewModel();
        }

        private void MoveUp_Click(object sender, RoutedEventArgs e)
        {
            Move(-1);
        }

        private void MoveDown_Click(object sender, RoutedEventArgs e)
        {
            Move(1);
        }

        private void Move(int step)
        {
            var list = ((SchemePriorityViewModel)DataContext).LoadedSchemeList;
            int index = dataGrid.SelectedIndex;
            // No selection (-1) or a move past either end does nothing: Up on row 0 would give -1,
            // and Down on the last row would give Count.
            if (list == null || index < 0 || index + step < 0 || index + step >= list.Count)
                return;
            list.Move(index, index + step);
            dataGrid.SelectedIndex = index + step;
        }
    }
}
