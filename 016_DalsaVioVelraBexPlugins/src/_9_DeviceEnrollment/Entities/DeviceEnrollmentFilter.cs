/*
 * Holds enrollment search criteria: owner, key and administrator names, plus flags for the
 * enrolled, revoked and pre-enrolled states and for history.
 */
namespace DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Entities
{
    public sealed class DeviceEnrollmentFilter
    {
        public string OwnerName { get; set; }
        public string KeyId { get; set; }
        public string AdministratorName { get; set; }
        public bool Enrolled { get; set; }
        public bool Revoked { get; set; }
        public bool PreEnrolled { get; set; }
        public bool History { get; set; }
    }
}
