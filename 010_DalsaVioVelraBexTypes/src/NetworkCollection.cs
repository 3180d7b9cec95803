namespace DalsaVio.VelraBex._Types
{
    using DalsaVio._Utils;

    /// <summary>
    /// Adds no members of its own to DalsaVioCollectionBase.
    /// </summary>
    public sealed class NetworkCollection : DalsaVioCollectionBase
    {
    }
}
