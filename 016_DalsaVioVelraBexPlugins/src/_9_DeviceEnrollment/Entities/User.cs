/*
 * Holder for a directory user built by DirectoryDao. Id is the GUID as 32 hex digits and Display
 * is the formatted DN. Name and Mail are filled only by SearchUsers and stay null from the other
 * searches.
 */
namespace DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Entities
{
    public sealed class User
    {
        #region Fields
        private string _id;
        private string _display;
        private string _name;
        private string _mail;
        #endregion Fields

        #region Properties
        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }
        public string Display
        {
            get { return _display; }
            set { _display = value; }
        }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public string Mail
        {
            get { return _mail; }
            set { _mail = value; }
        }
        #endregion Properties
    }
}
