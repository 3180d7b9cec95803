using System.ComponentModel;
using DalsaVio._Controls;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// This class stores a skPool.
	/// A skPool contains one skEnvironment and can also contain other skPool.
	/// </summary>
	public sealed class skPool : skDomain
	{
		EnvironmentCollection _Environmens = new EnvironmentCollection();
		/// <summary>
		/// Contains all skEnvironments of skPool.
		/// </summary>
		[Browsable(false)]
		public EnvironmentCollection Environments
		{
			get
			{
				return _Environmens;
			}
			set
			{
				_Environmens = value;
			}
		}
	}
}
