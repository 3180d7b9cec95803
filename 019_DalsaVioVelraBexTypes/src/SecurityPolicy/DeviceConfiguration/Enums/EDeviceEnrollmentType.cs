namespace DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.Enums
{
    /// <summary>
    /// Device enrollment settings type.
    /// </summary>
    public enum EDeviceEnrollmentType
    {
        /// <summary>
        /// All devices connections are accepted.
        /// </summary>
        All,
        /// <summary>
        /// Only connection of enrolled devices are accepted.
        /// </summary>
        Enrolled,
        /// <summary>
        /// Only connection of trusted devices are accepted.
        /// </summary>
        Trusted
    }
}
