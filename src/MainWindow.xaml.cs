using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using POS.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Xceed.Wpf.AvalonDock.Layout;

namespace POS
{
    /// <summary>
    /// The main window: the menu tree of the screens the user may open (FormMenu.MenuList), and the
    /// pane that shows each opened screen as a document.
    /// </summary>
    public partial class MainWindow : Window
    {
        public static MainWindow Instance { get; private set; }

        public MainWindow()
        {
            InitializeComponent();
            Instance = this;
            // The program ends with this window (App's ShutdownMode), not with the Login that opened it.
            Application.Current.MainWindow = this;
            MenuTree.ItemsSource = BuildMenu("", GlobalClass.CurUser.MenuRights);
            POS.ViewModel.DivisionSelectionViewModel.CloseChildWindowsHandler += CloseDocuments;
            Closed += (s, e) => POS.ViewModel.DivisionSelectionViewModel.CloseChildWindowsHandler -= CloseDocuments;
        }

        /// <summary>
        /// A change of branch closes the open documents, so none keeps working under the old one,
        /// and the title names the branch switched to.
        /// </summary>
        private void CloseDocuments(object sender, EventArgs e)
        {
            foreach (var document in LayDocPane.Children.ToList())
                document.Close();
            Title = GlobalClass.AppName + " [" + GlobalClass.CurDivision.NAME + " - " + GlobalClass.CurFiscalYear.PhiscalID + "]";
        }

        /// <summary>A menu entry in the tree, with the entries under it.</summary>
        public class MenuNode
        {
            public FormMenu Menu { get; set; }
            public List<MenuNode> Children { get; set; }
        }

        /// <summary>
        /// The entries under parent, ordered by MENUINDEX: a screen the user may open, and a group
        /// that holds one.
        /// </summary>
        public static List<MenuNode> BuildMenu(string parent, IEnumerable<MenuRight> rights)
        {
            return FormMenu.MenuList.Where(x => (x.PARENT ?? "") == parent).OrderBy(x => x.MENUINDEX)
                .Select(x => new MenuNode { Menu = x, Children = BuildMenu(x.MENUNAME, rights) })
                .Where(x => x.Children.Count > 0 || (!string.IsNullOrEmpty(x.Menu.FORMPATH) && rights.Any(r => r.MID == x.Menu.MENUNAME && r.OPEN == 1)))
                .ToList();
        }

        private void MenuTree_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            OpenSelected();
        }

        private void MenuTree_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
                OpenSelected();
        }

        /// <summary>
        /// Creates the screen that the chosen entry's FORMPATH names, its view model limited to the
        /// user's rights on the entry: a window opens on its own, anything else is shown as a
        /// document in LayDocPane.
        /// </summary>
        private void OpenSelected()
        {
            var node = MenuTree.SelectedItem as MenuNode;
            if (node == null || string.IsNullOrEmpty(node.Menu.FORMPATH))
                return;
            try
            {
                if (!string.IsNullOrEmpty(node.Menu.REPORTNAME))
                {
                    OpenReport(node.Menu);
                    return;
                }
                Type type = Type.GetType(node.Menu.FORMPATH);
                if (type == null)
                {
                    MessageBox.Show("Screen '" + node.Menu.FORMPATH + "' not found.", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                object form = Activator.CreateInstance(type);
                if ((form as FrameworkElement)?.DataContext is BaseViewModel viewModel)
                    viewModel.MenuName = node.Menu.MENUNAME;
                if (form is Window window)
                {
                    window.Owner = this;
                    window.Show();
                    return;
                }
                var document = new LayoutDocument { Title = node.Menu.MENUNAME, Content = form };
                LayDocPane.Children.Add(document);
                document.IsActive = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// A report opens its parameter window (FORMPATH) over a ReportSelectionViewModel of its
        /// catalogue entry; the result is shown in LayDocPane.
        /// </summary>
        private void OpenReport(FormMenu menu)
        {
            Window window = new ContextMenuRepository().GenerateReportUI(menu.REPORTNAME, LayDocPane);
            if (window == null)
            {
                MessageBox.Show("Report '" + menu.REPORTNAME + "' not found.", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            ((BaseViewModel)window.DataContext).MenuName = menu.MENUNAME;
            window.Owner = this;
            window.Show();
        }
    }
}
