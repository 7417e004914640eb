/*
 * Holds a fixed report parameter as a string name and value pair, with plain properties and no
 * change notification.
 */
namespace POS.ViewModel
{
    public class ReportFixedParam
    {
        private string _PROPNAME;
        public string PROPNAME
        {
            get { return _PROPNAME; }
            set { _PROPNAME = value; }
        }
        private string _VALUE;
        public string VALUE
        {
            get { return _VALUE; }
            set { _VALUE = value; }
        }

    }
}
