/*
 * The header part of an entry screen. Write-only properties set label texts and can collapse the
 * chalan and reference-number fields. The constructor sets the forex panel and document buttons
 * from global settings. Later, each DataContext change lets a ucEntryPartViewModel override the
 * forex panel's visibility.
 */
using System.Windows;
using System.Windows.Controls;
using ImsPosLibraryCore;
using POS.Library;
using ImsPosLibraryCore.Helper;

namespace POS.Controls
{
    /// <summary>
    /// Interaction logic for ucEntryPart.xaml
    /// </summary>
    public partial class ucEntryPart : UserControl
    {
        /// <summary>
        /// This property is write-only. True collapses both the label and the box so they take no
        /// space; false makes both visible.
        /// </summary>
        public bool HideChalanNo
        {
            set
            {
                LblChalan.Visibility = value ? Visibility.Collapsed : Visibility.Visible;
                TxtBoxChalan.Visibility = value ? Visibility.Collapsed : Visibility.Visible;
            
            }
        }

        public bool HideReferenceNo
        {
            set
            {
                lblReferenceNo.Visibility = value ? Visibility.Collapsed : Visibility.Visible;
                txtReferenceNo.Visibility = value ? Visibility.Collapsed : Visibility.Visible;
            }
        }

      
        public string voucherText
        {
            set
            {
                lblVoucherNo.Text = value;
            }
        }

        public string entryDateText
        {
            set
            {
                lblEntryDate.Text = value;
            }
        }

        public string trnDateText
        {
            set
            {
                lblTrnDate.Text = value;
            }
        }
        public ucEntryPart()
        {
            InitializeComponent();

            // The panel is shown only when the setting equals 1; any other value collapses it.
            if (GlobalSetting.ENABLEMULTICURRENCY == 1)
                ucForex.Visibility = Visibility.Visible;
            else
                ucForex.Visibility = Visibility.Collapsed;

            if (GlobalSetting.ENABLEDOCUMENTMANAGEMENT == 1)
            {
                btnBrowse.Visibility = Visibility.Visible;
                btnViewDocument.Visibility = Visibility.Visible;

            }
            else
            {
                btnBrowse.Visibility = Visibility.Collapsed;
                btnViewDocument.Visibility = Visibility.Collapsed;

            }

            // The handler is attached after the global defaults are applied, so the view model's
            // flags override them.
            DataContextChanged += UcEntryPart_DataContextChanged;

        }

        private void UcEntryPart_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ucEntryPartViewModel vm = (this.DataContext as ucEntryPartViewModel);

            if (vm!=null)
            {
               
                // EnableForex is checked last, so if both flags are true the panel is shown. If
                // neither flag is set, or the DataContext is not a ucEntryPartViewModel, the
                // visibility stays as it was.
                if (vm.DisableForex == true) ucForex.Visibility = Visibility.Collapsed;
                if (vm.EnableForex == true) ucForex.Visibility = Visibility.Visible;
            }
        }
    }
}
