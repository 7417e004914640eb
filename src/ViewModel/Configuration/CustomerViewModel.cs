/*
 * Drives the customer profile screen. customer is the form object, CPList lists every profile, and
 * the action mode decides what Save does. Picking a profile copies its values into customer, and
 * Load fetches one by CUSTID. Save either creates a profile under a fresh CUSTID or updates the
 * current one. Each goes through CustomerDataAccess with a RequstData carrying the session and
 * user, then patches CPList in place and calls ExecuteUndo. MemberList loads lazily, and two
 * helpers map between Customer and TMember.
 */
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using POS.ViewModel;
using System.Collections.ObjectModel;
using System.Linq;
using POS.Library;
using ImsPosLibrary.Helpers;

namespace POS.ViewModel.Configuration
{
    public class CustomerViewModel : ImsPosLibrary.Helpers.BaseViewModel
    {
        private ImsPosLibraryCore.Models.TCustomerProfile _customer;
        public ImsPosLibraryCore.Models.TCustomerProfile customer
        {
            get { return _customer; }
            set
            {
                _customer = value;
                OnPropertyChanged("customer");
            }
        }

        /// <summary>
        /// One data-access instance shared by the lookups and saves here. DeleteMethod builds its
        /// own.
        /// </summary>
        CustomerDataAccess cda = new CustomerDataAccess();
        private List<ImsPosLibraryCore.Models.Customer> _MemberList;

        /// <summary>
        /// Fetched from the database on first read only. Assigning null makes the next read fetch
        /// again.
        /// </summary>
        public List<ImsPosLibraryCore.Models.Customer> MemberList
        {
            get
            {
                if (_MemberList == null)
                    _MemberList = new List<ImsPosLibraryCore.Models.Customer>(cda.GetMemberListAsCustomerObject());

                return _MemberList;
            }
            set
            {
                _MemberList = value;
                OnPropertyChanged("MemberList");
            }
        }

        private ObservableCollection<TCustomerProfile> _CPList;
        public ObservableCollection<TCustomerProfile> CPList
        {
            get { return _CPList; }
            set
            {
                _CPList = value;
                OnPropertyChanged("CPList");
            }
        }
        
        private TCustomerProfile _selectedCP;
        /// <summary>
        /// The selected profile's values are copied into the existing customer object rather than
        /// replacing it, and the screen enters Selected mode. Setting null, as UndoMethod does,
        /// skips both steps.
        /// </summary>
        public TCustomerProfile selectedCP
        {
            get { return _selectedCP; }
            set
            {
                _selectedCP = value;
                if (value != null)
                {
                    GlobalClass.CopyPropertyValues(_selectedCP, customer);
                    SetAction(ImsPosLibrary.Helpers.ButtonAction.Selected);
                }
                OnPropertyChanged("selectedCP");
            }
        }

        /// <summary>
        /// Loads every profile once. Later saves patch CPList instead of reloading it.
        /// </summary>
        public CustomerViewModel()
        {
            customer = new ImsPosLibraryCore.Models.TCustomerProfile();
            CPList = new ObservableCollection<TCustomerProfile>(cda.GetAllCustomerProfiles());
        }

        /// <summary>
        /// Subscribed only in LoadMethod. Changing CUSTID on a loaded profile while in Selected
        /// mode resets the form through ExecuteUndo.
        /// </summary>
        private void customer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            if (_action == ImsPosLibrary.Helpers.ButtonAction.Selected && e.PropertyName == "CUSTID")
            {
                ExecuteUndo(null);
            }
        }



        /// <summary>
        /// Replaces customer with a blank profile and clears the selection. The replaced object
        /// keeps any PropertyChanged handler that LoadMethod added.
        /// </summary>
        public override bool UndoMethod(object obj)
        {
            customer = new ImsPosLibraryCore.Models.TCustomerProfile();
            selectedCP = null;
            return false;
        }

        /// <summary>
        /// New starts from the same blank state as Undo.
        /// </summary>
        public override void NewMethod(object obj)
        {
            UndoMethod(null);
        }

        /// <summary>
        /// Any mode other than New or Edit, Selected among them, saves nothing.
        /// </summary>
        public override void SaveMethod(object obj)
        {
            if (_action.Mode() == ImsPosLibrary.Helpers.ButtonAction.New)
            {
                if (SaveCustomer())
                    ExecuteUndo(null);
            }
            else if (_action.Mode() == ImsPosLibrary.Helpers.ButtonAction.Edit)
            {
                if (UpdateMember())
                    ExecuteUndo(null);
            }
        }

        /// <summary>
        /// Needs a CUSTID in the form. If the lookup returns null, customer becomes null and the
        /// mode is left unchanged.
        /// </summary>
        public override void LoadMethod(object obj)
        {
            if (customer == null || string.IsNullOrEmpty(customer.CUSTID)) return;
            customer = cda.GetCustomerProfile(customer.CUSTID);
            if (customer != null)
            {
                SetAction(ImsPosLibrary.Helpers.ButtonAction.Selected);
                customer.PropertyChanged += customer_PropertyChanged;
            }
        }

        /// <summary>
        /// After confirmation, refuses unless CheckMeberLinkedToCustomer answers "ok", then sends
        /// an edit request for the form object.
        /// </summary>
        private bool UpdateMember()
        {
            if (MessageBox.Show("You are about to Update current operation. Do you want to proceed?", "Save Data", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                try
                {
                    FunctionResponse msg = cda.CheckMeberLinkedToCustomer(customer);
                    if (msg.status != "ok")
                    {
                        MessageBox.Show(msg.result.ToString());
                        return false;
                    }

                    RequstData<TCustomerProfile> req = new RequstData<TCustomerProfile>()
                    {
                        mode = "edit",
                        requestSession = Session.SessionId,
                        requestUser = GlobalClass.CurUser.UNAME,
                        data = customer
                    };
                    FunctionResponse response = cda.SaveCustomerProfile(req);
                    if (response.status == "ok")
                    {
                        MessageBox.Show("Customer profile Updated successfully.", "Customer [Update]", MessageBoxButton.OK, MessageBoxImage.Information);
                        // Swaps the list entry by CUSTID: the old row is removed if found and the
                        // form object is appended. The updated profile therefore moves to the end
                        // of CPList.
                        CPList.Remove(CPList.FirstOrDefault(x => x.CUSTID == customer.CUSTID));
                        CPList.Add(customer);
                        return true;
                    }
                    MessageBox.Show(response.result.ToString(), "Customer [Update]", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.GetBaseException().Message, "Member [Update]", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
            }
            return false;
        }

        private bool SaveCustomer()
        {
            if (string.IsNullOrEmpty(customer.CUSTNAME))
            {
                MessageBox.Show("Customer Name must be given ", "Invalid Data", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            // PANNO is optional, but when given it must be exactly 9 characters. Only the length
            // is checked, so "12345678" fails and "ABCDEFGHI" passes.
            if (!string.IsNullOrEmpty(customer.PANNO))
            {
                if (customer.PANNO?.Length != 9)
                {
                    MessageBox.Show("VAT No. must be 9 digits long. Please enter valid VAT No. and try again", "Party Master [Save]", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            if (MessageBox.Show("You are about to save current operation. Do you want to proceed?", "Customer [Save]", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                try
                {
                    // The new CUSTID is requested for the current division and written into
                    // customer before the member check. A refusal further on leaves that id on the
                    // form.
                    FunctionResponse nextCustId = cda.GetNewCustId(GlobalClass.DIVISION);
                    if (nextCustId.status == "ok")
                        customer.CUSTID = nextCustId.RefNo;
                    else
                    {
                        MessageBox.Show(nextCustId.result.ToString(), "Customer [Save]", MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    }

                    // CheckMember gets a TMember holding only the profile's MEMBERNO.
                    FunctionResponse msg = cda.CheckMember(new TMember { MEMID = customer.MEMBERNO });
                    if (msg.status != "ok")
                    {
                        MessageBox.Show(msg.result.ToString());
                        return false;
                    }

                    RequstData<TCustomerProfile> req = new RequstData<TCustomerProfile>()
                    {
                        mode = "add",
                        requestSession = Session.SessionId,
                        requestUser = GlobalClass.CurUser.UNAME,
                        data = customer
                    };
                    FunctionResponse response = cda.SaveCustomerProfile(req);
                    if (response.status == "ok")
                    {
                        MessageBox.Show("Customer profile saved successfully.", "Customer [Save]", MessageBoxButton.OK, MessageBoxImage.Information);
                        // The saved form object is appended to CPList as it is.
                        CPList.Add(customer);
                        return true;
                    }
                    MessageBox.Show(response.result.ToString(), "Customer [Save]", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.GetBaseException().Message, "Member [Save]", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Deletes the current customer after confirmation, using a new CustomerDataAccess. On
        /// success, CPList and the form are left unchanged.
        /// </summary>
        public override void DeleteMethod(object obj)
        {
            if (MessageBox.Show("Are you sure you want to delete this Member!!", "Delete Data", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;
            try
            {
                FunctionResponse oMessage = new CustomerDataAccess().DeleteCustomer(customer);
                if (oMessage.status == "ok")
                    MessageBox.Show("Customer deleted successfully", "Delete Customer", MessageBoxButton.OK, MessageBoxImage.Information);
                else
                    MessageBox.Show(oMessage.result.ToString(), "Delete Customer", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Member [Delete]", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Maps the Customer model onto a TMember field by field and stamps EDATE with
        /// GlobalClass.ServerDate.
        /// </summary>
        private TMember CustomerToTMemberConversion(ImsPosLibraryCore.Models.Customer C)
        {
            TMember t = new TMember
            {
                MEMID = C.MemberNo,
                FNAME = C.FNAME,
                MNAME = C.MNAME,
                LNAME = C.LNAME,
                T_STREET = C.Address,
                MOBILE = C.MobileNo,
                SCHEMEID = C.MemberScheme,
                CNO = C.CardNo,
                PANNo = C.PANNo,
                VALIDITY = C.ExpiryDate,
                EDATE = GlobalClass.ServerDate
            };
            return t;
        }

        /// <summary>
        /// The reverse mapping, with VALIDITY cast to DateTime for ExpiryDate.
        /// </summary>
        private ImsPosLibraryCore.Models.Customer TmemberToCustomerConversion(TMember M)
        {
            ImsPosLibraryCore.Models.Customer c = new ImsPosLibraryCore.Models.Customer()
            {
                MemberNo = M.MEMID,
                FNAME = M.FNAME,
                MNAME = M.MNAME,
                LNAME = M.LNAME,
                Address = M.T_STREET,
                MobileNo = M.MOBILE,
                MemberScheme = M.SCHEMEID,
                CardNo = M.CNO,
                PANNo = M.PANNo,
                ExpiryDate = (DateTime)M.VALIDITY
            };
            return c;
        }
    }
}
