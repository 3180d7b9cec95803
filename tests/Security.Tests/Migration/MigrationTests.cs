using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using DalsaVio._Localization;
using DalsaVio.VelraBex.Migration;
using DalsaVio.VelraBex.Xslt.Migration;
using Xunit;

namespace Security.Tests.Migration
{
    public class MigrationTests
    {
        private static XmlDocument Load(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc;
        }

        [Fact]
        public void LegacyPolicyIsConvertedWithReportAndWarning()
        {
            // A legacy skPolicy root with the deprecated Loki attribute on two elements.
            XmlDocument doc = Load("<DalsaVio><skPolicy Name='p'><SystemControl Loki='1'/><TrustedApplication Loki='1' Path='a.exe'/></skPolicy></DalsaVio>");
            XsltGpoConverter converter = new XsltGpoConverter(new XsltReportWriter(), null, Guid.Empty, false);
            Guid id = Guid.NewGuid();
            Assert.True(converter.AddSource(id, doc.DocumentElement));
            XmlNode result = null;

            // The operation is read from the document itself, and the callback captures the
            // converted node.
            int count = converter.ConvertAll(XsltConverter.IsConversionNeeded(doc.DocumentElement),
                (conversion, index, total) => result = (XmlNode)conversion.XmlData, null);

            Assert.Equal(1, count);
            Assert.Equal("7.2.0.4", result.Attributes["Console"].Value);
            XmlNode app = result.SelectSingleNode("SKSecurityPolicy/TrustedApplication");
            Assert.Equal("a.exe", app.Attributes["Path"].Value);
            // Loki is dropped from TrustedApplication but kept on SystemControl, and a single
            // warning names it.
            Assert.Null(app.Attributes["Loki"]);
            Assert.Equal("1", result.SelectSingleNode("SKSecurityPolicy/SystemControl/@Loki").Value);
            XsltMessage warning = converter.GetMessages(id).Single();
            Assert.Equal(XsltMessageType.POLICY_ATTRIBUTE_DEPRECATED, warning.MessageType);
            Assert.Equal("Loki", warning.AttributeName);
            // The report is the localized message with "\r\n    - " before each deprecated
            // attribute name.
            Assert.Equal(Messages.FormatString("__g_deprecated_policy_attribute__", "\r\n    - Loki"), converter.GenerateReport(id));
        }

        [Fact]
        public void InvalidFileIsReportedAsFailure()
        {
            // The duplicate SKAgent makes the file invalid for this conversion.
            XmlDocument doc = Load("<DalsaVio Console='7.1'><SKAgent/><SKAgent/></DalsaVio>");
            XsltConverter converter = new XsltConverter(new XsltReportWriter());
            Guid id = Guid.NewGuid();
            converter.AddSource(id, doc.DocumentElement);
            List<Guid> failed = new List<Guid>();

            // No success callback is given; the failure callback receives the source id.
            converter.ConvertAll(EXsltConversionOperation.From70To72, null, (value, index, total) => failed.Add(value));

            Assert.Equal(new[] { id }, failed);
            Assert.Equal(XsltMessageType.INVALID_FILE, converter.GetMessages(id).Single().MessageType);
            Assert.Equal(Messages.GetString("__g_xslt_invalid_file__", true), converter.GenerateReport(id));
        }

        [Fact]
        public void NothingToConvertForCurrentVersion()
        {
            XmlDocument doc = Load("<DalsaVio Console='7.2.0.4'><SKAgent/></DalsaVio>");
            // A null report writer is accepted when nothing needs converting.
            XsltConverter converter = new XsltConverter(null);
            converter.AddSource(Guid.NewGuid(), doc.DocumentElement);
            EXsltConversionOperation operation = XsltConverter.IsConversionNeeded(doc.DocumentElement);

            Assert.Equal(EXsltConversionOperation.None, operation);
            Assert.Equal(0, converter.ConvertAll(operation, null, null));
        }

        private const string GroupPolicy = "<DalsaVio Console='{0}'><SKSecurityPolicy><NetworkFirewallRuleGroupCollection>"
            + "<NetworkFirewallRuleCollection Name='Web'/><NetworkFirewallRuleCollection Name='Group'/>"
            + "</NetworkFirewallRuleGroupCollection></SKSecurityPolicy></DalsaVio>";

        [Fact]
        public void DefaultGroupIsRenamedAndMovedFirst()
        {
            // At 7.2.11, "Group" becomes "Default Group" and moves ahead of "Web".
            XmlDocument doc = Load(string.Format(GroupPolicy, "7.2.11"));

            new DefaultGroupRenamedIn7213(doc).Apply();

            XmlNode groups = doc.SelectSingleNode("//NetworkFirewallRuleGroupCollection");
            Assert.Equal("Default Group", groups.FirstChild.Attributes["Name"].Value);
            Assert.Equal("Web", groups.LastChild.Attributes["Name"].Value);
        }

        [Fact]
        public void DefaultGroupIsKeptBefore7211()
        {
            // At 7.2.10, the group keeps its name and its place.
            XmlDocument doc = Load(string.Format(GroupPolicy, "7.2.10"));

            new DefaultGroupRenamedIn7213(doc).Apply();

            Assert.Equal("Group", doc.SelectSingleNode("//NetworkFirewallRuleGroupCollection").LastChild.Attributes["Name"].Value);
        }
    }
}
