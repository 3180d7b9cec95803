namespace JalviLia
{
	struct NATIVE_ERROR
	{
		/// <summary>
		/// Error code indicating that there is no association for a given extension.
		/// This error code is returned by the FindExecutable function.
		/// </summary>
		public const int ERROR_NO_APP_ASSOCIATED = 1155;
	}
}
