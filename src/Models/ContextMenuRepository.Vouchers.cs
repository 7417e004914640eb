using ImsPosLibraryCore.Models;
using POS.Library;
using System;
using System.Data;
using System.Linq;
using System.Windows;
using Xceed.Wpf.AvalonDock.Layout;

namespace POS.Models
{
    public partial class ContextMenuRepository
    {
        /// <summary>
        /// Drill to the voucher of the selected row: the VCHRNO parameter names the row's column
        /// that holds the voucher number, whose leading letters (its prefix) give the menu entry of
        /// the voucher's form. The form is opened in the pane (a window on its own) with the
        /// voucher loaded, in the division of the row's DIVISION column when it has one; a sales
        /// bill opens in Bill Preview with the bill searched.
        /// </summary>
        private void GenerateVoucher(ContextMenuDynamic ctxMenu, string ReportName, ReportSelectionViewModel sourceViewmodel, LayoutDocumentPane laydocpane)
        {
            try
            {
                DataRowView drvSource = sourceViewmodel.SelectedItem as DataRowView;
                ContextMenuParameter param = ctxMenu.Parameters?.FirstOrDefault(x => x.ParameterName == "VCHRNO");
                if (drvSource == null || param == null)
                {
                    throw new Exception("Row is not selected properly");
                }
                if (!drvSource.Row.Table.Columns.Contains(param.ColumnName))
                {
                    MessageBox.Show("Report does not contain the Key Column '" + param.ColumnName + "'. Please check if the key column is hidden in Report Formatting", "Report Viewer", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                string vchrno = Convert.ToString(drvSource[param.ColumnName]);
                string prefix = new string(vchrno.TakeWhile(char.IsLetter).ToArray());
                FormMenu menu = GetFormFromVoucher(prefix);
                if (menu == null || string.IsNullOrEmpty(menu.FORMPATH))
                {
                    MessageBox.Show("No screen opens the voucher '" + vchrno + "'.", ReportName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                FrameworkElement form = GetUserControl(menu.FORMPATH, prefix) as FrameworkElement;
                // A sales bill opens in Bill Preview, which searches the bill by its number
                // "front part-division-fiscal year".
                if (form?.DataContext is POS.ViewModel.Report.BillPreviewReportViewModel billPreview)
                {
                    string[] parts = vchrno.Split(new[] { '-' }, 3);
                    billPreview.FrontPart = parts[0];
                    if (parts.Length > 1)
                        billPreview.Division = parts[1];
                    else if (drvSource.Row.Table.Columns.Contains("DIVISION"))
                        billPreview.Division = Convert.ToString(drvSource["DIVISION"]);
                    if (parts.Length > 2)
                        billPreview.PhiscalYear = parts[2];
                    billPreview.ExecuteSearchBillCommand(null);
                    ShowForm(form, vchrno, laydocpane);
                    return;
                }
                ucEntryPartViewModel voucherViewModel = form?.DataContext as ucEntryPartViewModel;
                if (voucherViewModel == null)
                {
                    MessageBox.Show("Screen '" + menu.FORMPATH + "' not found.", ReportName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                voucherViewModel.MenuName = menu.MENUNAME;
                voucherViewModel.TrnMainBaseModelObj.VCHRNO = vchrno;
                if (drvSource.Row.Table.Columns.Contains("DIVISION"))
                {
                    voucherViewModel.TrnMainBaseModelObj.DIVISION = Convert.ToString(drvSource["DIVISION"]);
                }
                voucherViewModel.forLoad();
                ShowForm(form, vchrno, laydocpane);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, ReportName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>A window opens on its own; any other form becomes a document of the pane.</summary>
        private static void ShowForm(FrameworkElement form, string title, LayoutDocumentPane laydocpane)
        {
            if (form is Window window)
            {
                window.Show();
                return;
            }
            var document = new LayoutDocument { Title = title, Content = form };
            laydocpane.Children.Add(document);
            document.IsActive = true;
        }
    }
}
