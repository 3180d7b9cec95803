namespace DalsaVio.Extensions
{
	/// <summary>
	/// Where StringExtensions.MakeEllipsis puts the ellipsis.
	/// </summary>
	public enum EEllipsisMode
	{
		Center,
		Left,
		Right
	}
}
