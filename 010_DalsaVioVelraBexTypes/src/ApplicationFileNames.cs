/*
 * Keeps one process-wide, settable collection of user application filenames; the private
 * constructor prevents creating instances.
 */
namespace DalsaVio.VelraBex._Types
{
	public sealed class ApplicationFileNames
	{
		private ApplicationFileNames() { }

		#region [ members ]
		private static ApplicationFilenameCollection _UserApplicationFilenames;
		#endregion
		#region [ properties ]
		public static ApplicationFilenameCollection UserApplicationFilenames
		{
			get
			{
				return _UserApplicationFilenames;
			}
			set { _UserApplicationFilenames = value; }
		}
		#endregion
	}
}
