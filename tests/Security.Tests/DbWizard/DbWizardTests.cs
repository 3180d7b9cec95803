using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using DalsaVio._Utils;
using DalsaVio.VelraBex.DBInstaller;
using DalsaVio.VelraBex.Migration;
using DalsaVio.VelraBex.Xslt.Migration;
using Xunit;

namespace Security.Tests.DbWizard
{
	/// <summary>
	/// Tests in one xUnit collection run one after another, so the forms these tests create never
	/// run alongside the others in it.
	/// </summary>
	[Collection("WinForms")]
	public class DbWizardTests
	{
		[Fact]
		public void MigrateArgumentsGiveTheEnvironmentAndTheConversionOfTheVersion()
		{
			Guid environment = Guid.NewGuid();
			DbWizardData data = new DbWizardData();

			// The version 7.1 selects the 7.0-to-7.2 conversion. The single GUID becomes both the
			// selected and the destination environment.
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
			// The creation list and the scripts it names are embedded resources, named as
			// FilesPath, a dot, then the file name.
			using (Stream stream = installer.GetManifestResourceStream(key.FilesPath + "." + key.XmlCreateFile))
			{
				doc.Load(stream);
			}

			string[] files = doc.SelectNodes(sXmlScript.struct_node + "/" + sXmlScript.script_node).Cast<XmlNode>()
				.Select(n => n.Attributes[sXmlScript.script_attribut_file].Value).ToArray();

			Assert.NotEmpty(files);
			// Every listed script must be embedded, and the database node must carry a version
			// attribute.
			Assert.All(files, f => Assert.NotNull(installer.GetManifestResourceStream(key.FilesPath + "." + f)));
			Assert.NotNull(doc.SelectSingleNode(sXmlScript.database_node).Attributes[sXmlScript.database_attribu_version]);
		}

		static Control Find(Form form, string name) { return form.Controls.Find(name, true)[0]; }

		[Fact]
		public void UninstallRemovesTheDatabasesTickedOnItsFirstPage()
		{
			using (DbInstallerWizard wizard = new DbInstallerWizard())
			{
				wizard.Show();
				((RadioButton)Find(wizard, "radioButton2")).Checked = true;
				((Button)Find(wizard, "_nextButton")).PerformClick();
				((CheckBox)Find(wizard, "checkBoxAlert")).Checked = false;
				((Button)Find(wizard, "_nextButton")).PerformClick();

				Assert.IsType<DBWizard02>(wizard.CurrentForm);
				// Uninstall with the alert box cleared leaves the configuration and key databases
				// ticked, and the alert database not.
				Assert.True(DbWizardData.Instance.DoConfiguration);
				Assert.False(DbWizardData.Instance.DoAlert);
				Assert.True(DbWizardData.Instance.DoDbKey);
			}
			// DatabaseOperation is static and is set by the clicks above, so it is reset for later
			// tests.
			SelectForm.DatabaseOperation = CommandLineOperation.None;
		}

		[Fact]
		public void UpdateGoesOnFromTheMainAndAlertDatabaseRunsThatSucceeded()
		{
			using (DbInstallerWizard wizard = new DbInstallerWizard())
			{
				List<DalsaVio._Controls.WizardControl> pages = wizard.CreatePages(CommandLineOperation.DatabaseUpdate);
				foreach (var page in new DalsaVio._Controls.WizardControl[] { pages.OfType<DBWizard24>().Single(), pages.OfType<DBWizard34>().Single() })
				{
					// threadCallback is private. An uninitialized instance with only status set to
					// Success stands for a finished run without starting a thread.
					FieldInfo field = page.GetType().GetField("threadCallback", BindingFlags.Instance | BindingFlags.NonPublic);
					object run = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(field.FieldType);
					run.GetType().GetField("status").SetValue(run, DalsaVio._Controls.eWizardState.Success);
					field.SetValue(page, run);
					var action = (DalsaVio._Controls.eWizardAction)page.GetType().GetMethod("ComputeAction", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, new object[] { null, null });
					Assert.True((action & DalsaVio._Controls.eWizardAction.Next) != 0, page.GetType().Name);
				}
			}
		}

		// Answers every call of the interface it stands for and records the stored procedures called.
		class Recorder : RealProxy
		{
			public readonly List<Tuple<string, string[]>> Calls;

			public Recorder(Type type, List<Tuple<string, string[]>> calls) : base(type) { this.Calls = calls; }

			/// <summary>
			/// Records a call only when it carries a SqlParameter[]. The first string argument is
			/// the procedure name, and parameter names are kept without '@'. Output parameters are
			/// answered with "7.0".
			/// </summary>
			public override IMessage Invoke(IMessage msg)
			{
				IMethodCallMessage call = (IMethodCallMessage)msg;
				Type result = ((MethodInfo)call.MethodBase).ReturnType;
				SqlParameter[] pars = call.Args.OfType<SqlParameter[]>().FirstOrDefault();
				if (pars != null)
				{
					Array.ForEach(pars, p => p.Value = p.Direction == ParameterDirection.Output ? "7.0" : p.Value);
					this.Calls.Add(Tuple.Create(call.Args.OfType<string>().First(), pars.Select(p => p.ParameterName.TrimStart('@')).ToArray()));
				}
				// Methods returning bool get true, so each step goes on. An interface result gets
				// a new recorder sharing the same list, so calls on it are recorded too. Anything
				// else gets null.
				object value = result == typeof(bool) ? true : result.IsInterface ? new Recorder(result, this.Calls).GetTransparentProxy() : null;
				return new ReturnMessage(value, null, 0, call.LogicalCallContext, call);
			}
		}

		/// <summary>
		/// CallerFilePath is fixed when this file is compiled; three levels up from its folder is
		/// the source root.
		/// </summary>
		static string Root([CallerFilePath] string file = "") { return Path.Combine(Path.GetDirectoryName(file), "..", "..", ".."); }

		[Fact]
		public void TheScriptsDefineTheProceduresTheirCallersCallOverAgain()
		{
			Assembly installer = typeof(DbWizardData).Assembly;
			// Both scripts are joined, so a procedure defined in either is found.
			string scripts = string.Concat(new[] { "6_VelraBex3_StoredProcedures_Creation.sql", "8_VelraBex3_Migration_StoredProcedures_Creation.sql" }.Select(f =>
				new StreamReader(installer.GetManifestResourceStream("DalsaVio.VelraBex.DBInstaller.Scripts.MSSQL." + f)).ReadToEnd()));
			// Group 1 is the name, group 2 the rest of the CREATE line with its parameters, and
			// group 3 the body up to a GO at the start of a line.
			Dictionary<string, Match> procedures = Regex.Matches(scripts, @"CREATE PROCEDURE dbo\.(\w+)([^\n]*?)\s+AS\b(.*?)\nGO", RegexOptions.Singleline).Cast<Match>().ToDictionary(m => m.Groups[1].Value);

			// The policy migration, run through its own code.
			List<Tuple<string, string[]>> calls = new List<Tuple<string, string[]>>();
			IDatabaseClient client = (IDatabaseClient)new Recorder(typeof(IDatabaseClient), calls).GetTransparentProxy();
			IMigrateProgressUI ui = (IMigrateProgressUI)new Recorder(typeof(IMigrateProgressUI), calls).GetTransparentProxy();
			// Both operations are run so that the calls of each branch are recorded.
			foreach (EXsltConversionOperation operation in new[] { EXsltConversionOperation.None, EXsltConversionOperation.UnpackAndConvert })
			{
				DbWizardData.Instance.Migration = new DBMigrationData(Guid.Empty) { Operation = operation };
				new PolicyMigration(client, ui).Process();
			}
			DatabaseMigration.GetPreviousVersion();
			DatabaseMigration.UpdatePolicyData(Guid.Empty, new byte[1], 1, new byte[16], Guid.Empty);
			DatabaseMigration.DeletePolicyFromDatabase(Guid.Empty);
			// The wizard's own calls, read from its source.
			foreach (string file in new[] { "ThreadWithCallback.cs", "ThreadWithCallbackBackup.cs", "DBWizard63.cs" })
				foreach (Match m in Regex.Matches(File.ReadAllText(Path.Combine(Root(), "005_DalsaVioVelraBex", "src", "DBInstaller", file)),
					@"(?:ExecuteStoredProcedure\(""velrabex3\.\.|FillEnvironmentCombo\("")(sk_\w+)"", (new SqlParameter.*|\w+Combo\))"))
					calls.Add(Tuple.Create(m.Groups[1].Value, Regex.Matches(m.Groups[2].Value, @"SqlParameter\(""@?(\w+)""").Cast<Match>().Select(p => p.Groups[1].Value).ToArray()));

			// 15 distinct procedures are called; adding or removing a call changes this count.
			Assert.Equal(15, calls.Select(c => Regex.Match(c.Item1, @"sk_\w+").Value).Distinct().Count());
			foreach (Tuple<string, string[]> call in calls)
			{
				Match procedure = procedures[Regex.Match(call.Item1, @"sk_\w+").Value];
				string name = procedure.Groups[1].Value;
				// Each call's parameter names must equal the procedure's declared ones, sorted and
				// compared without case.
				Assert.Equal(call.Item2.OrderBy(p => p, StringComparer.OrdinalIgnoreCase), Regex.Matches(procedure.Groups[2].Value, @"@(\w+)").Cast<Match>().Select(p => p.Groups[1].Value).OrderBy(p => p, StringComparer.OrdinalIgnoreCase), StringComparer.OrdinalIgnoreCase);
				// Each procedure must be dropped if it exists before it is created, so running the
				// script again replaces it.
				Assert.Matches(@"IF OBJECT_ID\(N'dbo\." + name + @"'\) IS NOT NULL\s+DROP PROCEDURE dbo\." + name + @"\s+GO\s+(--[^\n]*\s+)*CREATE PROCEDURE dbo\." + name + @"\b", scripts);
			}
			// These bodies must keep selecting the columns their callers read.
			Assert.Contains("SELECT guid, name FROM", procedures["sk_legacy_environment_list"].Groups[3].Value);
			Assert.Contains("SELECT guid, name, data FROM", procedures["sk_migration_list_by_type"].Groups[3].Value);
			// The administrator gets the prefix the console and the migration pages log in with.
			Assert.Contains("SET @username = N'" + typeof(DBWizard62).GetField("_userPrefix", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null) + "' + @username", procedures["sk_install"].Groups[3].Value);
		}
	}
}
