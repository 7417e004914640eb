/*
 * Backs the membership master screen: it loads, creates, edits, deletes, searches, imports and
 * exports rows of the MEMBERSHIP table, and writes a matching CustomerProfile row keyed by the
 * member id. The record being edited lives in member, which many commands replace with a new
 * TMember. Most replacements reattach member_PropertyChanged, which keeps the head-count total,
 * validity date and barcode-to-id copy in step. Loading runs LoadMethod and then
 * transferValueForLoad, which reads the salesman and scheme lists that comboBoxList fills in the
 * constructor. SaveMethod uses _mode, set through the Tmode override, to choose between an update
 * and an insert, each inside one SQL transaction.
 */
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using ImsPosLibrary.Helpers;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Converter;
using Syncfusion.XlsIO;
using POS.Controls;
using POS.Library;
using POS.UserInterfaces.Configuration;
using POS.ViewModel.Configuration;
using POS.ViewModel.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using Dapper;
using Microsoft.Win32;

namespace POS.ViewModel
{
    public class MemberViewModel : ImsPosLibrary.Helpers.BaseViewModel
    {
        #region Value Holders
        /// <summary>
        /// Account id passed to the constructor. On a new save, a non-empty value is written to
        /// member.ACCOUNT and checked against existing members, and a non-null value links
        /// RMD_ACLIST.MemID to the new member.
        /// </summary>
        string CustomerACID = " ";
        /// <summary>
        /// Set when a member is started from the customer profile popup. After a successful insert,
        /// SaveMethod uses it to write the new member id back into that profile, then clears it.
        /// </summary>
        bool FromcustomerProfile = false;
        /// <summary>
        /// CUSTID of the profile chosen in the popup. The post-save update of customerprofile
        /// matches on this value.
        /// </summary>
        string CustomerId = "";

        /// <summary>
        /// Bound to the "from customer profile" button. ExecuteNew turns it on; grid load and undo
        /// turn it off.
        /// </summary>
        bool _FromCustomerButtonEnabled;
        TMember _member;
        TMember _SelectedMember;
        ObservableCollection<TMember> _MemberCollection;
        /// <summary>
        /// This property helps manage focus on window load events
        /// </summary>
        short _FocusedElement;
        /// <summary>
        /// Preview of the member photo. Only the photo bytes in member.PHOTO are saved, not this
        /// image.
        /// </summary>
        BitmapImage _image;
        /// <summary>
        /// Grid that ExportFormat exports. It is assigned from outside this class, and export does
        /// nothing while it is null.
        /// </summary>
        public Syncfusion.UI.Xaml.Grid.SfDataGrid datagridData { get; set; }
        /// <summary>
        /// Holds the spreadsheet rows read by ExecuteImport until convertDataTableToObsCollection
        /// maps them to members.
        /// </summary>
        DataTable _dataTable;

        /// <summary>
        /// Mirror of Tmode, kept by the override below. SaveMethod compares it with "EDIT" to
        /// choose update or insert.
        /// </summary>
        public string _mode;
        #endregion

        #region Fields

        string _Latitude;
        string _Longitude;
        string _Name;
        bool _IgnoreWedAniv;
        String _SelectedOccupation;
        String _SelectedDesignation;
        SalesMan _SelectedSalesMan;
        MemberScheme _SelectedMemberScheme;

        ObservableCollection<TAcList> _CustomerList;
        ObservableCollection<SalesMan> _SalesManList;
        ObservableCollection<object> _OccupationList;
        ObservableCollection<object> _DesignationList;
        ObservableCollection<MemberScheme> _MemberSchemeList;

        #endregion

        #region Properties
        public bool FromCustomerButtonEnabled
        {
            get { return _FromCustomerButtonEnabled; }
            set
            {
                _FromCustomerButtonEnabled = value;
                OnPropertyChanged("FromCustomerButtonEnabled");
            }
        }
        /// <summary>
        /// This is the main object for this viewmodel.
        /// </summary>
        public TMember member
        {
            get { return _member; }
            set
            {
                _member = value;
                OnPropertyChanged("member");
            }
        }
        public TMember SelectedMember
        {
            get
            {
                return _SelectedMember;
            }
            set
            {
                _SelectedMember = value;
                OnPropertyChanged("SelectedMember");
            }
        }
        public ObservableCollection<TMember> MemberCollection
        {
            get
            {
                return _MemberCollection;
            }
            set
            {
                _MemberCollection = value;
                OnPropertyChanged("MemberCollection");
            }
        }
        /// <summary>
        /// This property helps manage focus on window load events
        /// </summary>
        public short FocusedElement
        {
            get { return _FocusedElement; }
            set
            {
                _FocusedElement = value;
                OnPropertyChanged("FocusedElement");
            }
        }
        public BitmapImage image
        {
            get { return _image; }
            set
            {
                _image = value;
                OnPropertyChanged("image");
            }

        }
        public string Latitude
        {
            get { return _Latitude; }
            set
            {
                _Latitude = value;
                OnPropertyChanged("Latitude");
            }
        }
        public string Longitude
        {
            get { return _Longitude; }
            set
            {
                _Longitude = value;
                OnPropertyChanged("Longitude");
            }
        }
        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                OnPropertyChanged("Name");
            }
        }
        /// <summary>
        /// Set once in the constructor from LocalSettings.ShowBSDate equal to 1. It raises no
        /// change notification.
        /// </summary>
        public bool BSDateVisibility
        {
            get;
            set;
        }
        public bool IgnoreWedAniv
        {
            get { return _IgnoreWedAniv; }
            set { _IgnoreWedAniv = value; OnPropertyChanged("IgnoreWedAniv"); }
        }
        public String SelectedOccupation
        {
            get
            {
                // The member's own OCP wins whenever it is non-empty. The stored value is only
                // returned when member is null or has no occupation.
                if (member != null)
                    if (!string.IsNullOrEmpty(member.OCP))
                    {
                        _SelectedOccupation = member.OCP;
                    }

                return _SelectedOccupation;
            }
            set
            {
                _SelectedOccupation = value;
                OnPropertyChanged("SelectedOccupation");
                // Picking an occupation writes it straight into member.OCP. A null choice, as
                // UndoMethod sets, leaves OCP as it is.
                if (_SelectedOccupation != null && member != null)
                {
                    member.OCP = _SelectedOccupation;
                }

            }
        }
        public String SelectedDesignation
        {
            get
            {

                // Same rule as SelectedOccupation: a non-empty member.DEG overrides the stored
                // value, and a non-null choice is copied into DEG.
                if (member != null)
                    if (!string.IsNullOrEmpty(member.DEG))
                    {
                        _SelectedDesignation = member.DEG;
                    }

                return _SelectedDesignation;
            }
            set
            {
                _SelectedDesignation = value;
                OnPropertyChanged("SelectedDesignation");
                if (_SelectedDesignation != null && member != null)
                {
                    member.DEG = _SelectedDesignation;
                }
            }
        }
        public SalesMan SelectedSalesMan
        {
            get { return _SelectedSalesMan; }
            set
            {
                _SelectedSalesMan = value;
                OnPropertyChanged("SelectedSalesMan");
                // Only the id is copied into the member. transferValueForLoad sets the backing
                // field directly so that a load does not write back through this setter.
                if (_SelectedSalesMan != null && member != null) member.SALESMANID = _SelectedSalesMan.SALESMANID;
            }
        }
        public MemberScheme SelectedMemberScheme
        {
            get { return _SelectedMemberScheme; }
            set
            {
                _SelectedMemberScheme = value;
                OnPropertyChanged("SelectedMemberScheme");
                // Copies the scheme's SchemeId into member.SCHEMEID. A null choice leaves the
                // stored id unchanged.
                if (_SelectedMemberScheme != null && member != null) member.SCHEMEID = _SelectedMemberScheme.SchemeId;
            }
        }

        public ObservableCollection<TAcList> CustomerList
        {
            get { return _CustomerList; }
            set
            {
                _CustomerList = value;
                OnPropertyChanged("CustomerList");
            }
        }
        public ObservableCollection<SalesMan> SalesManList
        {
            get { return _SalesManList; }
            set
            {
                _SalesManList = value;
                OnPropertyChanged("SalesManList");
            }
        }
        public ObservableCollection<object> OccupationList
        {
            get { return _OccupationList; }
            set
            {
                _OccupationList = value;
                OnPropertyChanged("OccupationList");
            }
        }
        public ObservableCollection<object> DesignationList
        {
            get { return _DesignationList; }
            set
            {
                _DesignationList = value;
                OnPropertyChanged("DesignationList");
            }
        }
        public ObservableCollection<MemberScheme> MemberSchemeList
        {
            get { return _MemberSchemeList; }
            set
            {
                _MemberSchemeList = value;
                OnPropertyChanged("MemberSchemeList");
            }
        }
        #endregion

        #region command Windows
        public RelayCommand SearchData { get; set; }
        public RelayCommand Location { get; set; }
        public RelayCommand LoadGridData { get; set; }
        public RelayCommand BrowseCommand { get; set; }
        public RelayCommand GenerateCommand { get; set; }
        public RelayCommand GetFromCutomerProfile { get; set; }
        public RelayCommand DownloadCommand { get; set; }

        #endregion

        #region Constructor
        /// <summary>
        /// par becomes CustomerACID, which links a newly saved member to that account.
        /// </summary>
        public MemberViewModel(string par)
        {
            CustomerACID = par;
            // Fixed for the life of the view model. Changing LocalSettings.ShowBSDate later has no
            // effect here.
            BSDateVisibility = LocalSettings.ShowBSDate == 1;
            member = new TMember();
            base.SetAction(ButtonAction.None);
            // The first member gets the handler here. Later replacements of member have to attach
            // it again themselves.
            member.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(member_PropertyChanged);
            SearchData = new RelayCommand(ExecuteSearch);
            Location = new RelayCommand(ExecuteLocation);
            LoadGridData = new RelayCommand(ExecuteGridLoad);
            BrowseCommand = new RelayCommand(ExecuteBrowse);
            GenerateCommand = new RelayCommand(ExecuteGenerate);
            GetFromCutomerProfile = new RelayCommand(ExecuteGetFromCutomerProfile);
            ExportCommand = new RelayCommand(ExportFormat);
            DownloadCommand = new RelayCommand(ExecuteDownload);

            // Both lists are loaded last, once the commands exist. transferValueForLoad depends on
            // SalesManList and MemberSchemeList from comboBoxList, so a load before this point
            // would find no lists.
            loadMemberList();
            comboBoxList();
        }

        /// <summary>
        /// Header and footer text used by ExportFormat. Its counts of central, left and right lines
        /// set where the grid data starts in the worksheet.
        /// </summary>
        HeaderFooterList HF = new HeaderFooterList();

        /// <summary>
        /// Hands off to CsvToDataTable.DownloadExcelFormatForMembership. No state of this view
        /// model changes.
        /// </summary>
        private void ExecuteDownload(object obj)
        {
            CsvToDataTable.DownloadExcelFormatForMembership();
        }

        /// <summary>
        /// Opens the customer profile picker as a modal dialog. When it closes with a selection,
        /// the method starts a new member prefilled from that profile.
        /// </summary>
        private void ExecuteGetFromCutomerProfile(object obj)
        {
            CustomerInfoPopUp win = new CustomerInfoPopUp();
            CustomerInfoViewModel model = new CustomerInfoViewModel(win);
            win.DataContext = model;
            model.LoadCustomerProfile();
            win.ShowDialog();
            // A null SelectedCustomer means the dialog closed without a choice, and the current
            // member is kept.
            if (model.SelectedCustomer != null)
            {
                // The new TMember must exist before ExecuteGenerate runs, because generatingId
                // writes the free id into member.MEMID.
                member = new TMember();
                if (model.FromCustomerProfile == true)
                {
                    FromcustomerProfile = true;
                }
                // Fills member.MEMID with the first unused "MEM" number, such as MEM3 when MEM1
                // and MEM2 already exist.
                ExecuteGenerate(null);
                CustomerId = model.SelectedCustomer.CUSTID;
                member.FNAME = model.SelectedCustomer.CUSTNAME;
                member.PANNo = model.SelectedCustomer.PANNO;
                member.T_STREET = model.SelectedCustomer.ADDRESS;
                member.BARCODE = model.SelectedCustomer.BARCODE;
                member.DOB = DateTime.Today;
                member.WAD = DateTime.Today;
                member.REG_DATE = DateTime.Today;
                member.VALIDITY = DateTime.Today;
                // The fresh member gets the change handler only after its fields are filled. The
                // assignments above therefore do not trigger the barcode-to-id copy in
                // member_PropertyChanged, and the generated MEMID survives the BARCODE assignment.
                member.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(member_PropertyChanged);
            }
        }

        /// <summary>
        /// Lets the user pick an image. The preview and the stored bytes are updated independently
        /// of each other.
        /// </summary>
        private void ExecuteBrowse(object obj)
        {
            System.Windows.Forms.OpenFileDialog OpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            OpenFileDialog.Title = "Browse Image File";
            OpenFileDialog.DefaultExt = ".jpg";
            OpenFileDialog.Filter = "Image files (*.jpg)|*.jpg|All files (*.*)|*.*";


            if (OpenFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string filename = OpenFileDialog.FileName;
                // A null result from either Imaging helper leaves the previous image or PHOTO in
                // place.
                BitmapImage bi = Imaging.FileToImage(filename);
                if (bi != null)
                {
                    image = bi;
                }
                byte[] b = Imaging.FileToBinary(filename);
                if (b != null)
                {
                    member.PHOTO = b;
                }
            }
        }
        #endregion

        //This method handles the load grid event
        private void ExecuteGridLoad(object obj)
        {
            // reset the opposite button
            FromCustomerButtonEnabled = false;

            // Nothing happens when no grid row is selected.
            if (SelectedMember != null)
            {
                // member is built from a new TMember filled from the selected row, so that edits
                // on screen are made on that instance.
                member = GParse.CopyPropertyValues(SelectedMember, new TMember()) as TMember;
                // Reloads the full record from the database by MEMID, or by BARCODE when MEMID is
                // empty, and runs transferValueForLoad.
                LoadMethod(null);
            }
        }

        /// <summary>
        /// Finds the first free "MEM" id on one open connection. Any database error is shown in a
        /// message box, and member.MEMID stays unchanged.
        /// </summary>
        private void ExecuteGenerate(object obj)
        {
            try
            {
                using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    con.Open();
                    // The search always starts at MEM1 and counts upward.
                    string id = "MEM1";
                    generatingId(con, id);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Recursive probe: if memberId is not in MEMBERSHIP it is assigned to member.MEMID.
        /// Otherwise the number after the first three characters goes up by one and the method
        /// tries again. Example: MEM1 exists and MEM2 exists, so MEM3 is checked next and assigned
        /// if it is free.
        /// </summary>
        private void generatingId(SqlConnection con, string memberId)
        {
            var sql = "select MEMID from MEMBERSHIP where MEMID = @memberId";
            var memId = con.ExecuteScalar(sql, new { memberId });
            // ExecuteScalar gives null when no row matches, so a null result means the id is free.
            if (memId == null)
            {
                member.MEMID = memberId;
                return;
            }
            // Removing the first three characters leaves the numeric part, so "MEM12" becomes 12.
            int id = Convert.ToInt32(memberId.Remove(0, 3));
            id++;
            string genaratingId = "MEM" + id.ToString();
            generatingId(con, genaratingId);
        }


        /// <summary>
        /// Opens the map dialog only when a ping succeeds. The coordinates are written back to the
        /// member after the dialog closes.
        /// </summary>
        private void ExecuteLocation(object obj)
        {
            //this checks the internet connection
            try
            {
                // Sends one ping with a 32-byte buffer and a 1000 ms timeout to a public host. A
                // failed status or any exception stops the method with a connection message.
                Ping myPing = new Ping();
                String host = "google.com";
                byte[] buffer = new byte[32];
                int timeout = 1000;
                PingOptions pingOptions = new PingOptions();
                PingReply reply = myPing.Send(host, timeout, buffer, pingOptions);
                // The dialog reads Latitude, Longitude and Name from this view model, so they are
                // copied from the member before it opens.
                if (reply.Status == IPStatus.Success)
                {
                    Latitude = member.LATITUDE;
                    Longitude = member.LONGITUDE;
                    Name = member.FNAME;
                    // ShowDialog blocks, so any coordinates the map sets on this view model are in
                    // place before the write-back below.
                    GMapPart win = new GMapPart(this);
                    win.ShowDialog();

                }
                else
                {
                    MessageBox.Show("Internet connection Error.Please Check your internet connection!!!");
                    return;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Internet connection Error.Please Check your internet connection!!!");
                return;
            }
            // Reached only after the dialog ran. The early returns in the failure paths leave
            // member.LATITUDE and member.LONGITUDE untouched.
            member.LATITUDE = Latitude;
            member.LONGITUDE = Longitude;
        }

        #region Public Methods
        /// <summary>
        /// Passes the mode to the base class and keeps a copy in _mode, which SaveMethod checks for
        /// "EDIT".
        /// </summary>
        public override string Tmode
        {
            get
            {
                return base.Tmode;
            }
            set
            {
                base.Tmode = value;
                this._mode = value;
            }
        }
        /// <summary>
        /// This method executes on initial load of the ViewModel
        /// </summary>
        /// <param name="obj"></param>
        public override void LoadMethod(object obj)
        {
            // A null member, or one with neither MEMID nor BARCODE, is ignored without a message.
            if (member == null)
                return;

            if (string.IsNullOrEmpty(member.MEMID) && string.IsNullOrEmpty(member.BARCODE)) return;
            try
            {
                using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    con.Open();
                    string param = " ";
                    string sql = "SELECT MEMID,FNAME,MNAME,LNAME,DOB,WAD,OCP,OFFICE,DEG,MALE,FEMALE,BOY,GIRL,BABY,TOTAL,T_NP,T_TOLE,T_STREET,T_HOUSE,T_WARD,P_NP,"
                                + "P_TOLE,P_STREET,P_HOUSE,P_WARD,TEL_O,TEL_R,MOBILE,EMAIL,SALESMANID,REFERENCEBY,REG_DATE,DURATION,VALIDITY,SCHEMEID,FAX,POBOX,ISPOLICY,POLICYNO,"
                                + "ACTIVATE,EDATE,BARCODE,PHOTO,CNO,CSERIAL,CDAMNT,CCAMNT,HASDEBITCARD,CORDER,SCOUNT,PANNO,ACCOUNT,LATITUDE,LONGITUDE FROM MEMBERSHIP ";
                    // MEMID takes priority over BARCODE. When both are set, only MEMID is used in
                    // the WHERE clause.
                    if (!string.IsNullOrEmpty(member.MEMID))
                    {
                        param = " WHERE MEMID = @MEMID";
                    }
                    else if (!string.IsNullOrEmpty(member.BARCODE))
                    {
                        param = " WHERE BARCODE = @BARCODE";
                    }

                    string query = sql + param;
                    // Dapper takes @MEMID or @BARCODE from the member object itself.
                    // SingleOrDefault gives null when no row matches.
                    TMember loaded = (from i in con.Query<TMember>(query, member)
                              select i).SingleOrDefault();
                    if (loaded == null)
                    {
                        MessageBox.Show("Member Id does not exist in the database.", "Invalid Data", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return;
                    }
                    // The current member is replaced by the loaded row. That row has no handler
                    // yet, so transferValueForLoad attaches one.
                    member = loaded;

                    transferValueForLoad();

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Moves a freshly loaded member into the screen state: wedding-date flag, photo preview,
        /// salesman and scheme choices. It then switches to Update mode and attaches the change
        /// handler.
        /// </summary>
        public void transferValueForLoad()
        {
            // A wedding date equal to the largest date value counts as "no anniversary", and the
            // ignore box is ticked.
            IgnoreWedAniv = member.WAD == DateTime.MaxValue.Date;

            if (member.PHOTO != null)
            {
                BitmapImage photo = Library.Imaging.BinaryToImage(member.PHOTO);
                if (photo != null)
                {
                    image = photo;
                }
            }

            // The backing fields are set without the property setters, so that loading does not
            // write ids back into the member. An id that is missing from a list gives null.
            _SelectedSalesMan = SalesManList.SingleOrDefault(x => x.SALESMANID == member.SALESMANID);
            _SelectedMemberScheme = MemberSchemeList.SingleOrDefault(x => x.SchemeId == member.SCHEMEID);

            // The notifications are raised by hand because the fields above bypassed the setters.
            // The occupation and designation getters read member.OCP and member.DEG fresh.
            OnPropertyChanged("SelectedOccupation");
            OnPropertyChanged("SelectedDesignation");
            OnPropertyChanged("SelectedSalesMan");
            OnPropertyChanged("SelectedMemberScheme");
            base.SetAction(ButtonAction.Update);
            // Attached only after SetAction, so the mode switch itself does not run the handler's
            // edit-mode undo.
            member.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(member_PropertyChanged);
        }

        /// <summary>
        /// This method executes when the Edit button on the view is clicked
        /// </summary>
        /// <param name="obj"></param>
        public override void EditMethod(object obj)
        {
            base.EditMethod(obj);
        }
        /// <summary>
        /// This method executes when the New button on the view is clicked
        /// </summary>
        /// <param name="param"></param>
        public override void ExecuteNew(object param)
        {
            // enable the fromcustomer button
            FromCustomerButtonEnabled = true;

            // Without synchronised loyalty (SyncLoyalty 0), a new member needs a MEMID or a
            // BARCODE. A barcode alone becomes the id, so barcode "B100" with no id gives MEMID
            // "B100".
            if (string.IsNullOrEmpty(member.MEMID))
            {
                if (GlobalSetting.SyncLoyalty == 0 && string.IsNullOrEmpty(member.BARCODE))
                {
                    // FocusedElement is set to the id field and then back to 0. The view gets a
                    // notification that points at the id field, and the property does not keep
                    // that value afterwards.
                    MessageBox.Show("Please enter the member Id to begin...");
                    FocusedElement = (int)FocusElements.memid;
                    FocusedElement = (int)0;
                    return;
                }
                else if (GlobalSetting.SyncLoyalty == 0 && !string.IsNullOrEmpty(member.BARCODE))
                {
                    member.MEMID = member.BARCODE;
                }
            }

            // Stops when the id, or the barcode if the id is empty, is already in MEMBERSHIP.
            if (!validateMID())
            {
                FocusedElement = (int)FocusElements.memid;
                FocusedElement = (int)0;
                return;
            }

            // Starts a blank member that keeps only the entered id and barcode, so fields from any
            // record shown before are dropped.
            string id = member.MEMID;
            string barcode = member.BARCODE;
            member = new TMember();
            member.MEMID = id;
            member.BARCODE = barcode;

            // All four dates start as today. Saving turns WAD into null if the ignore-anniversary
            // box is ticked.
            member.DOB = DateTime.Today;
            member.WAD = DateTime.Today;
            member.REG_DATE = DateTime.Today;
            member.VALIDITY = DateTime.Today;
            member.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(member_PropertyChanged);
            // Create mode makes SaveMethod take the insert branch unless _mode is "EDIT".
            base.SetAction(ButtonAction.Create);
        }
        /// <summary>
        /// This method executes when the Undo button on the view is clicked
        /// </summary>
        /// <param name="obj"></param>
        public override bool UndoMethod(object obj)
        {

            //set the button state to normal again.
            FromCustomerButtonEnabled = false;
            // Resets the screen to an empty member, clears every picker and the photo, and ticks
            // the ignore-anniversary box. The method returns false.
            member = new TMember();
            SelectedDesignation = null;
            SelectedMemberScheme = null;
            SelectedOccupation = null;
            SelectedSalesMan = null;
            SelectedMemberScheme = null;

            image = null;

            // Ticked after a reset, so a blank member saves with no anniversary date unless the
            // user unticks it.
            IgnoreWedAniv = true;
            FocusedElement = (int)FocusElements.memid;
            FocusedElement = (int)0;
            member.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(member_PropertyChanged);
            // Turns import off again after an undo.
            ImportEnabled = false;
            return false;
        }

        const string sqlMemberInsert = "INSERT INTO MEMBERSHIP\r\n"
                     + "(\r\n    MEMID,FNAME,MNAME,LNAME,DOB,WAD,OCP,OFFICE,DEG,MALE,FEMALE,BOY,GIRL,BABY,TOTAL,T_NP,T_STREET,T_TOLE,T_HOUSE,T_WARD,P_NP,P_TOLE,P_STREET,P_HOUSE,P_WARD,TEL_O,TEL_R,\r\n"
                     + "    MOBILE,EMAIL,SALESMANID,REFERENCEBY,REG_DATE,DURATION,VALIDITY,SCHEMEID,FAX,POBOX,ISPOLICY,POLICYNO,ACTIVATE,EDATE,BARCODE,PHOTO,CNO,CSERIAL,CDAMNT,CCAMNT,\r\n"
                     + "    HASDEBITCARD,CORDER,SCOUNT,PANNO,ACCOUNT,LONGITUDE,LATITUDE, TrnUser\r\n"
                     + ")VALUES\r\n"
                     + "(\r\n    @MEMID,@FNAME,@MNAME,@LNAME,@DOB,@WAD,@OCP,@OFFICE,@DEG,@MALE,@FEMALE,@BOY,@GIRL,@BABY,@TOTAL,@T_NP,@T_STREET,@T_TOLE,@T_HOUSE,@T_WARD,@P_NP,@P_TOLE,@P_STREET,\r\n"
                     + "    @P_HOUSE,@P_WARD,@TEL_O,@TEL_R,@MOBILE,@EMAIL,@SALESMANID,@REFERENCEBY,@REG_DATE,@DURATION,@VALIDITY,@SCHEMEID,@FAX,@POBOX,@ISPOLICY,@POLICYNO,@ACTIVATE,\r\n"
                     + "    @EDATE,@BARCODE,@PHOTO,@CNO,@CSERIAL,@CDAMNT,@CCAMNT,@HASDEBITCARD,@CORDER,@SCOUNT,@PANNO,@ACCOUNT,@LONGITUDE,@LATITUDE, @TrnUser\r\n"
                     + ")";


        /// <summary>
        /// Creates the matching profile row with the member id as both CUSTID and MEMBERNO. The
        /// phone, document, age and gender columns are left NULL.
        /// </summary>
        const string sqlCustomerProfileInsert = "INSERT INTO CustomerProfile(CUSTID, CUSTNAME, ADDRESS, PANNO, PHONE, MOBILENO, CUSTACCOUNT, MEMBERNO, BARCODE, EMAIL, IdentityDocument, DocumentNo,  Age, GENDER) \r\n"
                    + "VALUES(@MEMID, @FNAME, @T_STREET, @PANNO, NULL, @MOBILE, @ACCOUNT, @MEMID, @BARCODE, @EMAIL, NULL, NULL, NULL, NULL)";

        /// <summary>
        /// This method executes when the save button on the view is clicked
        /// </summary>
        /// <param name="obj"></param>
        public override void SaveMethod(object obj)
        {
            // Without loyalty sync a save needs an id or a barcode. With sync on, the id can come
            // back from the remote registration below.
            if ((GlobalSetting.SyncLoyalty == 0 && string.IsNullOrEmpty(member.MEMID) && string.IsNullOrEmpty(member.BARCODE)))
            {
                MessageBox.Show("Member Id must be given ", "Invalid Data", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                FocusedElement = (int)FocusElements.memid;
                FocusedElement = (int)0;
                return;
            }

            MessageBoxResult result = MessageBox.Show("You are about to save current operation. Do you want to proceed?", "Save Data", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result != MessageBoxResult.Yes)
                return;

            // Ticking the ignore-anniversary box always saves WAD as null, whatever date is on
            // screen.
            if (IgnoreWedAniv) member.WAD = null;
            member.EDATE = DateTime.Now;

            // Set the default values
            if (member.REG_DATE == DateTime.MinValue)
            {
                member.REG_DATE = DateTime.Today;
            }

            // An unset birth date (the smallest date value) is stored as the largest date value,
            // while an unset registration date becomes today and an unset anniversary becomes
            // null.
            if (member.DOB == DateTime.MinValue)
            {
                member.DOB = DateTime.MaxValue;
            }

            if (member.WAD == DateTime.MinValue)
            {
                member.WAD = null;
            }


            using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
            {
                con.Open();
                // Every statement below runs in this transaction. An exception, or a return before
                // Commit, leaves it uncommitted, and disposing it rolls the work back.
                using (SqlTransaction transaction = con.BeginTransaction())
                {
                    try
                    {
                        // The edit branch logs the change, then updates MEMBERSHIP and
                        // CustomerProfile by MEMID. The id itself is never changed by the update.
                        if (_mode == "EDIT")
                        {
                            //add the activity log
                            ActivityLog.LogTransaction(GlobalClass.CurUser.UNAME, "MEMBERSHIP", ActivityLog.LogActionType.Delete, " MEMID='" + GlobalClass.SqlSafeString(member.MEMID) + "'", transaction);
                            //added the user activity
                            ActivityLog.SetUserActivityLog(GlobalClass.CurUser.UNAME, transaction, Session.SessionId, "MEMBERSHIP MASTER", "EDIT", "", GlobalClass.SqlSafeString(member.MEMID), "");

                            //Update the member
                            string updateSql = "UPDATE MEMBERSHIP SET\r\n"
                                + "    FNAME=@FNAME, MNAME=@MNAME, LNAME=@LNAME, DOB=@DOB, WAD=@WAD, OCP=@OCP, OFFICE=@OFFICE, DEG=@DEG, MALE=@MALE, FEMALE=@FEMALE, BOY=@BOY, GIRL=@GIRL, BABY=@BABY, TOTAL=@TOTAL, T_NP=@T_NP, T_STREET=@T_STREET, T_TOLE=@T_TOLE, T_HOUSE=@T_HOUSE, T_WARD=@T_WARD, P_NP=@P_NP, P_TOLE=@P_TOLE, P_STREET=@P_STREET "
                                + ",P_HOUSE=@P_HOUSE, P_WARD=@P_WARD, TEL_O=@TEL_O, TEL_R=@TEL_R,\r\n"
                                + "    MOBILE=@MOBILE, EMAIL=@EMAIL, SALESMANID=@SALESMANID, REFERENCEBY=@REFERENCEBY, REG_DATE=@REG_DATE, DURATION=@DURATION, VALIDITY=@VALIDITY, SCHEMEID=@SCHEMEID, FAX=@FAX, POBOX=@POBOX, ISPOLICY=@ISPOLICY, POLICYNO=@POLICYNO, ACTIVATE=@ACTIVATE, EDATE=@EDATE, BARCODE=@BARCODE, PHOTO=@PHOTO "
                                + ",CNO=@CNO, CSERIAL=@CSERIAL, CDAMNT=@CDAMNT, CCAMNT=@CCAMNT,\r\n"
                                + "    HASDEBITCARD=@HASDEBITCARD, CORDER=@CORDER, SCOUNT=@SCOUNT, PANNO=@PANNO, ACCOUNT=@ACCOUNT, LONGITUDE=@LONGITUDE, LATITUDE=@LATITUDE, TrnUser=@TrnUser WHERE\r\n"
                                + "    MEMID=@MEMID";

                            // The profile row is found by CUSTID equal to the member id, the same
                            // key the insert uses.
                            var updateSqlCustomerProfile = "UPDATE CustomerProfile SET\r\n"
                                + "    CUSTNAME=@FNAME, ADDRESS=@T_STREET, PANNO=@PANNO, MOBILENO=@MOBILE, CUSTACCOUNT=@ACCOUNT, MEMBERNO=@MEMID, BARCODE=@BARCODE, EMAIL=@EMAIL\r\n"
                                + "    WHERE  CUSTID = @MEMID";

                            // Both updates and the two log entries are committed together. If
                            // either update throws, the catch shows the error and nothing is kept.
                            con.Execute(updateSql, member, transaction);
                            con.Execute(updateSqlCustomerProfile, member, transaction);
                            transaction.Commit();
                            MessageBox.Show("Records are updated sucessfully...");
                        }
                        else
                        {

                            //add user activity log
                            ActivityLog.SetUserActivityLog(GlobalClass.CurUser.UNAME, transaction, Session.SessionId, "MEMBERSHIP MASTER", "NEW", "", GlobalClass.SqlSafeString(member.MEMID), "");


                            // A linked account is written into the member before the duplicate
                            // check. This branch already excludes "EDIT", so the inner mode test
                            // always passes.
                            if (!string.IsNullOrEmpty(CustomerACID))
                            {
                                member.ACCOUNT = CustomerACID;
                                if (_mode != "EDIT")
                                {
                                    // An account can hold only one member. Returning here leaves
                                    // the transaction uncommitted, so the activity log entry above
                                    // is dropped as well.
                                    var result1 = con.Query<TMember>("select MEMID from membership where ACCOUNT = @ACCOUNT", member, transaction);

                                    if (result1 != null && result1.Count() != 0)
                                    {

                                        MessageBox.Show("Customer  already has  member...");
                                        return;
                                    }

                                }

                            }

                            // With loyalty sync on, the member is registered remotely first. A
                            // non-"ok" status shows the returned result and stops before any
                            // insert.
                            if (GlobalSetting.SyncLoyalty == 1)
                            {
                                var regResponse = new CustomerDataAccess().PostCrmMemberInfo(member);
                                if (!regResponse.status.Equals("ok", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    MessageBox.Show(regResponse.result.ToString(), "Membership Master", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                    return;
                                }
                                else
                                {
                                    // The remote service's result replaces the local MEMID, so the
                                    // insert and the profile row use the remotely issued id.
                                    member.MEMID = regResponse.result.ToString();
                                }
                            }
                            // insert membership with relevent table
                            con.Execute(sqlMemberInsert, member, transaction);
                            con.Execute(sqlCustomerProfileInsert, member, transaction);
                            // Records the new member id on the linked account row. An account id
                            // that matches no row updates nothing.
                            if (CustomerACID != null)
                                con.Execute("UPDATE RMD_ACLIST SET MemID = @MEMID WHERE ACID = @CustomerACID", new { MEMID = member.MEMID, CustomerACID }, transaction);

                            // Once committed, the member row, its profile, the account link and
                            // the activity log all persist together.
                            transaction.Commit();
                            
                            // Runs after the commit and outside the transaction, so a failure here
                            // leaves the member saved. The catch still reports the failure, and
                            // the list reload and undo below are skipped.
                            if (FromcustomerProfile == true)
                            {
                                con.Execute("update customerprofile set memberno = @MEMID where custid = @CustomerId and custname =  @FNAME", new { MEMID = member.MEMID, CustomerId, FNAME = member.FNAME }).ToString();
                                FromcustomerProfile = false;
                            }
                            MessageBox.Show("Records are successfully saved...");
                        }
                        // Reached only when the save succeeded. The grid is refreshed and the form
                        // cleared.
                        loadMemberList();
                        ExecuteUndo(null);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
        }

        /// <summary>
        /// This method executes when the delete button on the view is clicked
        /// </summary>
        /// <param name="obj"></param>
        public override void DeleteMethod(object obj)
        {
            // Deletes the current member after confirmation. Only the MEMBERSHIP row keyed by
            // member.MEMID is removed here.
            MessageBoxResult result = MessageBox.Show("Are you sure you want to delete this Member!!", "Delete Data", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result != MessageBoxResult.Yes)
                return;
            using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
            {
                con.Open();
                var transaction = con.BeginTransaction();
                try
                {
                    // The CustomerProfile row written at insert is not touched by this statement.
                    con.Execute("DELETE FROM MEMBERSHIP WHERE MEMID = @MEMID", member, transaction);
                    transaction.Commit();
                    loadMemberList();
                    MessageBox.Show("Member Deleted Successfully.", "Delete Data", MessageBoxButton.OK, MessageBoxImage.Information);
                    ExecuteUndo(null);
                }
                catch (Exception ex)
                {
                    // Undoes the uncommitted delete and shows the full exception text.
                    transaction.Rollback();
                    MessageBox.Show(ex.ToString());
                }
            }
        }
        /// <summary>
        /// Refills MemberCollection with every member, newest registration first. On error it shows
        /// a message and keeps the previous collection.
        /// </summary>
        private void loadMemberList()
        {
            try
            {
                using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    con.Open();
                    // The left join keeps members with no matching account. The account name is
                    // selected under the alias T_TOLE.
                    string sql = "SELECT m.MEMID,FNAME,MNAME,LNAME,DOB,WAD,OCP,OFFICE,DEG,MALE,FEMALE,BOY,GIRL,BABY,TOTAL,T_NP,T_TOLE,T_STREET,T_HOUSE,T_WARD,P_NP,P_TOLE,P_STREET,P_HOUSE,P_WARD,TEL_O,TEL_R,MOBILE,m.EMAIL,SALESMANID,REFERENCEBY,REG_DATE,DURATION,VALIDITY,SCHEMEID,m.FAX,POBOX,ISPOLICY,POLICYNO,ACTIVATE,m.EDATE,BARCODE,PHOTO,CNO,CSERIAL,CDAMNT,CCAMNT,HASDEBITCARD,CORDER,SCOUNT,PANNO,LATITUDE,LONGITUDE,ACCOUNT,a.ACNAME T_TOLE from MEMBERSHIP as m left join RMD_ACLIST as a on m.ACCOUNT=a.ACID order by REG_DATE DESC";
                    MemberCollection = new ObservableCollection<TMember>(con.Query<TMember>(sql));
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Number.ToString() + " : " + ex.Message, "SQL Server Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Execution Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion

        #region "Private Helpers"
        /// <summary>
        /// this event helps load the new button enabled when any changes are made to the selected item.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void member_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // In Edit mode, changing the id or barcode abandons the edit through undo, so an
            // edited record cannot be moved to another key.
            if (_action.Mode() == ButtonAction.Edit)
            {
                if (e.PropertyName == "MEMID" || e.PropertyName == "BARCODE")
                    this.ExecuteUndo(null);
            }
            // The head count is recalculated whenever one of the five counts changes. For example,
            // 2 male, 1 female, 1 boy, 0 girl and 1 baby give a TOTAL of 5.
            if (e.PropertyName == "MALE" || e.PropertyName == "FEMALE" || e.PropertyName == "BOY" || e.PropertyName == "GIRL" || e.PropertyName == "BABY")
            {
                member.TOTAL = member.MALE + member.FEMALE + member.BOY + member.GIRL + member.BABY;
            }
            if (e.PropertyName == "DURATION")
            {
                DateTime regDate = member.REG_DATE;
                // Validity is the registration date plus DURATION whole years. The cast drops any
                // fraction, so 2.9 adds 2 years.
                DateTime validityToUpdate = regDate.AddYears((Int32)member.DURATION);
                // Writes only on a real change, so setting VALIDITY does not raise a redundant
                // notification.
                if (member.VALIDITY != validityToUpdate)
                {
                    member.VALIDITY = validityToUpdate;
                }
            }

            // Outside Edit mode every barcode change is copied into MEMID, so scanning a barcode
            // also sets the member id.
            if (_action.Mode() != ButtonAction.Edit)
            {
                if (e.PropertyName == "BARCODE")
                {
                    member.MEMID = member.BARCODE;
                }
            }
        }
        /// <summary>
        /// Looks up the member whose id is on screen. With param "Dialog" it skips the lookup and
        /// only switches to Update mode.
        /// </summary>
        public void ExecuteSearch(object param)
        {
            try
            {
                using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    using (SqlCommand cmd = con.CreateCommand())
                    {
                        con.Open();
                        if (param.ToString() != "Dialog")
                        {
                            // Keeps only the typed id, so fields from a previously shown member do
                            // not survive a search.
                            member = new TMember()
                            {
                                MEMID = member.MEMID
                            };
                            cmd.CommandText = "SELECT * FROM MEMBERSHIP WHERE MEMID = @MEMID";
                            cmd.Parameters.AddWithValue("@MEMID", member.MEMID);
                            using (SqlDataReader reader = cmd.ExecuteReader())
                            {
                                // An unknown id shows a message and returns the screen to no
                                // action. The member keeps just the typed id.
                                if (!reader.HasRows)
                                {
                                    MessageBox.Show("Member Id does not exist in the database.", "Invalid Data", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                    base.SetAction(ButtonAction.None);

                                    reader.Close();
                                    return;
                                }
                                while (reader.Read())
                                {
                                    // Builds a partial member from the row read. LoadMethod below
                                    // replaces it with the full record.
                                    member = new TMember()
                                    {
                                        MEMID = reader["MEMID"].ToString(),
                                        FNAME = reader["FNAME"].ToString(),
                                        MNAME = reader["MNAME"].ToString(),
                                        LNAME = reader["LNAME"].ToString(),
                                        T_STREET = reader["T_STREET"].ToString(),
                                        MOBILE = reader["MOBILE"].ToString(),
                                        SCHEMEID = reader["SCHEMEID"].ToString(),
                                        EDATE = (DateTime)reader["EDATE"],
                                        CNO = reader["CNO"].ToString(),
                                        PANNo = reader["PANNO"].ToString(),
                                        EMAIL = reader["EMAIL"].ToString(),
                                        FAX = reader["FAX"].ToString(),
                                    };
                                }
                                reader.Close();
                                member.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(member_PropertyChanged);
                            }
                            // Reloads every column by MEMID and runs transferValueForLoad, which
                            // sets Update mode and attaches the handler again.
                            LoadMethod(null);
                        }
                        base.SetAction(ButtonAction.Update);
                    }//cmd
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Number.ToString() + " : " + ex.Message, "SQL Server Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Execution Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        //Check Whether MEMID already exist in the database
        private bool validateMID()
        {
            // Returns false, after a message, when the member's id, or its barcode if the id is
            // empty, already appears in MEMBERSHIP.
            using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
            {
                con.Open();
                string param = " ";

                if (!string.IsNullOrEmpty(member.MEMID))
                {
                    param = "SELECT MEMID FROM MEMBERSHIP WHERE MEMID = @MEMID";
                }
                else if (!string.IsNullOrEmpty(member.BARCODE))
                {
                    param = "SELECT BARCODE FROM MEMBERSHIP WHERE BARCODE = @BARCODE";
                }

                // Dapper takes @MEMID or @BARCODE from member. A non-null scalar means a matching
                // row exists.
                var result = con.ExecuteScalar(param, member);

                if (result != null)
                {
                    MessageBox.Show("Member Id  already exists. Please enter another code.", "Duplicate Data", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Fills the four lookup lists on one connection. Occupation and designation rows are kept
        /// as untyped objects, while schemes and salesmen map to typed classes.
        /// </summary>
        public void comboBoxList()
        {
            using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
            {
                con.Open();
                string sql = "SELECT DESCRIPTION FROM OCCUPATION ORDER BY DESCRIPTION ";
                OccupationList = new ObservableCollection<object>(con.Query<object>(sql));

                string sql1 = "SELECT DESCRIPTION FROM DESIGNATION ORDER BY DESCRIPTION";
                DesignationList = new ObservableCollection<object>(con.Query<object>(sql1));

                string sql2 = "SELECT SCHEMEID,NAME FROM MEMBERSCHEME ORDER BY NAME";
                MemberSchemeList = new ObservableCollection<MemberScheme>(con.Query<MemberScheme>(sql2));

                string sql3 = "SELECT SALESMANID,NAME FROM SALESMAN ORDER BY NAME";
                SalesManList = new ObservableCollection<SalesMan>(con.Query<SalesMan>(sql3));
            }
        }
        //Used to export data into Excel
        private void ExportFormat(object obj)
        {
            // Exports the bound grid to an Excel workbook with a report header above it, then
            // offers to save and open it.
            if (this.datagridData == null) return;
            // The grid data starts 3 rows below the central lines and the taller side part. For
            // example, with 2 central lines, 3 left lines and 1 right line, it starts at row 8.
            int headerRowIndex = HF.HeaderCentralPart.Count + Math.Max(HF.HeaderLeftPart.Count, HF.HeaderRightPart.Count)
                + 3;
            ExcelExportingOptions options = new ExcelExportingOptions();
            options.ExportMode = Syncfusion.UI.Xaml.Grid.Converter.ExportMode.Text;
            //Specifies the row to start exporting from, below the report header.
            options.StartRowIndex = headerRowIndex;
            //Specifies to export the stacked header.
            options.ExportStackedHeaders = true;
            options.CellsExportingEventHandler = CellExportingHandler;

            // Exports the grid's current view, starting at headerRowIndex, and takes the first
            // workbook from the export result.
            IWorkbook workbook = datagridData.ExportToExcel(this.datagridData.View, options).Excel.Workbooks[0];
            //To specifies header row height.
            workbook.Worksheets[0].Range[headerRowIndex, 1, workbook.Worksheets[0].Rows.Count(), this.datagridData.Columns.Count].RowHeight = 15;
            // Rows is zero-based, so index headerRowIndex - 1 is worksheet row headerRowIndex,
            // which the bolding targets. With a start of 8, Rows[7] is worksheet row 8.
            workbook.Worksheets[0].Range.Rows[headerRowIndex - 1].CellStyle.Font.Bold = true;
            //Header for report

            int leftCount = HF.HeaderCentralPart.Count;
            // Left lines go in the first column, starting just below the central lines. With 2
            // central lines they fill worksheet rows 3, 4 and so on.
            foreach (HeaderFooterTextSetting settings in HF.HeaderLeftPart)
            {
                workbook.Worksheets[0].Range.Rows[leftCount].Columns[0].Text = settings.Text;
                workbook.Worksheets[0].Range.Rows[leftCount].Columns[0].WrapText = false;
                workbook.Worksheets[0].Range.Rows[leftCount].Columns[0].CellStyle.Font.Bold = true;
                workbook.Worksheets[0].Range.Rows[leftCount].Columns[0].ColumnWidth = 30;
                leftCount++;
            }

            int row = 0;
            foreach (HeaderFooterTextSetting settings in HF.HeaderCentralPart)
            {
                // Range[] is one-based and Rows[] is zero-based, so both address the same
                // worksheet row. Each central line is merged across all grid columns and centred.
                workbook.Worksheets[0].Range[row + 1, 1, row + 1, this.datagridData.Columns.Count].Merge();
                workbook.Worksheets[0].Range.Rows[row].Columns[0].Text = settings.Text;
                workbook.Worksheets[0].Range.Rows[row].Columns[0].WrapText = false;
                workbook.Worksheets[0].Range.Rows[row].Columns[0].CellStyle.Font.Bold = true;
                workbook.Worksheets[0].Range.Rows[row].Columns[0].HorizontalAlignment = ExcelHAlign.HAlignCenter;
                row++;
            }

            // Right lines start on the same row as the left lines.
            row = HF.HeaderCentralPart.Count;

            foreach (HeaderFooterTextSetting settings in HF.HeaderRightPart)
            {
                // LastColumn is one-based, so subtracting 1 gives the zero-based index of the
                // row's last used column, where the right text is placed.
                int column = workbook.Worksheets[0].Range.Rows[row].LastColumn - 1;
                workbook.Worksheets[0].Range.Rows[row].Columns[column].Text = settings.Text;
                workbook.Worksheets[0].Range.Rows[row].Columns[column].WrapText = false;
                workbook.Worksheets[0].Range.Rows[row].Columns[column].CellStyle.Font.Bold = true;
                workbook.Worksheets[0].Range.Rows[row].Columns[column].ColumnWidth = 30;
                row++;
            }

            // The workbook is written only if the user picks a file. Cancelling discards it.
            Microsoft.Win32.SaveFileDialog sfd = new Microsoft.Win32.SaveFileDialog { Filter = "(*.xlsx)|*.xlsx" };
            if (sfd.ShowDialog() == true)
            {
                using (Stream stream = sfd.OpenFile())
                {
                    workbook.SaveAs(stream);
                }
                //Message box confirmation to view the created workbook.
                if (MessageBox.Show("Do you want to view the workbook?", "Workbook has been created", MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.Yes)
                {
                    //Launching the Excel file using the default Application.[MS Excel Or Free ExcelViewer]
                    System.Diagnostics.Process.Start(sfd.FileName);
                }
            }
        }
        /// <summary>
        /// Data cells that hold strings get the "Text" number format. Header cells and other value
        /// types keep the exporter's formatting.
        /// </summary>
        private void CellExportingHandler(object sender, GridCellExcelExportingEventArgs e)
        {
            if (e.CellType == ExportCellType.RecordCell)
            {
                if (e.CellValue?.GetType() == typeof(string)) e.Range.CellStyle.NumberFormat = "Text";
            }
        }
        /// <summary>
        /// Reads a spreadsheet into _dataTable and imports it. A null table ends the import
        /// quietly, and errors are shown in a message box.
        /// </summary>
        protected override void ExecuteImport(object obj)
        {
            try
            {
                _dataTable = new DataTable();
                // The new DataTable above is replaced at once by the helper's result.
                _dataTable = CsvToDataTable.getExcelDataToDataTable();
                if (_dataTable == null) return;
                convertDataTableToObsCollection();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// set all values to its collection for imporing
        /// Check all required column is inclued or not
        /// </summary>
        private void convertDataTableToObsCollection()
        {
            try
            {
                // Every listed column must exist or nothing is imported, and the message names the
                // missing ones. Address is optional and defaults to an empty string.
                var reqCol = new string[] { "Barcode", "MemberId", "Name", "Mobile", "Scheme Id", "Validity", "Duration" };
                var notContain = reqCol.Where(x => !_dataTable.Columns.Contains(x));
                if (notContain.Any())
                {
                    throw new Exception("One or More required fields are missing." + System.Environment.NewLine + String.Join(",", notContain));
                }

                // One TMember per spreadsheet row. A missing Validity becomes the largest date
                // value and a missing Duration becomes 0, and EDATE and REG_DATE are set to now
                // and today.
                ObservableCollection<TMember> dbCheques = new ObservableCollection<TMember>(_dataTable.AsEnumerable()
                .Select(i => new TMember
                {
                    BARCODE = CsvToDataTable.GetFieldValue<String>(i, "Barcode", ""),
                    MEMID = CsvToDataTable.GetFieldValue<String>(i, "MemberId", ""),
                    FNAME = CsvToDataTable.GetFieldValue<String>(i, "Name", ""),
                    T_STREET = CsvToDataTable.GetFieldValue<String>(i, "Address", ""),
                    MOBILE = CsvToDataTable.GetFieldValue<String>(i, "Mobile", ""),
                    SCHEMEID = CsvToDataTable.GetFieldValue<String>(i, "Scheme Id", ""),
                    VALIDITY = Convert.ToDateTime(CsvToDataTable.GetFieldValue<DateTime>(i, "Validity", DateTime.MaxValue)),
                    DURATION = Convert.ToDecimal(CsvToDataTable.GetFieldValue<int>(i, "Duration", 0)),
                    EDATE = DateTime.Now,
                    REG_DATE = DateTime.Today
                }));
                // Ids are checked only against the members loaded in MemberCollection. The first
                // clash stops the whole import before any row is written.
                foreach (var item in dbCheques)
                {
                    if (MemberCollection.Any(x => x.MEMID == item.MEMID))
                    {
                        MessageBox.Show("Member : " + item.FNAME + " (" + item.MEMID + ") Already Exist");
                        return;
                    }
                }

                //Run query
                using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    con.Open();

                    // Both inserts share one transaction, so either every imported row and its
                    // profile is saved or none is.
                    using (SqlTransaction transaction = con.BeginTransaction())
                    {
                        // Given a collection, Dapper runs the insert once per member.
                        con.Execute(sqlMemberInsert, dbCheques, transaction);
                        con.Execute(sqlCustomerProfileInsert, dbCheques, transaction);
                        transaction.Commit();
                    }
                    MessageBox.Show("Records are Imported successfully ...");
                }

                //refresh data
                loadMemberList();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }
        #endregion
        /// <summary>
        /// Values assigned to FocusedElement to tell the view which field to focus. Only memid is
        /// set in this class.
        /// </summary>
        public enum FocusElements
        {
            memid = 1,
            account = 2
        }
    }
}
