using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.CipherConfiguration.Enums
{
    /// <summary>
    /// Each value equals the key length in bits, so Aes192 is 192; there is no zero member.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue")]
    public enum EEncryptionKey
    {
        Aes128 = 128,
        Aes192 = 192,
        Aes256 = 256,
    }
}
