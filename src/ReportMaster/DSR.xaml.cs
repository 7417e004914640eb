using System.Windows;
using System.Windows.Controls;
using ImsPosLibraryCore.Helper;
using Dapper;
using ImsPosLibraryCore.DTOs.EmailDTO;
using Newtonsoft.Json;
using ImsPosLibraryCore.DTOs.LoginSessions.Request;
using POS.Core.Helper;
using ImsPosLibraryCore.Models.OnlineUserLogin;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for DSR.xaml
    /// </summary>
    public partial class DSR : Window
    {
        /// <summary>
        /// Only builds the controls declared in its XAML layout for this report window.
        /// </summary>
        public DSR()
        {
            InitializeComponent();
        }
    }
}
