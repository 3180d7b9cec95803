using System.Collections.Generic;
using DalsaVio.VelraBex.Types.ServersObjects;

namespace DalsaVio.VelraBex.Types.GpoIndexConfiguration
{
	/// <summary>
	/// Index container interface.
	/// </summary>
	public interface IGpoIndexContainer
	{
		/// <summary>
		/// Saved master server.
		/// </summary>
		SyncServerObject Master { get; set; }
		/// <summary>
		/// Collection of policy GUIDs.
		/// </summary>
		ICollection<SKGpoGuidVersionDatabaseInfo> GpoGuidCollection { get;}
		/// <summary>
		/// Collection of link group GUIDs.
		/// </summary>
		ICollection<SKGpoGuidVersionDatabaseInfo> LinkGuidCollection { get; }

		/// <summary>
		/// Builds the container form used by servers, mirroring IGlobalIndex.GenerateServerIndex.
		/// </summary>
		IGpoIndexContainer GenerateServerIndex();
	}
}
