/*
 * A settable long Id plus a read-only count of reserved ids.
 */
namespace DalsaVio.VelraBex.Types
{
    public interface IReservedId
    {
        #region Member Variables
        long Id { get; set; }
        #endregion

        #region Methods
        uint ReservedIdsCount { get; }
        #endregion
    }
}
