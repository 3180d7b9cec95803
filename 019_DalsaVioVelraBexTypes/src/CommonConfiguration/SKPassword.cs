namespace DalsaVio.VelraBex.Types.CommonConfiguration
{
	/// <summary>
	/// SKPassword class to manipulate passwords with xml generation
	/// </summary>
	public sealed class SKPassword
	{
		/// <summary>
		/// Exports password string
		/// </summary>
		/// <returns> The password string </returns>
		public string PasswordString { get; set; }

		// Methods
		/// <summary>
		/// Returns password string representation.
		/// </summary>
		/// <returns> A string representation of the password</returns>
		public override string ToString()
		{
			// Any non-empty password shows as six asterisks; null or empty shows nothing.
			return !string.IsNullOrEmpty(PasswordString) ? "******" : string.Empty;
		}

		/// <summary>
		/// Constructs an empty password
		/// </summary>
		public SKPassword()
			: this(string.Empty)
		{
		}
		/// <summary>
		/// Constructs a password from a string
		/// </summary>
		/// <param name="pass">base string password</param>
		public SKPassword(string pass)
		{
			// pass is stored as given, null included.
			PasswordString = pass;
		}
		/// <summary>
		/// Construct a password from an other
		/// </summary>
		/// <param name="from">Copied obj</param>
		public SKPassword(SKPassword from)
		{
			// A null source leaves PasswordString null, whereas the parameterless constructor
			// gives an empty string.
			if (from != null)
			{
				PasswordString = from.PasswordString;
			}
		}
	}
}
