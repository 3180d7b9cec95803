/*
 * Two-value choice of whether Active Directory or the internal directory takes precedence.
 */
namespace DalsaVio.VelraBex.Types.GpoIndexConfiguration
{
	public enum EDirectoryPriority
	{
		ActiveDirectoryOverInternalDirectory,
		InternalDirectoryOverActiveDirectory
	}
}
