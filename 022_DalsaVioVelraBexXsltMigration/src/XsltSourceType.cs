namespace DalsaVio.VelraBex.Xslt.Migration
{
    /// <summary>
    /// Represents the type of the external policy that is embedded in "All.Sky".
    /// The order of this enum is important and must be identical to the one
    /// expected by the policy validation.
    /// </summary>
    public enum XsltSourceType
    {
        /// <summary>
        /// Flag to indicates that the external policy is invalid.
        /// </summary>
        Invalid = -1,

        /// <summary>
        /// Represents "UserDefinedAction".
        /// </summary>
        ActionPolicy = 0,

        /// <summary>
        /// Represents "SKAgent".
        /// </summary>
        AgentPolicy = 1,

        /// <summary>
        /// Represents "SKCipher".
        /// </summary>
        CipherPolicy = 2,

        /// <summary>
        /// Represents "SKBatch".
        /// </summary>
        ScriptPolicy = 3,

        /// <summary>
        /// Represents "SKSecurityPolicy".
        /// </summary>
        SecurityPolicy = 4,

        /// <summary>
        /// Represents "SKMaster".
        /// </summary>
        ServerPolicy = 5,

        /// <summary>
        /// Represents "UserDefinedTest".
        /// </summary>
        TestPolicy = 6,

        /// <summary>
        /// Represents a policy imported from a file.
        /// </summary>
        file = 7
    }
}
