/*
 * Scheme discount control that creates its SchemeDiscountViewModel inside a guard and reports
 * construction failures through IMSErrorHandler instead of throwing from the constructor.
 */
using ImsPosLibraryCore.Helper;
using POS.ViewModel.Configuration;
using System;
using System.Windows.Controls;

namespace POS.UserInterfaces.Configuration
{
    /// <summary>
    /// Interaction logic for SchemeDiscountXaml.xaml
    /// </summary>
    public partial class SchemeDiscountXaml : UserControl
    {
        #region constructor

        public SchemeDiscountXaml()
        {
            InitializeComponent();
            try
            {
                SchemeDiscountViewModel vm = new SchemeDiscountViewModel();
                DataContext = vm;
            }
            catch (Exception Ex)
            {
                // When the view model throws, DataContext stays unset and the error is passed on
                // with this control's name and the exception message.
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("SchemeDiscountXaml", Ex.Message, Ex, true));
            }
        }

        #endregion

        #region properties

        #endregion

        #region Method
        #endregion
    }
}
