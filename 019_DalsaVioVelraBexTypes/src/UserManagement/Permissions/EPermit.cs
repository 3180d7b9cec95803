/*
 * Two-value permit flag; UNAUTHORIZED equals False at zero and Authorized equals True at one.
 */
#region Using Directives

using System.Diagnostics.CodeAnalysis;

#endregion

namespace DalsaVio.VelraBex.Types.UserManagement.Permissions
{
   public enum EPermit
   {
		False,
		True,
		UNAUTHORIZED = False, Authorized = True,
	}
}
