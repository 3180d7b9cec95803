/*
 * Drives the rule editors' type conversions directly. A typed local IP is converted and stored on
 * two network rule types. Retyping a profile entry's application name must raise a box, which the
 * test closes. Day counts are parsed into hours.
 */
using System.Globalization;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers;
using DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.SKNetworkSecurityComponents;
using Xunit;

namespace Security.Tests.Types
{
	public class RuleEditingTests
	{
		[Fact]
		public void LocalIpTypedInTheRuleListIsStored()
		{
			// As PropertyListView stores a typed cell: convert with the column's converter, then set.
			foreach (object rule in new object[] { new NetworkRule(), new NetworkFirewallRule() })
			{
				// The same IPSRC handler lookup must succeed on both rule classes, since the loop
				// runs it once for each.
				PropertyHandlerInfo ip = PropertyHandlerInfo.GetPropertyHandlerInfo(rule, "IPSRC");
				ip.info.SetValue(rule, ip.ConvertFromString(rule, "10.0.0.1"), null);
				// Only containment is checked, so extra text around the address still passes.
				Assert.Contains("10.0.0.1", ip.ConvertToString(rule));
			}
		}

		public class ProfileEntry
		{
			public ApplicationFileName ApplicationName { get; set; } = new ApplicationFileName("Notepad", "*\\notepad.exe");
		}

		[Fact]
		public void RetypingAnEntryFromAProfileAsksFirst()
		{
			// The confirmation box is closed here; without it the entry would be rewritten silently.
			string title = OpenForms.CloseTheBoxOpenedBy(() => new ApplicationFileNameTypeConverter().ConvertFrom(new TypeDescriptorContext(new ProfileEntry()), CultureInfo.InvariantCulture, "calc"));
			Assert.NotNull(title);
		}

		[Fact]
		public void DayCountIsReadWhateverTheCaseOfItsWord()
		{
			var converter = new TimeTypeConverterDH();
			// Two days give 2 × 24 = 48 hours. The second line reads a lower-case word with the
			// same count and must give the same result.
			Assert.Equal(48, ((TimeValue)converter.ConvertFrom(null, null, "2 Day(s)")).GetTotalHours());
			Assert.Equal(48, ((TimeValue)converter.ConvertFrom(null, null, "2 tag(e)")).GetTotalHours());
		}
	}
}
