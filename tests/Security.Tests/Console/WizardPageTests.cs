/*
 * Checks three wizard-side pieces without their normal UI startup. A firewall extension rule page
 * must put the rule it adds into its policy, so that the policy's XML carries it. The device add
 * editor must fill its combo boxes for three device families without raising any user message. A
 * batch read twice into one object must not pile up its statements. Private members are reached by
 * reflection, and the WPF-backed parts are skipped by setting a static flag or by building objects
 * without their constructors.
 */
extern alias wizards;
using System;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;
using wizards::DalsaVio.VelraBex.Wizards;
using Xunit;

namespace Security.Tests.Console
{
	public class WizardPageTests
	{
		[Fact]
		public void RulePage_AddedRuleIsWrittenWithItsPolicy()
		{
			StaticImageList._init = true; // the shared images are WPF resources, which Mono can't load
			var policy = new skPolicy();
			using (var page = new ExtensionRuleFirewall())
			{
				page.Policy = policy;
				// AddRule is private and declared on RulePanel, so it is looked up on that type
				// and invoked on the page. The test expects it to append exactly one ExtensionRule
				// to the page's Policy.
				typeof(RulePanel).GetMethod("AddRule", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, null);
			}

			Assert.Equal(1, policy.ExtensionRules.Count);
			var rule = (ExtensionRule)policy.ExtensionRules[0];
			// Finding the rule's name in the text of the whole saved policy shows that the rule is
			// written as part of its policy, not only held in the collection.
			string xml = Encoding.UTF8.GetString(XmlUtils.SaveConfigurationToByteArray(policy));
			Assert.Contains("ExtensionRule", xml);
			Assert.Contains(rule.ExtensionName, xml);
		}

		[Fact]
		public void DeviceAddEditor_OpensWithoutErrorForTheFamiliesWithoutEnrollment()
		{
			var shown = new System.Collections.Generic.List<string>();
			UserMessageEventHandler handler = args => shown.Add(args.Message);
			// The log goes into UserMessage mode so errors reach the handler; any message
			// collected fails the final assertion.
			Logger.Instance.Create("WizardPageTests.log", Logger.eLogMode.UserMessage);
			Logger.Instance._UserMessageEventHandler += handler;
			try
			{
				foreach (eDeviceFamily family in new[] { eDeviceFamily.Wireless, eDeviceFamily.pcmcia, eDeviceFamily.ExpressCard })
				{
					// the form is a SkyForm, whose title is a WPF resource: its fields are set as its designer does
					var editor = (DeviceAddEditor)FormatterServices.GetUninitializedObject(typeof(DeviceAddEditor));
					// No constructor ran on this object, so its finalizer is suppressed to keep it
					// from running later on fields that were never set.
					GC.SuppressFinalize(editor);
					Set(editor, "_family", family);
					Set(editor, "_CustomDeviceIdentification", new DeviceIdentification());
					var type = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
					// Wiring comboBoxType_Leave to the selection change means any selection
					// InitComboBox makes also runs that handler.
					type.SelectedIndexChanged += (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), editor, "comboBoxType_Leave");
					Set(editor, "comboBoxType", type);
					Set(editor, "comboBoxEnrollment", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
					Set(editor, "radioButtonPlugged", new RadioButton());
					Set(editor, "buttonExOK", new ButtonEx());
					foreach (string box in new[] { "textBoxVendorID", "textBoxProductID", "textBoxSerialID", "textBoxDescription" })
						Set(editor, box, new TextBox());
					typeof(DeviceAddEditor).GetMethod("InitComboBox", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(editor, null);
				}
			}
			finally
			{
				Logger.Instance._UserMessageEventHandler -= handler;
				// Done in finally so the shared Logger is back in LogFile mode even when the
				// editor throws.
				Logger.Instance.Create("WizardPageTests.log", Logger.eLogMode.LogFile);
			}

			Assert.Empty(shown);
		}

		private static void Set(object target, string field, object value)
		{
			// Fields are always looked up on DeviceAddEditor, whatever the target's type; a wrong
			// name gives a null FieldInfo and a NullReferenceException.
			typeof(DeviceAddEditor).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
		}

		[Fact]
		public void BatchReadAgainIntoTheSameObjectKeepsItsStatements()
		{
			StaticImageList._init = true;
			var batch = new wizards::DalsaVio.VelraBex.Plugins.Batch { Name = "B1" };
			((wizards::DalsaVio.VelraBex.Plugins.KeyWord)batch.Children[0]).Children.Add(new wizards::DalsaVio.VelraBex.Plugins.TestHostname());
			batch.True.Children.Add(new wizards::DalsaVio.VelraBex.Plugins.TestHostname());
			byte[] data = XmlUtils.SaveConfigurationToByteArray(batch);

			// as the batch editor reloads its selection, and a batch itself before writing its configuration
			var read = new wizards::DalsaVio.VelraBex.Plugins.Batch();
			Assert.True(XmlUtils.LoadConfiguration(read, data));
			// The second load into the same object must replace, not append: the check below
			// expects 1, 1, 1, the counts that were written.
			Assert.True(XmlUtils.LoadConfiguration(read, data));

			Assert.Equal(new[] { 1, 1, 1 }, new[] { read.Children.Count, ((wizards::DalsaVio.VelraBex.Plugins.KeyWord)read.Children[0]).Children.Count, read.True.Children.Count });
		}
	}
}
