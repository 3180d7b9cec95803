namespace DalsaVio.VelraBex._Controls
{
    /// <summary>
    /// These are bit flags combined by addition. The sums are correct only while the bits stay
    /// distinct.
    /// </summary>
    public enum eUserDldg
	{
		login			= 0x0001,
        loginPassword   = login + password,
        loginPasswordConfirm = login + passwordConfirm,
		password		= 0x0004,
        passwordConfirm = password + 0x0008,
        changePassword  = 0x0002 + password,
        changePasswordConfirm = 0x0002 + passwordConfirm
    }
}
