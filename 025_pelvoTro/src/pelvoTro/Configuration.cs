using System.Collections.Generic;

namespace pelvoTro
{
    /// <summary>
    /// Values the wizard pages collect for the deployment.
    /// </summary>
    public static class Configuration
    {
        // Names of the environment variables handed to RpcUpExec.
        public const string SKENV_RPCEXEC_USERNAME_LABEL = "SKENV_RPCEXEC_USERNAME";
        public const string SKENV_RPCEXEC_PASSWORD_LABEL = "SKENV_RPCEXEC_PASSWORD";
        public const string SKENV_RPCEXEC_URL_LABEL = "SKENV_RPCEXEC_URL";

        public static string DomainName { get; set; }
        public static string WorkGroupName { get; set; }
        public static string ServerAddress { get; set; }
        public static string Port { get; set; }
        public static string AgentType { get; set; }

        /// <summary>
        /// First and last address of the range; both 0 when the addresses come from IpAddresses.
        /// </summary>
        public static uint IpStart { get; set; }
        public static uint IpEnd { get; set; }
        public static List<string> IpAddresses { get; set; } = new List<string>();

        public static uint NumberOfIp
        {
            get { return IpStart > 0 ? IpEnd - IpStart + 1 : (uint)IpAddresses.Count; }
        }

        /// <summary>
        /// Values set as environment variables by Miscelaneous.SetVariables, by variable name.
        /// </summary>
        internal static readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        public static void SetValue(object label, string value)
        {
            Values[(string)label] = value;
        }
    }
}
