/*
 * Index types 0 to 3 by position; Unknown is an alias for Undefined (0).
 */
namespace DalsaVio.VelraBex.Types.GpoIndexConfiguration
{
	public enum EIndexType
	{
		Undefined,
		ActiveDirectory,
		InternalDirectory,
		ActiveAndInternalDirectory,
		Unknown = Undefined
	}
}
