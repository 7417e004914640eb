/*
 * Adjusts a member's loyalty points, either redeeming or adding them depending on the menu that
 * opened the view. The member list loads in the background. Selecting a member fetches that
 * member's remaining points and clears the entry box. RedeemPointStr turns the typed text into
 * PointRedeemed or PointEarned on the selected member, CanExecuteSave checks those values against
 * the mode, and SaveMethod requires remarks before passing the member to SavePointAdjustment.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;
using System.Collections.Generic;

namespace POS.ViewModel.Utilities
{
    internal class vmLoyaltyPointDeduction : BaseViewModel
    {
        private Customer _Member;
        private List<Customer> _MemberList;
        private CustomerDataAccess cda;

        public vmLoyaltyPointDeduction()
        {
            cda = new CustomerDataAccess();
            // Members load on a background task; MemberList stays null until the query completes,
            // and its setter then raises the change.
            Task.Run(async () =>
            {
                MemberList = (await cda.GetMemberList()).ToList();
            });

            // The view model listens to its own property changes so that selecting a member starts
            // the point lookup.
            PropertyChanged += VmLoyaltyPointDeduction_PropertyChanged;
        }

        /// <summary>
        /// One view model serves both menus: any menu name other than the deduction one selects
        /// addition mode.
        /// </summary>
        public bool IsDeductionMode => MenuName == "Membership Point Deduction";

        public string AdjustCaption => IsDeductionMode ? "Redeem" : "Add";
        public string AdjustTitle => IsDeductionMode ? "Loyalty Point Deduction" : "Loyalty Point Addition";

        public Customer Member
        {
            get { return _Member; }
            set
            {
                _Member = value;
                OnPropertyChanged("Member");
            }
        }

        public List<Customer> MemberList
        {
            get { return _MemberList; }
            set
            {
                _MemberList = value;
                OnPropertyChanged("MemberList");
            }
        }


        private string _RedeemPointStr;

        public string RedeemPointStr
        {
            get
            {
                if (_RedeemPointStr.ToDecimal() > 0)
                    return string.Format("{0:#0.00}", _RedeemPointStr);
                else
                    return _RedeemPointStr;
            }
            set
            {
                // Empty or zero entries such as "" or ".0" are kept as typed and set the point
                // value on Member to zero. A value ending in "." or "0" after the decimal point is
                // kept as typed but not pushed into Member. This leaves the previous point value
                // in place while the user is still typing.
                if (string.IsNullOrEmpty(value) || value == ".0" || value == ".00" || value == ".000")
                {
                    _RedeemPointStr = value;
                    if (Member != null)
                    {
                        if (IsDeductionMode)
                            Member.PointRedeemed = 0;
                        else
                            Member.PointEarned = 0;
                    }
                    OnPropertyChanged("RedeemPointStr");
                    return;
                }

                // Text with more than one dot is rejected with no change or notification, so the
                // field keeps its previous text.
                if (value.ToCharArray().Count(c => c == '.') > 1)
                    return;



                // For example, "12" or "12.5" reaches the end and sets the points to 12 or 12.5,
                // while "12." or "12.50" is stored only as text and the member keeps its earlier
                // value.
                var aa = value.Split('.');

                if (aa.Length > 1)
                {
                    if (aa[1].Length == 0)
                    {
                        _RedeemPointStr = value;
                        OnPropertyChanged("RedeemPointStr");
                        return;
                    }
                    if (aa[1].EndsWith("0"))
                    {
                        _RedeemPointStr = value;
                        OnPropertyChanged("RedeemPointStr");
                        return;
                    }
                }


                _RedeemPointStr = value;
                if (Member != null)
                {
                    if (IsDeductionMode)
                        Member.PointRedeemed = value.ToDecimal();
                    else
                        Member.PointEarned = value.ToDecimal();
                }
                OnPropertyChanged("RedeemPointStr");
            }
        }


        /// <summary>
        /// When a member with a number is selected, the remaining points are fetched on a
        /// background task. At the same time RedeemPointStr is cleared, and the setter's empty
        /// branch then sets that member's redeemed or earned points to 0. Setting Member to null
        /// returns early without clearing the text.
        /// </summary>
        private void VmLoyaltyPointDeduction_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Member")
            {
                if (string.IsNullOrEmpty(Member?.MemberNo)) return;

                Task.Run(async () =>
                {
                    Member.PointRemaining = await cda.GetMemberPoint(Member.MemberNo);
                });
                RedeemPointStr = string.Empty;
            }
        }

        /// <summary>
        /// In deduction mode, saving needs a member number and redeemed points above zero but not
        /// above the remaining points; for example, 120 against 100 remaining is refused. In
        /// addition mode, only a member number and earned points above zero are needed.
        /// </summary>
        public override bool CanExecuteSave(object obj)
        {
            if (IsDeductionMode)
            {
                if (string.IsNullOrEmpty(Member?.MemberNo))
                    return false;
                if ((Member?.PointRedeemed ?? 0) <= 0) return false;
                if (Member.PointRedeemed > Member.PointRemaining) return false;
                return true;
            }

            if (string.IsNullOrEmpty(Member?.MemberNo)) return false;
            if ((Member?.PointEarned ?? 0) <= 0) return false;
            return true;
        }

        /// <summary>
        /// Remarks are required before SavePointAdjustment is called. After a successful save,
        /// Member is set to null to clear the form, and any error is shown under the title of the
        /// current mode.
        /// </summary>
        public override void SaveMethod(object obj)
        {
            try
            {
                if (string.IsNullOrEmpty(Member.Remarks))
                {
                    MessageBox.Show("Remarks cannot be empty", "Loyalty Point Redeem", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                cda.SavePointAdjustment(Member);

                if(IsDeductionMode) MessageBox.Show("Point Redeemed Successfully", "Loyalty Point Redeem", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                else MessageBox.Show("Point Added Successfully","Loyalty Point Addition",MessageBoxButton.OK,MessageBoxImage.Asterisk);

                Member = null;
                return;
            }

            catch (Exception ex)
            {
                if(IsDeductionMode) MessageBox.Show(ex.GetBaseException().Message, "Loyalty Point Redeem", MessageBoxButton.OK, MessageBoxImage.Error);
                else MessageBox.Show(ex.GetBaseException().Message,"Loyalty Point Addition",MessageBoxButton.OK,MessageBoxImage.Error);
            }
        }
    }
}
