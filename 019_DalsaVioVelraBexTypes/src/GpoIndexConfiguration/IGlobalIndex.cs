using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.Files;
using DalsaVio.VelraBex.Types.ServersObjects;

namespace DalsaVio.VelraBex.Types.GpoIndexConfiguration
{
	/// <summary>
	/// Server index interface.
	/// </summary>
	public interface IGlobalIndex
	{
		/// <summary>
		/// Store inforamtion about server files.
		/// </summary>
		FileContainerInformation FileContainer { get; set; }
		/// <summary>
		/// Saved master server.
		/// </summary>
		SyncServerObject Master { get; set; }
		/// <summary>
		/// Index container.
		/// </summary>
		IGpoIndexContainer GpoIndex { get; set; }
		/// <summary>
		/// Active directory id
		/// </summary>
		int ActiveDirectoryId { get; }
		/// <summary>
		/// Internal directory id.
		/// </summary>
		int InternalDirectoryId { get; }
		/// <summary>
		/// Index type (active, internal or both directories).
		/// </summary>
		EIndexType IndexType { get; }
		/// <summary>
		/// Stores server MD5 os cipher zip.
		/// </summary>
		[SuppressMessage( "Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays" )]
		byte[] SSLogMD5 { get; set; }
		/// <summary>
		/// File containing all agent binary (including signature).
		/// </summary>
		[SuppressMessage( "Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays" )]
		byte[] AgentZipBuffer { get; set; }
		/// <summary>
		/// Agent zip file version.
		/// </summary>
		int AgentZipVersion { get; set; }
		/// <summary>
		/// Builds the index form that is sent to servers.
		/// </summary>
		IGlobalIndex GenerateServerIndex();
		IEnumerable<VelraBexServer> EnumerateServers();
		IEnumerable<GroupIndexInfo> EnumerateGroups();
		/// <summary>
		/// Returns a hash over the index; the flag selects a full or partial hash.
		/// </summary>
		byte[] GenerateMD5( bool full );
		byte[] GenerateMD5();
		/// <summary>
		/// The setter replaces the whole dictionary, so callers holding the old instance keep stale
		/// data.
		/// </summary>
		[SuppressMessage( "Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly" )]
		Dictionary<string, EHashType> ApplicationIdentifiersHash { get; set; }
	}
}
