namespace DalsaVio.VelraBex.Directory.Data
{
    /// <summary>
    /// Supported type of active directory
    /// </summary>
    public enum EActiveDirectoryType
    {
        /// <summary>
        /// Unknown type
        /// </summary>
        None = 0,
        /// <summary>
        /// Domain
        /// </summary>
        Domain = 1,
        /// <summary>
        /// Forest
        /// </summary>
        Forest = 2,
        Invalid = None,
    }
}
