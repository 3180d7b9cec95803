using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DalsaVio._Utils;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.Types.GpoIndexConfiguration
{
	/// <summary>
	/// Class is used to store, load and save VelraBexServerList objects for the console.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	[Serializable]
	public class VelraBexServerList<T> where T : ServerContainer
	{
		///<summary>
		///Gets the container of lists of targets
		///</summary>
		[System.Xml.Serialization.XmlElement("Target")]
		public Collection<T> ServerContainers
		{
			// There is no setter. XmlSerializer fills the "Target" elements by adding to this
			// collection.
			get
			{
				return _serverContainers;
			}
		}
		///<summary>
		///Constructor of a VelraBexServerList.
		///</summary>
		public VelraBexServerList()
		{
			// XmlSerializer needs this parameterless constructor.
			_serverContainers = new Collection<T>();
		}
		///<summary>
		///Constructor of a VelraBexServerList.
		///</summary>
		///<param name="serverListDictionary">The container of a VelraBexServerList</param>
		public VelraBexServerList(IList<T> serverListDictionary)
		{
			// Collection<T> wraps the given list without copying, so changes through either one
			// show in both. A null list throws.
			_serverContainers = new Collection<T>(serverListDictionary);
		}
		Collection<T> _serverContainers;
	};
}
