namespace DalsaVio.VelraBex.Types.CommonConfiguration.Enums
{
    /// <summary>
    /// This enum was create to use a multiple content layout cell in "Agent Monitoring" 
    /// </summary>
    public enum EAgentMonitoringStatusVersion
    {
        /// <summary>
        /// KO is 0, so an unset status reads as KO.
        /// </summary>
        KO = 0,
        OK = 1,
    }
}
