namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl
{
    /// <summary>
    /// The whitelisting is the option to generate a scan policy
    /// that will be applied to a Windows agent based machine
    /// or a Windows server based machine.
    /// </summary>
    public enum EWhiteListingTarget
    {
        /// <summary>
        /// Whitelisting scan policy target the Windows XP (x84 & x64).
        /// </summary>
        WINXP,

        /// <summary>
        /// Whitelisting scan policy target the Windows Vista, 7
        /// (x84 or x64 edition).
        /// </summary>
        WIN7,

        /// <summary>
        /// Whitelisting scan policy target the Windows 8, Windows 8.1
        /// (x84 or x64 edition).
        /// </summary>
        WIN8,

        /// <summary>
        /// Whitelisting scan policy target the Windows 10
        /// (x64 edition).
        /// </summary>
        WIN10,

        /// <summary>
        /// Whitelisting scan policy target the Windows Server 2003
        /// (x64 edition).
        /// </summary>
        WIN2K3,

        /// <summary>
        /// Whitelisting scan policy target the Windows Server 2008
        /// (x64 edition).
        /// </summary>
        WIN2K8,

        /// <summary>
        /// Whitelisting scan policy target the Windows Server 2012
        /// (x64/x86 edition).
        /// </summary>
        WIN2K12,

        /// <summary>
        /// Includes Windows xp, 7 & 8 for known Velrabex applications.
        /// </summary>
        VELRABEX,
    }
}
