namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl
{
	/// <summary>
	/// Order of the categories (tab pages) of an applicative rule.
	/// </summary>
	internal static class RulesTabPageIndex
	{
		public const int Action = 0;
		public const int Registry = 1;
		public const int Network = 2;
		public const int File = 3;
	}
}
