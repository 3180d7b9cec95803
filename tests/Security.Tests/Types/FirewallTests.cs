using System.IO;
using System.Xml;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.Ports;
using DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.SKNetworkSecurityComponents;
using Xunit;

namespace Security.Tests.Types
{
	public class FirewallTests
	{
		[Fact]
		public void IcmpEchoChosenInAFirewallRuleIsIcmpTypeEight()
		{
			Port port = new ICMPTypeTypeConverter().PortFromString("Echo", null);

			// The ICMP standard gives echo request type 8, so choosing "Echo" must put 8 in
			// IPort1.
			Assert.Equal(8, port.IPort1);
		}

		[Fact]
		public void FirewallRuleWrittenTwiceGivesTheSameConfiguration()
		{
			// ARP over Ethernet, as the configuration is saved twice in one session
			var rule = new NetworkFirewallRuleLite { Rid = 7, OverEthernet = new Port(0x0806, -1) };

			// Each call builds its own writer, so the two texts can differ only through state the
			// first ToConfXml left in the rule.
			Assert.Equal(WriteRule(rule), WriteRule(rule));
		}

		[Fact]
		public void CopiedDisabledFirewallGroupStaysDisabled()
		{
			var group = new NetworkFirewallRuleCollection { Name = "Lab", State = EEnableState.Disabled };

			Assert.Equal(EEnableState.Disabled, group.DeepCopy().State);
		}

		static string WriteRule(NetworkFirewallRuleLite rule)
		{
			var text = new StringWriter();
			var w = new XmlTextWriter(text);
			w.WriteStartElement("rules");
			rule.ToConfXml(w);
			w.WriteEndElement();
			// XmlTextWriter buffers, so without Flush the StringWriter may not yet hold the whole
			// element.
			w.Flush();
			return text.ToString();
		}
	}
}
