/*
 * Template kinds are numbered 0 to 5; GENERAL_SETTING, TrustedApplications and the TYPE_ names are
 * aliases with the same values, not extra kinds.
 */
namespace DalsaVio.VelraBex._Types.ExtendedXP
{
	public enum ETemplateType : int
	{
        None = 0,
        GeneralSettings = 1,
        GENERAL_SETTING = GeneralSettings,
        ApplicationRule,
        ExtensionRule,
        TrustedRule,
        ProtectedProcesses,
        TYPE_UNDEFINED = None, TYPE_GENERALSETTINGS = GeneralSettings, TYPE_APPLICATION = ApplicationRule, TYPE_EXTENSION = ExtensionRule, TYPE_TRUST = TrustedRule, TrustedApplications = TrustedRule
	}
}
