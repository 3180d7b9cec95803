using System;
using System.ComponentModel;

namespace DalsaVio.VelraBex._Types
{
    /// <summary>
    /// The five challenge batches of a network, by Guid.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public sealed class NetworkChallengeConfiguration
    {
        public Guid Challenge1 { get; set; }
        public Guid Challenge2 { get; set; }
        public Guid Challenge3 { get; set; }
        public Guid Challenge4 { get; set; }
        public Guid Challenge5 { get; set; }

        public NetworkChallengeConfiguration Clone()
        {
            return (NetworkChallengeConfiguration)this.MemberwiseClone();
        }
    }

    /// <summary>
    /// The cipher policy of a network.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public sealed class NetworkCipherConfiguration
    {
        public Guid CipherPolicyGuid { get; set; }

        public NetworkCipherConfiguration Clone()
        {
            return (NetworkCipherConfiguration)this.MemberwiseClone();
        }
    }

    /// <summary>
    /// The antivirus configuration of a network.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public sealed class NetworkAntivirusConfiguration
    {
        public Guid AntivirusGuid { get; set; }

        public NetworkAntivirusConfiguration Clone()
        {
            return (NetworkAntivirusConfiguration)this.MemberwiseClone();
        }
    }
}
