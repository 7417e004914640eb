/*
 * Backs the brand and model dialogs of the product master: picking a brand filters the shared
 * StaticCollection.ModelList into ModelList, and AddBrand and AddModel open a dialog bound to this
 * view model. On confirm, AddBrand and AddModel save the edited object through
 * ProductSaveAndUpdate and put the returned copy into the shared lists if its id is new.
 * AddBrandModel then pairs the current brand and model into BrandModelList, and Clear resets the
 * selections and pairs.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using POS.UserInterfaces.Configuration;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace POS.ViewModel
{
    public class BrandModelViewModel : BaseViewModel
    {
        #region Variable
        private Brand _SelectedBrand;
        private Model _SelectedModel;
        private ObservableCollection<Model> _ModelList;
        private ObservableCollection<BrandModel> _BrandModelList;
        private BrandModel _SelectedBrandModel;
        #endregion

        #region Property
        public Brand SelectedBrand
        {
            get { return _SelectedBrand; }
            set
            {
                _SelectedBrand = value;
                OnPropertyChanged("SelectedBrand");
                // Setting the brand to null leaves the previous ModelList in place; only a real
                // brand rebuilds it.
                if (value != null)
                {
                    // The list is rebuilt from the shared cache each time, e.g. a brand with
                    // BrandId 5 shows only models whose BrandId is 5.
                    ModelList = new ObservableCollection<Model>(StaticCollection.ModelList.Where(x => x.BrandId == value.BrandId).ToList());
                }
            }
        }

        public Model SelectedModel
        {
            get { return _SelectedModel; }
            set { _SelectedModel = value; OnPropertyChanged("SelectedModel"); }
        }

        public ObservableCollection<Model> ModelList
        {
            get { return _ModelList; }
            set { _ModelList = value; OnPropertyChanged("ModelList"); }
        }

        public ObservableCollection<BrandModel> BrandModelList
        {
            get { return _BrandModelList; }
            set { _BrandModelList = value; OnPropertyChanged("BrandModelList"); }
        }

        public BrandModel SelectedBrandModel
        {
            get { return _SelectedBrandModel; }
            set { _SelectedBrandModel = value; OnPropertyChanged("SelectedBrandModel"); }
        }
        #endregion

        #region RelayCommand
        public RelayCommand AddBrandCommand
        {
            get { return new RelayCommand(AddBrand); }
        }

        public RelayCommand AddModelCommand
        {
            get { return new RelayCommand(AddModel); }
        }

        public RelayCommand AddBrandModelCommand
        {
            get { return new RelayCommand(AddBrandModel); }
        }
        #endregion

        #region Constructor
        public BrandModelViewModel()
        {
            BrandModelList = new ObservableCollection<BrandModel>();
        }
        #endregion

        #region Function

        private void AddBrand(object obj)
        {
            // Assigning a new Brand below runs the setter and rebuilds ModelList, so both old
            // values are kept to restore if the dialog is cancelled.
            var previousBrand = SelectedBrand;
            var previousModelList = ModelList;
            SelectedBrand = new Brand();
            // The dialog binds to this view model, so its edits go straight into SelectedBrand.
            wBrand wBrand = new wBrand { DataContext = this };
            wBrand.ShowDialog();

            // A dialog closed without Ok or Cancel has no DialogResult and saves nothing.
            if (wBrand.DialogResult == true)
            {
                var obj1 = new ProductSaveAndUpdate { ConnString = GlobalClass.TConnectionString }.SaveBrand(SelectedBrand);
                // The id check keeps an already cached brand from being added a second time.
                if (!StaticCollection.BrandList.Any(x => x.BrandId == obj1?.BrandId))
                {
                    StaticCollection.BrandList.Add(obj1);
                }
                // Reassigning the saved brand refilters ModelList for its id.
                SelectedBrand = obj1;
            }
            else
            {
                SelectedBrand = previousBrand;
                ModelList = previousModelList;
            }
        }

        private void AddModel(object obj)
        {
            // A model is stored under a brand id, so it cannot be created without a brand.
            if (SelectedBrand == null)
            {
                MessageBox.Show("Please choose a brand first.", "Product Master", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            var previousModel = SelectedModel;
            SelectedModel = new Model();
            wModel wModel = new wModel { DataContext = this };
            wModel.ShowDialog();

            if (wModel.DialogResult == true)
            {
                // The brand id is taken from the current brand after the dialog closes, not from
                // the dialog.
                SelectedModel.BrandId = SelectedBrand.BrandId;
                Model obj1 = new ProductSaveAndUpdate { ConnString = GlobalClass.TConnectionString }.SaveModel(SelectedModel);
                // Both the visible list and the shared cache are checked by ModelId so neither
                // gets a duplicate.
                if (!ModelList.Any(x => x.ModelId == obj1.ModelId))
                {
                    ModelList.Add(obj1);
                }

                if (!StaticCollection.ModelList.Any(x => x.ModelId == obj1.ModelId))
                {
                    StaticCollection.ModelList.Add(obj1);
                }
                // The same collection instance is kept, so the property change is raised
                // explicitly for bindings on ModelList itself.
                OnPropertyChanged("ModelList");
                SelectedModel = obj1;
            }
            else
            {
                SelectedModel = previousModel;
            }
        }

        public void AddBrandModel(object obj)
        {
            // Duplicates are judged by ModelId alone.
            if (SelectedModel != null && BrandModelList.Any(x => x.ModelId == SelectedModel.ModelId))
            {
                MessageBox.Show("Model already exists. Please select another model and try again.", "Product Master", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            // If either selection is missing nothing is added, but the model selection is still
            // cleared below.
            if (SelectedBrand != null && SelectedModel != null)
            {
                BrandModelList.Add(new BrandModel
                {
                    BrandId = SelectedBrand.BrandId,
                    BrandName = SelectedBrand.BrandName,
                    ModelId = SelectedModel.ModelId,
                    ModelName = SelectedModel.ModelName,
                });
            }
            SelectedModel = null;
        }

        /// <summary>
        /// Clearing the brand does not empty ModelList, since the setter skips null.
        /// </summary>
        public void Clear()
        {
            SelectedModel = null;
            SelectedBrand = null;
            BrandModelList.Clear();
        }
        #endregion
    }
}
