/*
 * Carries the GpoLinkInfo of a selected GPO link; the constructor sets it and the property cannot
 * be changed afterwards.
 */
namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.DirectoryManager.GPOLinks
{
	using System;

	/// <summary>
	/// LinkSelectionEventArgs
	/// </summary>
	internal class LinkSelectionEventArgs : EventArgs
	{
		/// <summary>Associated infos</summary>
		public GpoLinkInfo Info { get; private set; }

		/// <summary>Constructor</summary>
		public LinkSelectionEventArgs(GpoLinkInfo info)
		{
			Info = info;
		}
	}
}
