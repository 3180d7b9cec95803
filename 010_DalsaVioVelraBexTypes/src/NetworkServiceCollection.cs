/*
 * Collection built on DalsaVioCollectionBase that adds only a settable link to a NetworkRule, the
 * rule it belongs to.
 */
using System.ComponentModel;

using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types
{
	public sealed class NetworkServiceCollection:DalsaVioCollectionBase
	{
		#region Declarations
		private NetworkRule _ParentRule;
		#endregion
		
		#region Constructor
    	public NetworkServiceCollection()
        {
        }

		#endregion

		#region Properties
		/// <summary>
		/// Browsable(false) keeps this link out of property grids; the setter stores any value,
		/// null included, without checks.
		/// </summary>
		[Browsable(false)]
		public NetworkRule ParentRule
		{
			get{return _ParentRule;}
			set{_ParentRule=value;}
		}

		#endregion
	}
}
