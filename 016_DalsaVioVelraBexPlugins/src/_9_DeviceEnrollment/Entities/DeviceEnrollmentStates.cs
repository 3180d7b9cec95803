namespace DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Entities
{
    /// <summary>
    /// Enrollment state as the device tables store it (tinyint "state"); the Was states are
    /// history rows.
    /// </summary>
    public enum DeviceEnrollmentStates : byte
    {
        Enrolled = 1,
        Revoked = 2,
        PreEnrolled = 3,
        WasEnrolled = 4,
        WasRevoked = 5,
        WasPreEnrolled = 6,
    }
}
