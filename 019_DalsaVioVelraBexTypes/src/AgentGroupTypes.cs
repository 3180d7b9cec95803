/*
 * Holds agent-group data in two forms: raw database rows (SKAgentGroupDatabaseInfo, plus a
 * guid/version pair) and the SKAgentGroup entity with its IP and NetBIOS settings and GPO links.
 * CreateAgentGroupFromDatabase turns the stored bytes into a populated entity: it copies this
 * group's fields into a new one, loads configuration from the database data, then refreshes its
 * MD5. FromXml and ToXmlCallBack are the read and write halves of the XML form, and each handles
 * both sub-collections after the group's own attributes. SKAgentGroupCollection fills itself from
 * XML child nodes and finds groups by guid or by rank with linear scans.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;

using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.AgentGroupConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.Links;

namespace DalsaVio.VelraBex.Types
{
	/// <summary>
	/// Row-level record for an agent group, with the raw Data bytes and their hash kept apart from
	/// the parsed SKAgentGroup.
	/// </summary>
	public class SKAgentGroupDatabaseInfo
	{
		#region Properties

		public Guid Guid { get; set; }

		public string Name { get; set; }

		public int Rank { get; set; }

		/// <summary>
		/// Lock Owner of the Agent Group
		/// </summary>
		public string LockOwner { get; set; }

		/// <summary>
		/// Version of the Agent Group
		/// </summary>
		public Int64 Version { get; set; }

		public EAgentGroupSpecialAttributes SpecialAttributes { get; set; }

		public EAccessState AccessState { get; set; }

		[SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
		public Byte[] Data { get; set; }

		/// <summary>
		/// MD5 of data
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
		public Byte[] DataMD5 { get; set; }

		public DateTime CreateDate { get; set; }

		public DateTime UpdateDate { get; set; }

		#endregion

		#region Members
		/// <summary>
		/// Indicate if found in database
		/// </summary>
		public bool Found { get; set; }

		/// <summary>
		/// Found stays false and SpecialAttributes stays at its zero value until a caller sets
		/// them.
		/// </summary>
		public SKAgentGroupDatabaseInfo()
		{
			AccessState = EAccessState.Normal;
		}
		#endregion
	}

	/// <summary>
	/// Equality through IEquatable compares only Guid, so infos with the same guid and versions 1
	/// and 2 count as equal.
	/// </summary>
	public class SKAgentGroupGuidVersionDatabaseInfo : IEquatable<SKAgentGroupGuidVersionDatabaseInfo>
	{
		public Guid Guid { get; set; }
		public Int16 Version { get; set; }

		public SKAgentGroupGuidVersionDatabaseInfo(Guid value, Int16 version)
		{
			Guid = value;
			Version = version;
		}

		#region IEquatable implementation
		public bool Equals(SKAgentGroupGuidVersionDatabaseInfo other)
		{
			if (other == null)
				return false;
			return Guid == other.Guid;
		}
		#endregion
	}

	/// <summary>
	/// Describes an Agent group
	/// </summary>
	public class SKAgentGroup : SKEntity, IGuidIdentifiable, IGpoLinksTarget, IServerLinksTarget, IEquatable<SKAgentGroup>
	{
		public const string AgentGroupExportExtension = "scec";

		#region IGpoLinksTarget Members

		/// <summary>
		/// GpoLinks returns this same instance, so edits made through that property change the
		/// group's links directly.
		/// </summary>
		private Collection<SKGpoLink> _links = new Collection<SKGpoLink>();

		#endregion

		#region Properties
		/// <summary>
		/// Rank will be used by Data Manager to define inheritance
		/// </summary>
		[Browsable(false)]
		public int Rank { get; set; }

		[Browsable(false)]
		public EAgentGroupSpecialAttributes SpecialAttributes { get; set; }

		[Browsable(false)]
		public string DirectoryName { get; set; }

		#endregion

		/// <summary>
		/// The constructor makes both collections non-null; FromXml and ToXmlCallBack dereference
		/// them, so assigning null here makes those calls throw NullReferenceException.
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
		[LocalizableCategory("__g_agent_group_ip_configuration__")]
		public AgentGroupIPCollection IPConfiguration { get; set; }

		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
		[LocalizableCategory("__g_agent_group_netbios_configuration__")]
		public AgentGroupNetBiosCollection NetBiosConfiguration { get; set; }

		/// <summary>
		/// Unserialize an Agent Group XMl data from database
		/// </summary>
		public SKAgentGroup CreateAgentGroupFromDatabase()
		{
			// The new group first takes this group's state through Clone, then its configuration
			// is loaded from GetDatabaseData over that state.
			SKAgentGroup group = new SKAgentGroup();
			group.Clone(this);
			XmlUtils.LoadConfiguration(group, GetDatabaseData(), null);
			// Runs after the load so the hash covers the loaded configuration rather than the
			// cloned state.
			group.UpdateMD5();
			return group;
		}		

		#region IXmlGenerable implementation	
		public SKAgentGroup()
		{
			IPConfiguration = new AgentGroupIPCollection();
			NetBiosConfiguration = new AgentGroupNetBiosCollection();
		}

		public override void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			// Plain attributes are read first; each sub-collection then reads its own part from
			// the same node.
			XmlUtils.FillObjectFromXml(this, node);
			XmlUtils.CallFromXmlFor(IPConfiguration, node);
			XmlUtils.CallFromXmlFor(NetBiosConfiguration, node);
		}

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			XmlUtils.WriteAttribute(this, "Version", Version.ToString(DateTimeFormatInfo.InvariantInfo), w);
			// Date is the local date at write time, so exporting the same group on two different
			// days gives different output.
			XmlUtils.WriteAttribute(this, "Date", DateTime.Now.ToString("yyyyMMdd", DateTimeFormatInfo.InvariantInfo), w);
			XmlUtils.WriteAttribute(this, "Name", Name, w);
			XmlUtils.WriteAttribute(this, "Guid", Guid, w);
			IPConfiguration.ToXml(w);
			NetBiosConfiguration.ToXml(w);
		} 
		#endregion

		#region AgentGroup link methods 
		public Collection<SKGpoLink> GpoLinks
		{
			get { return _links; }
		}

		/// <summary>
		/// Duplicates are not checked, so adding the same link twice stores it twice.
		/// </summary>
		public void AddGpoLink(SKGpoLink link)
		{
			if (link == null)
				throw new ArgumentNullException("link");

			_links.Add(link);
		}

		public void RemoveGpoLink(SKGpoLink link)
		{
			if (link == null)
				throw new ArgumentNullException("link");

			// Remove drops only the first matching link, and a link that is not present is a
			// no-op.
			if (_links.Contains(link))
			{
				_links.Remove(link);
			}
		}
		#endregion
		
		#region IServerLinksTarget Members
		public string FullPath
		{
			// Gives "DirectoryName/Name", for example "Root/Sales"; a null DirectoryName yields
			// "/Sales" because string.Format turns null arguments into empty text.
			get { return string.Format(CultureInfo.CurrentCulture, "{0}/{1}", DirectoryName, Name); }
		}

		public string DisplayPath
		{
			get { return FullPath; }
		}

		public ELinkTargetKind Kind
		{
			get { return ELinkTargetKind.AgentGroup; }
		}

		#endregion

		#region IEquatable<SKAgentGroup> Members

		public bool Equals(SKAgentGroup other)
		{
			if (other == null)
				return false;
			return Guid == other.Guid;
		}
		#endregion

		#region IEquatable<IGpoLinksTarget> Members
		/// <summary>
		/// Any target that is not an SKAgentGroup becomes null after the cast, so the result is
		/// false.
		/// </summary>
		public bool Equals(IGpoLinksTarget other)
		{
			return Equals(other as SKAgentGroup);
		}
		#endregion

		public override string ToString()
		{
			return Name;
		}
	}


	[SuppressMessage("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers")]
	public class SKAgentGroupCollection : XmlGenerableCollection, IGuidIdentifiableCollection, System.Collections.Generic.IEnumerable<SKAgentGroup>
	{
		#region XmlGenerableCollection implementation
		public override Type Type
		{
			get { return typeof(SKAgentGroup); }
		}

		#endregion

		#region Methods

		public SKAgentGroup this[Int32 index]
		{
			// The getter returns null when the slot holds another type; the setter stores whatever
			// it is given without checking.
			get { return List[index] as SKAgentGroup; }
			set { List[index] = value; }
		}

		#region IXmlGenerable implementation
		public override void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			// A null node or null child list leaves the collection unchanged.
			if ((node != null) && (node.ChildNodes != null))
				XmlUtils.FillCollectionFromXmlChildList(this, node.ChildNodes);
		}
		#endregion

		#region IGuidIdentifiableCollection implementation
		public IGuidIdentifiable GetByGuid(Guid value)
		{
			// The foreach uses the typed enumerator below, which casts every stored item, so an
			// element of another type throws InvalidCastException.
			foreach (IGuidIdentifiable groupInfo in this)
			{
				if (groupInfo.Guid == value)
				{
					return groupInfo;
				}
			}
			return null;
		}

		#endregion

		#endregion

		#region IEnumerable<SKAgentGroup> Members

		public new System.Collections.Generic.IEnumerator<SKAgentGroup> GetEnumerator()
		{
			foreach (SKAgentGroup item in List)
			{
				yield return item;
			}
		}

		/// <summary>
		/// Ranks are not kept unique, so when groups share a rank the earliest one in the list
		/// wins; null is returned if no group matches.
		/// </summary>
		public SKAgentGroup GetByRank(int rank)
		{
			foreach (SKAgentGroup item in this)
			{
				if (item.Rank == rank)
				{
					return item;
				}
			}
			return null;
		}

		#endregion
	}


}
