/*
 * Checks the older type layer. A policy is serialized to its conf XML and read back with XPath,
 * and implicit network rules are written into a bare element. Forged licence data must be refused.
 * The extension rule filter, application name matching and network port parsing are also probed. A
 * file logger is created in the constructor, which xUnit runs before each test.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;
using Xunit;

namespace Security.Tests.Types
{
	public class Types010Tests
	{
		public Types010Tests()
		{
			Logger.Instance.Create("Types010Tests.log", Logger.eLogMode.LogFile);
		}

		[Fact]
		public void PolicyConfFileHoldsTheAgentBlocks()
		{
			skPolicy policy = new skPolicy();
			policy.Name = "p1";
			policy.Rid = 1000;
			policy.UpdateDate = new DateTime(2024, 1, 31);

			XmlDocument doc = new XmlDocument();
			// A byte-order mark at the start of the decoded text is trimmed so that LoadXml sees
			// the root element first.
			using (MemoryStream ms = policy.ToConfXml())
				doc.LoadXml(Encoding.UTF8.GetString(ms.ToArray()).TrimStart('\uFEFF'));

			XmlElement srx = doc.DocumentElement;
			Assert.Equal("srx", srx.Name);
			Assert.Equal("p1", srx.GetAttribute("name"));
			// The date attribute is expected as compact year, month and day digits with no
			// separators.
			Assert.Equal("20240131", srx.GetAttribute("date"));
			// No licence is loaded: only the blocks that need none are written.
			string[] agents = srx.SelectNodes("conf").Cast<XmlElement>().Select(e => e.GetAttribute("agent")).ToArray();
			Assert.Equal(new[] { "heimdall", "thor", "modloki" }, agents);
			Assert.Null(srx.SelectSingleNode("conf[@agent='thor']/explicit"));
			// The policy Rid is 1000 but the modloki block is expected to carry 1026, so its rid
			// is not a plain copy of the policy's.
			Assert.Equal("1026", ((XmlElement)srx.SelectSingleNode("conf[@agent='modloki']/rid")).GetAttribute("value"));
		}

		[Fact]
		public void ImplicitRulesLetTheConsolePortsAndArpThrough()
		{
			XmlDocument doc = new XmlDocument();
			using (MemoryStream ms = new MemoryStream())
			{
				XmlTextWriter w = new XmlTextWriter(ms, Encoding.UTF8);
				w.WriteStartElement("implicit");
				NetworkRuleCollection.ImplicitToConfXml(w);
				w.WriteEndElement();
				// Flush pushes the writer's buffered output into the stream before ms.ToArray
				// reads it. Without it the parsed text could be incomplete.
				w.Flush();
				doc.LoadXml(Encoding.UTF8.GetString(ms.ToArray()).TrimStart('\uFEFF'));
			}
			XmlNodeList rules = doc.DocumentElement.SelectNodes("rule");
			Assert.True(rules.Count >= 5);
			foreach (XmlElement rule in rules)
				Assert.Equal("accept", rule.GetAttribute("action"));
			// These values are checked only as substrings of the whole document, not tied to a
			// particular rule.
			Assert.Contains("16005", doc.OuterXml);
			Assert.Contains("2054", doc.OuterXml);
		}

		[Fact]
		public void ForgedLicenceIsRefused()
		{
			byte[] body = new byte[300];
			// A fixed seed makes the 300 bytes, and so the 400 base64 characters, the same on
			// every run.
			new Random(1).NextBytes(body);
			string lic = "-----BEGIN LICENCE-----\r\n" + Convert.ToBase64String(body) + "\r\n-----END LICENCE-----\r\n";
			string file = Path.Combine(Path.GetTempPath(), "Types010Tests.lic");
			File.WriteAllText(file, lic, Encoding.ASCII);

			Assert.Equal(eLicenceInfo.invalid_file, LicenceManager.Instance.Add(File.ReadAllBytes(file), null, Guid.NewGuid()));
			string v1 = "-----BEGIN DALSAVIO-----\r\n" + Convert.ToBase64String(body) + "\r\n-----END DALSAVIO-----\r\n";
			Assert.Null(CryptoUtils.DecryptData(Encoding.ASCII.GetBytes(v1)));
			Assert.Equal(eLicenceInfo.invalid_file, LicenceManager.Instance.Add(Encoding.ASCII.GetBytes("no licence here"), null, Guid.NewGuid()));
			// After only refused inputs, no version is unlocked and the extension feature stays
			// closed.
			Assert.Equal(eVersion.none, LicenceManager.Instance.GlobalVersion);
			Assert.False(TypeCore.Instance.isPermitLicenceAccess(eVersion.EndpointSecurityAgentExtension));
		}

		[Fact]
		public void ExtensionRuleFilterSearchesTheChosenColumn()
		{
			ExtensionRule rule = new ExtensionRule("doc", null, "letters");
			rule.Applications.Add(new ExtensionApplication("winword.exe", "", rule));
			// ContainString is non-public, so it is reached by reflection. The lambda wraps each
			// search text in TextBoxSearchArgs with no options and the chosen column.
			MethodInfo contain = typeof(ExtensionRule).GetMethod("ContainString", BindingFlags.NonPublic | BindingFlags.Instance);
			Func<string, ExtensionRule.eColumn, bool> shown = (text, column) =>
				(bool)contain.Invoke(rule, new object[] { new TextBoxSearchArgs(text, TextBoxSearchArgs.eSearchOptions.None, column) });

			Assert.True(shown("doc", ExtensionRule.eColumn.extension));
			Assert.False(shown("winword", ExtensionRule.eColumn.extension));
			Assert.True(shown("winword", ExtensionRule.eColumn.application));
			Assert.False(shown("doc", ExtensionRule.eColumn.application));
		}

		[Fact]
		public void ApplicationFilenamesWithoutNameAreMatchedByFile()
		{
			ApplicationFilenameCollection names = new ApplicationFilenameCollection();
			names.Add(new ApplicationFilename("", @"c:\app\one.exe"));
			Assert.False(names.Exists(new ApplicationFilename("", @"c:\app\two.exe")));
			// A nameless entry matches on its path regardless of letter case.
			Assert.True(names.Exists(new ApplicationFilename("", @"C:\APP\ONE.EXE")));
		}

		[Fact]
		public void NetworkConfigurationKeepsItsGivenPort()
		{
			ApplicationNetworkConf conf = new ApplicationNetworkConf(eApplicationNetworkMode.Server, "8080", "web", null);
			Assert.Single(conf.Port);
		}
	}
}
