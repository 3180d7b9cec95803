using System;

namespace DalsaVio.VelraBex.DBInstaller
{
	/// <summary>
	/// Name and identifier of one environment on either side of a migration.
	/// </summary>
	public sealed class EnvironmentData
	{
		/// <summary>
		/// Label of the dealing environment
		/// </summary>
		public String Name { get; set; }
		/// <summary>
		/// Guid of the dealing environment
		/// </summary>
		public Guid Guid { get; set; }
	}
}
