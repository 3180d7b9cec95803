namespace DalsaVio.VelraBex.Types
{
    /// <summary>
    /// Note: for a property can be both convertible and enumerable
    /// </summary>
    public enum EDiffProperty
    {
        /// <summary>
        /// Not marked Flags, so Convertible | Enumerable gives 3, which has no named member.
        /// </summary>
        None,
        Convertible = 0x01,
        Enumerable = 0x02,
        Value,
        Label
    }
}
