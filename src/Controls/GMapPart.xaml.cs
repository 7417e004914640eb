using POS.ViewModel;
using System;
using System.Windows;

namespace POS.Controls
{
    /// <summary>
    /// Shows a member's location on the map; the latitude and longitude typed here are the view
    /// model's, which the member takes when the window closes.
    /// </summary>
    public partial class GMapPart : Window
    {
        private readonly MemberViewModel vm;

        public GMapPart(MemberViewModel vm)
        {
            InitializeComponent();
            DataContext = this.vm = vm;
            Loaded += (s, e) => ShowMap();
        }

        /// <summary>Opens the map at the coordinates, or at the member's name when none are set.</summary>
        private void ShowMap()
        {
            string query = string.IsNullOrEmpty(vm.Latitude) || string.IsNullOrEmpty(vm.Longitude) ? vm.Name : vm.Latitude + "," + vm.Longitude;
            Map.Navigate(new Uri("https://maps.google.com/maps?q=" + Uri.EscapeDataString(query ?? "")));
        }

        private void Show_Click(object sender, RoutedEventArgs e)
        {
            ShowMap();
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
