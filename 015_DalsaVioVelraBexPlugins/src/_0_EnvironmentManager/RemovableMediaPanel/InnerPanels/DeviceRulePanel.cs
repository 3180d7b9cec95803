/*
 * Edits the rule list of one device group configuration in a property list view. Setting Object
 * binds the group's rule collection and redraws it, and DisplayRule builds one line per rule whose
 * cells follow the column order set in the designer. AddRule, clipboard paste and in-cell edits
 * all change CurrentRuleCollection, and new rules from the add wizard pass the duplicate check in
 * CheckAndPrepareRule first. Copy and paste share one text format: one rule per line, with vendor,
 * product, serial, enrollment level and description separated by tabs. SetDeviceType records the
 * device family that AddRule hands to the add wizard and that decides whether the device type
 * column shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.RuleUtilities;
using SR = DalsaVio._Localization.Messages;
using DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.DeviceGroupConfigurationMembers;
using DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.BasePanels;
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.Enums;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.RemovableMediaPanel.InnerPanels
{
	public partial class DeviceRulePanel : GpoRulePanel, IObjectBrowsable
	{
		#region Variables
		private static DeviceGroupRuleCollection _settingsForCopy = new DeviceGroupRuleCollection();
		private EDeviceFamily _currentFamily;
		private DeviceGroupConfiguration _group;
		#endregion

		#region IGroupEditor Members

		/// <summary>
		/// Returns the configuration cast from the last Object assignment, or null if that object
		/// was not a DeviceGroupConfiguration.
		/// </summary>
		public override IGroup Group
		{
			get { return _group; }
		}

		[System.ComponentModel.Browsable(false)]
		public override object Object
		{
			get
			{
				return base.Object;
			}
			set
			{
				// Call base class set accessor
				base.Object = value;

				// If the object is not a DeviceGroupConfiguration, _group becomes null and
				// CurrentRuleCollection keeps its previous value, but the list is still redrawn.
				_group = value as DeviceGroupConfiguration;
				if (_group != null)
					CurrentRuleCollection = _group.RuleCollection;
				DisplayRules();
			}
		}

		#endregion

		protected override bool IsThereSomethingToPaste
		{
			get
			{
				// Any non-empty text counts as pasteable. The clipboard can throw when it is busy,
				// and that case is treated as nothing to paste.
				try
				{
					return Clipboard.GetText() != string.Empty;
				}
				catch
				{
					return false;
				}
			}
		}

		#region Constructor
		public DeviceRulePanel()
		{
			this.InitializeComponent();
			this.DalsavioLoadComponent();
		}
		#endregion

		#region DalsavioLoadComponent
		void DalsavioLoadComponent()
		{
			// Localized strings
			this.listViewColumnExState.Text = SR.GetString("__g_column_state__", true);
			this.listViewColumnExVendorId.Text = SR.GetString("__g_column_vendorid__", true);
			this.listViewColumnExProductId.Text = SR.GetString("__g_column_productid__", true);
			this.listViewColumnExDeviceType.Text = SR.GetString("__g_column_devicetype__", true);
			this.listViewColumnExSerialId.Text = SR.GetString("__g_column_serialid__", true);
			this.listViewColumnExDeviceEnrollmentType.Text = SR.GetString("__g_column_enrollmentlvl__", true);
			this.listViewColumnExDescription.Text = SR.GetString("__g_column_description__", true);
			this.Description = SR.GetString("__g_desc_rmediafirewall__", true);

			// Disable the search feature
			this._searchPanel.Visible = false;
			this.PanelLabel = SR.GetString("__g_desc_rmediafirewall__", true);

			// Enable the change state button
			this.ToolBarExButtonChangeStateVisible = true;
		}
		#endregion

		#region Event Handlers
		private void propertyListView1_ValueChanging(object Sender, PropertyListViewChangingEventArgs e)
		{
			DeviceGroupRule currentRule = (DeviceGroupRule)e.Item.ParentLine.Tag;
			string strArg = e.Handler.info.Name;
			if (strArg == "DeviceEnrollmentType")
			{
				// The enrollment cell is editable only for Usb rules; for every other device type
				// the edit is cancelled.
				e.Cancel = currentRule.DeviceType != EDeviceType.Usb;
			}
			else if (strArg == "DeviceType")
			{
				// Cell index 5 is the enrollment cell, matching the order in which DisplayRule
				// adds items.
				ListViewItemEx enrollmentItem = e.Item.ParentLine.Items[5];
				// The new value is compared as text, so only the exact name "Usb" keeps the
				// enrollment cell visible.
				if (e.NewText != "Usb")
				{
					// Leaving Usb resets enrollment to All and hides the cell, so a stale level is
					// not kept on the rule.
					currentRule.DeviceEnrollmentType = EDeviceEnrollmentType.All;
					enrollmentItem.AddInfo(eItemInfo.InvisibleFlag);
					enrollmentItem.GenerateString();
				}
				else
				{
					enrollmentItem.RemoveInfo(eItemInfo.InvisibleFlag);
				}
			}
		}
		#endregion

		#region Rules
		protected override void AddRule()
		{
			// The family stored by SetDeviceType is cast to the wizard's own enum, so both enums
			// must keep matching values.
			using (var neweditor = new DalsaVio.VelraBex.Wizards.DeviceAddEditor((DalsaVio.VelraBex._Types.eDeviceFamily)this._currentFamily))
			{
				if (neweditor.ShowDialog(this) == DialogResult.OK)
				{
					HashSet<Rule> rulesToSelect = new HashSet<Rule>();
					foreach (object item in neweditor.DeviceIdentificationList)
					{
						// the editor lists the devices in the wizards' types
						DalsaVio.VelraBex.Wizards.DeviceIdentification found = item as DalsaVio.VelraBex.Wizards.DeviceIdentification;
						if (found == null)
							continue;
						DeviceIdentification part = new DeviceIdentification { DeviceType = (EDeviceType)found.DeviceType, VendorID = found.VendorID, ProductID = found.ProductID, SerialID = found.SerialID, DeviceEnrollmentType = (EDeviceEnrollmentType)found.DeviceEnrollmentType, Description = found.Description };

						DeviceGroupRule rule = new DeviceGroupRule();
						part.CloneTo(rule);
						// A duplicate has already been logged as an error by CheckAndPrepareRule,
						// and the warning below adds the vendor:product:serial key.
						if (!CheckAndPrepareRule(rule))
						{
							Logger.Instance.LogUserMessage(string.Format(SR.GetString("Rule {0} already exists.", true), rule.VendorId + ":" + rule.ProductId + ":" + rule.SerialId), eMessageSeverity.warning);
							continue;
						}

						rule.ParentGroup = Group;

						// With nothing selected, rules are appended. Otherwise every new rule is
						// inserted before the rule of the first selected line.
						if (gpoPropertyListView.SelectedLines.Count <= 0)
							CurrentRuleCollection.Add(rule);
						else
						{
							Rule patternRule = (Rule)gpoPropertyListView.SelectedLines.FirstOrDefault().Tag;
							CurrentRuleCollection.InsertBefore(rule, patternRule);
						}

						rulesToSelect.Add(rule);
					}

					// Ranks are repaired once after the whole batch rather than after each insert.
					_CurrentRuleCollection.EnsureRanksAreValid();

					DisplayRules();

					// Reselects exactly the rules added in this batch, matched by reference
					// through the line tags.
					gpoPropertyListView.SetSelection(t => rulesToSelect.Contains<object>(t));
					gpoPropertyListView.ScrollSelectionIntoView();
				}
			}
		}

		public override void DisplayRule(Rule rule, TextBoxSearchArgs filter)
		{
			if (rule == null)
				throw new ArgumentNullException("rule");
			DeviceGroupRule devicerule = rule as DeviceGroupRule;
			if (devicerule == null)
				throw new ArgumentException("rule");

			// Each rule gets one line with seven cells whose order has to match the column
			// VisibleIndex values, because ValueChanging and SearchByObject read cells by
			// position.
			ListViewLineEx line = new ListViewLineEx(8, gpoPropertyListView.Lines, devicerule);
			// The state cell is hidden when the rule's state is overridden.
			line.Items.Add(new ListViewItemEx("EffectiveState", rule.StateOverridden ? eItemInfo.InvisibleFlag : eItemInfo.NormalFlag, false));
			line.Items.Add(new ListViewItemEx("DeviceType", eItemInfo.NormalFlag, false));
			line.Items.Add(new ListViewItemEx("VendorId", eItemInfo.NormalFlag, false));
			line.Items.Add(new ListViewItemEx("ProductId", eItemInfo.NormalFlag, false));
			line.Items.Add(new ListViewItemEx("SerialId", eItemInfo.NormalFlag, false));
			// The enrollment cell shows only for Usb rules, which keeps it consistent with
			// ValueChanging.
			line.Items.Add(new ListViewItemEx("DeviceEnrollmentType", (devicerule.DeviceType != EDeviceType.Usb) ? eItemInfo.InvisibleFlag : eItemInfo.NormalFlag, false));
			line.Items.Add(new ListViewItemEx("Description", eItemInfo.NormalFlag, false));

			line.Italic = (rule.EffectiveState == EEnableState.Disabled);
		}
		#endregion

		internal void SetDeviceType(EDeviceFamily deviceFamily)
		{
			this._currentFamily = deviceFamily;

			// The device type column is shown only for the MassStorage family.
			bool visible = deviceFamily == EDeviceFamily.MassStorage;
			listViewColumnExDeviceType.Visible = visible;
			listViewColumnExDeviceType.Invisible = !visible;
		}

		public override bool CheckAndPrepareRule(Rule rule)
		{
			// A rule already in the collection is refused. Device rules also log their vendor,
			// product and serial key before false is returned.
			if (CurrentRuleCollection.ItemExist(rule))
			{
				DeviceGroupRule current = rule as DeviceGroupRule;
				if (current != null)
				{
					string text = string.Format("{0}-{1}-{2}", current.VendorId, current.ProductId, current.SerialId);
					Logger.Instance.LogUserMessage(string.Format(SR.GetString("__g_device_rule_paste_duplicate__", true), text), eMessageSeverity.error);
				}
				return false;
			}
			return base.CheckAndPrepareRule(rule);
		}

		#region Clipboard Management
		protected override void CtrlC_Copy()
		{
			StringBuilder clipboardContent = new StringBuilder();
			foreach (ListViewLineEx currentLine in gpoPropertyListView.SelectedLines)
			{
				DeviceGroupRule rule = (DeviceGroupRule)currentLine.Tag;
				// Device type and state are not written, so a pasted rule keeps whatever defaults
				// a new DeviceGroupRule has for them. Example line: 1234, 5678, ABC, All and the
				// description, separated by tabs.
				clipboardContent.AppendFormat("{0}\t{1}\t{2}\t{3}\t{4}", rule.VendorId, rule.ProductId, rule.SerialId, rule.DeviceEnrollmentType, rule.Description);
				clipboardContent.AppendLine();
			}
			try
			{
				// Clipboard failures are swallowed, so a failed copy leaves the clipboard as it
				// was and raises no error.
				Clipboard.SetText(clipboardContent.ToString());
			}
			catch
			{
			}
		}

		protected override void CtrlV_Paste()
		{
			DeviceGroupRuleCollection collection = new DeviceGroupRuleCollection();
			string[] source;
			try
			{
				// Lines are split on CRLF, the separator AppendLine writes on Windows, and blank
				// lines are dropped.
				source = Clipboard.GetText().Split(new string[]
				{
					"\r\n"
				}, StringSplitOptions.RemoveEmptyEntries);
			}
			catch
			{
				return;
			}
			string[] array = source;
			for (int i = 0; i < array.Length; i++)
			{
				string current = array[i];
				string[] parts = current.Split(new string[]
				{
					"\t"
				}, StringSplitOptions.None);
				// At least vendor, product, serial and enrollment are required, and description is
				// optional. A line with three fields is logged and skipped.
				if (parts.Count<string>() < 4)
				{
					Logger.Instance.LogUserMessage(string.Format(SR.GetString("__g_device_rule_paste_error__", true), current.Replace('\t', ' ')), eMessageSeverity.error);
				}
				else
				{
					DeviceGroupRule rule = new DeviceGroupRule();
					try
					{
						// Vendor and product must parse as decimal unsigned integers and
						// enrollment as an enum name or number. Any failure logs the line with
						// tabs shown as spaces and skips it.
						rule.VendorId = uint.Parse(parts[0]);
						rule.ProductId = uint.Parse(parts[1]);
						rule.DeviceEnrollmentType = (EDeviceEnrollmentType)Enum.Parse(typeof(EDeviceEnrollmentType), parts[3]);
					}
					catch
					{
						Logger.Instance.LogUserMessage(string.Format(SR.GetString("__g_device_rule_paste_error__", true), current.Replace('\t', ' ')), eMessageSeverity.error);
						continue;
					}
					rule.SerialId = parts[2];
					if (parts.Count<string>() > 4)
					{
						rule.Description = parts[4];
					}
					collection.Add(rule);
				}
			}
			// The rules that parsed are handed over together, while lines that failed were already
			// reported.
			PasteRules(collection.Rules);
		}
		#endregion
		/// <summary>
		/// level is a one-based depth into objects, decremented to index the object to find. Only
		/// DeviceGroupRule targets are handled.
		/// </summary>
		public void SearchByObject(System.Collections.ObjectModel.Collection<object> objects, int level, long rid)
		{
			level--;
			DeviceGroupRule rule = objects[level] as DeviceGroupRule;

			// We are looking for a DeviceRule
			if (rule != null)
			{
				// Select the right RuleLine
				foreach (ListViewLineEx l in gpoPropertyListView.Lines)
				{
					// Matching compares the vendor, product and serial cells (indexes 2, 3 and 4)
					// with the rule's values in invariant format. If several lines match, the last
					// one stays selected.
					if (l.Items[2].ToString() == rule.VendorId.ToString(System.Globalization.CultureInfo.InvariantCulture))
					{
						if (l.Items[3].ToString() == rule.ProductId.ToString(System.Globalization.CultureInfo.InvariantCulture) &&
							l.Items[4].ToString() == rule.SerialId.ToString(System.Globalization.CultureInfo.InvariantCulture))
						{
							gpoPropertyListView.SelectedIndex = l.Index;
						}
					}
				}
			}
		}

	}
}
