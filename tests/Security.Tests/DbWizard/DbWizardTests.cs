using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using DalsaVio.VelraBex.DBInstaller;
using DalsaVio.VelraBex.Xslt.Migration;
using Xunit;

namespace Security.Tests.DbWizard
{
	public class DbWizardTests
	{
		[Fact]
		public void MigrateArgumentsGiveTheEnvironmentAndTheConversionOfTheVersion()
		{
			Guid environment = Guid.NewGuid();
			DbWizardData data = new DbWizardData();

			CommandLineOperation operation = Program.ParseArguments(new[] { "-migrate-console-db", environment.ToString(), "7.1" }, data);

			Assert.Equal(CommandLineOperation.PolicyMigration, operation);
			Assert.Equal(environment, data.Migration.SelectedEnvironment);
			Assert.Equal(environment, data.Migration.DestinationEnvironment.Guid);
			Assert.Equal(EXsltConversionOperation.From70To72, data.Migration.Operation);
		}

		[Fact]
		public void WithoutArgumentsTheUserPicksTheOperation()
		{
			DbWizardData data = new DbWizardData();

			Assert.Equal(CommandLineOperation.None, Program.ParseArguments(new string[0], data));
			Assert.Null(data.Migration);
		}

		[Fact]
		public void UninstallShowsItsPagesInOrderAfterTheConnection()
		{
			using (DbInstallerWizard wizard = new DbInstallerWizard())
			{
				Type[] pages = wizard.CreatePages(CommandLineOperation.Uninstall).Select(p => p.GetType()).ToArray();

				Assert.Equal(new[] { typeof(DBWizard11), typeof(DBWizard02), typeof(DbWizard13), typeof(DbWizard14) }, pages);
			}
		}

		[Fact]
		public void EveryScriptListedInTheKeyDatabaseCreationIsShipped()
		{
			Assembly installer = typeof(DbWizardData).Assembly;
			skyDatabase key = SrKeyDatabase.instance;
			XmlDocument doc = new XmlDocument();
			using (Stream stream = installer.GetManifestResourceStream(key.FilesPath + "." + key.XmlCreateFile))
			{
				doc.Load(stream);
			}

			string[] files = doc.SelectNodes(sXmlScript.struct_node + "/" + sXmlScript.script_node).Cast<XmlNode>()
				.Select(n => n.Attributes[sXmlScript.script_attribut_file].Value).ToArray();

			Assert.NotEmpty(files);
			Assert.All(files, f => Assert.NotNull(installer.GetManifestResourceStream(key.FilesPath + "." + f)));
			Assert.NotNull(doc.SelectSingleNode(sXmlScript.database_node).Attributes[sXmlScript.database_attribu_version]);
		}
	}
}
