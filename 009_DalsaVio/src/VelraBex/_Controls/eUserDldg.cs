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
        changePasswordConfirm = 0x0002 + passwordConfirm,
        // names the callers use: a single text field, or a password to enter or to set
        STR = login, Create = login, AddHostname = login, UD_POLICY_NAME = login,
        AUTH_KEY_PASSWORD_DLDG = password, NEW_PASSWORD_DLDG = passwordConfirm
    }
}
