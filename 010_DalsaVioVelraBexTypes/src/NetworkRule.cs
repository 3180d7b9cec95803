/*
 * Holds one network firewall rule as editable properties, and moves it to and from XML and into a
 * list view line. The fields form a layered match. MAC source and destination come first, then the
 * ethertypes. The IP addresses and IP protocols matter only when the ethertypes include IP. The
 * ports matter only when the IP protocols include UDP, TCP or ICMP. FromXml, ToXmlCallBack and
 * DisplayRule all apply the same layering: collections in a layer that does not apply are not read
 * or written, and are marked Unused in the list view. The Type and Code properties expose the same
 * two port collections as PortSRC and PortDST, under ICMP converters.
 */
using System;
using System.Resources;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Drawing.Design;
using DalsaVio._Utils;
using DalsaVio._Localization;
using DalsaVio._Controls;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// NetworkRule is the exact match of a Network rule in the firewall policy. It has direction (in/out), IPsrces and others line the scheme of this rule.
	/// </summary>
	public sealed class NetworkRule:Rule
	{

		#region MagicNumber
		/// <summary>
		/// The values are the IP protocol numbers for TCP (6), UDP (17) and ICMP (1), with Other as
		/// 0. In this class the enum is only the type handed to EnumDisplayControl for OverIp, Type
		/// and Code.
		/// </summary>
		[Browsable(false)]
		public enum eOverIp{
			TCP = 0x06,
			UDP = 0x11,
			ICMP = 0x01,
			Other = 0x00
		}
		#endregion

		#region inst vars
		/// <summary>
		/// New rules default to outgoing with Stateful Off, and _Action holds the zero value of
		/// eFirewallAction. Each collection starts as an empty instance, so the XML and display
		/// code can call into it without first creating one.
		/// </summary>
		private eFirewallDirection	_Direction			= eFirewallDirection.Output ;
		private eFirewallAction		_Action;
		private MACSRCHostCollection	_MACSRC				= new MACSRCHostCollection();
		private MACDSTHostCollection	_MACDST				= new MACDSTHostCollection();
		private OverEthernetCollection _OverEthernet		= new OverEthernetCollection();
    	private IPSRCHostCollection     _IPSRC				= new IPSRCHostCollection();
		private IPDSTHostCollection     _IPDST				= new IPDSTHostCollection();

        private OverIPCollection _OverIp = new OverIPCollection();
		private eOnOff				_Stateful			= eOnOff.Off;
		private	SrcPortCollection	_PortSRC			= new SrcPortCollection();
		private	DstPortCollection	_PortDST			= new DstPortCollection();

		#endregion
 

		/// <summary>
		/// lid of the rule
		/// </summary>
		[LocalizableNameAttribute("__g_column_log__"), TypeConverter(typeof(RuleLIDTypeConverter)), Editor(typeof(RuleLIDTypeEditor), typeof(UITypeEditor)),Rank(15)]
		public RuleLID Lid
		{
			// _Lid is not declared in this class and comes from the base Rule. This property
			// re-exposes it with the converter, editor and rank used for network rules.
			get { return _Lid; }
			set { _Lid = value; }
		}

		/// <summary>
		/// Direction (in/out) of the rule, should be enum
		/// </summary>
		[LocalizableNameAttribute("__g_column_direction__"),Rank(3)]
		[EnumDisplayControl(
			 new Object[] { 
							  StaticImageList.eImages.DirectionIn,
							  StaticImageList.eImages.DirectionOut,
						  }, 
			typeof(eFirewallDirection), typeof(EnumDisplayControl),
			true, false, true, false
		)]
		[LocalizableEnumTypeConverter(
			 new string[] { 
										 "Incoming",
										 "Outgoing"
									 } ,
			typeof(eFirewallDirection),
			typeof(GenericEnumTypeConverter)
		)]
		public eFirewallDirection Direction
		{
			get { return _Direction ; }
			set { _Direction = value; }
		}
 
		/// <summary>
		/// Action (acc/drop) of the rule
		/// </summary>
		[LocalizableNameAttribute("__g_column_action__"),Rank(2)]
		[EnumDisplayControl(
			 new Object[] { 
							  StaticImageList.eImages.Tick,
							  StaticImageList.eImages.Block 
						  }, 
			typeof(eFirewallAction), typeof(EnumDisplayControl),
			true, false, true, false
		)]
		[LocalizableEnumTypeConverter(
			 new string[] { 
										 "Accept",
										 "Block"
									 } ,
			typeof(eFirewallAction),
			typeof(GenericEnumTypeConverter)
		)]
		public eFirewallAction Action
		{
			get { return _Action ; }
			set { _Action = value; }
		}

		/// <summary>
		/// list of host hsrces for MAC Addresses
		/// </summary>
		[LocalizableNameAttribute("__g_column_localmac__"),Rank(4)]
		[TypeConverter(typeof(MACSRCHostCollectionTypeConverter)), Editor(typeof(HostCollectionTypeEditorMAC), typeof(UITypeEditor))]
		public MACSRCHostCollection MACSRC
		{
			get { return _MACSRC ; }
			set { _MACSRC = value; }
		}

		/// <summary>
		/// list of host hdsts for MAC Addresses
		/// </summary>   
		[LocalizableNameAttribute("__g_column_remotemac__"),Rank(5)]
		[TypeConverter(typeof(MACDSTHostCollectionTypeConverter)), Editor(typeof(HostCollectionTypeEditorMAC), typeof(UITypeEditor)) ]
		public MACDSTHostCollection MACDST
		{
			get { return _MACDST ; }
			set { _MACDST = value; }
		}

		/// <summary>
		/// list of port for OverEthernet
		/// </summary>
		[LocalizableNameAttribute("__g_column_overethernet__"),Rank(6)]
		[TypeConverter(typeof(OverEthernetCollectionTypeConverter)), Editor(typeof(OverEthernetTypeEditor), typeof(UITypeEditor))]
		public OverEthernetCollection OverEthernet
		{
			get { return _OverEthernet ; }
			set { _OverEthernet = value; }
		}

		/// <summary>
		/// list of host hsrces for IP addresses
		/// </summary>  
		[LocalizableNameAttribute("__g_column_localip__"),Rank(7),TypeConverter(typeof(IPSRCHostCollectionTypeConverter)), Editor(typeof(HostCollectionTypeEditorIP), typeof(UITypeEditor))]
		public IPSRCHostCollection IPSRC
		{
			get { return _IPSRC ; }
			set { _IPSRC = value; }
		}

		/// <summary>
		/// list of host hdsts for IP addresses
		/// </summary>
		[LocalizableNameAttribute("__g_column_remoteip__"),Rank(8),TypeConverter(typeof(IPDSTHostCollectionTypeConverter)), Editor(typeof(HostCollectionTypeEditorIP), typeof(UITypeEditor))]
		public IPDSTHostCollection IPDST
		{
			get { return _IPDST ; }
			set { _IPDST = value; }
		}

		#region OverIp transformers

		/// <summary>
		/// list of ports for over Ip
		/// </summary>
		[LocalizableNameAttribute("__g_column_overip__"),Rank(9),TypeConverter(typeof(OverIPCollectionTypeConverter)), EnumDisplayControl( 
		    null,
			typeof(eOverIp), typeof(EnumDisplayControl),
			true, false, false, false
		)]
		public OverIPCollection OverIp
		{
			get { return _OverIp ; }
			set { _OverIp = value; }
		}

		#endregion

		/// <summary>
		/// rule stateful or stateless
		/// </summary>
		[LocalizableNameAttribute("__g_column_stateful__"),Rank(10)]
		[EnumDisplayControl(
			new Object[] { 
							 StaticImageList.eImages.Stateful,
							 StaticImageList.eImages.Stateless
						 }, 
			typeof(eOnOff), typeof(EnumDisplayControl),
			true, false, true, false
		)]
		[LocalizableEnumTypeConverter(
			 new string[] { 
										 "On",
										 "Off"
									 } ,
			typeof(eOnOff),
			typeof(GenericEnumTypeConverter)
		)]
		public eOnOff Stateful
		{
			get { return _Stateful ; }
			set { _Stateful = value; }
		}

		/// <summary>
		/// Port hsrce for...
		/// Only for tcp, udp and icmp
		/// </summary>
		[LocalizableNameAttribute("__g_column_local__"),Rank(11),TypeConverter(typeof(SrcPortCollectionTypeConverter)), Editor(typeof(PortsTypeEditor), typeof(UITypeEditor))]
		public SrcPortCollection PortSRC
		{
			get { return _PortSRC ; }
			set { _PortSRC = value; }
		}
		/// <summary>
		/// Type reads and writes the same _PortSRC field as PortSRC, so editing the ICMP type
		/// changes the source port collection and the reverse. It has no LocalizableName or Rank,
		/// and DisplayRule shows it in place of PortSRC when OverIp includes ICMP.
		/// </summary>
		[TypeConverter(typeof(ICMPTypeTypeConverter)),EnumDisplayControl( null,
			typeof(eOverIp), typeof(EnumDisplayControl),
			true, false, false, false
			)]
		public SrcPortCollection Type
		{
			get { return _PortSRC ; }
			set { _PortSRC = value; }
		}
		

		/// <summary>
		/// Port hdsts for...
		/// Only for tcp, udp and icmp
		/// </summary>
		[LocalizableNameAttribute("__g_column_remote__"),Rank(12),TypeConverter(typeof(DstPortCollectionTypeConverter)), Editor(typeof(PortsTypeEditor), typeof(UITypeEditor))]
		public DstPortCollection PortDST
		{
			get { return _PortDST ; }
			set { _PortDST = value; }
		}

		/// <summary>
		/// Code shares _PortDST with PortDST in the same way, and DisplayRule shows it in place of
		/// PortDST for ICMP rules.
		/// </summary>
		[TypeConverter(typeof(ICMPCodeTypeConverter)),EnumDisplayControl( null,
			typeof(eOverIp), typeof(EnumDisplayControl),
			true, false, false, false
			)]
		public DstPortCollection Code
		{
			get { return _PortDST ; }
			set { _PortDST = value; }
		}
		/// <summary>
		/// return _ParentCollection.ParentPolicy.NetworkGroups
		/// </summary>
		protected override RuleGroupCollection ParentpolicyGroupCollection
		{
			// Reaches the groups through the owning collection's policy, so _ParentCollection and
			// its ParentPolicy must be set before this is read. The result is the policy's network
			// groups.
			get {return _ParentCollection.ParentPolicy.NetworkGroups ;}
		}

		#region ctors
		/// <summary>
		/// you know what it does.
		/// </summary>
		public NetworkRule ()
		{
		}

		/// <summary>
		/// copy ctor
		/// </summary>
		/// <param name="from">NetworkRule from which to construct</param>
		public NetworkRule( NetworkRule from):base(from)
		{
      		// Scalar settings are assigned directly, and ParentRuleGroup is shared by reference,
      		// so the copy sits in the same group. Each collection instead goes through its type's
      		// copy constructor, so the copy gets its own collection objects rather than the
      		// source's.
      		ParentRuleGroup 	= from.ParentRuleGroup;
      		State				= from.State		;
			Action 				= from.Action 		;
			Direction			= from.Direction 	;
			OverEthernet		= new OverEthernetCollection(from.OverEthernet);
			MACSRC 				= new MACSRCHostCollection(from.MACSRC) 	;
			MACDST 				= new MACDSTHostCollection(from.MACDST) 	;
            OverIp = new OverIPCollection(from.OverIp);
			Stateful 			= from.Stateful		;
			IPSRC 				= new IPSRCHostCollection(from.IPSRC) 	;
			IPDST 				= new IPDSTHostCollection(from.IPDST) 	;
			PortSRC 			= new SrcPortCollection( from.PortSRC);
			PortDST 			= new DstPortCollection( from.PortDST);
			Name = from.Name;
			Description = from.Description;
		}

		#region MMI Ctors
		/// <summary>
		/// ctor with all important field set
		/// </summary>
		/// <param name="name">name of the new rule</param>
		/// <param name="parentrulegroup">rule group containing the rule</param>
		/// <param name="description">rule description</param>
		public NetworkRule(string name, RuleGroup parentrulegroup, string description)
		{
			// Only the name, group and description are set. Every other field keeps its declared
			// default: outgoing, Stateful Off and empty collections.
			Name						= name;
			ParentRuleGroup 			= parentrulegroup;
			Description					= description;
		}
		#endregion
		#endregion

		#region IXmlGenerable member
		/// fill the object with values stored in XmlNode area
		public override void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			// XmlUtils fills this object from the node first. Each collection then reads its own
			// part of the same node, following the layering that ToXmlCallBack writes.
			XmlUtils.FillObjectFromXml(this , node);


			XmlUtils.CallFromXmlFor(Lid	 , node);
			XmlUtils.CallFromXmlFor(MACSRC , node);
			XmlUtils.CallFromXmlFor(MACDST , node);
			XmlUtils.CallFromXmlFor(OverEthernet	, node);
			// OverEthernet must be loaded before this check, because the check reads its contents.
			// When IP is not among the ethertypes, IPSRC, IPDST, OverIp and the ports keep
			// whatever they held before.
			if (OverXXProtocol.IsOverXX( OverEthernet , Port.ETH_TYPE_IP ) )
			{
				XmlUtils.CallFromXmlFor(IPSRC  , node);
				XmlUtils.CallFromXmlFor(IPDST  , node);
				XmlUtils.CallFromXmlFor(OverIp  , node);
				// Ports are read only for UDP, TCP or ICMP. For ICMP, the same PortSRC and PortDST
				// collections carry the Type and Code values.
				if (OverXXProtocol.IsOverXX( OverIp , Port.IP_UDP  ) ||
					OverXXProtocol.IsOverXX( OverIp , Port.IP_TCP  ) ||
					OverXXProtocol.IsOverXX( OverIp , Port.IP_ICMP ) )

				{
					XmlUtils.CallFromXmlFor(PortSRC , node);
					XmlUtils.CallFromXmlFor(PortDST , node);
				}
			}
		}
		/// Method called by the Xml writer class to obtain an Xml representation of this object
		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			// All attribute writes come before the child ToXml calls, because XmlTextWriter
			// accepts attributes on an element only before its content starts.
			XmlUtils.WriteAttribute(this, "Rank",				Rank					,w);
			XmlUtils.WriteAttribute(this, "Rid",				Rid				, w);
			XmlUtils.WriteAttribute(this, "State",				State			, w);
      		XmlUtils.WriteAttribute(this, "Stateful",			Stateful			, w);
			XmlUtils.WriteAttribute(this, "Action",				Action					, w);
			XmlUtils.WriteAttribute(this, "Direction",			Direction				, w);
			XmlUtils.WriteAttribute(this, "Description",		Description				, w);
			XmlUtils.WriteAttribute(this, "GroupName",			GroupName				, w);

			Lid.ToXml(w);		  
			MACSRC.ToXml(w);		  
			MACDST.ToXml(w);	  
			OverEthernet.ToXml(w);	  
			// These conditions mirror FromXml exactly. IP and port collections that do not apply
			// are left out of the output, so reading it back restores only the layers that were
			// written.
			if (OverXXProtocol.IsOverXX( OverEthernet , Port.ETH_TYPE_IP ) )
			{
				IPSRC.ToXml(w);			  
				IPDST.ToXml(w);
				OverIp.ToXml(w);
				if (OverXXProtocol.IsOverXX( OverIp , Port.IP_UDP  ) ||
					OverXXProtocol.IsOverXX( OverIp , Port.IP_TCP  ) ||
					OverXXProtocol.IsOverXX( OverIp , Port.IP_ICMP )
				   )
				{
					PortSRC.ToXml(w);		  
					PortDST.ToXml(w);
				}
			}			
		}
		#endregion
		/// 
		/// Display the rule in a <see cref="ListViewEx"></see>
		/// 
		/// <param name="list">The list wich will contain the rule.</param>
		/// <param name="filter">Filter Arguments.</param>
		public override void DisplayRule(ListViewEx list,TextBoxSearchArgs filter)
		{
			// A null list is ignored without any error.
			if (list == null) return;

			// Each item is named after a property of this rule, and its second argument sets how
			// the item is treated. Rank is read-only, while most others are editable text.
			ListViewLineEx l = new ListViewLineEx(14,list.Lines,this,
					new Rectangle(0,0,0,20));
				l.Items.Add( new ListViewItemEx("Rank", eItemInfo.ReadOnly ));
				l.Items.Add( new ListViewItemEx("State"		, eItemInfo.Text ));
				l.Items.Add( new ListViewItemEx("Action"		, eItemInfo.Text ));
				l.Items.Add( new ListViewItemEx("Direction"	, eItemInfo.Text ));
				l.Items.Add( new ListViewItemEx("MACSRC"		, eItemInfo.Text ));
				l.Items.Add( new ListViewItemEx("MACDST"		, eItemInfo.Text ));
				l.Items.Add( new ListViewItemEx("OverEthernet", eItemInfo.Text ));

				// e carries forward through the later layers. Once it becomes Unused for a non-IP
				// rule, it stays Unused for the IP, stateful and port items as well.
				eItemInfo e = eItemInfo.Text ;
				if (! OverXXProtocol.IsOverXX( OverEthernet , Port.ETH_TYPE_IP ) )
					e = eItemInfo.Unused;	

				l.Items.Add( new ListViewItemEx("IPSRC"		, e ));
				l.Items.Add( new ListViewItemEx("IPDST"		, e ));
				l.Items.Add( new ListViewItemEx("OverIp"	, e ));

				// Example: the ethertypes include IP but OverIp holds only some other protocol.
				// IPSRC, IPDST and OverIp stay Text, while Stateful and both port items become
				// Unused.
				if ( !OverXXProtocol.IsOverXX( OverIp , Port.IP_ICMP ) &&
					 !OverXXProtocol.IsOverXX( OverIp , Port.IP_TCP  ) &&
					 !OverXXProtocol.IsOverXX( OverIp , Port.IP_UDP  ) )
					e = eItemInfo.Unused;	


				// Stateful gets the same flag as the ports, so it is editable only for TCP, UDP or
				// ICMP rules.
				l.Items.Add( new ListViewItemEx("Stateful"	, e ));


				// If OverIp includes ICMP, this branch is taken even when TCP or UDP are also
				// present, and the port collections appear as Type and Code.
				if (OverXXProtocol.IsOverXX( OverIp , Port.IP_ICMP ))
				{
					l.Items.Add( new ListViewItemEx("Type"	, e ));
					// Only the first Type entry's iPort1 is examined. With no entries, i stays 0.
					int i = 0;
					if (Type.Count>0)
						i = Type[0].iPort1;
					// Code stays usable only when that first value is one of the listed ones; any
					// other value, or an empty Type, marks Code Unused. This step can only turn e
					// to Unused, so an e that is already Unused never goes back to Text.
					if (Type.Count==0 || (i!=0x03 && i!=0x05 && i!=0x06 && i!=0x09 && i!=0x0B && i!=0x0C && i!=0x1e && i!=0x1f && i!=0x28))
						e = eItemInfo.Unused;		
					l.Items.Add( new ListViewItemEx("Code"		, e ));
				}
				else
				{
					l.Items.Add( new ListViewItemEx("PortSRC"	, e ));
					l.Items.Add( new ListViewItemEx("PortDST"	, e ));
				}
				// Lid, Description and GroupName are editable text whatever the protocol layers
				// hold.
				l.Items.Add( new ListViewItemEx("Lid"		, eItemInfo.Text ));			  
				l.Items.Add( new ListViewItemEx("Description", eItemInfo.Text ));			  
				l.Items.Add( new ListViewItemEx("GroupName"	, eItemInfo.Text ));			  

			// The line is drawn in italics when the parent group is disabled. The rule's own State
			// does not affect this.
			if (ParentRuleGroup != null && ParentRuleGroup.State == eState.Disabled)
				l.Italic = true;

		}
	}
}
