/*
 * Criteria for DirectoryDao.SearchUsers. Name is escaped into the user pattern (null counts as
 * empty), and Department adds a clause only when it is non-empty.
 */
namespace DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Entities
{
    public sealed class UserFilter
    {
        #region Fields
        private string _name;
        private string _department;
        #endregion Fields

        #region Properties
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public string Department
        {
            get { return _department; }
            set { _department = value; }
        }
        #endregion Properties
    }
}
