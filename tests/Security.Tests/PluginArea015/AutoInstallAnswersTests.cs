using System;
using System.IO;
using DalsaVio.VelraBex.Plugins.x_EnvironmentWizard.AutoInstall;
using Xunit;

namespace Security.Tests.PluginArea015
{
	// The first-run wizard's unattended mode: the answers file (AutoInstall\consolesetup.xml) it loads.
	public class AutoInstallAnswersTests
	{
		static object Load(string xml)
		{
			// Each call gets a unique file name, and the file is deleted even when loading throws.
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
			File.WriteAllText(file, xml);
			try
			{
				return XmlHandlerClass.LoadClassFromXml(file, typeof(XmlConfigParserClass));
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void SavedAnswersAreReadBack()
		{
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
			var answers = new XmlConfigParserClass();
			answers.FormEnvironmentConfConfig.EnvironmentName = "Env1";
			answers.FormDatabaseConfig.DBKeyInstance = @"sql1\keys";
			try
			{
				Assert.True(XmlHandlerClass.SaveClassToXml(file, answers));
				var read = (XmlConfigParserClass)XmlHandlerClass.LoadClassFromXml(file, typeof(XmlConfigParserClass));
				Assert.Equal("Env1", read.FormEnvironmentConfConfig.EnvironmentName);
				Assert.Equal(@"sql1\keys", read.FormDatabaseConfig.DBKeyInstance);
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void AnswersLeftOutKeepTheirDefaults()
		{
			var read = (XmlConfigParserClass)Load("<XmlConfigParserClass><FormEnvironmentConfConfig><EnvironmentName>Env2</EnvironmentName></FormEnvironmentConfConfig></XmlConfigParserClass>");
			Assert.Equal("Env2", read.FormEnvironmentConfConfig.EnvironmentName);
			// Elements absent from the file keep their defaults, such as "Server 1", and unlisted
			// sections are still created.
			Assert.Equal("Server 1", read.FormEnvironmentConfConfig.ServerName);
			Assert.NotNull(read.FormLdapConfig);
		}

		[Fact]
		public void MalformedAnswersGiveNoAnswers()
		{
			// Truncated XML must not throw out of Load and must not yield an answers object.
			Assert.IsNotType<XmlConfigParserClass>(Load("<XmlConfigParserClass><FormEnvironmentConfConfig>"));
		}
	}
}
