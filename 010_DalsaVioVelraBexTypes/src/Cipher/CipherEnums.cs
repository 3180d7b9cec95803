namespace DalsaVio.VelraBex._Types.Cipher
{
	/// <summary>
	/// Summary description for eKeyType.
	/// </summary>
	public enum eKeyType : int
	{
		computer	= 0,	
		user		= 1,
	}

	/// <summary>
	/// Summary description for ePasswordStrength.
	/// </summary>
	public enum ePasswordStrength : int
	{
		/// <summary>
		/// Levels 1 to 5 are stored as 0 to 4.
		/// </summary>
		_1 = 0,
		_2,
		_3,
		_4,
		_5,
	}

	/// <summary>
	/// Summary description for eEncryptionKey.
	/// </summary>
	public enum eEncryptionKey : int
	{
		/// <summary>
		/// Values are the key length in bits, so a cast gives the bit count.
		/// </summary>
		_128 = 128,
		_192 = 192,
		_256 = 256,
	}

	/// <summary>
	/// Summary description for eCipherAuthType.
	/// </summary>
	public enum eCipherAuthType : int
	{
		gina		= 0,
		velrabex	= 1,
		smart_card	= 2
	}


	/// <summary>
	/// Summary description for eFdeModules.
	/// </summary>
	public enum eFdeModules : int
	{
		file_encryption	= 0,
		disk_encryption	= 1,
		dual_encryption	= 2
	}
	
	/// <summary>
	/// Summary description for eNepMode.
	/// </summary>
	public enum eNepMode : int
	{
		/// <summary>
		/// Starts at 1; zero is not a defined mode.
		/// </summary>
		system	= 1,
		full	= 2,
	}
	
	/// <summary>
	/// Summary description for eNepAccount.
	/// </summary>
	public enum eNepAccount : int
	{
		disabled	= 0,
		expiration	= 1
	}

	/// <summary>
	/// Summary description for eNepGuestAccount.
	/// </summary>
	public enum eNepGuestAccount : int
	{
		/// <summary>
		/// Zero is disabled, so a default value turns the guest account off.
		/// </summary>
		disabled	= 0,
		challenge	= 1,
		unlimited	= 2,
		expiration	= 3
	}
	
	/// <summary>
	/// Summary description for eNepType
	/// </summary>
	public enum eNepType : int
	{
		cbc		= 0,
		cbc_adv	= 1,
	}

}
