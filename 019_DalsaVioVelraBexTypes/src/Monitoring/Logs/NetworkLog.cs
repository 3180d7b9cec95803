/*
 * Extends Log with network fields: metadata, destination and source IP, a code, and two protocol
 * values. GetDisplayValue localizes only LogMode and passes every other ENetworkInfo key to
 * GetValue, which returns the raw property text. ReplaceLogWildcard fills a description template
 * with these network fields only.
 */
using System;
using System.Globalization;
using DalsaVio.VelraBex.Plugins;
using DalsaVio._Utils;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.Types.Monitoring.Logs
{
    /// <summary>
    /// Description of the class NetworkLog
    /// </summary>
    public class NetworkLog : Log
    {
        public String Metadata
        {
            get;
            set;
        } = String.Empty;

        public String IPDst
        {
            get;
            set;
        } = string.Empty;

        public String IPSrc
        {
            get;
            set;
        } = string.Empty;

        public String Code
        {
            get;
            set;
        } = String.Empty;

        public String Proto1
        {
            get;
            set;
        } = String.Empty;

        public String Proto2
        {
            get;
            set;
        } = String.Empty;

        public override string GetDisplayValue(Enum value)
        {
            if (!Enum.IsDefined(typeof(ENetworkInfo), value))
                return String.Empty;

            switch ((ENetworkInfo)value)
            {
                case ENetworkInfo.LogMode:
                    return Log.GetAgentModeDisplayValue(this.LogMode);
                default:
                {
                    return GetValue(value);
                }
            }
        }

        /// <summary>
        /// A number outside ENetworkInfo gives an empty string. A defined key with no case below
        /// returns null, where DeviceLog throws, so callers must handle null.
        /// </summary>
        public override string GetValue(Enum value)
        {
            if (!Enum.IsDefined(typeof(ENetworkInfo), value))
                return String.Empty;

            switch ((ENetworkInfo)value)
            {
                case ENetworkInfo.Action:
                    return this.Action;
                case ENetworkInfo.Status:
                    return Status;
                case ENetworkInfo.AD:
                    return this.AD;
                case ENetworkInfo.HostName:
                    return this.HostName;
                case ENetworkInfo.IP:
                    return this.IP;
                case ENetworkInfo.HostId:
                    return this.HostId;
                case ENetworkInfo.Metadata:
                    return this.Metadata;
                case ENetworkInfo.IpDst:
                    return this.IPDst;
                case ENetworkInfo.IpSrc:
                    return this.IPSrc;
                case ENetworkInfo.Code:
                    return this.Code;
                case ENetworkInfo.Proto1:
                    return this.Proto1;
                case ENetworkInfo.Proto2:
                    return this.Proto2;
                case ENetworkInfo.UserName:
                    return this.UserName;
                case ENetworkInfo.LogMode:
                    // Gives the enum member name, not the localized label from GetDisplayValue.
                    return this.LogMode.ToString();
                case ENetworkInfo.Rid:
                    return Rid.ToString(CultureInfo.InvariantCulture);
                default:
                    return null;
            }
        }

        /// <summary>
        /// A null or empty template gives an empty string. The placeholder names differ from the
        /// properties they use: %IP% takes IPDst, %PORTSRC% takes IPSrc and %PORTDST% takes Code.
        /// Base fields such as %USERNAME% or %MD5% are not handled here, so they stay literal in a
        /// network template.
        /// </summary>
        public override string ReplaceLogWildcard(string description)
        {
            if (String.IsNullOrEmpty(description))
                return String.Empty;

            return description.Replace("%METADATA%", Metadata).
                Replace("%IP%", IPDst).
                Replace("%PORTSRC%", IPSrc).
                Replace("%PORTDST%", Code).
                Replace("%PROTO1%", Proto1).
                Replace("%PROTO2%", Proto2);
        }
    }
}
