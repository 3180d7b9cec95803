/*
 * Choices for registry tests: which hive a key lives under and which value type is read. No member
 * has an explicit value, so each enum counts up from 0.
 */
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes.Registry
{
    public enum ERegRoot
    {
        /// <summary>
        /// The suppression lets the member keep its underscore name, which matches the usual
        /// Windows spelling of the hive.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        HKEY_CLASSES_ROOT,

        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        HKEY_LOCAL_MACHINE,

        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        HKEY_USERS
    };

    public enum ERegContentType
    {
        /// <summary>
        /// REG_DWORD is 0 and REG_SZ is 1.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        REG_DWORD,
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        REG_SZ
    }
}
