namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Summary description for sEncryptionLevel.
	/// </summary>
	public struct sEncryptionLevel
	{
		/// <summary>
		/// Resource keys for the encryption modes of removable storage.
		/// </summary>
		public const string disabled		= "__enum_disabled__";
		public const string only_new_files	= "__enum_onlynewfiles__";
		public const string entire_key		= "__enum_entirekey__";
	}
}
