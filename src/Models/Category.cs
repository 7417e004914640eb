/*
 * Holds a category name exposed as CNAME, raising a change notice under that name when set.
 */
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;

namespace POS.Models
{
    class Category : BaseModel
    {
        private int _CATID;


        private string _CATNAME;

        public string CNAME
        {
            get { return _CATNAME; }
            set { _CATNAME = value;  OnPropertyChanged("CNAME"); }
        }
    }
}
