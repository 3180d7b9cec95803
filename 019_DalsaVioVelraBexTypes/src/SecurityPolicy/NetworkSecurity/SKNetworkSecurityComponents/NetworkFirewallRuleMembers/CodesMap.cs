/*
 * Holds an immutable pair of a text code and an integer code. Both constructors fill the same two
 * fields and differ only in argument order.
 */
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.SKNetworkSecurityComponents.NetworkFirewallRuleMembers
{
    public sealed class CodesMap
    {
        private readonly int _iCode;
        /// <summary>
        /// Either constructor always overwrites this initializer, so Code returns whatever text was
        /// passed, null included.
        /// </summary>
        private readonly string _code = string.Empty;

        public CodesMap(string codeText, int codeValue)
        {
            _code = codeText;
            _iCode = codeValue;
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "i")]
        public CodesMap(int iCode, string code)
        {
            _code = code;
            _iCode = iCode;
        }

        public string Code => _code;

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "i")]
        public int iCode => _iCode;
    }
}
