/*
 * Holds the static lookup tables that turn Ethernet type values, IP protocol numbers and ICMP type
 * values into display text, and describes one user-defined network service with a name,
 * description, protocol and source and destination port collections. The static constructor calls
 * InitProtocolList once, which fills the three shared Hashtables before any static member or
 * instance is used; OverEthernetList, OverIpList and Types then hand out those same tables.
 * Instances are built directly, copied by FromService through the copy constructor, created from a
 * Type by FromServiceType, or parsed from a tab-separated line by FromString, and these three
 * factories log any exception and return null instead of throwing.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Diagnostics;
using System.Reflection;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Drawing;
using DalsaVio._Utils;
using DalsaVio._Controls;

namespace DalsaVio.VelraBex._Types
{
	#region Checked
	/// <summary>
	/// Sealed, so every instance the factories below produce through Activator is exactly a
	/// NetworkService, and GetType() in FromService always yields this class.
	/// </summary>
	public sealed class NetworkService
	{
		#region Types and Codes over Ethernet II and IP
		/// <summary>
		/// Keyed by boxed ushort Ethernet type values, each mapped to a string that begins with the
		/// hex value or hex range, then '/', then a label. Because the keys are boxed ushorts, a
		/// lookup with an int of the same value finds nothing: a boxed int never equals a boxed
		/// ushort, so callers must cast to ushort first, e.g. OverEthernetList[(ushort)0x0800].
		/// </summary>
		private static Hashtable	_OverEthernetList;
		/// <summary>
		/// Keyed by boxed ushort IP protocol numbers 0 to 136, each mapped to text mostly shaped as
		/// "abbreviation/long name". As with the Ethernet table, only a ushort key matches, so a
		/// protocol byte read from a header must be cast to ushort before the lookup.
		/// </summary>
		private static Hashtable	_OverIpList;

		/// <summary>
		/// Returns the shared table itself, not a copy, so an entry a caller adds or removes is
		/// seen by every other user of this class for the rest of the process.
		/// </summary>
		public static Hashtable OverEthernetList
		{
			get {return (_OverEthernetList);}
		}

		/// <summary>
		/// Same sharing as OverEthernetList: the one Hashtable filled in InitProtocolList is handed
		/// out on every call.
		/// </summary>
		public static Hashtable OverIpList
		{
			get {return (_OverIpList);}
		}

		#region Protocols used as Eth. 2 payload
		/// <summary>
		/// Builds all three lookup tables in a fixed order: IP protocols, then Ethernet types, then
		/// ICMP types with their codes. It is called only from the static constructor, so it runs
		/// once per process. If any Add here threw on a repeated key, the static constructor would
		/// fail and every later use of the class would raise TypeInitializationException.
		/// </summary>
		static private void	InitProtocolList()
		{
			// Skips the IP and Ethernet tables only when both already exist. If just one existed,
			// both would be rebuilt from scratch, and the ICMP table keeps its own separate guard
			// further down.
			if (_OverEthernetList != null &&
				_OverIpList != null)
				return;

			// Each entry is added with Add, so a protocol number written twice in this block would
			// throw ArgumentException instead of quietly replacing the earlier text.
			_OverIpList		= new Hashtable();
			#region Initialisable
			{
				// The keys are IP protocol field values. For example, a header protocol byte of 6,
				// cast to ushort, finds "TCP/Transmission Control", and 17 finds "UDP/User
				// Datagram".
				_OverIpList.Add((ushort)0, "HOPOPT/IPv6 Hop-by-Hop Option" 	         );                           
				_OverIpList.Add((ushort)1, "ICMP/Internet Control Message" 	         ); /* Defined in https://www.iana.org/assignments/icmp-parameters/icmp-parameters.xhtml */
				_OverIpList.Add((ushort)2, "IGMP/Internet Group Management" 	     );     
				_OverIpList.Add((ushort)3, "GGP/Gateway-to-Gateway"			         );        
				_OverIpList.Add((ushort)4, "IP/IP in IP encapsulation" 		         );                 
				_OverIpList.Add((ushort)5, "ST/Stream" 		                         );                          
				_OverIpList.Add((ushort)6, "TCP/Transmission Control" 		         );                 
				_OverIpList.Add((ushort)7, "CBT/CBT" 		                         );                          
				_OverIpList.Add((ushort)8, "EGP/Exterior Gateway Protocol" 	         );                 
				_OverIpList.Add((ushort)9, "IGP/any private interior gateway" 	     ); //  (used by Cisco for their IGRP)                                        
				_OverIpList.Add((ushort)10, "BBN-RCC-MON/BBN RCC Monitoring" 	     );     
				_OverIpList.Add((ushort)11, "NVP-II/Network Voice Protocol" 	     );     
				_OverIpList.Add((ushort)12, "PUP/PUP" 		                         );                          
				_OverIpList.Add((ushort)13, "ARGUS/ARGUS" 	                         );                          
				_OverIpList.Add((ushort)14, "EMCON/EMCON" 	                         );                          
				_OverIpList.Add((ushort)15, "XNET/Cross Net Debugger" 		         );                 
				_OverIpList.Add((ushort)16, "CHAOS/Chaos" 	                         );                          
				_OverIpList.Add((ushort)17, "UDP/User Datagram" 	                 );                          
				_OverIpList.Add((ushort)18, "MUX/Multiplexing" 	                     );                          
				_OverIpList.Add((ushort)19, "DCN-MEAS/DCN Measurement Subsystems" 	 );          
				_OverIpList.Add((ushort)20, "HMP/Host Monitoring" 	                 );                          
				_OverIpList.Add((ushort)21, "PRM/Packet Radio Measurement"	         );                 
				_OverIpList.Add((ushort)22, "XNS-IDP/XEROX NS IDP" 		             );                  
				_OverIpList.Add((ushort)23, "TRUNK-1/Trunk-1" 		                 );                          
				_OverIpList.Add((ushort)24, "TRUNK-2/Trunk-2" 		                 );                          
				_OverIpList.Add((ushort)25, "LEAF-1/Leaf-1" 		                 );                          
				_OverIpList.Add((ushort)26, "LEAF-2/Leaf-2" 		                 );                          
				_OverIpList.Add((ushort)27, "RDP/Reliable Data Protocol" 	         );                 
				_OverIpList.Add((ushort)28, "IRTP/Internet Reliable Transaction" 	 );          
				_OverIpList.Add((ushort)29, "ISO-TP4/ISO Transport Protocol Class 4" );
				_OverIpList.Add((ushort)30, "NETBLT/Bulk Data Transfer Protocol" 	 );          
				_OverIpList.Add((ushort)31, "MFE-NSP/MFE Network Services Protocol"  );
				_OverIpList.Add((ushort)32, "MERIT-INP/MERIT Internodal Protocol" 	 );          
				_OverIpList.Add((ushort)33, "SEP/Sequential Exchange Protocol" 	     );                  
				_OverIpList.Add((ushort)34, "3PC/Third Party Connect Protocol" 		 );                 
				_OverIpList.Add((ushort)35, "IDPR/Inter-Domain Policy Routing Protocol");
				_OverIpList.Add((ushort)36, "XTP/XTP" 		                         );                          
				_OverIpList.Add((ushort)37, "DDP/Datagram Delivery Protocol" 		 );                 
				_OverIpList.Add((ushort)38, "IDPR-CMTP/IDPR Control Message Transport Proto"  );
				_OverIpList.Add((ushort)39, "TP++/TP++ Transport Protocol" 		     );                  
				_OverIpList.Add((ushort)40, "IL/IL Transport Protocol" 		         );                 
				// Some entries have nothing after the slash, so code that splits on '/' to get a
				// long name must handle an empty second part.
				_OverIpList.Add((ushort)41, "IPv6/" 		                         );                          
				_OverIpList.Add((ushort)42, "SDRP/Source Demand Routing Protocol" 	 );                  
				_OverIpList.Add((ushort)43, "IPv6-Route/Routing Header for IPv6" 	 );                  
				_OverIpList.Add((ushort)44, "IPv6-Frag/Fragment Header for IPv6" 	 );                  
				_OverIpList.Add((ushort)45, "IDRP/Inter-Domain Routing Protocol" 	 );                  
				_OverIpList.Add((ushort)46, "RSVP/Reservation Protocol" 	         );                 
				_OverIpList.Add((ushort)47, "GRE/General Routing Encapsulation" 	 );                  
				_OverIpList.Add((ushort)48, "MHRP/Mobile Host Routing Protocol"  	 );           
				_OverIpList.Add((ushort)49, "BNA/" 	                                 );                          
				_OverIpList.Add((ushort)50, "ESP/Encap Security Payload"  	         );                  
				_OverIpList.Add((ushort)51, "AH/Authentication Header" 	           	 );                
				_OverIpList.Add((ushort)52, "I-NLSP/Integrated Net Layer Security  TUBA");
				_OverIpList.Add((ushort)53, "SWIPE/IP with Encryption" 	             );
				_OverIpList.Add((ushort)54, "NARP/NBMA Address Resolution Protocol" );
				_OverIpList.Add((ushort)55, "MOBILE/IP Mobility" 	                 );                  
				_OverIpList.Add((ushort)56, "TLSP/Transport Layer Security Protocol using Kryptonet key management"  );
				_OverIpList.Add((ushort)57, "SKIP/SKIP" 		                     );                  
				_OverIpList.Add((ushort)58, "IPv6-ICMP/ICMP for IPv6" 		         );                  
				_OverIpList.Add((ushort)59, "IPv6-NoNxt/No Next Header for IPv6" 	 );                  
				_OverIpList.Add((ushort)60, "IPv6-Opts/Destination Options for IPv6" );                  
				// Entries such as this one have no slash at all, so a split on '/' gives a single
				// part holding the whole text.
				_OverIpList.Add((ushort)61, "any host internal protocol"  );
				_OverIpList.Add((ushort)62, "CFTP/CFTP");
				_OverIpList.Add((ushort)63, "any local network"  );
				_OverIpList.Add((ushort)64, "SAT-EXPAK/SATNET and Backroom EXPAK"  );
				_OverIpList.Add((ushort)65, "KRYPTOLAN/"  );
				_OverIpList.Add((ushort)66, "RVD/MIT Remote Virtual Disk Protocol"   );
				_OverIpList.Add((ushort)67, "IPPC/Internet Pluribus Packet Core"  );
				_OverIpList.Add((ushort)68, "any distributed file system"  );
				_OverIpList.Add((ushort)69, "SAT-MON/SATNET Monitoring" 	         );                 
				_OverIpList.Add((ushort)70, "VISA/VISA Protocol"  ); 
				_OverIpList.Add((ushort)71, "IPCV/Internet Packet Core Utility"  );
				_OverIpList.Add((ushort)72, "CPNX/Computer Protocol Network Executive"  );
				_OverIpList.Add((ushort)73, "CPHB/Computer Protocol Heart Beat"  );
				_OverIpList.Add((ushort)74, "WSN/Wang Span Network"  );
				_OverIpList.Add((ushort)75, "PVP/Packet Video Protocol"  );
				_OverIpList.Add((ushort)76, "BR-SAT-MON/Backroom SATNET Monitoring"  );
				_OverIpList.Add((ushort)77, "SUN-ND/SUN ND PROTOCOL-Temporary" );                 
				_OverIpList.Add((ushort)78, "WB-MON/WIDEBAND Monitoring" 	         );                 
				_OverIpList.Add((ushort)79, "WB-EXPAK/WIDEBAND EXPAK" 		         );                 
				_OverIpList.Add((ushort)80, "ISO-IP/ISO Internet Protocol" ); 
				// Several later entries are only a short name with no '/' separator, like the "any
				// ..." entries above.
				_OverIpList.Add((ushort)81, "VMTP" ); 
				_OverIpList.Add((ushort)82, "SECURE-VMTP/SECURE-VMTP" ); 
				_OverIpList.Add((ushort)83, "VINES" ); 
				_OverIpList.Add((ushort)84, "TTP" ); 
				_OverIpList.Add((ushort)85, "NSFNET-IGP/NSFNET-IGP" ); 
				_OverIpList.Add((ushort)86, "DGP/Dissimilar Gateway Protocol"  );
				_OverIpList.Add((ushort)87, "TCF" ); 
				_OverIpList.Add((ushort)88, "EIGRP" ); 
				_OverIpList.Add((ushort)89, "OSPFIGP" ); 
				_OverIpList.Add((ushort)90, "Sprite-RPC/Sprite RPC Protocol" ); 
				_OverIpList.Add((ushort)91, "LARP/Locus Address Resolution Protocol"   );
				_OverIpList.Add((ushort)92, "MTP/Multicast Transport Protocol"   );
				_OverIpList.Add((ushort)93, "AX.25/AX.25 Frames" 	                 );                 
				_OverIpList.Add((ushort)94, "IPIP/IP-within-IP Encapsulation Protocol"  );
				_OverIpList.Add((ushort)95, "MICP/Mobile Internetworking Control Pro."  );
				_OverIpList.Add((ushort)96, "SCC-SP/Semaphore Communications Sec. Pro." );
				_OverIpList.Add((ushort)97, "ETHERIP/Ethernet-within-IP Encapsulation"  );
				_OverIpList.Add((ushort)98, "ENCAP/Encapsulation Header" );
				_OverIpList.Add((ushort)99, "any private encryption scheme"  );
				_OverIpList.Add((ushort)100, "GMTP" ); 
				_OverIpList.Add((ushort)101, "IFMP/Ipsilon Flow Management Protocol" ); 
				_OverIpList.Add((ushort)102, "PNNI/PNNI over IP" 	                 );                 
				_OverIpList.Add((ushort)103, "PIM/Protocol Independent Multicast"  );
				_OverIpList.Add((ushort)104, "ARIS" ); 
				_OverIpList.Add((ushort)105, "SCPS" ); 
				_OverIpList.Add((ushort)106, "QNX" ); 
				// This text holds two slashes, so splitting on the first '/' gives "A" and
				// "N/Active Networks" rather than the abbreviation "A/N".
				_OverIpList.Add((ushort)107, "A/N/Active Networks" ); 
				_OverIpList.Add((ushort)108, "IPComp/IP Payload Compression Protocol" ); 
				_OverIpList.Add((ushort)109, "SNP/Sitara Networks Protocol" ); 
				_OverIpList.Add((ushort)110, "Compaq-Peer/Compaq Peer Protocol"  );
				_OverIpList.Add((ushort)111, "IPX-in-IP" ); 
				_OverIpList.Add((ushort)112, "VRRP/Virtual Router Redundancy Protocol" ); 
				_OverIpList.Add((ushort)113, "PGM/PGM Reliable Transport Protocol"  );
				_OverIpList.Add((ushort)114, "any 0-hop protocol"  );
				_OverIpList.Add((ushort)115, "L2TP/Layer Two Tunneling Protocol"  );
				_OverIpList.Add((ushort)116, "DDX/D-II Data Exchange DDX"  );
				_OverIpList.Add((ushort)117, "IATP/Interactive Agent Transfer Protocol"  );
				_OverIpList.Add((ushort)118, "STP/Schedule Transfer Protocol" ); 
				_OverIpList.Add((ushort)119, "SRP/SpectraLink Radio Protocol" ); 
				_OverIpList.Add((ushort)120, "UTI" ); 
				_OverIpList.Add((ushort)121, "SMP/Simple Message Protocol" ); 
				_OverIpList.Add((ushort)122, "SM" ); 
				_OverIpList.Add((ushort)123, "PTP/Performance Transparency Protocol" ); 
				_OverIpList.Add((ushort)124, "ISIS over IPv4" ); 
				_OverIpList.Add((ushort)125, "FIRE" ); 
				_OverIpList.Add((ushort)126, "CRTP/Combat Radio Transport Protocol"  );
				_OverIpList.Add((ushort)127, "CRUDP/Combat Radio User Datagram"  );
				_OverIpList.Add((ushort)128, "SSCOPMCE" ); 
				_OverIpList.Add((ushort)129, "IPLT" ); 
				_OverIpList.Add((ushort)130, "SPS/Secure Packet Shield"  );
				_OverIpList.Add((ushort)131, "PIPE/Private IP Encapsulation within IP"  );
				_OverIpList.Add((ushort)132, "SCTP/Stream Control Transmission Protocol"  );
				_OverIpList.Add((ushort)133, "FC/Fibre Channel" ); 
				_OverIpList.Add((ushort)134, "RSVP-E2E-IGNORE" ); 
				_OverIpList.Add((ushort)135, "Mobility Header" ); 
				// 136 is the highest key, so protocol numbers from 137 to 255 have no entry and an
				// indexer lookup for them returns null.
				_OverIpList.Add((ushort)136, "UDPLite" ); 
			}
			#endregion Initialisable

			//	 1536       0x0600         XEROX NS IDP
			//	16962     0x4242     PCS Basic Block Protocol
			//	17185     0x4321     THD - Diddle
			//	24579     0x6003     DEC DECNET Phase IV Route
			//	24583     0x6007     DEC LAVC, SCA
			//	24592     0x6010     3Com Corporation
			//	25944     0x6558     Trans Ether Bridging [135]
			//	32773     0x8005     HP Probe
			//	32784     0x8010     Excelan
			//	33079     0x8137     Novell (old) NetWare IPX
			// 
			_OverEthernetList = new  Hashtable();
			#region Initialisable
			{
             // Only the key 0x0004 carries this text; the other values in the range the text names
             // have no key of their own, so looking them up returns null.
             _OverEthernetList.Add((ushort)0x0004, "0000-05DC/IEEE802.3 Length Field " 	                        );
             _OverEthernetList.Add((ushort)0x0101, "0101-01FF/Experimental " 	                                );
             _OverEthernetList.Add((ushort)0x0200, "0200/Xerox PUP protocol - see 0A00 " 	                      );
             _OverEthernetList.Add((ushort)0x0201, "0201/PUP Address Translation - see 0A01 " 	                );
             _OverEthernetList.Add((ushort)0x0400, "0400/Nixdorf " 	                                          );
             _OverEthernetList.Add((ushort)0x0600, "0600/XEROX NS IDP " 	                                      );
             _OverEthernetList.Add((ushort)0x0601, "0601/XNS Address Translation (3Mb only) " 	                );
             _OverEthernetList.Add((ushort)0x0660, "0660/DLOG "                                                );
             _OverEthernetList.Add((ushort)0x0661, "0661/DLOG " 	                                              );
             // The text begins with the key written as four hex digits, so 0x0800 gives "0800/IP".
             // A display can show either the whole string or the part after the first '/'.
             _OverEthernetList.Add((ushort)0x0800, "0800/IP" 	                                                );
             _OverEthernetList.Add((ushort)0x0801, "0801/X.75 Internet " 	                                    );
             _OverEthernetList.Add((ushort)0x0802, "0802/NBS Internet " 	                                      );
             _OverEthernetList.Add((ushort)0x0803, "0803/ECMA Internet " 	                                    );
             _OverEthernetList.Add((ushort)0x0804, "0804/CHAOSnet " 	                                          );
             _OverEthernetList.Add((ushort)0x0805, "0805/X.25 Level 3 " 	                                      );
             _OverEthernetList.Add((ushort)0x0806, "0806/Address resolution protocol "                         );
             _OverEthernetList.Add((ushort)0x0807, "0807/XNS Compatibility " 	                                );
             _OverEthernetList.Add((ushort)0x0808, "0808/Frame Relay ARP (RFC1701) " 	                          );
             _OverEthernetList.Add((ushort)0x081C, "081C/Symbolics Private "                                   );
             _OverEthernetList.Add((ushort)0x0888, "0888-088A/Xyplex " 	                                      );
             _OverEthernetList.Add((ushort)0x0900, "0900/Ungermann-Bass network debugger " 	                  );
             _OverEthernetList.Add((ushort)0x0A00, "0A00/Xerox IEEE802.3 PUP " 	                              );
             _OverEthernetList.Add((ushort)0x0A01, "0A01/Xerox IEEE802.3 PUP Address Translation "             );
             _OverEthernetList.Add((ushort)0x0BAD, "0BAD/Banyan VINES " 	                                      );
             _OverEthernetList.Add((ushort)0x0BAE, "0BAE/Banyan VINES Loopback " 	                            );
             _OverEthernetList.Add((ushort)0x0BAF, "0BAF/Banyan VINES Echo " 	                                );
             _OverEthernetList.Add((ushort)0x1000, "1000/Trailer packet " 	                                    );
             _OverEthernetList.Add((ushort)0x1234, "1234/DCA - Multicast " 	                                  );
             _OverEthernetList.Add((ushort)0x1600, "1600/VALID system protocol "                               );
             _OverEthernetList.Add((ushort)0x1989, "1989/Artificial Horizons (\"Aviator\" dogfight simulator [(ushort)on Sun]) ");
             _OverEthernetList.Add((ushort)0x1995, "1995/Datapoint Corporation (RCL lan protocol) "           );
             _OverEthernetList.Add((ushort)0x3C00, "3C00/3Com NBP virtual circuit datagram (like XNS SPP) not registered ");
             _OverEthernetList.Add((ushort)0x3C01, "3C01/3Com NBP System control datagram not registered " 	  );
             _OverEthernetList.Add((ushort)0x3C02, "3C02/3Com NBP Connect request (virtual cct) not registered ");
             _OverEthernetList.Add((ushort)0x3C03, "3C03/3Com NBP Connect repsonse not registered " 	          );
             _OverEthernetList.Add((ushort)0x3C04, "3C04/3Com NBP Connect complete not registered " 	          );
             _OverEthernetList.Add((ushort)0x3C05, "3C05/3Com NBP Close request (virtual cct) not registered " );
             _OverEthernetList.Add((ushort)0x3C06, "3C06/3Com NBP Close response not registered " 	          );
             _OverEthernetList.Add((ushort)0x3C07, "3C07/3Com NBP Datagram (like XNS IDP) not registered "     );
             _OverEthernetList.Add((ushort)0x3C08, "3C08/3Com NBP Datagram broadcast not registered " 	        );
             _OverEthernetList.Add((ushort)0x3C09, "3C09/3Com NBP Claim NetBIOS name not registered " 	        );
             _OverEthernetList.Add((ushort)0x3C0A, "3C0A/3Com NBP Delete Netbios name not registered " 	      );
             _OverEthernetList.Add((ushort)0x3C0B, "3C0B/3Com NBP Remote adaptor status request not registered ");
             _OverEthernetList.Add((ushort)0x3C0C, "3C0C/3Com NBP Remote adaptor response not registered " 	  );
             _OverEthernetList.Add((ushort)0x3C0D, "3C0D/3Com NBP Reset not registered " 	 	                );
             _OverEthernetList.Add((ushort)0x4242, "4242/PCS Basic Block Protocol "                            );
             _OverEthernetList.Add((ushort)0x424C, "424C/Information Modes Little Big LAN diagnostic "        );
             _OverEthernetList.Add((ushort)0x4321, "4321/THD - Diddle " 	                                      );
             _OverEthernetList.Add((ushort)0x4C42, "4C42/Information Modes Little Big LAN "                   );
             _OverEthernetList.Add((ushort)0x5208, "5208/BBN Simnet Private " 	                              );
             _OverEthernetList.Add((ushort)0x6000, "6000/DEC Unassigned, experimental " 	                    );
             _OverEthernetList.Add((ushort)0x6001, "6001/DEC MOP dump/load "                                   );
             _OverEthernetList.Add((ushort)0x6002, "6002/DEC MOP remote console "                              );
             _OverEthernetList.Add((ushort)0x6003, "6003/DEC DECNET Phase IV route "                           );
             _OverEthernetList.Add((ushort)0x6004, "6004/DEC LAT " 	                                          );
             _OverEthernetList.Add((ushort)0x6005, "6005/DEC diagnostic protocol (at interface initialization?) ");
             _OverEthernetList.Add((ushort)0x6006, "6006/DEC customer protocol "                               );
             _OverEthernetList.Add((ushort)0x6007, "6007/DEC LAVC, SCA "                                       );
             _OverEthernetList.Add((ushort)0x6008, "6008/DEC AMBER " 	                                      );
             _OverEthernetList.Add((ushort)0x6009, "6009/DEC MUMPS "                                           );
             // Range entries are keyed only by their first value. Here 0x6010 finds
             // "6010-6014/3Com Corporation", but 0x6011 through 0x6014 find nothing, because
             // Hashtable matches exact keys and never ranges.
             _OverEthernetList.Add((ushort)0x6010, "6010-6014/3Com Corporation " 	                    );
             _OverEthernetList.Add((ushort)0x6558, "6558/Trans Ether Bridging (RFC1701)"                  );
             _OverEthernetList.Add((ushort)0x6559, "6559/Raw Frame Relay (RFC1701) " 	                     );
             _OverEthernetList.Add((ushort)0x7000, "7000/Ungermann-Bass download "                             );
             _OverEthernetList.Add((ushort)0x7001, "7001/Ungermann-Bass NIUs "                                );
             _OverEthernetList.Add((ushort)0x7002, "7002/Ungermann-Bass diagnostic/loopback " 	              );
             _OverEthernetList.Add((ushort)0x7003, "7003/Ungermann-Bass ??? (NMC to/from UB Bridge) "          );
             _OverEthernetList.Add((ushort)0x7005, "7005/Ungermann-Bass Bridge Spanning Tree "                 );
             // The label itself contains '/', so splitting on every slash would give three parts,
             // "7007", "OS" and "9 Microware"; only a split on the first '/' keeps the label
             // whole.
             _OverEthernetList.Add((ushort)0x7007, "7007/OS/9 Microware " 	                                  );
             _OverEthernetList.Add((ushort)0x7009, "7009/OS/9 Net? " 	                                      );
             _OverEthernetList.Add((ushort)0x7020, "7020-7029/LRT (England) (now Sintrom) "                    );
             _OverEthernetList.Add((ushort)0x7030, "7030/Racal-Interlan " 	                                  );
             _OverEthernetList.Add((ushort)0x7031, "7031/Prime NTS (Network Terminal Service) " 	              );
             _OverEthernetList.Add((ushort)0x7034, "7034/Cabletron " 	                                      );
             _OverEthernetList.Add((ushort)0x8003, "8003/Cronus VLN " 	                                      );
             _OverEthernetList.Add((ushort)0x8004, "8004/Cronus Direct " 	                                  );
             _OverEthernetList.Add((ushort)0x8005, "8005/HP Probe " 	                                          );
             _OverEthernetList.Add((ushort)0x8006, "8006/Nestar " 	                                          );
             _OverEthernetList.Add((ushort)0x8008, "8008/AT&T/Stanford (local use) " 	                      );
             _OverEthernetList.Add((ushort)0x8010, "8010/Excelan " 	                                          );
             _OverEthernetList.Add((ushort)0x8013, "8013/SGI diagnostic type " 	                              );
             _OverEthernetList.Add((ushort)0x8014, "8014/SGI network games " 	                                );
             _OverEthernetList.Add((ushort)0x8015, "8015/SGI reserved type " 	                                );
             _OverEthernetList.Add((ushort)0x8016, "8016/SGI bounce server " 	                                );
             _OverEthernetList.Add((ushort)0x8019, "8019/Apollo DOMAIN " 	                                  );
             _OverEthernetList.Add((ushort)0x802E, "802E/Tymeshare "                                           );
             _OverEthernetList.Add((ushort)0x802F, "802F/Tigan, Inc. "                                         );
             _OverEthernetList.Add((ushort)0x8035, "8035/Reverse addr resolution protocol "                    );
             _OverEthernetList.Add((ushort)0x8036, "8036/Aeonic Systems " 	                                  );
             _OverEthernetList.Add((ushort)0x8037, "8037/IPX (Novell Netware?) "                               );
             _OverEthernetList.Add((ushort)0x8038, "8038/DEC LANBridge " 	                                    );
             _OverEthernetList.Add((ushort)0x8039, "8039/DEC DSM/DDP " 	                                      );
             _OverEthernetList.Add((ushort)0x803A, "803A/DEC Argonaut Console " 	                            );
             _OverEthernetList.Add((ushort)0x803B, "803B/DEC VAXELN " 	                                      );
             _OverEthernetList.Add((ushort)0x803C, "803C/DEC DNS Naming Service "                              );
             _OverEthernetList.Add((ushort)0x803D, "803D/DEC Ethernet Encryption " 	                          );
             _OverEthernetList.Add((ushort)0x803E, "803E/DEC Distributed Time Service " 	                    );
             _OverEthernetList.Add((ushort)0x803F, "803F/DEC LAN Traffic Monitor " 	                          );
             _OverEthernetList.Add((ushort)0x8040, "8040/DEC PATHWORKS DECnet NETBIOS Emulation "              );
             _OverEthernetList.Add((ushort)0x8041, "8041/DEC Local Area System Transport "                     );
             _OverEthernetList.Add((ushort)0x8042, "8042/DEC Unassigned " 	                                  );
             _OverEthernetList.Add((ushort)0x8044, "8044/Planning Research Corp. "                             );
             _OverEthernetList.Add((ushort)0x8046, "8046-8047/AT&T " 	                                      );
             _OverEthernetList.Add((ushort)0x8048, "8048/DEC Availability Manager for Distributed Systems DECamds (but someone at DEC says not) ");
             _OverEthernetList.Add((ushort)0x8049, "8049/ExperData " 	                                        );
             _OverEthernetList.Add((ushort)0x805B, "805B/Stanford V Kernel exp. " 	                          );
             _OverEthernetList.Add((ushort)0x805C, "805C/Stanford V Kernel prod. "                             );
             _OverEthernetList.Add((ushort)0x805D, "805D/Evans & Sutherland " 	                              );
             _OverEthernetList.Add((ushort)0x8060, "8060/Little Machines " 	                                );
             _OverEthernetList.Add((ushort)0x8062, "8062/Counterpoint Computers " 	                          );
             _OverEthernetList.Add((ushort)0x8065, "8065-8066/Univ. of Mass @ Amherst " 	                    );
             _OverEthernetList.Add((ushort)0x8067, "8067/Veeco Integrated Auto. "                              );
             _OverEthernetList.Add((ushort)0x8068, "8068/General Dynamics "                                    );
             _OverEthernetList.Add((ushort)0x8069, "8069/AT&T "                                                );
             _OverEthernetList.Add((ushort)0x806A, "806A/Autophon "                                            );
             _OverEthernetList.Add((ushort)0x806C, "806C/ComDesign "                                           );
             _OverEthernetList.Add((ushort)0x806D, "806D/Compugraphic Corporation "                            );
             _OverEthernetList.Add((ushort)0x806E, "806E-8077/Landmark Graphics Corp. " 	                  );
             _OverEthernetList.Add((ushort)0x807A, "807A/Matra "                                               );
             _OverEthernetList.Add((ushort)0x807B, "807B/Dansk Data Elektronik "                               );
             _OverEthernetList.Add((ushort)0x807C, "807C/Merit Internodal (or Univ of Michigan?) "             );
             _OverEthernetList.Add((ushort)0x807D, "807D-807F/Vitalink Communications "                        );
             _OverEthernetList.Add((ushort)0x8080, "8080/Vitalink TransLAN III Management " 	                );
             _OverEthernetList.Add((ushort)0x8081, "8081-8083/Counterpoint Computers " 	                    );
             _OverEthernetList.Add((ushort)0x8088, "8088-808A/Xyplex " 	                                    );
             _OverEthernetList.Add((ushort)0x809B, "809B/AppleTalk " 	                                      );
             _OverEthernetList.Add((ushort)0x809C, "809C-809E/Datability " 	                                );
             _OverEthernetList.Add((ushort)0x809F, "809F/Spider Systems Ltd. "                                 );
             _OverEthernetList.Add((ushort)0x80A3, "80A3/Nixdorf " 	                                          );
             // Another range keyed by its start: 0x80A4 finds this text, while a frame typed
             // 0x80A5 gets null.
             _OverEthernetList.Add((ushort)0x80A4, "80A4-80B3/Siemens Gammasonics Inc. " 	                    );
             _OverEthernetList.Add((ushort)0x80C0, "80C0-80C3/DCA (Digital Comm. Assoc.) Data Exchange Cluster ");
             _OverEthernetList.Add((ushort)0x80C4, "80C4-80C5/Banyan Systems "                                 );
             _OverEthernetList.Add((ushort)0x80C6, "80C6/Pacer Software "                                      );
             _OverEthernetList.Add((ushort)0x80C7, "80C7/Applitek Corporation " 	                            );
             _OverEthernetList.Add((ushort)0x80C8, "80C8-80CC/Intergraph Corporation " 	                    );
             _OverEthernetList.Add((ushort)0x80CD, "80CD-80CE/Harris Corporation " 	                          );
             _OverEthernetList.Add((ushort)0x80CF, "80CF-80D2/Taylor Instrument " 	                          );
             _OverEthernetList.Add((ushort)0x80D3, "80D3-80D4/Rosemount Corporation " 	                      );
             _OverEthernetList.Add((ushort)0x80D5, "80D5/IBM SNA Services over Ethernet " 	                  );
             _OverEthernetList.Add((ushort)0x80DD, "80DD/Varian Associates "                                   );
             _OverEthernetList.Add((ushort)0x80DE, "80DE-80DF/TRFS (Integrated Solutions Transparent Remote File System) ");
             _OverEthernetList.Add((ushort)0x80E0, "80E0-80E3/Allen-Bradley " 	                              );
             _OverEthernetList.Add((ushort)0x80E4, "80E4-80F0/Datability " 	                                );
             _OverEthernetList.Add((ushort)0x80F2, "80F2/Retix "                                               );
             _OverEthernetList.Add((ushort)0x80F3, "80F3/AppleTalk AARP " 	                                  );
             _OverEthernetList.Add((ushort)0x80F4, "80F4-80F5/Kinetics " 	                                  );
             _OverEthernetList.Add((ushort)0x80F7, "80F7/Apollo Computer "                                     );
             // The order of Add calls does not matter in a Hashtable. 0x8100 keeps its own VLAN
             // text even though the next entry's text names a range from 80FF to 8101, because
             // that entry is stored only under 0x80FF.
             _OverEthernetList.Add((ushort)0x8100, "8100/IEEE 802.1Q VLAN tagging (XXX conflicts) "            );
             _OverEthernetList.Add((ushort)0x80FF, "80FF-8101/Wellfleet Communications (XXX conflicts) "       );
             _OverEthernetList.Add((ushort)0x8102, "8102/Wellfleet; BOFL (Breath OF Life) pkts [(ushort)every 5-10 secs.] ");
             _OverEthernetList.Add((ushort)0x8103, "8103/Wellfleet Communications "                            );
             _OverEthernetList.Add((ushort)0x8107, "8107-8109/Symbolics Private "                              );
             _OverEthernetList.Add((ushort)0x812B, "812B/Talaris "                                             );
             _OverEthernetList.Add((ushort)0x8130, "8130/Waterloo Microsystems Inc. (XXX which?) "             );
             // The indexer assignment replaces the text that Add just stored, so key 0x8130 ends
             // up mapped to the Hayes text. Using Add here instead would throw ArgumentException
             // on the repeated key.
             _OverEthernetList[(ushort)0x8130] = "8130/Hayes Microcomputers (XXX which?) ";
             _OverEthernetList.Add((ushort)0x8131, "8131/VG Laboratory Systems " 	                          );
             _OverEthernetList.Add((ushort)0x8132, "8132-8137/Bridge Communications "                          );
             // 0x8137 is its own key, separate from the 8132-8137 range entry above, which is
             // stored only under 0x8132.
             _OverEthernetList.Add((ushort)0x8137, "8137/Novell (old) NetWare IPX (ECONFIG E option) "         );
             _OverEthernetList.Add((ushort)0x8138, "8138/Novell, Inc. "                                        );
             _OverEthernetList.Add((ushort)0x8139, "8139-813D/KTI "                                            );
             _OverEthernetList.Add((ushort)0x813F, "813F/M/MUMPS data sharing " 	                            );
             _OverEthernetList.Add((ushort)0x8145, "8145/Vrije Universiteit (NL) Amoeba 4 RPC (obsolete) " 	 );
             _OverEthernetList.Add((ushort)0x8146, "8146/Vrije Universiteit (NL) FLIP (Fast Local Internet Protocol) ");
             _OverEthernetList.Add((ushort)0x8147, "8147/Vrije Universiteit (NL) [(ushort)reserved] " 	 );
             _OverEthernetList.Add((ushort)0x8148, "8148/Logicraft " 	                                        );
             _OverEthernetList.Add((ushort)0x8149, "8149/Network Computing Devices " 	                      );
             _OverEthernetList.Add((ushort)0x814A, "814A/Alpha Micro " 	                                      );
             _OverEthernetList.Add((ushort)0x814C, "814C/SNMP over Ethernet (see RFC1089) " 	                  );
             _OverEthernetList.Add((ushort)0x814D, "814D-814E/BIIN " 	 	                                    );
             _OverEthernetList.Add((ushort)0x814F, "814F/Technically Elite Concepts " 	                      );
             _OverEthernetList.Add((ushort)0x8150, "8150/Rational Corp " 	                                    );
             _OverEthernetList.Add((ushort)0x8151, "8151-8153/Qualcomm " 	                                    );
             _OverEthernetList.Add((ushort)0x815C, "815C-815E/Computer Protocol Pty Ltd " 	                  );
             _OverEthernetList.Add((ushort)0x8164, "8164-8166/Charles River Data Systems " 	                  );
             _OverEthernetList.Add((ushort)0x817D, "817D/Protocol Engines XTP " 	                            );
             _OverEthernetList.Add((ushort)0x817E, "817E/SGI/Time Warner prop. "                               );
             _OverEthernetList.Add((ushort)0x8180, "8180/HIPPI-FP encapsulation " 	                          );
             _OverEthernetList.Add((ushort)0x8181, "8181/Scheduled Transfer STP, HIPPI-ST "                    );
             _OverEthernetList.Add((ushort)0x8182, "8182-8183/Reserved for HIPPI-6400 " 	                    );
             _OverEthernetList.Add((ushort)0x8184, "8184-818C/SGI prop. " 	                                  );
             _OverEthernetList.Add((ushort)0x818D, "818D/Motorola "                                            );
             _OverEthernetList.Add((ushort)0x8191, "8191/PowerLAN NetBIOS/NetBEUI (PC) "                       );
             _OverEthernetList.Add((ushort)0x819A, "819A-81A3/RAD Network Devices " 	                        );
             _OverEthernetList.Add((ushort)0x81B7, "81B7-81B9/Xyplex " 	                                    );
             _OverEthernetList.Add((ushort)0x81CC, "81CC-81D5/Apricot Computers " 	                          );
             _OverEthernetList.Add((ushort)0x81D6, "81D6-81DD/Artisoft Lantastic " 	                          );
             _OverEthernetList.Add((ushort)0x81E6, "81E6-81EF/Polygon " 	                                    );
             _OverEthernetList.Add((ushort)0x81F0, "81F0-81F2/Comsat Labs " 	                                );
             _OverEthernetList.Add((ushort)0x81F3, "81F3-81F5/SAIC " 	                                      );
             _OverEthernetList.Add((ushort)0x81F6, "81F6-81F8/VG Analytical " 	                              );
             _OverEthernetList.Add((ushort)0x8203, "8203-8205/QNX Software Systems Ltd. " 	                  );
             _OverEthernetList.Add((ushort)0x8221, "8221-8222/Ascom Banking Systems " 	                      );
             _OverEthernetList.Add((ushort)0x823E, "823E-8240/Advanced Encryption Systems " 	                );
             _OverEthernetList.Add((ushort)0x8263, "8263-826A/Charles River Data Systems " 	                );
             _OverEthernetList.Add((ushort)0x827F, "827F-8282/Athena Programming " 	                        );
             _OverEthernetList.Add((ushort)0x829A, "829A-829B/Inst Ind Info Tech " 	                          );
             _OverEthernetList.Add((ushort)0x829C, "829C-82AB/Taurus Controls " 	                            );
             _OverEthernetList.Add((ushort)0x82AC, "82AC-8693/Walker Richer & Quinn " 	                      );
             _OverEthernetList.Add((ushort)0x8390, "8390/Accton Technologies (unregistered) "                  );
             _OverEthernetList.Add((ushort)0x852B, "852B/Talaris multicast " 	                                );
             _OverEthernetList.Add((ushort)0x8582, "8582/Kalpana "                                             );
             _OverEthernetList.Add((ushort)0x8694, "8694-869D/Idea Courier " 	                                );
             _OverEthernetList.Add((ushort)0x869E, "869E-86A1/Computer Network Tech " 	                        );
             _OverEthernetList.Add((ushort)0x86A3, "86A3-86AC/Gateway Communications " 	                      );
             _OverEthernetList.Add((ushort)0x86DB, "86DB/SECTRA " 	                                          );
             _OverEthernetList.Add((ushort)0x86DD, "86DD/IPv6" 	                                              );
             _OverEthernetList.Add((ushort)0x86DE, "86DE/Delta Controls " 	                                  );
             _OverEthernetList.Add((ushort)0x86DF, "86DF/ATOMIC " 	                                          );
             _OverEthernetList.Add((ushort)0x86E0, "86E0-86EF/Landis & Gyr Powers " 	                        );
             _OverEthernetList.Add((ushort)0x8700, "8700-8710/Motorola " 	                                  );
             _OverEthernetList.Add((ushort)0x8739, "8739/Control Technology Inc. RDP Without IP "              );
             _OverEthernetList.Add((ushort)0x873A, "873A/Control Technology Inc. Mcast Industrial Ctrl Proto. "  );
             _OverEthernetList.Add((ushort)0x873B, "873B-873C/Control Technology Inc. Proprietary " 	          );
             // The label holds "TCP/IP", so only a split on the first '/' keeps it intact.
             _OverEthernetList.Add((ushort)0x876B, "876B/TCP/IP Compression (RFC1701) " 	                      );
             _OverEthernetList.Add((ushort)0x876C, "876C/IP Autonomous Systems (RFC1701) " 	                  );
             _OverEthernetList.Add((ushort)0x876D, "876D/Secure Data (RFC1701) " 	                            );
             _OverEthernetList.Add((ushort)0x8808, "8808/802.3x flow control packet " 	                      );
             _OverEthernetList.Add((ushort)0x880B, "880B/PPP (obsolete by PPPOE) " 	                          );
             _OverEthernetList.Add((ushort)0x8820, "8820/Hitachi Cable (Optoelectronic Systems Laboratory) "   );
             _OverEthernetList.Add((ushort)0x8847, "8847/MPLS Unicast " 	                                      );
             _OverEthernetList.Add((ushort)0x8848, "8848/MPLS Multicast " 	                                  );
             _OverEthernetList.Add((ushort)0x8856, "8856/Axis Communications AB proprietary bootstrap/config ");
             _OverEthernetList.Add((ushort)0x8863, "8863/PPP Over Ethernet Discovery Stage " 	                );
             _OverEthernetList.Add((ushort)0x8864, "8864/PPP Over Ethernet Session Stage " 	                  );
             _OverEthernetList.Add((ushort)0x8888, "8888/HP LanProbe test? " 	                                );
             _OverEthernetList.Add((ushort)0x9000, "9000/Loopback: used to test interfaces "                   );
             _OverEthernetList.Add((ushort)0x9001, "9001/3Com (Formerly Bridge Communications), XNS Systems Management ");
             _OverEthernetList.Add((ushort)0x9002, "9002/3Com (Formerly Bridge Communications), TCP/IP Systems Management ");
             _OverEthernetList.Add((ushort)0x9003, "9003/3Com (Formerly Bridge Communications), loopback detection ");
             _OverEthernetList.Add((ushort)0xAAAA, "AAAA/DECNET? Used by VAX 6220 DEBNI "                      );
             _OverEthernetList.Add((ushort)0xFAF5, "FAF5/Sonix Arpeggio " 	                                  );
             _OverEthernetList.Add((ushort)0xFF00, "FF00/BBN VITAL-LanBridge cache wakeups " 	                );
             // Key 0xFF00 already holds the VITAL-LanBridge text above, so this range text is
             // stored under 0xFF01, and a lookup of 0xFF00 still returns the earlier entry.
             _OverEthernetList.Add((ushort)0xFF01, "FF00-FF0F/ISC Bunker Ramo " 	                              );
			}
			#endregion Initialisable
			
			// https://www.iana.org/assignments/icmp-parameters/icmp-parameters.xhtml
			//
			if (_TypesTable != null)
				return;

			// Keyed by eICMPTypes enum values, not by numbers, so a caller holding a raw ICMP type
			// byte must first convert it to eICMPTypes; a boxed int or byte key would not match an
			// enum key.
			_TypesTable = new Hashtable();

			// One local is reused for every entry. Each entry gets a new TypesMap instance, so no
			// two table values share a TypesMap or its CodesTable.
			TypesMap	theType;

			// Each TypesMap pairs a display name and a Type with the ICMP type number, here 0 for
			// Echo Reply. Types with no code list get no CodesTable assigned in this method.
			theType = new TypesMap("Echo Reply", typeof(eICMPEchoReply), 0);
			// Type numbers 1, 2, 7 and 19 to 29 get no entry here, so a lookup for them returns
			// null.
			_TypesTable.Add(eICMPTypes.EchoReply, theType);
 
			theType = new TypesMap("Destination Unreachable", typeof(eICMPDestinationUnreachable), 3);
			// For this type, the code values 0 to 15 are added in order, so each list index
			// happens to equal its code. The Router Advertisement list below shows that this does
			// not hold in general.
			theType.CodesTable = new ArrayList();
			theType.CodesTable.Add(new CodesMap(0, "Net Unreachable") );
			theType.CodesTable.Add(new CodesMap(1, "Host Unreachable") );
			theType.CodesTable.Add(new CodesMap(2, "Protocol Unreachable") );
			theType.CodesTable.Add(new CodesMap(3, "Port Unreachable") );
			theType.CodesTable.Add(new CodesMap(4, "Fragmentation Needed and Don't Fragment was Set") );
			theType.CodesTable.Add(new CodesMap(5, "Source Route Failed") );
			theType.CodesTable.Add(new CodesMap(6, "Destination Network Unknown") );
			theType.CodesTable.Add(new CodesMap(7, "Destination Host Unknown") );
			theType.CodesTable.Add(new CodesMap(8, "Source Host Isolated") );
			theType.CodesTable.Add(new CodesMap(9, "Communication with Destination Network is Administratively Prohibited") );
			theType.CodesTable.Add(new CodesMap(10, "Communication with Destination Host is Administratively Prohibited") );
			theType.CodesTable.Add(new CodesMap(11, "Destination Network Unreachable for Type of Service") );
			theType.CodesTable.Add(new CodesMap(12, "Destination Host Unreachable for Type of Service") );
			theType.CodesTable.Add(new CodesMap(13, "Communication Administratively Prohibited") );
			theType.CodesTable.Add(new CodesMap(14, "Host Precedence Violation") );
			theType.CodesTable.Add(new CodesMap(15, "Precedence cutoff in effect") );
			// The TypesMap is stored only after its CodesTable is filled, so any reader of this
			// entry sees the complete code list.
			_TypesTable.Add(eICMPTypes.DestinationUnreachable, theType);
 
			theType = new TypesMap("Source Quench", typeof(eICMPSourceQuench), 4);
			_TypesTable.Add(eICMPTypes.SourceQuench, theType);
 
			theType = new TypesMap("Redirect", typeof(eICMPRedirect), 5);
			theType.CodesTable = new ArrayList();
			theType.CodesTable.Add(new CodesMap(0, "Redirect Datagram for the Network (or subnet)") );
			theType.CodesTable.Add(new CodesMap(1, "Redirect Datagram for the Host") );
			theType.CodesTable.Add(new CodesMap(2, "Redirect Datagram for the Type of Service and Network") );
			theType.CodesTable.Add(new CodesMap(3, "Redirect Datagram for the Type of Service and Host") );
			_TypesTable.Add(eICMPTypes.Redirect, theType);
 
			theType = new TypesMap("Alternate Host Address", typeof(eICMPAlternateHostAddress), 6);
			theType.CodesTable = new ArrayList();
			theType.CodesTable.Add(new CodesMap(0, "Alternate Address for Host") );
			_TypesTable.Add(eICMPTypes.AlternateHostAddress, theType);
 
			theType = new TypesMap("Echo", typeof(eICMPEcho), 8);
			_TypesTable.Add(eICMPTypes.Echo, theType);
 
			theType = new TypesMap("Router Advertisement", typeof(eICMPRouterAdvertisement), 9);
			theType.CodesTable = new ArrayList();
			theType.CodesTable.Add(new CodesMap(0, "Normal router advertisement") );
			// The codes here are 0 and 16, so this entry sits at list index 1 while its code is
			// 16. A caller must match on the code each CodesMap was built with, not use the
			// received code as an index into CodesTable.
			theType.CodesTable.Add(new CodesMap(16, "Does not route common traffic") );
			_TypesTable.Add(eICMPTypes.RouterAdvertisement, theType);
 
			theType = new TypesMap("Router Selection", typeof(eICMPRouterSelection), 10);
			_TypesTable.Add(eICMPTypes.RouterSelection, theType);
 
			theType = new TypesMap("Time Exceeded", typeof(eICMPTimeExceeded), 11);
			theType.CodesTable = new ArrayList();
			theType.CodesTable.Add(new CodesMap(0, "Time to Live exceeded in Transit") );
			theType.CodesTable.Add(new CodesMap(1, "Fragment Reassembly Time Exceeded") );
			_TypesTable.Add(eICMPTypes.TimeExceeded, theType);
 
			theType = new TypesMap("Parameter Problem", typeof(eICMPParameterProblem), 12);
			theType.CodesTable = new ArrayList();
			theType.CodesTable.Add(new CodesMap(0, "Pointer indicates the error") );
			theType.CodesTable.Add(new CodesMap(1, "Missing a Required Option") );
			theType.CodesTable.Add(new CodesMap(2, "Bad Length") );
			_TypesTable.Add(eICMPTypes.ParameterProblem, theType);
 
			theType = new TypesMap("Timestamp", typeof(eICMPTimestamp), 13);
			_TypesTable.Add(eICMPTypes.Timestamp, theType);
			 
			theType = new TypesMap("Timestamp Reply", typeof(eICMPTimestampReply), 14);
			_TypesTable.Add(eICMPTypes.TimestampReply, theType);
 
			theType = new TypesMap("Information Request", typeof(eICMPInformationRequest), 15);
			_TypesTable.Add(eICMPTypes.InformationRequest, theType);
 
			theType = new TypesMap("Information Reply", typeof(eICMPInformationReply), 16);
			_TypesTable.Add(eICMPTypes.InformationReply, theType);
 
			theType = new TypesMap("Address Mask Request", typeof(eICMPAddressMaskRequest), 17);
			_TypesTable.Add(eICMPTypes.AddressMaskRequest, theType);
 
			theType = new TypesMap("Address Mask Reply", typeof(eICMPAddressMaskReply), 18);
			_TypesTable.Add(eICMPTypes.AddressMaskReply, theType);
 
			// Types 30 and up follow a gap after 18; each one is still keyed by its own eICMPTypes
			// value, not by its position in the table.
			theType = new TypesMap("Traceroute", typeof(eICMPTraceroute), 30);
			theType.CodesTable = new ArrayList();
			theType.CodesTable.Add(new CodesMap(0, "Outbound Packet successfully forwarded") );
			theType.CodesTable.Add(new CodesMap(1, "No route for Outbound Packet") );
			_TypesTable.Add(eICMPTypes.Traceroute, theType);
			 
			// This is the longest code list after Destination Unreachable, with twelve codes
			// numbered 0 to 11 in order.
			theType = new TypesMap("Datagram Conversion Error", typeof(eICMPDatagramConversionError), 31);
			theType.CodesTable = new ArrayList();
			theType.CodesTable.Add(new CodesMap(0, "Unknown/unspecified error") );
			theType.CodesTable.Add(new CodesMap(1, "Don't Convert option present") );
			theType.CodesTable.Add(new CodesMap(2, "Unknown mandatory option present") );
			theType.CodesTable.Add(new CodesMap(3, "Known unsupported option present") );
			theType.CodesTable.Add(new CodesMap(4, "Unsupported transport protocol") );
			theType.CodesTable.Add(new CodesMap(5, "Overall length exceeded") );
			theType.CodesTable.Add(new CodesMap(6, "IP header length exceeded") );
			theType.CodesTable.Add(new CodesMap(7, "Transport protocol > 255") );
			theType.CodesTable.Add(new CodesMap(8, "Port conversion out of range") );
			theType.CodesTable.Add(new CodesMap(9, "Transport header length exceeded") );
			theType.CodesTable.Add(new CodesMap(10, "32 Bit Rollover missing and ACK set") );
			theType.CodesTable.Add(new CodesMap(11, "Unknown mandatory transport option present") );
			_TypesTable.Add(eICMPTypes.DatagramConversionError, theType);
 
			theType = new TypesMap("Mobile Host Redirect", typeof(eICMPMobileHostRedirect), 32);
			_TypesTable.Add(eICMPTypes.MobileHostRedirect, theType);
 
			theType = new TypesMap("IPv6 Where-Are-You", typeof(eICMPIPv6WhereAreYou), 33);
			_TypesTable.Add(eICMPTypes.IPv6WhereAreYou, theType);
 
			theType = new TypesMap("IPv6 I-Am-Here", typeof(eICMPIPv6IAmHere), 34);
			_TypesTable.Add(eICMPTypes.IPv6IAmHere, theType);
 
			theType = new TypesMap("Mobile Registration Request", typeof(eICMPMobileRegistrationRequest), 35);
			_TypesTable.Add(eICMPTypes.MobileRegistrationRequest, theType);
 
			theType = new TypesMap("Mobile Registration Reply", typeof(eICMPMobileRegistrationReply), 36);
			_TypesTable.Add(eICMPTypes.MobileRegistrationReply, theType);
 
			theType = new TypesMap("Domain Name Request", typeof(eICMPDomainNameRequest), 37);
			_TypesTable.Add(eICMPTypes.DomainNameRequest, theType);
 
			theType = new TypesMap("Domain Name Reply", typeof(eICMPDomainNameReply), 38);
			_TypesTable.Add(eICMPTypes.DomainNameReply, theType);
 
			theType = new TypesMap("SKIP", typeof(eICMPSKIP), 39);
			_TypesTable.Add(eICMPTypes.SKIP, theType);
 
			// Photuris is the last type added. Its six codes, 0 to 5, are added in order, so each
			// list index matches its code.
			theType = new TypesMap("Photuris", typeof(eICMPPhoturis), 40);
			theType.CodesTable = new ArrayList();
			theType.CodesTable.Add(new CodesMap(0, "Bad SPI") );
			theType.CodesTable.Add(new CodesMap(1, "Authentication Failed") );
			theType.CodesTable.Add(new CodesMap(2, "Decompression Failed") );
			theType.CodesTable.Add(new CodesMap(3, "Decryption Failed") );
			theType.CodesTable.Add(new CodesMap(4, "Need Authentication") );
			theType.CodesTable.Add(new CodesMap(5, "Need Authorization") );
			_TypesTable.Add(eICMPTypes.Photuris, theType);
		}

		/// <summary>
		/// The runtime runs this once, before the first static member access or instance creation,
		/// so OverEthernetList, OverIpList and Types are already filled whenever anyone reads them.
		/// </summary>
		static NetworkService()
		{
			InitProtocolList();
		}

		#endregion Protocols in Eth. 2 payload
		#region ICMP Types and Codes
		/// <summary>
		/// Like the other two tables, this one is filled by InitProtocolList and exposed through
		/// Types as the live shared instance.
		/// </summary>
		private static Hashtable	_TypesTable;

		/// <summary>
		/// Returns the same table object on every call, so a caller that changes it changes what
		/// all other callers see.
		/// </summary>
		public static Hashtable Types
		{
			get {return (_TypesTable);}
		}
		#endregion ICMP Types and Codes
		#endregion Types and codes over Ethernet II and IP

		#region Checked
		/// <summary>
		/// With no initializer, this starts at the zero value of eCheckedUnchecked. The copy
		/// constructor does not carry it over, so copies start at that same default.
		/// </summary>
		private eCheckedUnchecked	_Checked;
		/// <summary>
		/// The two image entries and the two display strings in the converter below are given in
		/// the same order, unchecked first and checked second.
		/// </summary>
		[ EnumDisplayControlAttribute(
			new object[]{ StaticImageList.eImages.checkbox_off, StaticImageList.eImages.checkbox_on }, typeof(eCheckedUnchecked), typeof(EnumDisplayControl), false, true, true, true )]
		[ LocalizableEnumTypeConverter( 
			new string[]{ "Unchecked", "Checked" }, typeof(eCheckedUnchecked), typeof(GenericEnumTypeConverter) )]
		public eCheckedUnchecked Checked
		{
			// A plain field accessor. Nothing in this class reads Checked, so any filtering by
			// this flag happens in code that uses the service.
			get {return (_Checked);}
			set	{_Checked = value;}
		}
		#endregion Checked

		#region Parent card
		/// <summary>
		/// Nothing in this class assigns this field, so it stays null until the owning collection
		/// or another caller sets Parent. Instances made by FromString and by the copy constructor
		/// both start with no parent.
		/// </summary>
		private	NetworkServiceCollection	_Parent;

		/// <summary>
		/// Get\Set the collection which owns this service.
		/// </summary>
		public	NetworkServiceCollection	Parent
		{
			get {return (_Parent);}
			set	{_Parent = value;}
		}
		#endregion Parent card

		#region Name
		/// <summary>
		/// Starts as string.Empty, but the parameterless constructor replaces it with "Name". So a
		/// directly built instance shows the placeholder, and FromString then overwrites it with
		/// the parsed service name.
		/// </summary>
		private	string	_Name = string.Empty;

		/// <summary>
		/// User service name.
		/// </summary>
		public	string	Name
		{
			get {return (_Name);}
			set	{_Name = value;}
		}
		#endregion Name

		#region Description
		/// <summary>
		/// Like Name, it is replaced with the placeholder "Description" by the parameterless
		/// constructor. FromString then sets it to the third tab field, or to an empty string when
		/// that field is missing.
		/// </summary>
		private	string	_Description = string.Empty;

		/// <summary>
		/// User service description.
		/// </summary>
		public	string	Description
		{
			get {return (_Description);}
			set	{_Description = value;}
		}
		#endregion Description

		#region Protocol
		/// <summary>
		/// Holds the protocol text exactly as FromString trimmed it, so its case follows the input:
		/// a line with "TCP" stores "TCP", not "tcp".
		/// </summary>
		private	string	_Protocol = string.Empty;
		
		/// <summary>
		/// User service protocol.
		/// </summary>
		public	string	Protocol
		{
			get {return (_Protocol);}
			set	{_Protocol = value;}
		}
		#endregion Protocol

		#region Src Port
		/// <summary>
		/// Every instance gets its own collection from this initializer, including instances made
		/// by the copy constructor, so copies never share port lists with their source.
		/// </summary>
		private	SrcPortCollection	_PortSRC = new SrcPortCollection();
		/// <summary>
		/// user service port
		/// </summary>
		[TypeConverter( typeof(SrcPortCollectionTypeConverter ) ) ]
		public	SrcPortCollection	PortSRC
		{
			get {return (_PortSRC);}
			// The setter accepts any value, including null, and replaces the whole collection
			// rather than merging ports into it.
			set	{_PortSRC = value;}
		}
		#endregion Src Port

		#region Dst Port
		/// <summary>
		/// Like PortSRC, each instance starts with its own empty collection. FromString adds the
		/// same parsed port to both this one and PortSRC.
		/// </summary>
		private	DstPortCollection	_PortDST = new DstPortCollection();
		/// <summary>
			/// user service port
		/// </summary>
		[TypeConverter( typeof(DstPortCollectionTypeConverter ) ) ]
		[Editor(typeof(PortsTypeEditor), typeof(UITypeEditor) )]
		public	DstPortCollection	PortDST
		{
			get {return (_PortDST);}
			// Assigning here swaps the whole collection object. Ports added earlier to the old
			// collection are not moved into the new one.
			set	{_PortDST = value;}
		}
		#endregion Dst Port

		/// <summary>
		/// Sets the visible placeholders "Name" and "Description". Protocol keeps its empty
		/// default, and both port collections start empty.
		/// </summary>
		public NetworkService()
		{
			_Name		= "Name";
			_Description= "Description";
		}

		/// <summary>
		/// Only Name and Description are copied from the source. Protocol, Checked and Parent keep
		/// their defaults, and the port collections are the new empty ones from the field
		/// initializers. This is the constructor that FromService reaches through Activator by
		/// passing one NetworkService argument.
		/// </summary>
		public NetworkService(NetworkService from)
		{
			_Name			= from._Name;
			_Description	= from._Description;
		}

		/// <summary>
		/// Creates an instance of the given Type through its public parameterless constructor and
		/// returns it as a NetworkService.
		/// </summary>
		public static NetworkService FromServiceType(Type type)
		{
			try
			{
				// A null type returns null at once, before Activator is called.
				if (type == null)
					return null;
				// If the type builds fine but is not a NetworkService, the 'as' cast gives null
				// without any exception. A type with no usable parameterless constructor makes
				// Activator throw, which the catch below logs.
				return Activator.CreateInstance(type) as NetworkService;
			}
			catch(Exception e)
			{
				// The exception is reported through the logger in NORMAL mode and not rethrown, so
				// callers only ever see a null result.
				Logger.Instance.ShowException(e, Logger.eLogMode.NORMAL);
			}
			return null;
		}

		/// <summary>
		/// Makes a copy of the given service by calling the constructor that takes one argument of
		/// its runtime type. Because the class is sealed, that is always the copy constructor
		/// above, so the copy gets only Name and Description.
		/// </summary>
		public static NetworkService FromService(NetworkService from)
		{
			try
			{
				// A null 'from' makes GetType throw NullReferenceException. That exception is
				// caught and logged like any other, and the method returns null.
				return Activator.CreateInstance(from.GetType(), new object[]{from}) as NetworkService;
			}
			catch(Exception e)
			{
				Logger.Instance.ShowException(e, Logger.eLogMode.NORMAL);
			}
			return null;
		}

		/// <summary>
		/// Builds a service from a "name TAB port/protocol [TAB description]" line.
		/// Only tcp and udp services are accepted.
		/// </summary>
		public static NetworkService FromString(string sservice)
		{
			// Parses one line shaped as "name TAB port/protocol TAB description". For example,
			// "http\t80/tcp\tWeb" gives Name "http", a port "80" in both PortSRC and PortDST,
			// Protocol "tcp" and Description "Web".
			try
			{
				// All four parts start empty so that any shape the parser rejects leaves the
				// protocol empty, and the tcp/udp test below then returns null.
				string	serviceName		= string.Empty;
				string	servicePort		= string.Empty;
				string	serviceProtocol	= string.Empty;
				string	serviceComment	= string.Empty;

				// Splits only on tab characters, so a line whose fields are separated by spaces
				// stays one field and is rejected. A null line makes Split throw; the catch logs
				// it and the method returns null.
				string[] fields = sservice.Split(new char[]{'\t'});
				if (fields.Length >= 2)
				{
					// A fourth and later tab fields, if present, are ignored.
					serviceName = fields[0];
					if (fields.Length >= 3)
						serviceComment = fields[2];

					// The middle field must split on '/' into exactly two parts. "80/tcp" passes,
					// while "80" or "80/tcp/x" leave the port and protocol empty, so the line is
					// rejected.
					string[] portAndProtocol = fields[1].Split(new char[]{'/'});
					if (portAndProtocol.Length == 2)
					{
						servicePort		= portAndProtocol[0];
						serviceProtocol	= portAndProtocol[1];
					}
				}

				// Trimming happens after the split, so spaces around the tabs or the slash do not
				// matter: " 80 / tcp " still gives the port "80" and the protocol "tcp".
				serviceName		= serviceName.Trim();
				servicePort		= servicePort.Trim();
				serviceProtocol	= serviceProtocol.Trim();
				serviceComment	= serviceComment.Trim();

				// The third argument 'true' makes the comparison ignore case, so "TCP", "Tcp" and
				// "tcp" all count as TCP.
				bool isTcp = string.Compare(serviceProtocol, "tcp", true) == 0;
				bool isUdp = string.Compare(serviceProtocol, "udp", true) == 0;
				// Any protocol other than tcp or udp, including an empty one left by a malformed
				// line, skips this block and the method returns null without logging anything.
				if (isTcp || isUdp)
				{
					// Starts from the parameterless constructor, so the placeholder Name and
					// Description are set first and then overwritten just below.
					NetworkService service = new NetworkService();
					// The same port text is turned into two separate Port objects, one for the
					// source list and one for the destination list. If the Port constructor throws
					// on text such as a non-numeric port, the catch below logs it and returns
					// null.
					service.PortSRC.Add(new Port(servicePort));
					service.PortDST.Add(new Port(servicePort));
					service.Name		= serviceName;
					service.Description	= serviceComment;
					// Stores the trimmed protocol with its original case, not a normalized one.
					service.Protocol	= serviceProtocol;
					return service;
				}
			}
			catch(Exception e)
			{
				// This reports exceptions from splitting, trimming or building the ports. A line
				// that is simply rejected, with no exception, is not logged.
				Logger.Instance.ShowException(e, Logger.eLogMode.NORMAL);
			}
			// Reached both after a logged exception and after a line that is not a valid tcp or
			// udp entry, so a null result does not tell the caller which of the two happened.
			return null;
		}
	}
	#endregion Service
}
