namespace DalsaVio.VelraBex.Types.CipherConfiguration.Enums
{
    /// <summary>
    /// When set to a key, this value means if the key is a computer key or a user key.
    /// </summary>
    public enum EKeyType
    {
        /// <summary>
        /// Computer is 0, so an unset key type reads as Computer.
        /// </summary>
        Computer = 0,
        User = 1
    }
}
