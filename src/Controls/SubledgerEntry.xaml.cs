/*
 * A user control for sub-ledger lines that takes its data through ItemSource, which becomes its
 * DataContext whenever it is non-null. Tex switches between two elements: "Dr" shows drc and hides
 * crc, and any other value does the reverse. When loaded, the control puts keyboard focus into
 * sfgrid and selects the first row. Its button removes the control from a parent Grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using NPOI.Util;
using System.Data;
using ImsPosLibrary.Helpers;
using Syncfusion.Windows.Controls.Grid;
using ImsPosLibraryCore.Models;
using ImsPosLibraryCore;
using ImsPosLibraryCore.Helper;
using ExtendedComboBox;

namespace POS.Controls
{
    /// <summary>
    /// Interaction logic for SubledgerEntry.xaml
    /// </summary>
    public partial class SubledgerEntry : UserControl, INotifyPropertyChanged
    {

        /// <summary>
        /// WPF does not call OnTexChange for the default "", so drc and crc keep their XAML
        /// visibility until Tex is first set to another value.
        /// </summary>
        public static readonly DependencyProperty TexProperty =
        DependencyProperty.Register("Tex", typeof(string), typeof(SubledgerEntry),
        new PropertyMetadata("", new PropertyChangedCallback(OnTexChange)));

        private static void OnTexChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sb = ((SubledgerEntry)d);

            if (e.NewValue != e.OldValue)
            {
                if (((string)e.NewValue) == "Dr")
                {
                    // Hidden, unlike Collapsed, keeps the element's layout space, so swapping the
                    // two elements does not shift the layout.
                    sb.drc.Visibility = Visibility.Visible;
                    sb.crc.Visibility = Visibility.Hidden;

                }
                else
                {
                    sb.drc.Visibility = Visibility.Hidden;
                    sb.crc.Visibility = Visibility.Visible;

                }

            }

        }
        public string Tex
        {
            get
            {
                return (string)this.GetValue(TexProperty);
            }
            set
            {
                this.SetValue(TexProperty, value);
                // PropertyChanged fires only when Tex is set through this wrapper. Bindings and
                // SetValue calls bypass it and run only OnTexChange.
                this.OnPropertyChanged("Tex");

            }
        }


        public static readonly DependencyProperty ItemSourceProperty =
       DependencyProperty.Register("ItemSource", typeof(object), typeof(SubledgerEntry),
       new PropertyMetadata(null, new PropertyChangedCallback(ItemSourceChange)));

        private static void ItemSourceChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SubledgerEntry sb = (SubledgerEntry)d;
            object temp = e.NewValue;

            // A null ItemSource is ignored, so the DataContext keeps its previous value.
            if (temp != null)
            {
                sb.DataContext = temp;

            }
        }

        public object ItemSource
        {
            get { return this.GetValue(ItemSourceProperty); }
            set { this.SetValue(ItemSourceProperty, value); }
        }

        public SubledgerEntry()
        {
            InitializeComponent();
            Loaded += Window_Loaded;
        }

        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            sfgrid.Focus();
            // After the grid takes focus, focus moves on to the next element in tab order, and
            // then the first row is selected.
            sfgrid.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            sfgrid.SelectedIndex = 0;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propname)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propname));

            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Grid _parent = VisualTreeHelper.GetParent(this) as Grid;

            // The control removes itself only when its direct visual parent is a Grid; otherwise
            // the click does nothing.
            if (_parent != null)
                _parent.Children.Remove(this);
        }

        private void CmbAcname_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Return)
            {
                // Enter is swallowed during the preview phase, so the combo box never sees it.
                e.Handled = true;
            }
        }

        private void CmbAcname_DropDownClosed(object sender, EventArgs e)
        {
            ExendedComboBoxDatagrid comboBox = (ExendedComboBoxDatagrid)sender;
            // When the dropdown closes, focus moves to the next control so entry can continue from
            // the keyboard.
            comboBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }
    }
}
