using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types
{
    /// <summary>Collection of <b>skMaster</b> objects</summary>
    /// <remarks>
    ///     <para>This class is used to manage a collection of <b>skMaster</b> objects</para>
    /// </remarks>
    public sealed class MasterCollection : DalsaVioCollectionBase
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public MasterCollection() { }
    } // skMasters
}
