/*
 * Holds one network service entry of a firewall rule: a name, a description, a protocol string,
 * source and destination port collections, a checked state and a reference to the owning
 * collection. A static constructor fills three shared lookup tables once, before the first use of
 * the class. They map IP protocol numbers to names, Ethernet type codes to names, and ICMP type
 * values to TypesMap objects with their code lists. Three static factories build instances: from a
 * Type, as a copy of another instance through the copy constructor, or by parsing a tab-separated
 * text line. Each factory logs any exception and returns null rather than throwing.
 */
#region Using directives

using System;
using System.IO;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using DalsaVio._Utils;
using DalsaVio._Resources;
using DalsaVio._Controls;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.Ports;

#endregion

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.SKNetworkSecurityComponents.NetworkFirewallRuleMembers
{
    /// <summary>
    /// Instance members describe one service. The static members are shared lookup data that are
    /// built once and the same for every instance.
    /// </summary>
    public class NetworkService
    {
        #region Attributes

        /// <summary>
        /// Starts at the default value of ECheckedUnchecked, because no constructor here assigns
        /// it. Neither the copy constructor nor FromString carries it over.
        /// </summary>
        private ECheckedUnchecked _Checked;

        /// <summary>
        /// Never assigned inside this class. It stays null until a caller sets Parent, so code that
        /// reads it must handle null.
        /// </summary>
        NetworkServiceCollection _Parent;

        /// <summary>
        /// Keyed by boxed UInt16 Ethernet type codes, with text values. Built only by
        /// InitProtocolList and shared by every instance through OverEthernetList.
        /// </summary>
        private static Hashtable _OverEthernetList;

        /// <summary>
        /// Keyed by boxed UInt16 IP protocol numbers from 0 to 136, with text values. Built only by
        /// InitProtocolList.
        /// </summary>
        private static Hashtable _overIPList;

        /// <summary>
        /// Keyed by EicmpType enum values, with TypesMap values. Filled after the other two tables
        /// in the same initialisation pass.
        /// </summary>
        private static Hashtable _TypesTable;

        /// <summary>
        /// The default constructor overwrites this empty initial value with "Name". The copy
        /// constructor with a null source keeps it empty.
        /// </summary>
        private string _Name = string.Empty;

        private string _Description = string.Empty;

        /// <summary>
        /// No constructor sets this. It stays empty unless FromString or a caller assigns it, and
        /// FromString only sets it to text equal to tcp or udp, ignoring case.
        /// </summary>
        private string _Protocol = string.Empty;

        /// <summary>
        /// Created eagerly, so the collection initializer in FromString can Add to it without a
        /// null check. The setter can replace it with any value, including null.
        /// </summary>
        private SourcePortCollection _PortSRC = new SourcePortCollection();

        /// <summary>
        /// Created eagerly like the source collection, and filled in FromString with a Port built
        /// from the same port text.
        /// </summary>
        private DstPortCollection _PortDST = new DstPortCollection();

        #endregion //Attributes

        #region Properties

        /// <summary>
        /// The two resource keys and the two names in the converter are given in the same order,
        /// unchecked first and checked second. Keep both arrays aligned if the enum changes.
        /// </summary>
        [EnumDisplayControl(new string[] { "generic_notification_disabled", "generic_notification_enabled" },
            typeof(EnumDisplayControl), false, true, true, true)]         
        [LocalizableEnumTypeConverter(new string[] { "Unchecked", "Checked"}, typeof(ECheckedUnchecked), typeof(GenericEnumTypeConverter))]
        public ECheckedUnchecked Checked
        {
            get { return _Checked; }
            set { _Checked = value; }
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        public string Protocol
        {
            get { return _Protocol; }
            set { _Protocol = value; }
        }

#pragma warning disable CA2227 // Collection properties should be read only 
        /// <summary>
        /// Writable so that an owner collection or a designer can attach the service. Nothing in
        /// this class keeps the reference in step with the collection's actual contents.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public NetworkServiceCollection Parent
        {
            get { return _Parent; }
            set { _Parent = value; }
        }

        /// <summary>
        /// A setter that replaces the collection drops every port already in it. Code that wants to
        /// add ports should use the existing instance instead.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SRC")]
        [TypeConverter(typeof(SourcePortCollection))]
        public SourcePortCollection PortSRC
        {
            get { return _PortSRC; }
            set { _PortSRC = value; }
        }

        /// <summary>
        /// The editor attribute lets a property grid open a port editor for this collection, and
        /// the type converter turns it to and from display text.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "DST")]
        [TypeConverter(typeof(DstPortCollectionTypeConverter))]
        [Editor(typeof(PortsTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public DstPortCollection PortDST
        {
            get { return _PortDST; }
            set { _PortDST = value; }
        }
#pragma warning restore CA2227 // Collection properties should be read only

        /// <summary>
        /// Returns the live shared table, not a copy. Any change a caller makes through it is seen
        /// by every other user of the class.
        /// </summary>
        public static Hashtable OverEthernetList
        {
            get
            {
                // Never null once the class is in use, because the static constructor fills it
                // before any static member can be read.
                return _OverEthernetList;
            }
        }
        
        /// <summary>
        /// Like OverEthernetList, this hands out the shared IP protocol table itself. Lookups must
        /// use UInt16 keys.
        /// </summary>
        public static Hashtable OverIPList
        {
            get
            {
                return _overIPList;
            }
        }

        /// <summary>
        /// Returns the shared ICMP table. Its keys are EicmpType values, not their byte codes.
        /// </summary>
        public static Hashtable Types
        {
            get
            {
                return _TypesTable;
            }
        }

        #endregion //Properties

        #region Methods

        /// <summary>
        /// The runtime runs this once per application domain, before the first instance is created
        /// or the first static member is reached. That is why the static properties can return the
        /// tables without a null check.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
        static NetworkService()
        {
            InitProtocolList();
        }

        /// <summary>
        /// Fills Name and Description with placeholder text, so a new entry shows something in a
        /// list or grid. Protocol stays empty and both port collections start empty.
        /// </summary>
        public NetworkService()
        {
            _Name = "Name";
            _Description = "Description";
        }

        /// <summary>
        /// Copies only name and description. Protocol, Checked, Parent and the port collections are
        /// not copied: the new instance gets its own empty port collections. FromService calls this
        /// constructor through Activator.
        /// </summary>
        public NetworkService(NetworkService from)
        {   
            // With a null source, both strings stay at their empty initial values, unlike the
            // default constructor, which sets the placeholders "Name" and "Description".
            if (from != null)
            {
                _Name = from._Name;
                _Description = from._Description;
            }
        }

        #region Public methods

        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
        //fonction avec un nombre de lignes assez grandes
        //il semble inutile de la decouper pour ce cas la
        private static void InitProtocolList()
        {
            // Returns early only when both protocol tables exist. In that case it also skips the
            // ICMP table block below, because that block sits after this return. Called only from
            // the static constructor, so on that single call all three fields are still null and
            // everything is built.
            if ((_OverEthernetList != null)
            &&
                (_overIPList != null))
                return;

            #region Init OVER_IP
            // IP protocol numbers. Every key from 0 to 136 is present, so for numbers in that
            // range a lookup never misses.
            _overIPList = new Hashtable();
            // The cast matters: Hashtable matches boxed keys with Equals, and a boxed Int32 never
            // equals a boxed UInt16. Looking up 6 finds nothing, while looking up (UInt16)6 finds
            // the TCP entry.
            _overIPList[(UInt16)0] = "HOPOPT/IPv6 Hop-by-Hop Option";
            _overIPList[(UInt16)1] = "ICMP/Internet Control Message";
            _overIPList[(UInt16)2] = "IGMP/Internet Group Management";
            _overIPList[(UInt16)3] = "GGP/Gateway-to-Gateway";
            _overIPList[(UInt16)4] = "IP/IP in IP encapsulation";
            _overIPList[(UInt16)5] = "ST/Stream";
            _overIPList[(UInt16)6] = "TCP/Transmission Control";
            _overIPList[(UInt16)7] = "CBT/CBT";
            _overIPList[(UInt16)8] = "EGP/Exterior Gateway Protocol";
            _overIPList[(UInt16)9] = "IGP/any private interior gateway";
            _overIPList[(UInt16)10] = "BBN-RCC-MON/BBN RCC Monitoring";
            _overIPList[(UInt16)11] = "NVP-II/Network Voice Protocol";
            _overIPList[(UInt16)12] = "PUP/PUP";
            _overIPList[(UInt16)13] = "ARGUS/ARGUS";
            _overIPList[(UInt16)14] = "EMCON/EMCON";
            _overIPList[(UInt16)15] = "XNET/Cross Net Debugger";
            _overIPList[(UInt16)16] = "CHAOS/Chaos";
            _overIPList[(UInt16)17] = "UDP/User Datagram";
            _overIPList[(UInt16)18] = "MUX/Multiplexing";
            _overIPList[(UInt16)19] = "DCN-MEAS/DCN Measurement Subsystems";
            _overIPList[(UInt16)20] = "HMP/Host Monitoring";
            _overIPList[(UInt16)21] = "PRM/Packet Radio Measurement";
            _overIPList[(UInt16)22] = "XNS-IDP/XEROX NS IDP";
            _overIPList[(UInt16)23] = "TRUNK-1/Trunk-1";
            _overIPList[(UInt16)24] = "TRUNK-2/Trunk-2";
            _overIPList[(UInt16)25] = "LEAF-1/Leaf-1";
            _overIPList[(UInt16)26] = "LEAF-2/Leaf-2";
            _overIPList[(UInt16)27] = "RDP/Reliable Data Protocol";
            _overIPList[(UInt16)28] = "IRTP/Internet Reliable Transaction";
            _overIPList[(UInt16)29] = "ISO-TP4/ISO Transport Protocol Class 4";
            _overIPList[(UInt16)30] = "NETBLT/Bulk Data Transfer Protocol";
            _overIPList[(UInt16)31] = "MFE-NSP/MFE Network Services Protocol";
            _overIPList[(UInt16)32] = "MERIT-INP/MERIT Internodal Protocol";
            _overIPList[(UInt16)33] = "SEP/Sequential Exchange Protocol";
            _overIPList[(UInt16)34] = "3PC/Third Party Connect Protocol";
            _overIPList[(UInt16)35] = "IDPR/Inter-Domain Policy Routing Protocol";
            _overIPList[(UInt16)36] = "XTP/XTP";
            _overIPList[(UInt16)37] = "DDP/Datagram Delivery Protocol";
            _overIPList[(UInt16)38] = "IDPR-CMTP/IDPR Control Message Transport Proto";
            _overIPList[(UInt16)39] = "TP++/TP++ Transport Protocol";
            _overIPList[(UInt16)40] = "IL/IL Transport Protocol";
            // Values usually take the form abbreviation, slash, long name. Here the part after the
            // slash is empty, so splitting this value on the slash gives an empty second part.
            _overIPList[(UInt16)41] = "IPv6/";
            _overIPList[(UInt16)42] = "SDRP/Source Demand Routing Protocol";
            _overIPList[(UInt16)43] = "IPv6-Route/Routing Header for IPv6";
            _overIPList[(UInt16)44] = "IPv6-Frag/Fragment Header for IPv6";
            _overIPList[(UInt16)45] = "IDRP/Inter-Domain Routing Protocol";
            _overIPList[(UInt16)46] = "RSVP/Reservation Protocol";
            _overIPList[(UInt16)47] = "GRE/General Routing Encapsulation";
            _overIPList[(UInt16)48] = "MHRP/Mobile Host Routing Protocol";
            _overIPList[(UInt16)49] = "BNA/";
            _overIPList[(UInt16)50] = "ESP/Encap Security Payload";
            _overIPList[(UInt16)51] = "AH/Authentication Header";
            _overIPList[(UInt16)52] = "I-NLSP/Integrated Net Layer Security  TUBA";
            _overIPList[(UInt16)53] = "SWIPE/IP with Encryption";
            _overIPList[(UInt16)54] = "NARP/NBMA Address Resolution Protocol";
            _overIPList[(UInt16)55] = "MOBILE/IP Mobility";
            _overIPList[(UInt16)56] = "TLSP/Transport Layer Security Protocol using Kryptonet key management";
            _overIPList[(UInt16)57] = "SKIP/SKIP";
            _overIPList[(UInt16)58] = "IPv6-ICMP/ICMP for IPv6";
            _overIPList[(UInt16)59] = "IPv6-NoNxt/No Next Header for IPv6";
            _overIPList[(UInt16)60] = "IPv6-Opts/Destination Options for IPv6";
            // This value has no slash and no abbreviation. Code that splits the values on a slash
            // gets a single part for entries like this one, and for plain names such as 81 or 83.
            _overIPList[(UInt16)61] = "any host internal protocol";
            _overIPList[(UInt16)62] = "CFTP/CFTP";
            _overIPList[(UInt16)63] = "any local network";
            _overIPList[(UInt16)64] = "SAT-EXPAK/SATNET and Backroom EXPAK";
            _overIPList[(UInt16)65] = "KRYPTOLAN/";
            _overIPList[(UInt16)66] = "RVD/MIT Remote Virtual Disk Protocol";
            _overIPList[(UInt16)67] = "IPPC/Internet Pluribus Packet Core";
            _overIPList[(UInt16)68] = "any distributed file system";
            _overIPList[(UInt16)69] = "SAT-MON/SATNET Monitoring";
            _overIPList[(UInt16)70] = "VISA/VISA Protocol";
            _overIPList[(UInt16)71] = "IPCV/Internet Packet Core Utility";
            _overIPList[(UInt16)72] = "CPNX/Computer Protocol Network Executive";
            _overIPList[(UInt16)73] = "CPHB/Computer Protocol Heart Beat";
            _overIPList[(UInt16)74] = "WSN/Wang Span Network";
            _overIPList[(UInt16)75] = "PVP/Packet Video Protocol";
            _overIPList[(UInt16)76] = "BR-SAT-MON/Backroom SATNET Monitoring";
            _overIPList[(UInt16)77] = "SUN-ND/SUN ND PROTOCOL-Temporary";
            _overIPList[(UInt16)78] = "WB-MON/WIDEBAND Monitoring";
            _overIPList[(UInt16)79] = "WB-EXPAK/WIDEBAND EXPAK";
            _overIPList[(UInt16)80] = "ISO-IP/ISO Internet Protocol";
            // Another value with no slash. Display code that expects an abbreviation followed by a
            // long name has to allow for a single part.
            _overIPList[(UInt16)81] = "VMTP";
            _overIPList[(UInt16)82] = "SECURE-VMTP/SECURE-VMTP";
            _overIPList[(UInt16)83] = "VINES";
            _overIPList[(UInt16)84] = "TTP";
            _overIPList[(UInt16)85] = "NSFNET-IGP/NSFNET-IGP";
            _overIPList[(UInt16)86] = "DGP/Dissimilar Gateway Protocol";
            _overIPList[(UInt16)87] = "TCF";
            _overIPList[(UInt16)88] = "EIGRP";
            _overIPList[(UInt16)89] = "OSPFIGP";
            _overIPList[(UInt16)90] = "Sprite-RPC/Sprite RPC Protocol";
            _overIPList[(UInt16)91] = "LARP/Locus Address Resolution Protocol";
            _overIPList[(UInt16)92] = "MTP/Multicast Transport Protocol";
            _overIPList[(UInt16)93] = "AX.25/AX.25 Frames";
            _overIPList[(UInt16)94] = "IPIP/IP-within-IP Encapsulation Protocol";
            _overIPList[(UInt16)95] = "MICP/Mobile Internetworking Control Pro.";
            _overIPList[(UInt16)96] = "SCC-SP/Semaphore Communications Sec. Pro.";
            _overIPList[(UInt16)97] = "ETHERIP/Ethernet-within-IP Encapsulation";
            _overIPList[(UInt16)98] = "ENCAP/Encapsulation Header";
            _overIPList[(UInt16)99] = "any private encryption scheme";
            _overIPList[(UInt16)100] = "GMTP";
            _overIPList[(UInt16)101] = "IFMP/Ipsilon Flow Management Protocol";
            _overIPList[(UInt16)102] = "PNNI/PNNI over IP";
            _overIPList[(UInt16)103] = "PIM/Protocol Independent Multicast";
            _overIPList[(UInt16)104] = "ARIS";
            _overIPList[(UInt16)105] = "SCPS";
            _overIPList[(UInt16)106] = "QNX";
            // This value contains two slashes. Splitting it on a slash gives three parts, not the
            // usual two.
            _overIPList[(UInt16)107] = "A/N/Active Networks";
            _overIPList[(UInt16)108] = "IPComp/IP Payload Compression Protocol";
            _overIPList[(UInt16)109] = "SNP/Sitara Networks Protocol";
            _overIPList[(UInt16)110] = "Compaq-Peer/Compaq Peer Protocol";
            _overIPList[(UInt16)111] = "IPX-in-IP";
            _overIPList[(UInt16)112] = "VRRP/Virtual Router Redundancy Protocol";
            _overIPList[(UInt16)113] = "PGM/PGM Reliable Transport Protocol";
            _overIPList[(UInt16)114] = "any 0-hop protocol";
            _overIPList[(UInt16)115] = "L2TP/Layer Two Tunneling Protocol";
            _overIPList[(UInt16)116] = "DDX/D-II Data Exchange DDX";
            _overIPList[(UInt16)117] = "IATP/Interactive Agent Transfer Protocol";
            _overIPList[(UInt16)118] = "STP/Schedule Transfer Protocol";
            _overIPList[(UInt16)119] = "SRP/SpectraLink Radio Protocol";
            _overIPList[(UInt16)120] = "UTI";
            _overIPList[(UInt16)121] = "SMP/Simple Message Protocol";
            _overIPList[(UInt16)122] = "SM";
            _overIPList[(UInt16)123] = "PTP/Performance Transparency Protocol";
            _overIPList[(UInt16)124] = "ISIS over IPv4";
            _overIPList[(UInt16)125] = "FIRE";
            _overIPList[(UInt16)126] = "CRTP/Combat Radio Transport Protocol";
            _overIPList[(UInt16)127] = "CRUDP/Combat Radio User Datagram";
            _overIPList[(UInt16)128] = "SSCOPMCE";
            _overIPList[(UInt16)129] = "IPLT";
            _overIPList[(UInt16)130] = "SPS/Secure Packet Shield";
            _overIPList[(UInt16)131] = "PIPE/Private IP Encapsulation within IP";
            _overIPList[(UInt16)132] = "SCTP/Stream Control Transmission Protocol";
            _overIPList[(UInt16)133] = "FC/Fibre Channel";
            _overIPList[(UInt16)134] = "RSVP-E2E-IGNORE";
            _overIPList[(UInt16)135] = "Mobility Header";
            // The highest key in the table. A lookup for 137 or above returns null.
            _overIPList[(UInt16)136] = "UDPLite";
            #endregion //Init OVER_IP

            #region Init over Ethernet
            // Ethernet type codes. Each value starts with the code or code range written in hex,
            // then a slash and a label, and most values end with a trailing space, so trim before
            // comparing or displaying them.
            _OverEthernetList = new Hashtable();
            // Many values describe a range of codes, but each range is stored under one key only.
            _OverEthernetList[(UInt16)0x0004] = "0000-05DC/IEEE802.3 Length Field ";
            _OverEthernetList[(UInt16)0x0101] = "0101-01FF/Experimental ";
            _OverEthernetList[(UInt16)0x0200] = "0200/Xerox PUP protocol - see 0A00 ";
            _OverEthernetList[(UInt16)0x0201] = "0201/PUP Address Translation - see 0A01 ";
            _OverEthernetList[(UInt16)0x0400] = "0400/Nixdorf ";
            _OverEthernetList[(UInt16)0x0600] = "0600/XEROX NS IDP ";
            _OverEthernetList[(UInt16)0x0601] = "0601/XNS Address Translation (3Mb only) ";
            _OverEthernetList[(UInt16)0x0660] = "0660/DLOG ";
            _OverEthernetList[(UInt16)0x0661] = "0661/DLOG ";
            _OverEthernetList[(UInt16)0x0800] = "0800/IP";
            _OverEthernetList[(UInt16)0x0801] = "0801/X.75 Internet ";
            _OverEthernetList[(UInt16)0x0802] = "0802/NBS Internet ";
            _OverEthernetList[(UInt16)0x0803] = "0803/ECMA Internet ";
            _OverEthernetList[(UInt16)0x0804] = "0804/CHAOSnet ";
            _OverEthernetList[(UInt16)0x0805] = "0805/X.25 Level 3 ";
            _OverEthernetList[(UInt16)0x0806] = "0806/Address resolution protocol ";
            _OverEthernetList[(UInt16)0x0807] = "0807/XNS Compatibility ";
            _OverEthernetList[(UInt16)0x0808] = "0808/Frame Relay ARP (RFC1701) ";
            _OverEthernetList[(UInt16)0x081C] = "081C/Symbolics Private ";
            // A ranged entry is keyed by the first code of its range. A lookup for 0x0888 finds
            // this text, but a lookup for 0x0889 or 0x088A returns null, because no key exists for
            // the rest of the range.
            _OverEthernetList[(UInt16)0x0888] = "0888-088A/Xyplex ";
            _OverEthernetList[(UInt16)0x0900] = "0900/Ungermann-Bass network debugger ";
            _OverEthernetList[(UInt16)0x0A00] = "0A00/Xerox IEEE802.3 PUP ";
            _OverEthernetList[(UInt16)0x0A01] = "0A01/Xerox IEEE802.3 PUP Address Translation ";
            _OverEthernetList[(UInt16)0x0BAD] = "0BAD/Banyan VINES ";
            _OverEthernetList[(UInt16)0x0BAE] = "0BAE/Banyan VINES Loopback ";
            _OverEthernetList[(UInt16)0x0BAF] = "0BAF/Banyan VINES Echo ";
            _OverEthernetList[(UInt16)0x1000] = "1000/Trailer packet ";
            _OverEthernetList[(UInt16)0x1234] = "1234/DCA - Multicast ";
            _OverEthernetList[(UInt16)0x1600] = "1600/VALID system protocol ";
            _OverEthernetList[(UInt16)0x1989] = "1989/Artificial Horizons (\"Aviator\" dogfight simulator [on Sun]) ";
            _OverEthernetList[(UInt16)0x1995] = "1995/Datapoint Corporation (RCL lan protocol) ";
            _OverEthernetList[(UInt16)0x3C00] = "3C00/3Com NBP virtual circuit datagram (like XNS SPP) not registered ";
            _OverEthernetList[(UInt16)0x3C01] = "3C01/3Com NBP System control datagram not registered ";
            _OverEthernetList[(UInt16)0x3C02] = "3C02/3Com NBP Connect request (virtual cct) not registered ";
            _OverEthernetList[(UInt16)0x3C03] = "3C03/3Com NBP Connect repsonse not registered ";
            _OverEthernetList[(UInt16)0x3C04] = "3C04/3Com NBP Connect complete not registered ";
            _OverEthernetList[(UInt16)0x3C05] = "3C05/3Com NBP Close request (virtual cct) not registered ";
            _OverEthernetList[(UInt16)0x3C06] = "3C06/3Com NBP Close response not registered ";
            _OverEthernetList[(UInt16)0x3C07] = "3C07/3Com NBP Datagram (like XNS IDP) not registered ";
            _OverEthernetList[(UInt16)0x3C08] = "3C08/3Com NBP Datagram broadcast not registered ";
            _OverEthernetList[(UInt16)0x3C09] = "3C09/3Com NBP Claim NetBIOS name not registered ";
            _OverEthernetList[(UInt16)0x3C0A] = "3C0A/3Com NBP Delete Netbios name not registered ";
            _OverEthernetList[(UInt16)0x3C0B] = "3C0B/3Com NBP Remote adaptor status request not registered ";
            _OverEthernetList[(UInt16)0x3C0C] = "3C0C/3Com NBP Remote adaptor response not registered ";
            _OverEthernetList[(UInt16)0x3C0D] = "3C0D/3Com NBP Reset not registered ";
            _OverEthernetList[(UInt16)0x4242] = "4242/PCS Basic Block Protocol ";
            _OverEthernetList[(UInt16)0x424C] = "424C/Information Modes Little Big LAN diagnostic ";
            _OverEthernetList[(UInt16)0x4321] = "4321/THD - Diddle ";
            _OverEthernetList[(UInt16)0x4C42] = "4C42/Information Modes Little Big LAN ";
            _OverEthernetList[(UInt16)0x5208] = "5208/BBN Simnet Private ";
            _OverEthernetList[(UInt16)0x6000] = "6000/DEC Unassigned, experimental ";
            _OverEthernetList[(UInt16)0x6001] = "6001/DEC MOP dump/load ";
            _OverEthernetList[(UInt16)0x6002] = "6002/DEC MOP remote console ";
            _OverEthernetList[(UInt16)0x6003] = "6003/DEC DECNET Phase IV route ";
            _OverEthernetList[(UInt16)0x6004] = "6004/DEC LAT ";
            _OverEthernetList[(UInt16)0x6005] = "6005/DEC diagnostic protocol (at interface initialization?) ";
            _OverEthernetList[(UInt16)0x6006] = "6006/DEC customer protocol ";
            _OverEthernetList[(UInt16)0x6007] = "6007/DEC LAVC, SCA ";
            _OverEthernetList[(UInt16)0x6008] = "6008/DEC AMBER ";
            _OverEthernetList[(UInt16)0x6009] = "6009/DEC MUMPS ";
            _OverEthernetList[(UInt16)0x6010] = "6010-6014/3Com Corporation ";
            // One of the few values with no trailing space. Compare against these labels only
            // after trimming.
            _OverEthernetList[(UInt16)0x6558] = "6558/Trans Ether Bridging (RFC1701)";
            _OverEthernetList[(UInt16)0x6559] = "6559/Raw Frame Relay (RFC1701) ";
            _OverEthernetList[(UInt16)0x7000] = "7000/Ungermann-Bass download ";
            _OverEthernetList[(UInt16)0x7001] = "7001/Ungermann-Bass NIUs ";
            _OverEthernetList[(UInt16)0x7002] = "7002/Ungermann-Bass diagnostic/loopback ";
            _OverEthernetList[(UInt16)0x7003] = "7003/Ungermann-Bass ??? (NMC to/from UB Bridge) ";
            _OverEthernetList[(UInt16)0x7005] = "7005/Ungermann-Bass Bridge Spanning Tree ";
            _OverEthernetList[(UInt16)0x7007] = "7007/OS/9 Microware ";
            _OverEthernetList[(UInt16)0x7009] = "7009/OS/9 Net? ";
            _OverEthernetList[(UInt16)0x7020] = "7020-7029/LRT (England) (now Sintrom) ";
            _OverEthernetList[(UInt16)0x7030] = "7030/Racal-Interlan ";
            _OverEthernetList[(UInt16)0x7031] = "7031/Prime NTS (Network Terminal Service) ";
            _OverEthernetList[(UInt16)0x7034] = "7034/Cabletron ";
            _OverEthernetList[(UInt16)0x8003] = "8003/Cronus VLN ";
            _OverEthernetList[(UInt16)0x8004] = "8004/Cronus Direct ";
            _OverEthernetList[(UInt16)0x8005] = "8005/HP Probe ";
            _OverEthernetList[(UInt16)0x8006] = "8006/Nestar ";
            _OverEthernetList[(UInt16)0x8008] = "8008/AT&T/Stanford (local use) ";
            _OverEthernetList[(UInt16)0x8010] = "8010/Excelan ";
            _OverEthernetList[(UInt16)0x8013] = "8013/SGI diagnostic type ";
            _OverEthernetList[(UInt16)0x8014] = "8014/SGI network games ";
            _OverEthernetList[(UInt16)0x8015] = "8015/SGI reserved type ";
            _OverEthernetList[(UInt16)0x8016] = "8016/SGI bounce server ";
            _OverEthernetList[(UInt16)0x8019] = "8019/Apollo DOMAIN ";
            _OverEthernetList[(UInt16)0x802E] = "802E/Tymeshare ";
            _OverEthernetList[(UInt16)0x802F] = "802F/Tigan, Inc. ";
            _OverEthernetList[(UInt16)0x8035] = "8035/Reverse addr resolution protocol ";
            _OverEthernetList[(UInt16)0x8036] = "8036/Aeonic Systems ";
            _OverEthernetList[(UInt16)0x8037] = "8037/IPX (Novell Netware?) ";
            _OverEthernetList[(UInt16)0x8038] = "8038/DEC LANBridge ";
            _OverEthernetList[(UInt16)0x8039] = "8039/DEC DSM/DDP ";
            _OverEthernetList[(UInt16)0x803A] = "803A/DEC Argonaut Console ";
            _OverEthernetList[(UInt16)0x803B] = "803B/DEC VAXELN ";
            _OverEthernetList[(UInt16)0x803C] = "803C/DEC DNS Naming Service ";
            _OverEthernetList[(UInt16)0x803D] = "803D/DEC Ethernet Encryption ";
            _OverEthernetList[(UInt16)0x803E] = "803E/DEC Distributed Time Service ";
            _OverEthernetList[(UInt16)0x803F] = "803F/DEC LAN Traffic Monitor ";
            _OverEthernetList[(UInt16)0x8040] = "8040/DEC PATHWORKS DECnet NETBIOS Emulation ";
            _OverEthernetList[(UInt16)0x8041] = "8041/DEC Local Area System Transport ";
            _OverEthernetList[(UInt16)0x8042] = "8042/DEC Unassigned ";
            _OverEthernetList[(UInt16)0x8044] = "8044/Planning Research Corp. ";
            _OverEthernetList[(UInt16)0x8046] = "8046-8047/AT&T ";
            _OverEthernetList[(UInt16)0x8048] = "8048/DEC Availability Manager for Distributed Systems DECamds (but someone at DEC says not) ";
            _OverEthernetList[(UInt16)0x8049] = "8049/ExperData ";
            _OverEthernetList[(UInt16)0x805B] = "805B/Stanford V Kernel exp. ";
            _OverEthernetList[(UInt16)0x805C] = "805C/Stanford V Kernel prod. ";
            _OverEthernetList[(UInt16)0x805D] = "805D/Evans & Sutherland ";
            _OverEthernetList[(UInt16)0x8060] = "8060/Little Machines ";
            _OverEthernetList[(UInt16)0x8062] = "8062/Counterpoint Computers ";
            _OverEthernetList[(UInt16)0x8065] = "8065-8066/Univ. of Mass @ Amherst ";
            _OverEthernetList[(UInt16)0x8067] = "8067/Veeco Integrated Auto. ";
            _OverEthernetList[(UInt16)0x8068] = "8068/General Dynamics ";
            _OverEthernetList[(UInt16)0x8069] = "8069/AT&T ";
            _OverEthernetList[(UInt16)0x806A] = "806A/Autophon ";
            _OverEthernetList[(UInt16)0x806C] = "806C/ComDesign ";
            _OverEthernetList[(UInt16)0x806D] = "806D/Compugraphic Corporation ";
            _OverEthernetList[(UInt16)0x806E] = "806E-8077/Landmark Graphics Corp. ";
            _OverEthernetList[(UInt16)0x807A] = "807A/Matra ";
            _OverEthernetList[(UInt16)0x807B] = "807B/Dansk Data Elektronik ";
            _OverEthernetList[(UInt16)0x807C] = "807C/Merit Internodal (or Univ of Michigan?) ";
            _OverEthernetList[(UInt16)0x807D] = "807D-807F/Vitalink Communications ";
            _OverEthernetList[(UInt16)0x8080] = "8080/Vitalink TransLAN III Management ";
            _OverEthernetList[(UInt16)0x8081] = "8081-8083/Counterpoint Computers ";
            _OverEthernetList[(UInt16)0x8088] = "8088-808A/Xyplex ";
            _OverEthernetList[(UInt16)0x809B] = "809B/AppleTalk ";
            _OverEthernetList[(UInt16)0x809C] = "809C-809E/Datability ";
            _OverEthernetList[(UInt16)0x809F] = "809F/Spider Systems Ltd. ";
            _OverEthernetList[(UInt16)0x80A3] = "80A3/Nixdorf ";
            _OverEthernetList[(UInt16)0x80A4] = "80A4-80B3/Siemens Gammasonics Inc. ";
            _OverEthernetList[(UInt16)0x80C0] = "80C0-80C3/DCA (Digital Comm. Assoc.) Data Exchange Cluster ";
            _OverEthernetList[(UInt16)0x80C4] = "80C4-80C5/Banyan Systems ";
            _OverEthernetList[(UInt16)0x80C6] = "80C6/Pacer Software ";
            _OverEthernetList[(UInt16)0x80C7] = "80C7/Applitek Corporation ";
            _OverEthernetList[(UInt16)0x80C8] = "80C8-80CC/Intergraph Corporation ";
            _OverEthernetList[(UInt16)0x80CD] = "80CD-80CE/Harris Corporation ";
            _OverEthernetList[(UInt16)0x80CF] = "80CF-80D2/Taylor Instrument ";
            _OverEthernetList[(UInt16)0x80D3] = "80D3-80D4/Rosemount Corporation ";
            _OverEthernetList[(UInt16)0x80D5] = "80D5/IBM SNA Services over Ethernet ";
            _OverEthernetList[(UInt16)0x80DD] = "80DD/Varian Associates ";
            _OverEthernetList[(UInt16)0x80DE] = "80DE-80DF/TRFS (Integrated Solutions Transparent Remote File System) ";
            _OverEthernetList[(UInt16)0x80E0] = "80E0-80E3/Allen-Bradley ";
            _OverEthernetList[(UInt16)0x80E4] = "80E4-80F0/Datability ";
            _OverEthernetList[(UInt16)0x80F2] = "80F2/Retix ";
            _OverEthernetList[(UInt16)0x80F3] = "80F3/AppleTalk AARP ";
            _OverEthernetList[(UInt16)0x80F4] = "80F4-80F5/Kinetics ";
            _OverEthernetList[(UInt16)0x80F7] = "80F7/Apollo Computer ";
            // Entered before 0x80FF. A Hashtable keeps no insertion order, so enumerating this
            // table does not give codes in ascending or insertion order. Sort the keys if a sorted
            // display is needed.
            _OverEthernetList[(UInt16)0x8100] = "8100/IEEE 802.1Q VLAN tagging (XXX conflicts) ";
            _OverEthernetList[(UInt16)0x80FF] = "80FF-8101/Wellfleet Communications (XXX conflicts) ";
            _OverEthernetList[(UInt16)0x8102] = "8102/Wellfleet; BOFL (Breath OF Life) pkts [every 5-10 secs.] ";
            _OverEthernetList[(UInt16)0x8103] = "8103/Wellfleet Communications ";
            _OverEthernetList[(UInt16)0x8107] = "8107-8109/Symbolics Private ";
            _OverEthernetList[(UInt16)0x812B] = "812B/Talaris ";
            // The same key is assigned again on the next line. The indexer replaces the value, so
            // only the second text remains stored under 0x8130.
            _OverEthernetList[(UInt16)0x8130] = "8130/Waterloo Microsystems Inc. (XXX which?) ";
            _OverEthernetList[(UInt16)0x8130] = "8130/Hayes Microcomputers (XXX which?) ";
            _OverEthernetList[(UInt16)0x8131] = "8131/VG Laboratory Systems ";
            _OverEthernetList[(UInt16)0x8132] = "8132-8137/Bridge Communications ";
            _OverEthernetList[(UInt16)0x8137] = "8137/Novell (old) NetWare IPX (ECONFIG E option) ";
            _OverEthernetList[(UInt16)0x8138] = "8138/Novell, Inc. ";
            _OverEthernetList[(UInt16)0x8139] = "8139-813D/KTI ";
            _OverEthernetList[(UInt16)0x813F] = "813F/M/MUMPS data sharing ";
            _OverEthernetList[(UInt16)0x8145] = "8145/Vrije Universiteit (NL) Amoeba 4 RPC (obsolete) ";
            _OverEthernetList[(UInt16)0x8146] = "8146/Vrije Universiteit (NL) FLIP (Fast Local Internet Protocol) ";
            _OverEthernetList[(UInt16)0x8147] = "8147/Vrije Universiteit (NL) [reserved] ";
            _OverEthernetList[(UInt16)0x8148] = "8148/Logicraft ";
            _OverEthernetList[(UInt16)0x8149] = "8149/Network Computing Devices ";
            _OverEthernetList[(UInt16)0x814A] = "814A/Alpha Micro ";
            _OverEthernetList[(UInt16)0x814C] = "814C/SNMP over Ethernet (see RFC1089) ";
            _OverEthernetList[(UInt16)0x814D] = "814D-814E/BIIN ";
            _OverEthernetList[(UInt16)0x814F] = "814F/Technically Elite Concepts ";
            _OverEthernetList[(UInt16)0x8150] = "8150/Rational Corp ";
            _OverEthernetList[(UInt16)0x8151] = "8151-8153/Qualcomm ";
            _OverEthernetList[(UInt16)0x815C] = "815C-815E/Computer Protocol Pty Ltd ";
            _OverEthernetList[(UInt16)0x8164] = "8164-8166/Charles River Data Systems ";
            _OverEthernetList[(UInt16)0x817D] = "817D/Protocol Engines XTP ";
            _OverEthernetList[(UInt16)0x817E] = "817E/SGI/Time Warner prop. ";
            _OverEthernetList[(UInt16)0x8180] = "8180/HIPPI-FP encapsulation ";
            _OverEthernetList[(UInt16)0x8181] = "8181/Scheduled Transfer STP, HIPPI-ST ";
            _OverEthernetList[(UInt16)0x8182] = "8182-8183/Reserved for HIPPI-6400 ";
            _OverEthernetList[(UInt16)0x8184] = "8184-818C/SGI prop. ";
            _OverEthernetList[(UInt16)0x818D] = "818D/Motorola ";
            _OverEthernetList[(UInt16)0x8191] = "8191/PowerLAN NetBIOS/NetBEUI (PC) ";
            _OverEthernetList[(UInt16)0x819A] = "819A-81A3/RAD Network Devices ";
            _OverEthernetList[(UInt16)0x81B7] = "81B7-81B9/Xyplex ";
            _OverEthernetList[(UInt16)0x81CC] = "81CC-81D5/Apricot Computers ";
            _OverEthernetList[(UInt16)0x81D6] = "81D6-81DD/Artisoft Lantastic ";
            _OverEthernetList[(UInt16)0x81E6] = "81E6-81EF/Polygon ";
            _OverEthernetList[(UInt16)0x81F0] = "81F0-81F2/Comsat Labs ";
            _OverEthernetList[(UInt16)0x81F3] = "81F3-81F5/SAIC ";
            _OverEthernetList[(UInt16)0x81F6] = "81F6-81F8/VG Analytical ";
            _OverEthernetList[(UInt16)0x8203] = "8203-8205/QNX Software Systems Ltd. ";
            _OverEthernetList[(UInt16)0x8221] = "8221-8222/Ascom Banking Systems ";
            _OverEthernetList[(UInt16)0x823E] = "823E-8240/Advanced Encryption Systems ";
            _OverEthernetList[(UInt16)0x8263] = "8263-826A/Charles River Data Systems ";
            _OverEthernetList[(UInt16)0x827F] = "827F-8282/Athena Programming ";
            _OverEthernetList[(UInt16)0x829A] = "829A-829B/Inst Ind Info Tech ";
            _OverEthernetList[(UInt16)0x829C] = "829C-82AB/Taurus Controls ";
            // The range in this text runs past later keys such as 0x8390 and 0x852B. Those keys
            // still have their own entries, and other codes inside the range find nothing.
            _OverEthernetList[(UInt16)0x82AC] = "82AC-8693/Walker Richer & Quinn ";
            _OverEthernetList[(UInt16)0x8390] = "8390/Accton Technologies (unregistered) ";
            _OverEthernetList[(UInt16)0x852B] = "852B/Talaris multicast ";
            _OverEthernetList[(UInt16)0x8582] = "8582/Kalpana ";
            _OverEthernetList[(UInt16)0x8694] = "8694-869D/Idea Courier ";
            _OverEthernetList[(UInt16)0x869E] = "869E-86A1/Computer Network Tech ";
            _OverEthernetList[(UInt16)0x86A3] = "86A3-86AC/Gateway Communications ";
            _OverEthernetList[(UInt16)0x86DB] = "86DB/SECTRA ";
            _OverEthernetList[(UInt16)0x86DD] = "86DD/IPv6";
            _OverEthernetList[(UInt16)0x86DE] = "86DE/Delta Controls ";
            _OverEthernetList[(UInt16)0x86DF] = "86DF/ATOMIC ";
            _OverEthernetList[(UInt16)0x86E0] = "86E0-86EF/Landis & Gyr Powers ";
            _OverEthernetList[(UInt16)0x8700] = "8700-8710/Motorola ";
            _OverEthernetList[(UInt16)0x8739] = "8739/Control Technology Inc. RDP Without IP ";
            _OverEthernetList[(UInt16)0x873A] = "873A/Control Technology Inc. Mcast Industrial Ctrl Proto. ";
            _OverEthernetList[(UInt16)0x873B] = "873B-873C/Control Technology Inc. Proprietary ";
            _OverEthernetList[(UInt16)0x876B] = "876B/TCP/IP Compression (RFC1701) ";
            _OverEthernetList[(UInt16)0x876C] = "876C/IP Autonomous Systems (RFC1701) ";
            _OverEthernetList[(UInt16)0x876D] = "876D/Secure Data (RFC1701) ";
            _OverEthernetList[(UInt16)0x8808] = "8808/802.3x flow control packet ";
            _OverEthernetList[(UInt16)0x880B] = "880B/PPP (obsolete by PPPOE) ";
            _OverEthernetList[(UInt16)0x8820] = "8820/Hitachi Cable (Optoelectronic Systems Laboratory) ";
            _OverEthernetList[(UInt16)0x8847] = "8847/MPLS Unicast ";
            _OverEthernetList[(UInt16)0x8848] = "8848/MPLS Multicast ";
            _OverEthernetList[(UInt16)0x8856] = "8856/Axis Communications AB proprietary bootstrap/config ";
            _OverEthernetList[(UInt16)0x8863] = "8863/PPP Over Ethernet Discovery Stage ";
            _OverEthernetList[(UInt16)0x8864] = "8864/PPP Over Ethernet Session Stage ";
            _OverEthernetList[(UInt16)0x8888] = "8888/HP LanProbe test? ";
            _OverEthernetList[(UInt16)0x9000] = "9000/Loopback: used to test interfaces ";
            _OverEthernetList[(UInt16)0x9001] = "9001/3Com (Formerly Bridge Communications), XNS Systems Management ";
            _OverEthernetList[(UInt16)0x9002] = "9002/3Com (Formerly Bridge Communications), TCP/IP Systems Management ";
            _OverEthernetList[(UInt16)0x9003] = "9003/3Com (Formerly Bridge Communications), loopback detection ";
            // Keys run up to 0xFF01, all within the UInt16 range, so each cast here keeps its
            // value unchanged.
            _OverEthernetList[(UInt16)0xAAAA] = "AAAA/DECNET? Used by VAX 6220 DEBNI ";
            _OverEthernetList[(UInt16)0xFAF5] = "FAF5/Sonix Arpeggio ";
            _OverEthernetList[(UInt16)0xFF00] = "FF00/BBN VITAL-LanBridge cache wakeups ";
            _OverEthernetList[(UInt16)0xFF01] = "FF00-FF0F/ISC Bunker Ramo ";
            #endregion //Init over Ethernet

            // A separate guard for the ICMP table. Reaching this point means the two protocol
            // tables were just rebuilt, so this checks only whether the ICMP table already exists.
            if (_TypesTable != null)
                return;

            // Each entry maps an EicmpType value to a TypesMap that holds a display name, the Type
            // of a matching class, and the enum value cast to a byte. Lookups must use the enum
            // value as the key: the boxed byte does not match.
            _TypesTable = new Hashtable();
            // Echo Reply has no code list, so CodesTable is left unassigned here, and readers of a
            // TypesMap must allow for a type without codes.
            TypesMap map = new TypesMap("Echo Reply", typeof(EicmpEchoReply), (byte)EicmpType.EchoReply);
            _TypesTable[EicmpType.EchoReply] = map;
 
            map = new TypesMap("Destination Unreachable", typeof(EicmpDestinationUnreachable), (byte)EicmpType.DestinationUnreachable);
	        // A fresh ArrayList for each type that has codes. CodesMap entries pair a numeric code
	        // with its text and are added in ascending code order.
	        map.CodesTable = new System.Collections.ArrayList();
	        // Codes 0 to 15 are added without gaps, so for this type the list index equals the
	        // code. Code 2 sits at index 2.
	        map.CodesTable.Add( new CodesMap( 0, "Net Unreachable" ) );
	        map.CodesTable.Add( new CodesMap( 1, "Host Unreachable" ) );
	        map.CodesTable.Add( new CodesMap( 2, "Protocol Unreachable" ) );
	        map.CodesTable.Add( new CodesMap( 3, "Port Unreachable" ) );
	        map.CodesTable.Add( new CodesMap( 4, "Fragmentation Needed and Don't Fragment was Set" ) );
	        map.CodesTable.Add( new CodesMap( 5, "Source Route Failed" ) );
	        map.CodesTable.Add( new CodesMap( 6, "Destination Network Unknown" ) );
	        map.CodesTable.Add( new CodesMap( 7, "Destination Host Unknown" ) );
	        map.CodesTable.Add( new CodesMap( 8, "Source Host Isolated" ) );
	        map.CodesTable.Add( new CodesMap( 9, "Communication with Destination Network is Administratively Prohibited" ) );
	        map.CodesTable.Add( new CodesMap( 10, "Communication with Destination Host is Administratively Prohibited" ) );
	        map.CodesTable.Add( new CodesMap( 11, "Destination Network Unreachable for Type of Service" ) );
	        map.CodesTable.Add( new CodesMap( 12, "Destination Host Unreachable for Type of Service" ) );
	        map.CodesTable.Add( new CodesMap( 13, "Communication Administratively Prohibited" ) );
	        map.CodesTable.Add( new CodesMap( 14, "Host Precedence Violation" ) );
	        map.CodesTable.Add( new CodesMap( 15, "Precedence cutoff in effect" ) );
            // Stored under the enum value only after all its codes have been added, so the table
            // never holds a partly filled map.
            _TypesTable[EicmpType.DestinationUnreachable] = map;

            map = new TypesMap("Source Quench", typeof(EicmpSourceQuench), (byte)EicmpType.SourceQuench);
            _TypesTable[EicmpType.SourceQuench] = map;
            
            map = new TypesMap("Redirect", typeof(EicmpRedirect), (byte)EicmpType.Redirect);
	        map.CodesTable = new System.Collections.ArrayList();
	        // Codes 0 to 3 cover the network and host redirect cases, with and without type of
	        // service.
	        map.CodesTable.Add( new CodesMap( 0, "Redirect Datagram for the Network (or subnet)" ) );
	        map.CodesTable.Add( new CodesMap( 1, "Redirect Datagram for the Host" ) );
	        map.CodesTable.Add( new CodesMap( 2, "Redirect Datagram for the Type of Service and Network" ) );
	        map.CodesTable.Add( new CodesMap( 3, "Redirect Datagram for the Type of Service and Host" ) );
            _TypesTable[EicmpType.Redirect] = map;

            map = new TypesMap("Alternate Host Address", typeof(EicmpAlternateHostAddress), (byte)EicmpType.AlternateHostAddress);
	        map.CodesTable = new System.Collections.ArrayList();
	        // A single code, 0, so the list holds one entry.
	        map.CodesTable.Add( new CodesMap( 0, "Alternate Address for Host" ) );
            _TypesTable[EicmpType.AlternateHostAddress] = map;

            map = new TypesMap("Echo", typeof(EicmpEcho), (byte)EicmpType.Echo);
            _TypesTable[EicmpType.Echo] = map;

            map = new TypesMap("Router Advertisement", typeof(EicmpRouterAdvertisement), (byte)EicmpType.RouterAdvertisement);
	        map.CodesTable = new System.Collections.ArrayList();
	        // The codes here are 0 and 16, not consecutive. Code 16 sits at index 1, so finding a
	        // code by list index gives the wrong answer. Search the entries for the matching code
	        // instead.
	        map.CodesTable.Add( new CodesMap( 0, "Normal router advertisement" ) );
	        map.CodesTable.Add( new CodesMap( 16, "Does not route common traffic" ) );
            _TypesTable[EicmpType.RouterAdvertisement] = map;

            map = new TypesMap("Router Selection", typeof(EicmpRouterSelection), (byte)EicmpType.RouterSelection);
            _TypesTable[EicmpType.RouterSelection] = map;

            map = new TypesMap("Time Exceeded", typeof(EicmpTimeExceeded), (byte)EicmpType.TimeExceeded);
	        map.CodesTable = new System.Collections.ArrayList();
	        // Code 0 covers time to live running out while the packet is in transit, and code 1
	        // covers fragment reassembly timing out.
	        map.CodesTable.Add( new CodesMap( 0, "Time to Live exceeded in Transit" ) );
	        map.CodesTable.Add( new CodesMap( 1, "Fragment Reassembly Time Exceeded" ) );
            _TypesTable[EicmpType.TimeExceeded] = map;

            map = new TypesMap("Parameter Problem", typeof(EicmpParameterProblem), (byte)EicmpType.ParameterProblem);
	        map.CodesTable = new System.Collections.ArrayList();
	        // Three codes, 0 to 2, in order, so index and code agree for this type.
	        map.CodesTable.Add( new CodesMap( 0, "Pointer indicates the error" ) );
	        map.CodesTable.Add( new CodesMap( 1, "Missing a Required Option" ) );
	        map.CodesTable.Add( new CodesMap( 2, "Bad Length" ) );
            _TypesTable[EicmpType.ParameterProblem] = map;

            map = new TypesMap("Timestamp", typeof(EicmpTimestamp), (byte)EicmpType.Timestamp);
            _TypesTable[EicmpType.Timestamp] = map;

            map = new TypesMap("Timestamp Reply", typeof(EicmpTimestampReply), (byte)EicmpType.TimestampReply);
            _TypesTable[EicmpType.TimestampReply] = map;

            map = new TypesMap("Information Request", typeof(EicmpInformationRequest), (byte)EicmpType.InformationRequest);
            _TypesTable[EicmpType.InformationRequest] = map;

            map = new TypesMap("Information Reply", typeof(EicmpInformationReply), (byte)EicmpType.InformationReply);
	        _TypesTable[EicmpType.InformationReply] = map;

            map = new TypesMap("Address Mask Request", typeof(EicmpAddressMaskRequest), (byte)EicmpType.AddressMaskRequest);
            _TypesTable[EicmpType.AddressMaskRequest] = map;

            map = new TypesMap("Address Mask Reply", typeof(EicmpAddressMaskReply), (byte)EicmpType.AddressMaskReply);
            _TypesTable[EicmpType.AddressMaskReply] = map;

            map = new TypesMap("Traceroute", typeof(EicmpTraceRoute), (byte)EicmpType.TraceRoute);
	        map.CodesTable = new System.Collections.ArrayList();
	        map.CodesTable.Add( new CodesMap( 0, "Outbound Packet successfully forwarded" ) );
	        map.CodesTable.Add( new CodesMap( 1, "No route for Outbound Packet" ) );
            _TypesTable[EicmpType.TraceRoute] = map;

            map = new TypesMap("Datagram Conversion Error", typeof(EicmpDatagramConversionError), (byte)EicmpType.DatagramConversionError);
	        map.CodesTable = new System.Collections.ArrayList();
	        // Codes 0 to 11 without gaps. This is the longest code list apart from Destination
	        // Unreachable.
	        map.CodesTable.Add( new CodesMap( 0, "Unknown/unspecified error" ) );
	        map.CodesTable.Add( new CodesMap( 1, "Don't Convert option present" ) );
	        map.CodesTable.Add( new CodesMap( 2, "Unknown mandatory option present" ) );
	        map.CodesTable.Add( new CodesMap( 3, "Known unsupported option present" ) );
	        map.CodesTable.Add( new CodesMap( 4, "Unsupported transport protocol" ) );
	        map.CodesTable.Add( new CodesMap( 5, "Overall length exceeded" ) );
	        map.CodesTable.Add( new CodesMap( 6, "IP header length exceeded" ) );
	        map.CodesTable.Add( new CodesMap( 7, "Transport protocol > 255" ) );
	        map.CodesTable.Add( new CodesMap( 8, "Port conversion out of range" ) );
	        map.CodesTable.Add( new CodesMap( 9, "Transport header length exceeded" ) );
	        map.CodesTable.Add( new CodesMap( 10, "32 Bit Rollover missing and ACK set" ) );
	        map.CodesTable.Add( new CodesMap( 11, "Unknown mandatory transport option present" ) );
            _TypesTable[EicmpType.DatagramConversionError] = map;

            map = new TypesMap("Mobile Host Redirect", typeof(EicmpMobileHostRedirect), (byte)EicmpType.MobileHostRedirect);
            _TypesTable[EicmpType.MobileHostRedirect] = map;

            map = new TypesMap("IPv6 Where-Are-You", typeof(EicmpIPv6WhereAreYou), (byte)EicmpType.IPv6WhereAreYou);
            _TypesTable[EicmpType.IPv6WhereAreYou] = map;

            map = new TypesMap("IPv6 I-Am-Here", typeof(EicmpIPv6IAmHere), (byte)EicmpType.IPv6IAmHere);
            _TypesTable[EicmpType.IPv6IAmHere] = map;

            map = new TypesMap("Mobile Registration Request", typeof(EicmpMobileRegistrationRequest), (byte)EicmpType.MobileRegistrationRequest);
            _TypesTable[EicmpType.MobileRegistrationRequest] = map;

            map = new TypesMap("Mobile Registration Reply", typeof(EicmpMobileRegistrationReply), (byte)EicmpType.MobileRegistrationReply);
            _TypesTable[EicmpType.MobileRegistrationReply] = map;

            map = new TypesMap("Domain Name Request", typeof(EicmpDomainNameRequest), (byte)EicmpType.DomainNameRequest);
            _TypesTable[EicmpType.DomainNameRequest] = map;

            map = new TypesMap("Domain Name Reply", typeof(EicmpDomainNameReply), (byte)EicmpType.DomainNameReply);
            _TypesTable[EicmpType.DomainNameReply] = map;

            map = new TypesMap("SKIP", typeof(EicmpSkip), (byte)EicmpType.Skip);
            _TypesTable[EicmpType.Skip] = map;

            map = new TypesMap("Photuris", typeof(EicmpPhoturis), (byte)EicmpType.Photuris);
	        map.CodesTable = new System.Collections.ArrayList();
	        // Codes 0 to 5 are added in order before the map is stored, completing the table.
	        map.CodesTable.Add( new CodesMap( 0, "Bad SPI" ) );
	        map.CodesTable.Add( new CodesMap( 1, "Authentication Failed" ) );
	        map.CodesTable.Add( new CodesMap( 2, "Decompression Failed" ) );
	        map.CodesTable.Add( new CodesMap( 3, "Decryption Failed" ) );
	        map.CodesTable.Add( new CodesMap( 4, "Need Authentication" ) );
	        map.CodesTable.Add( new CodesMap( 5, "Need Authorization" ) );
	        // The last ICMP entry. After this the tables are not changed by this class again,
	        // although callers can still change them through the static properties.
	        _TypesTable[EicmpType.Photuris] = map;
        }

        #region Public methods : public factories

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static NetworkService FromServiceType(Type type)
        {
            try
            {
                if (type == null)
                    return null;

                // If the type does not derive from NetworkService, the object is still created,
                // but the as cast turns the result into null. If the type has no public
                // parameterless constructor or is abstract, Activator throws, and the catch below
                // logs the error.
                return Activator.CreateInstance(type) as NetworkService;
            }

            catch (Exception e)
            {
                // Logs and swallows the exception, so callers only see null and must check for it.
                Logger.Instance.ShowException(e, Logger.eLogMode.Error, false);
            }

            return null;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static NetworkService FromService(NetworkService from)
        {
            try
            {
                // A derived type needs a constructor that accepts a NetworkService. Without one,
                // Activator throws MissingMethodException, which is logged, and null is returned.
                // A null source skips the creation step and returns null without logging.
                if (from != null)
                    return Activator.CreateInstance(from.GetType(), new object[]{from}) as NetworkService;
                    
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Error, false);
            }

            return null;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1309:UseOrdinalStringComparison", MessageId = "System.String.Compare(System.String,System.String,System.Boolean,System.Globalization.CultureInfo)")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static NetworkService FromString(string networkService)
        {
            try
            {
                if (networkService != null)
                {
                    // Every part starts empty, so the Trim calls below never run on null, even
                    // when the line has too few fields.
                    string name = string.Empty;
                    string port = string.Empty;
                    string protocol = string.Empty;
                    string description = string.Empty;

                    // Splits on tab characters only. Spaces inside a field are kept until the Trim
                    // step below.
                    string[] tokens = networkService.Split(new char[]
                    {
                        '\t'
                    });

                    // Two fields mean there is no description. For example, "ssh\t22/tcp" gives
                    // the name "ssh" and the port and protocol field "22/tcp".
                    if (tokens.Length == 2)
                    {
                        name = tokens[0];

                        string[] tokens2 = tokens[1].Split(new char[]
                        {
                            '/'
                        });

                        // The port and protocol field must contain exactly one slash. "22" with no
                        // slash, or "22/tcp/x" with two, leave port and protocol empty, so the
                        // protocol test below fails and the method returns null.
                        if (tokens2.Length == 2)
                        {
                            port = tokens2[0];
                            protocol = tokens2[1];
                        }
                    }
                    else if (tokens.Length >= 3)
                    {
                        // With three or more fields, the third is the description and any further
                        // fields are ignored. For example, "http\t80/tcp\tWeb\textra" gives name
                        // "http", port "80", protocol "tcp" and description "Web".
                        name = tokens[0];

                        description = tokens[2];

                        string[] tokens2 = tokens[1].Split(new char[]
                        {
                            '/'
                        });

                        // Uses the same slash rule as the two-field case. A badly formed second
                        // field still leads to null, even when a description is present.
                        if (tokens2.Length == 2)
                        {
                            port = tokens2[0];
                            protocol = tokens2[1];
                        }
                    }

                    // Trimming after the split lets "http \t 80 / tcp " parse as name "http", port
                    // "80" and protocol "tcp". A line with a single field leaves every part empty.
                    name = name.Trim();
                    port = port.Trim();
                    protocol = protocol.Trim();
                    description = description.Trim();

                    // The comparison ignores case and uses the invariant culture, so "TCP" and
                    // "Udp" are both accepted. The stored Protocol keeps the casing it had in the
                    // input.
                    if ((string.Compare(protocol, "tcp", true, CultureInfo.InvariantCulture) == 0)
                    ||
                        (string.Compare(protocol, "udp", true, CultureInfo.InvariantCulture) == 0))
                    {
                        // The object initializer runs after the default constructor, so the "Name"
                        // and "Description" placeholders are replaced. A line with no description
                        // therefore stores an empty description, not the placeholder.
                        NetworkService service = new NetworkService()
                        {
                            PortSRC = { new Port(port) },
                            PortDST = { new Port(port) },
                            Name = name,
                            Description = description,
                            Protocol = protocol
                        };

                        // The source and destination collections each hold their own Port built
                        // from the same port text, so both sides carry the same port value.
                        return service;
                    }
                }
            }

            catch (Exception e)
            {
                // Catches any failure in parsing or in building the ports, logs it, and falls
                // through to return null.
                Logger.Instance.ShowException(e, Logger.eLogMode.Error, false);
            }

            // Reached for null input, a wrong field count, a badly formed port and protocol field,
            // a protocol other than tcp or udp, or any exception caught above.
            return null;
        }
        #endregion

        #endregion

        #endregion //Methods
    }
}
