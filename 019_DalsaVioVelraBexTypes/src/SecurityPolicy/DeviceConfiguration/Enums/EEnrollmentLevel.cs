namespace DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.Enums
{
    /// <summary>
    /// Device enrollment settings.
    /// </summary>
    public enum EEnrollmentLevel
    {
        /// <summary>
        /// Disabled is 0, the default.
        /// </summary>
        Disabled,
        Automatic,
        Interactive,
        Credentials
    }
}
