/*
 * Supports a report-selection screen: it sets the item code from a scanned barcode, keeps lists of
 * chosen menu items and accounts, and picks which stored procedure name to run from the configured
 * option names and the current check boxes. The add and remove handlers share the lazily created
 * SELECTEDITEMLIST and SELECTEDACIDLIST, which start as null and return to null when cleared.
 * AddItemToList and AddAcidToList read the current SELECTEDMENUITEM and SELECTEDACID, so a
 * selection must be made before the add command runs.
 */
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using ImsPosLibrary.Helpers;
using ImsPosLibrary.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace POS
{
    public partial class ReportSelectionViewModel : BaseViewModelWithTree
    {
        private void GetItemFromBarcode(object obj)
        {
            if (obj != null)
            {
                // Only the first item matching the barcode is used; if none matches, MCODE keeps
                // its earlier value.
                var item = GlobalClass.GetItemsFromBarcode((string)obj).FirstOrDefault();
                if (item != null)
                {
                    MCODE = item.MCODE;
                }
            }
        }

        /// <summary>
        /// The argument is a bool; false drops the whole list by setting it to null, and true
        /// leaves it unchanged.
        /// </summary>
        private void RemoveAllItemFromList(object obj)
        {
            if (obj != null && !((bool)obj))
            {
                SELECTEDITEMLIST = null;
            }
        }

        private void AddItemToList(object obj)
        {
            var mItem = SELECTEDMENUITEM;
            if (mItem != null)
            {
                // The list is created on the first add, so it stays null until an item is added.
                if (SELECTEDITEMLIST == null)
                {
                    SELECTEDITEMLIST = new ObservableCollection<TMenuitem>();
                }
                // Items are kept unique by MCODE; on a duplicate the method returns before
                // clearing the selection and barcode, so both stay as they were.
                if (SELECTEDITEMLIST.Any(x => x.MCODE == mItem.MCODE))
                    return;

                // A new TMenuitem carrying only MCODE and DESCA is stored rather than the selected
                // object itself.
                SELECTEDITEMLIST.Add(new TMenuitem { MCODE = mItem.MCODE, DESCA = mItem.DESCA });
                SELECTEDMENUITEM = null;
                BARCODE = "";
            }
        }

        private void RemoveItemFromList(object obj)
        {
            if (obj is TMenuitem item)
            {
                SELECTEDITEMLIST.Remove(item);
            }
        }

        /// <summary>
        /// Same rule as for items: false sets the account list to null, and true keeps it.
        /// </summary>
        private void RemoveAllAcidFromList(object obj)
        {
            if (obj != null && !((bool)obj))
            {
                SELECTEDACIDLIST = null;
            }
        }

        private void AddAcidToList(object obj)
        {
            var acid = SELECTEDACID;
            if (acid != null)
            {
                if (SELECTEDACIDLIST == null)
                {
                    SELECTEDACIDLIST = new ObservableCollection<Account>();
                }
                // Accounts are kept unique by ACID, but here the selected object itself is added
                // and SELECTEDACID is not cleared.
                if (SELECTEDACIDLIST.Any(x => x.ACID == acid.ACID))
                    return;
                SELECTEDACIDLIST.Add(acid);
            }
        }

        private void RemoveAcidFromList(object obj)
        {
            if (obj is Account item)
            {
                SELECTEDACIDLIST.Remove(item);
            }
        }

        /// <summary>
        /// Checks rules in a fixed order and returns the first match, so an earlier configured rule
        /// hides every later one. Each option group counts only when all of its names are
        /// non-blank. For example, with Default_Proc blank, both detail and summary names set, and
        /// CheckSummaryReport true, Option1_SummaryProc is returned. If no group is fully set, the
        /// method returns null.
        /// </summary>
        private string GetStoredProcedure()
        {
            if (!string.IsNullOrWhiteSpace(Default_Proc))
                return Default_Proc;

            if (!string.IsNullOrWhiteSpace(Option1_DetailProc) && !string.IsNullOrWhiteSpace(Option1_SummaryProc))
            {
                if (CheckSummaryReport)
                    return Option1_SummaryProc;
                else
                    return Option1_DetailProc;
            }
            if (!string.IsNullOrWhiteSpace(Option1_TreeFormatProc) && !string.IsNullOrWhiteSpace(Option1_NonTreeFormatProc))
            {
                if (CheckNonTree)
                    return Option1_NonTreeFormatProc;
                else
                    return Option1_TreeFormatProc;
            }
            if (!string.IsNullOrWhiteSpace(Option1_ShowAgingProc) && !string.IsNullOrWhiteSpace(Option1_WithoutAgingProc))
            {
                if (CheckShowAging)
                    return Option1_ShowAgingProc;
                else
                    return Option1_WithoutAgingProc;
            }
            if (!string.IsNullOrWhiteSpace(Option1_BarcodeWiseProc) && !string.IsNullOrWhiteSpace(Option1_WithoutBarcodeProc))
            {
                if (CheckBarcodeWise)
                    return Option1_BarcodeWiseProc;
                else
                    return Option1_WithoutBarcodeProc;
            }
            // CheckNonTree picks the tree or non-tree pair, then ADCheck picks AD over BS within
            // it.
            if (!string.IsNullOrWhiteSpace(Option1_AD_NONTREE)
                && !string.IsNullOrWhiteSpace(Option1_AD_TREE)
                && !string.IsNullOrWhiteSpace(Option1_BS_NONTREE)
                && !string.IsNullOrWhiteSpace(Option1_BS_TREE))
            {
                if (CheckNonTree)
                {
                    if (ADCheck)
                        return Option1_AD_NONTREE;
                    return Option1_BS_NONTREE;
                }
                else
                {
                    if (ADCheck)
                        return Option1_AD_TREE;
                    return Option1_BS_TREE;
                }
            }
            if (!string.IsNullOrWhiteSpace(Option1_WITHCOSTING_MGROUPWISE)
                && !string.IsNullOrWhiteSpace(Option1_WITHCOSTING_ITEMWISE)
                && !string.IsNullOrWhiteSpace(Option1_WITHCOSTING_CATAGORYWISE)
                && !string.IsNullOrWhiteSpace(Option1_WITHOUTCOSTING_MGROUPWISE)
                && !string.IsNullOrWhiteSpace(Option1_WITHOUTCOSTING_ITEMWISE)
                && !string.IsNullOrWhiteSpace(Option1_WITHOUTCOSTING_CATAGORYWISE))
            {
                // Group-wise is checked before category-wise, so if both flags are set the
                // group-wise name wins; item-wise is used when neither is set.
                if (CheckCosting)
                {
                    if (checkGroupWise)
                        return Option1_WITHCOSTING_MGROUPWISE;
                    if (checkCatagoryWise)
                        return Option1_WITHCOSTING_CATAGORYWISE;
                    return Option1_WITHCOSTING_ITEMWISE;
                }
                else
                {
                    if (checkGroupWise)
                        return Option1_WITHOUTCOSTING_MGROUPWISE;
                    if (checkCatagoryWise)
                        return Option1_WITHOUTCOSTING_CATAGORYWISE;
                    return Option1_WITHOUTCOSTING_ITEMWISE;
                }
            }
            if (!string.IsNullOrWhiteSpace(Option1_AllGroupWise)
                && !string.IsNullOrWhiteSpace(Option1_PartyWise))
            {
                if (CheckAllGroups)
                    return Option1_AllGroupWise;
                return Option1_PartyWise;
            }
            if (!string.IsNullOrWhiteSpace(Option1_EXCLUDE_VAT)
                && !string.IsNullOrWhiteSpace(Option1_INCLUDE_VAT))
            {
                if (checkExcludeVAT)
                    return Option1_EXCLUDE_VAT;
                return Option1_INCLUDE_VAT;
            }

            return null;
        }
    }
}
