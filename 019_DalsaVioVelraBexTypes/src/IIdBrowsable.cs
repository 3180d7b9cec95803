/*
 * ContainsId returns a collection of objects for a given long rid.
 */
using System.Collections.ObjectModel;

namespace DalsaVio.VelraBex.Types
{
    public interface IIdBrowsable
    {
        #region Methods
        Collection<object> ContainsId(long rid);
        #endregion
    }
}
