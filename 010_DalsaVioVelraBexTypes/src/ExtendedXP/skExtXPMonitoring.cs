/*
 * Holds an alert type and maps it to a fixed log source name. LogDb recomputes the mapping on each
 * read, so changing TypeAlert changes the name it returns.
 */
namespace DalsaVio.VelraBex._Types.ExtendedXP
{
    public class skExtXPMonitoring
    {
        private eAlertType _typeAlert;

        public eAlertType TypeAlert
        {
            get { return _typeAlert; }
            set { _typeAlert = value; }
        }

        public string LogDb
        {
            get
            {
                switch (_typeAlert)
                {
                    case eAlertType.System:
                        return "vw_SystemLog";
                    case eAlertType.Device:
                        return "vw_MediaLog";
                    case eAlertType.Software:
                        return "vw_SoftwareLog";
                    case eAlertType.Network:
                        return "vw_NetworkLog";

                    // Any alert type outside the four listed gives an empty string rather than an
                    // exception.
                    default:
                        return string.Empty;
                }
            }
        }

        public skExtXPMonitoring(eAlertType typeAlert)
        {
            _typeAlert = typeAlert;
        }
    }
}
