/*
 * Backs a batch form. On construction it loads the open batch from BatchDataAccess, if there is
 * one, and builds the batch-type choices, offering four types only when
 * GlobalSetting.EnableBatchType is 1. Choosing a BatchType refills ItemGroupList from
 * StaticCollection and clears earlier picks, and AddItemGroupCommand moves the current
 * SelectedItemGroup into SelectedItemGroupList. SaveBatchCommand stamps the fiscal year, status,
 * type and batch name onto the batch and its picked groups before a single SaveBatch call.
 * CloseBatchCommand updates the batch status and then starts a blank batch.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using ImsPosLibrary.Helpers;
using Syncfusion.Data.Extensions;

namespace POS.ViewModel.Utilities
{
    public class BatchCreationViewModel : BaseViewModel
    {

        /// <summary>
        /// One data-access instance serves the constructor's lookup and both the save and close
        /// commands.
        /// </summary>
        BatchDataAccess batchDataAccess = new BatchDataAccess();


        /// <summary>
        /// Holds the batch being edited; the constructor swaps in the loaded batch and closing
        /// swaps in a new one, and bindings refresh through OnPropertyChanged.
        /// </summary>
        TAdjustmentBatch _Batch;
        public TAdjustmentBatch Batch
        {
            get { return _Batch; }
            set
            {
                _Batch = value;
                OnPropertyChanged("Batch");
            }
        }

        ObservableCollection<BatchType> _BatchTypeList;
        public ObservableCollection<BatchType> BatchTypeList
        {
            get { return _BatchTypeList; }
            set
            {
                _BatchTypeList = value;
                OnPropertyChanged("BatchTypeList");
            }
        }
        /// <summary>
        /// Starts collapsed; only the constructor makes it visible, and only when batch types are
        /// enabled.
        /// </summary>
        Visibility _ShowBatchType = Visibility.Collapsed;
        public Visibility ShowBatchType
        {
            get { return _ShowBatchType; }
            set
            {
                _ShowBatchType = value;
                OnPropertyChanged("ShowBatchType");
            }
        }

        /// <summary>
        /// Holds the chosen type id, which matches a BatchId in BatchTypeList: 0 all items, 1
        /// groups, 2 sub groups, 3 categories. Every set reruns OnBatchTypeChanged, even when the
        /// value is unchanged, and so clears any picked groups.
        /// </summary>
        byte _BatchType;
        public byte BatchType
        {
            get { return _BatchType; }
            set
            {
                _BatchType = value;
                OnPropertyChanged("BatchType");
                OnBatchTypeChanged();
            }
        }

        ObservableCollection<ItemGroup> _ItemGroupList;
        public ObservableCollection<ItemGroup> ItemGroupList
        {
            get { return _ItemGroupList; }
            set
            {
                _ItemGroupList = value;
                OnPropertyChanged("ItemGroupList");
            }
        }

        ItemGroup _SelectedItemGroup;
        public ItemGroup SelectedItemGroup
        {
            get { return _SelectedItemGroup; }
            set
            {
                _SelectedItemGroup = value;
                OnPropertyChanged("SelectedItemGroup");
            }
        }

        /// <summary>
        /// Holds the groups picked for the batch; each gets a 1-based SNO when added and BATCHNAME
        /// on save.
        /// </summary>
        ObservableCollection<ItemGroup> _SelectedItemGroupList;
        public ObservableCollection<ItemGroup> SelectedItemGroupList
        {
            get { return _SelectedItemGroupList; }
            set
            {
                _SelectedItemGroupList = value;
                OnPropertyChanged("SelectedItemGroupList");
            }
        }


        public RelayCommand SaveBatchCommand { get; set; }
        public RelayCommand CloseBatchCommand { get; set; }

        public RelayCommand AddItemGroupCommand { get; set; }


        public BatchCreationViewModel()
        {
            // A blank batch is set first, so Batch is not null when GetCurrentBatch finds nothing.
            Batch = new TAdjustmentBatch();
            SaveBatchCommand = new RelayCommand(ExecuteBatchSave);
            CloseBatchCommand = new RelayCommand(ExecuteBatchClose);
            AddItemGroupCommand = new RelayCommand(ExecuteAddItemGroup);


            var CurrentBatch = batchDataAccess.GetCurrentBatch();
            if (CurrentBatch != null)
            {
                Batch = CurrentBatch;
            }

            // With the setting off, only "All Items" (id 0) is offered and the type selector stays
            // collapsed.
            if (GlobalSetting.EnableBatchType == 1)
            {
                BatchTypeList = new ObservableCollection<BatchType>()
                {
                    new BatchType() { BatchId  = 0 , BatchTypeName = "All Items"},
                    new BatchType() { BatchId  = 1 , BatchTypeName = "Selective Item Groups"},
                    new BatchType() { BatchId  = 2 , BatchTypeName = "Selective Item Sub Group"},
                    new BatchType() { BatchId  = 3 , BatchTypeName = "Selective Item Category"}
                };
                ShowBatchType = Visibility.Visible;
            }
            else
            {
                BatchTypeList = new ObservableCollection<BatchType>()
                {
                    new BatchType() { BatchId  = 0 , BatchTypeName = "All Items"}
                };
            }

            SelectedItemGroupList = new ObservableCollection<ItemGroup>();
        }

        /// <summary>
        /// Rebuilds the choices for the new type. For 0, or any id outside 1 to 3, ItemGroupList
        /// keeps its previous contents while the picks are still cleared. Groups and sub groups
        /// copy DESCA into NAME and MCODE into MCODE. Categories are plain strings used as both
        /// NAME and MCAT.
        /// </summary>
        private void OnBatchTypeChanged()
        {
            // The null-conditional means a set made before the list exists clears nothing.
            SelectedItemGroupList?.Clear();
            if (BatchType == 1)
            {
                ItemGroupList = new ObservableCollection<ItemGroup>();
                var list = new ObservableCollection<TMenuitem>(StaticCollection.MGroupList);
                ItemGroupList = new ObservableCollection<ItemGroup>(list.Select(x => new ItemGroup() { NAME = x.DESCA, MCODE = x.MCODE }));
            }
            else if (BatchType == 2)
            {
                ItemGroupList = new ObservableCollection<ItemGroup>();
                var list = StaticCollection.GetGroupListLevel2Async();
                ItemGroupList = new ObservableCollection<ItemGroup>(list.Select(x => new ItemGroup() { NAME = x.DESCA, MCODE = x.MCODE }));
            }
            else if (BatchType == 3)
            {
                ItemGroupList = new ObservableCollection<ItemGroup>();
                var list = new ObservableCollection<string>(StaticCollection.MCatList);
                ItemGroupList = new ObservableCollection<ItemGroup>(list.Select(x => new ItemGroup() { NAME = x, MCAT = x }));
            }
        }

        /// <summary>
        /// Only a null name is rejected; an empty string still reaches SaveBatch.
        /// </summary>
        private void ExecuteBatchSave(object obj)
        {
            if (Batch.BATCHNAME == null)
            {
                MessageBox.Show("Please enter Batch Name!", "Create Batch", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            Batch.PhiscalID = GlobalClass.CurFiscalYear.PhiscalID;
            Batch.STATUS = 0;
            Batch.BATCHTYPE = BatchType;

            // Each picked group carries the batch name, which is what links it to the batch passed
            // alongside it to SaveBatch.
            SelectedItemGroupList.ForEach(x => { x.BATCHNAME = Batch.BATCHNAME; });
            var response = batchDataAccess.SaveBatch(Batch, SelectedItemGroupList);
            // Whatever SaveBatch reports in result is shown as an information message; no success
            // check is made here.
            MessageBox.Show(response.result.ToString(), "Create Batch", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// Only a null name is blocked. The user must confirm with Yes before anything changes.
        /// </summary>
        private void ExecuteBatchClose(object obj)
        {
            if (Batch.BATCHNAME == null)
            {
                MessageBox.Show("Please enter Batch Name!", "Close Batch", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            var result = MessageBox.Show("Are you sure you want to close this batch", "Close Batch", MessageBoxButton.YesNo, MessageBoxImage.Information);
            if (result == MessageBoxResult.Yes)
            {
                batchDataAccess.UpdateBatchStatus(Batch);
                // A fresh batch clears the form after the status update, but BatchType and the
                // picked groups are left as they were.
                Batch = new TAdjustmentBatch();
                MessageBox.Show("Batch Closed Sucessfully!", "Close Batch", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        /// <summary>
        /// Adds the current pick and renumbers every entry from 1, so adding a third group yields
        /// SNO 1, 2, 3. The same group object can be added twice. Because both entries are one
        /// instance, it keeps the later number: A added twice ends with SNO 2.
        /// </summary>
        private void ExecuteAddItemGroup(object obj)
        {
            if (SelectedItemGroup == null)
            {
                MessageBox.Show("Please select batch!", "Add Batch", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            SelectedItemGroupList.Add(SelectedItemGroup);

            var count = 0;
            SelectedItemGroupList?.ForEach(x => x.SNO = ++count);
        }
    }
}
