/*
 * Collection type for users that adds only a constructor to DalsaVioCollectionBase.
 */
using System.Security.Principal;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// UserCollection.
	/// </summary>
	public sealed class UserCollection : DalsaVioCollectionBase
	{
		public UserCollection()
		{
		}
	}
}
