/*
 * Three renewal states; NotSet and Unknown alias NotChecked at zero, and True and False alias
 * Renewed and NotRenewed.
 */
#region Using Directives

using DalsaVio.VelraBex.Types.SecurityPolicy;
#endregion

namespace DalsaVio.VelraBex.Types.ServersObjects
{
	public enum ERootCertRenewed
	{
		NotChecked,
		Renewed,
		NotRenewed,
		NotSet = NotChecked,
		Unknown = NotChecked,
		True = Renewed,
		False = NotRenewed
	}
}
