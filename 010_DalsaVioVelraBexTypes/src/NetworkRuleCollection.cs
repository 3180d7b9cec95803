/*
 * Holds the policy's network rules and flattens them into NetworkRuleLite entries for the
 * configuration XML. Depack passes each enabled rule through a chain of private methods, one per
 * field layer: MAC source, MAC destination, ethertype, IP source, IP destination, IP protocol,
 * source port and destination port. Each layer sets its field on one shared NetworkRuleLite, calls
 * the next layer, and then resets that field. An empty layer calls straight through, and the last
 * layer reached stores a copy of the shared object, so the output is the cross product of the
 * rule's entries. ExplicitToConfXml writes those entries, and ImplicitToConfXml writes a fixed set
 * of extra accept entries.
 */
using System;
using System.Collections;
using System.Xml;
using DalsaVio._Utils;
using DalsaVio._Controls;
using DalsaVio._Localization;
using System.ComponentModel;
using System.Resources;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Collection of NetworkRule
	/// </summary>
	public sealed class NetworkRuleCollection : RuleCollection
	{

		/// <summary>
		/// list of NetworkRuleLite
		/// </summary>
		private ArrayList    _depackedrules = new ArrayList();

		#region ctor

		/// <summary>
		/// ctor
		/// </summary>
		public NetworkRuleCollection() :  base()
		{}

			
		/// <summary>
		/// Initialize a new instance of the Collection class with ParentPolicy
		/// </summary>
		/// <param name="parent">Parents Policy<see cref="DalsaVio.VelraBex._Types.skPolicy"/></param>
		public NetworkRuleCollection(skPolicy parent) : base(parent)
		{}

		#endregion

		/// <summary>
		/// it remove the IP Precedence check for the sake of simplification 
		/// ex IP Precedence 1-7 or 1,2,4,8,16,32,64,128 actually do the same and should end 
		/// up in only one rule in the xml file, thusly reducing the size of the interface.conf file
		/// </summary>
		/// <returns></returns>
		public ArrayList Depack()
		{
			// The same list instance is cleared and returned on every call. A list kept from an
			// earlier call is therefore emptied and refilled by the next Depack.
			_depackedrules.Clear();

			try
			{
				// One NetworkRuleLite is shared across all rules. Direction, Action, Rid and Lid
				// are overwritten for each rule, and each depack layer resets the field it set
				// once its call returns.
				NetworkRuleLite nlite = new NetworkRuleLite();
				foreach (NetworkRule nr in this.List )
				{
					// Rules that are disabled, or whose group is disabled, are skipped. An
					// exception while handling one rule is logged, and the loop continues with the
					// next rule.
					try
					{	
						// skip disabled rules						
						if ( nr.State == eState.Disabled || nr.ParentRuleGroup.State == eState.Disabled )
							continue;

						// Direction is stored as the integer value of the enum.
						nlite.Direction		= (int) nr.Direction	;
						nlite.Action			=		nr.Action 	;
						nlite.Rid				=		nr.Rid			;
						nlite.Lid.Lid			=		nr.Lid.Lid		;
						
						this.DepackEthernet( nr , nlite );

					}
					catch (Exception e) {Logger.Instance.ShowException(e);}
				}
			}
			catch (Exception e){ Logger.Instance.ShowException(e);}
			return _depackedrules;
		}

		/// <summary>
		/// With no MAC sources, the rule goes straight to the destination layer with MacSrc left
		/// unset. Otherwise each source is set in turn. Example: 2 sources and 3 destinations give
		/// 6 calls into DepackOverEthernet.
		/// </summary>
		private void DepackEthernet(NetworkRule rule , NetworkRuleLite lite)
		{ 
			try
			{	
				
				if (rule.MACSRC == null || rule.MACSRC.Count <= 0 )
					this.DepackMacDst(rule , lite);
				else
					foreach (Host mac in rule.MACSRC)
					{
						try
						{
							lite.MacSrc = mac;
							DepackMacDst(rule , lite);
							// Resetting after each entry keeps later branches and later rules from
							// inheriting this MAC source.
							lite.MacSrc = null;
						}
						catch (Exception e){ Logger.Instance.ShowException(e);}
					}
			}
			catch (Exception e){ Logger.Instance.ShowException(e);}
		}
 
		/// <summary>
		/// Expands MAC destinations the same way that DepackEthernet expands sources.
		/// </summary>
		private void DepackMacDst(NetworkRule rule , NetworkRuleLite lite)
		{ 
			try
			{
				// Depack MacDst
				if (rule.MACDST == null || rule.MACDST.Count <= 0 )
					this.DepackOverEthernet(rule , lite);
				else
					foreach (Host mac in rule.MACDST)
					{ 
						try
						{
							lite.MacDst = mac;
							DepackOverEthernet(rule , lite);
							lite.MacDst = null;
						}
						catch (Exception e){ Logger.Instance.ShowException(e);}
					}
			}
			catch (Exception e){ Logger.Instance.ShowException(e);}
		}

		/// <summary>
		/// Ethertypes are simplified before expansion. An empty result stores one entry with
		/// OverEthernet unset.
		/// </summary>
		private void DepackOverEthernet(NetworkRule rule , NetworkRuleLite lite)
		{
			try
			{	
				PortsCollection etherttypes = PortsSimplifier.Simplify(rule.OverEthernet);
				if (etherttypes == null || etherttypes.Count <= 0 )
				{
					_depackedrules.Add(new NetworkRuleLite(lite));
				}
				else 
				{
					// When IP is among the simplified ethertypes, only this branch runs:
					// OverEthernet becomes IP with -1 as the second value, and expansion continues
					// into the IP layers. Otherwise one entry is stored per ethertype, and the IP
					// fields are not walked.
					if (OverXXProtocol.IsOverXX( etherttypes , Port.ETH_TYPE_IP ) )
					{ // if ip, do not depack, since ip has stateful and src,
					  // action is that port1 == Port.ETH_TYPE_IP
						try
						{
							lite.OverEthernet = new Port( Port.ETH_TYPE_IP , -1);
							this.DepackIP( rule, lite);
							lite.OverEthernet = null;
						}
						catch (Exception e){ Logger.Instance.ShowException(e);}
					}
					else foreach (Port eth in etherttypes)
						 {
							try
							{
								lite.OverEthernet = eth ;
								_depackedrules.Add(new NetworkRuleLite(lite));
								lite.OverEthernet = null;
							}
							catch (Exception e){ Logger.Instance.ShowException(e);}
						 }
				}
			}
			catch (Exception e){Logger.Instance.ShowException(e);}
		}

		/// <summary>
		/// Expands IP sources the same way as the MAC layers. Each source's call is wrapped, so a
		/// failure for one source does not stop the others.
		/// </summary>
		private void DepackIP(NetworkRule rule , NetworkRuleLite lite)
		{
			try
			{
				if (rule.IPSRC == null || rule.IPSRC.Count <= 0 )
					this.DepackIpDst(rule , lite);
				else
					foreach (Host ip in rule.IPSRC)
					{ 
						try
						{					
							lite.IpSrc  = ip;
							this.DepackIpDst(rule , lite);
							lite.IpSrc  = null;
						}
						catch (Exception e){ Logger.Instance.ShowException(e);}
					}
			}
			catch (Exception e) {Logger.Instance.ShowException(e);}
		}
 
		private void DepackIpDst(NetworkRule rule , NetworkRuleLite lite)
		{
			try
			{
				// Depack IpDst
				if (rule.IPDST == null || rule.IPDST.Count <= 0 )
					this.DepackOverIp(rule , lite);
				else
					foreach (Host ip in rule.IPDST)
					{ 
						try
						{
							lite.IpDst  = ip;
							this.DepackOverIp(rule , lite);
							lite.IpDst  = null;
						}
						catch (Exception e){ Logger.Instance.ShowException(e);}
					}
			}
			catch (Exception e){ Logger.Instance.ShowException(e);}
		}

	
		/// <summary>
		/// The simplified protocols are checked for ICMP, then TCP, then UDP. The first match alone
		/// becomes OverIp, with -1 as the second value. Example: a set holding TCP and UDP is
		/// expanded as TCP only, with ports.
		/// </summary>
		private void DepackOverIp(NetworkRule rule , NetworkRuleLite lite)
		{
			try
			{	
				PortsCollection ip = PortsSimplifier.Simplify(rule.OverIp);
				bool breakpoint = false ;
				if (ip == null || ip.Count <= 0 )
				{
					_depackedrules.Add(new NetworkRuleLite(lite));
				}
				else
				{
					if (OverXXProtocol.IsOverXX( ip , Port.IP_ICMP ) )
					{
						lite.OverIp   = new Port( Port.IP_ICMP , -1);
						// Stateful is copied from the rule only on the branches that go on to the
						// port layers.
						lite.Stateful = rule.Stateful == eOnOff.On ? true : false ;
						breakpoint = true ;
					}
					else if (OverXXProtocol.IsOverXX( ip , Port.IP_TCP ) )
						 {
							lite.OverIp   = new Port( Port.IP_TCP , -1);
							lite.Stateful = rule.Stateful == eOnOff.On ? true : false ;
							breakpoint = true ;

						 }
					else if (OverXXProtocol.IsOverXX( ip , Port.IP_UDP ) )
						 {
							lite.OverIp   = new Port( Port.IP_UDP , -1);
							lite.Stateful = rule.Stateful == eOnOff.On ? true : false ;
							breakpoint = true ;

						 }
					else foreach (Port t in ip)
						 {

							// Any other protocol is stored as one entry per protocol, with no port
							// expansion.
							try
							{
								lite.OverIp = t ;
								_depackedrules.Add(new NetworkRuleLite(lite));
								lite.OverIp = null ;
							}
							catch (Exception e){ Logger.Instance.ShowException(e);}
						 }
				}
				// The flag defers port expansion until after the if-chain, so the ICMP, TCP and
				// UDP cases share one call. OverIp and Stateful are reset once it returns.
				if (breakpoint)
				{
					DepackSrc( rule , rule.PortSRC , rule.PortDST ,  lite);
					lite.OverIp   = null;
					lite.Stateful = false;
				}
			}
			catch (Exception e) {Logger.Instance.ShowException(e);}
		}


		/// <summary>
		/// Source ports are simplified first. With none, the destination layer runs once with
		/// PortSrc unset.
		/// </summary>
		private void DepackSrc(NetworkRule rule , SrcPortCollection src ,DstPortCollection dst , NetworkRuleLite lite)
		{
			try
			{
				PortsCollection portsrc = PortsSimplifier.Simplify(src);
				if (portsrc == null || portsrc.Count <= 0 )
				{ 
					// NO src
					DepackDst(dst , lite);
				}
				else
					foreach (Port  psrc in portsrc )
					{
						try
						{
							lite.PortSrc =  psrc;
							this.DepackDst( dst , lite);
							lite.PortSrc = null;
						}
						catch (Exception e){ Logger.Instance.ShowException(e);}
					}
			}
			catch (Exception e ){ Logger.Instance.ShowException(e);}
		}

		/// <summary>
		/// This is the final layer and has no handler of its own. An exception here reaches
		/// DepackSrc's handler, which logs it and moves to the next source port. Example: 2 source
		/// ports and 3 destination ports add 6 entries.
		/// </summary>
		private void DepackDst(DstPortCollection dst , NetworkRuleLite lite)
		{
			PortsCollection portdst = PortsSimplifier.Simplify(dst);
			if (portdst == null || portdst.Count <= 0 )
			{
				// NO dst
				_depackedrules.Add(new NetworkRuleLite(lite));
			}
			else foreach (Port pdst in  portdst )
				 {
					lite.PortDst =  pdst;
					_depackedrules.Add(new NetworkRuleLite( lite ) );
					lite.PortDst = null;
				}
		}


		/// 
		/// void methode.
		/// 
		public override string NewValidName()
		{
			// Both overloads return an empty string, whatever the input.
			return string.Empty;
		}

		/// <summary>
		/// get the proper name for a new rule.
		/// </summary>
		public override string NewValidName( string name )
		{
			return string.Empty;
		}


		#region CollectionBase override

			#region MMI Methodes

			/// <summary>
			/// return typeof(NetworkRule)
			/// </summary>
			[Browsable(false)]
			public override System.Type Type
			{
				// Tells the base collection the element type it holds.
				get {return  typeof(NetworkRule);}
			}


			#endregion
		#endregion

		/// <summary>
		/// writes the implicit rules : 
		/// Out: nomac, OveEthernet(2048), ovrip(TCP), PortDST(16005) 
		/// Out: nomac, OveEthernet(2048), ovrip(TCP), PortDST(16004) 
		/// Out: nomac, OveEthernet(2048), ovrip(TCP), PortDST(16006) 
		/// In: nomac, OveEthernet(2048), ovrip(TCP), PortSRC(16006) 
		/// Any: nomac, OveEthernet(0x806) 
		/// </summary>
		/// <param name="w"></param>
		public static void ImplicitToConfXml(XmlTextWriter w)
		{
			// Writes five fixed entries, independent of the rules in this collection. Each entry
			// uses a fresh NetworkRuleLite, so no field carries over from one entry to the next.
			// An exception stops the remaining writes and is logged.
			try
			{
				NetworkRuleLite nlite = null;
				nlite = new NetworkRuleLite();
				nlite.Action		= eFirewallAction.Accept;
				nlite.Stateful	= true;
				nlite.Direction	= 0x02;
				nlite.OverEthernet= new Port( Port.ETH_TYPE_IP, -1);
				nlite.OverIp	= new Port(  Port.IP_TCP   , -1);
				nlite.PortDst	= new Port( 16005 , -1);
				nlite.ToConfXml(w);
				nlite = new NetworkRuleLite();
				nlite.Action		= eFirewallAction.Accept;
				nlite.Stateful	= true;
				nlite.Direction	= 0x02;
				nlite.OverEthernet= new Port( Port.ETH_TYPE_IP, -1);
				nlite.OverIp	= new Port(  Port.IP_TCP   , -1);
				nlite.PortDst	= new Port( 16004 , -1);
				nlite.ToConfXml(w);
				nlite = new NetworkRuleLite();
				nlite.Action		= eFirewallAction.Accept;
				nlite.Stateful	= true;
				nlite.Direction	= 0x02;
				nlite.OverEthernet= new Port( Port.ETH_TYPE_IP, -1);
				nlite.OverIp	= new Port(  Port.IP_TCP   , -1);
				nlite.PortDst	= new Port( 16006 , -1);
				nlite.ToConfXml(w);
				nlite = new NetworkRuleLite();
				nlite.Action		= eFirewallAction.Accept;
				nlite.Stateful	= true;
				nlite.Direction	= 0x01;
				nlite.OverEthernet= new Port( Port.ETH_TYPE_IP, -1);
				nlite.OverIp	= new Port(  Port.IP_TCP   , -1);
				nlite.PortSrc	= new Port( 16006 , -1);

				nlite.ToConfXml(w);
				// allow any protocol over Ethernet = 0x806 for arp.
				nlite = new NetworkRuleLite();
				nlite.Action		= eFirewallAction.Accept;
				nlite.Stateful	= false;
				nlite.Direction	= 0x00;
				// Only OverEthernet is set on this entry, with Direction 0 and Stateful off.
				nlite.OverEthernet= new Port( 0x806 , -1);
				nlite.ToConfXml(w);
			}
			catch (Exception er) {Logger.Instance.ShowException(er);}
		}

		/// <summary>
		/// Depacks the collection and then writes each entry. A failing entry is logged and the
		/// rest are still written, and a null result is replaced by an empty list so nothing is
		/// written.
		/// </summary>
		public void ExplicitToConfXml(XmlTextWriter writer)
		{
			try
			{
				System.Collections.ArrayList depackedrules = this.Depack();
				if (depackedrules == null) depackedrules = new System.Collections.ArrayList();				
				foreach(NetworkRuleLite nlite in depackedrules)
				{
					try
					{
						nlite.ToConfXml( writer );	
					}
					catch (Exception e) { Logger.Instance.ShowException(e);}
				}				
			}
			catch (Exception e){Logger.Instance.ShowException(e);}
		}
	}
}
