/*
 * Shows an ExtXP policy's template packs as a single-column table with one TemplateDisplayPanel
 * per pack, and passes user actions on those panels and on the toolbar to a PolicyController.
 * Assigning a skPolicy through Object reloads the policy when needed, then sets the toolbar state
 * and rebuilds the pack panels. Every template edit on a policy whose DBState is New first calls
 * Checkout and refreshes the toolbar, and only then changes templates. After an edit the panels
 * are rebuilt or re-highlighted, so each one shows the version the controller reports as applied.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ExtXPPanels
{
	using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ExtXPPanels.TemplateDialogs;
	using DalsaVio.VelraBex._Types;
	using DalsaVio.VelraBex._Types.ExtendedXP;
	using DalsaVio._Controls;
	using DalsaVio._Localization;
	using DalsaVio._Utils;

	using CommandPanel = DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;

	class ExtXPPolicyPanel :  skEntityPanel
	{
		/// <summary>
		/// Holds the panels currently in the table, in creation order; it is used to dispose them
		/// on rebuild and to walk them when highlighting versions or checking in.
		/// </summary>
		readonly List<TemplateDisplayPanel>					_templateList				= new List<TemplateDisplayPanel>();

		skPolicy											_currentPolicy				= null;
		CommandPanel.PolicyController						_PolicyController			= null;

		/// <summary>
		/// Holds the last container returned by the controller; the add dialogs test new names
		/// against its per-pack lists.
		/// </summary>
		private skExtXPTemplateContainer					_templateContainer			= null;
		private ToolBarEx					tbPolicy;
		private ToolBarExButton _btnImportTemplates;
		private Panel						panelContent;
		private ToolBarExButton _btnCheckin;
		private ToolBarExButton _btnUndo;
		private TableLayoutPanel			tableLayoutTemplates;

		public override object	Object
		{
			set 
			{
				// Any value that is not an skPolicy, including null, sets _currentPolicy to null
				// and skips the refresh, so the getter then returns null. A policy runs
				// UpdatePolicy before UpdatePanel so the panel is built from the loaded data.
				if (((_currentPolicy = value as skPolicy) != null)) 
				{
					UpdatePolicy();
					UpdatePanel();
				}
			}

			get 
			{
				return (_currentPolicy);
			}
		}


		public ExtXPPolicyPanel(CommandPanel.PolicyController controller) : base()
		{
			_PolicyController = controller;
			InitializeComponent();
			// Must follow InitializeComponent, because it reads the button texts the designer just
			// set.
			DalsavioLoadComponent();
		}

		private void DalsavioLoadComponent()
		{
			// The designer texts are localization keys, and each is swapped here for its
			// translated string.
			this._btnImportTemplates.Text = Messages.GetString(_btnImportTemplates.Text);
			this._btnCheckin.Text = Messages.GetString(_btnCheckin.Text);
			this._btnUndo.Text = Messages.GetString(_btnUndo.Text);
		}

		#region RefreshPanelContent
		private void RefreshScrollbarPosition()
		{
			int oldPos = this.tableLayoutTemplates.VerticalScroll.Value;

			// Horrible hack to force vertical scrollbar update (OnLayout does not force a repaint I guess)
			this.tableLayoutTemplates.AutoScroll = false;
			this.tableLayoutTemplates.AutoScroll = true;

			// Restores the old offset, clamped to the new range: old 300 with a new Maximum of 200
			// gives 200.
			this.tableLayoutTemplates.VerticalScroll.Value = Math.Min(this.tableLayoutTemplates.VerticalScroll.Maximum, oldPos);
			this.tableLayoutTemplates.PerformLayout();
		}

		private void UpdateMainToolbarState()
		{
			// Check-in and undo show only for Existing; any other state hides both.
			bool bCheckOutAndUndo = (_currentPolicy.DBState == skEntity.eDBState.Existing) ? true : false;
			this._btnCheckin.Visible = bCheckOutAndUndo;
			this._btnUndo.Visible = bCheckOutAndUndo;
		}

		public void FillTemplatePanel()
		{
			_templateContainer			= _PolicyController.GetAvailableTemplates();
			// With no container the previous panels stay as they are.
			if (_templateContainer == null) return ;

			// Adds an empty list for every custom pack that has no templates, so a panel for that
			// pack is still created and its first template can be added.
			foreach (KeyValuePair<string, ETemplateType> type in skExtXPTemplate.CUSTOM_TEMPLATE_PACKS)	// add basic General Settings and Trusted rules template in list
			{
				if (!_templateContainer.Templates.ContainsKey(type.Key))
					_templateContainer.Templates.Add(type.Key, new List<skExtXPTemplate>());
			}

			// clear templates content
			this.tableLayoutTemplates.Controls.Clear();
			this.tableLayoutTemplates.RowCount = 0;

			// Takes index 0 until the list is empty and disposes each panel, so no earlier panel
			// survives a refill.
			while (_templateList.Count > 0)
			{
				TemplateDisplayPanel tt = _templateList[0];
				_templateList.Remove(tt);
				tt.Dispose();
			}

			foreach (string templatePack in _templateContainer.SortedTemplateKeys)
			{
				ETemplateType ItemType = ETemplateType.CUSTOM;
				// Keys found in the custom pack map take their mapped type; every other key is
				// treated as BUILTIN. Rows follow SortedTemplateKeys order.
				if (skExtXPTemplate.CUSTOM_TEMPLATE_PACKS.ContainsKey(templatePack))	// check if the pack is generic or custom
				{
					ItemType = skExtXPTemplate.CUSTOM_TEMPLATE_PACKS[templatePack];
				}
				else
				{
					ItemType = ETemplateType.BUILTIN;
				}

				CreateDisplayPanel(templatePack, ItemType, _templateContainer.Templates[templatePack]);
			}

			// parse if current policy has a setting and highlight it
			GetCurrentTemplatesInPolicy();
		}

		/// <summary>
		/// Adds the panel to the table, docks it to fill its cell, and subscribes this panel's
		/// handlers to its resize, select, add, remove and remove-list events before recording it
		/// in _templateList.
		/// </summary>
		private void CreateDisplayPanel(string templatePack, ETemplateType templateType, List<skExtXPTemplate> templates)
		{
			TemplateDisplayPanel newTemplatePanel = new TemplateDisplayPanel(templatePack, templateType, templates);
			this.tableLayoutTemplates.Controls.Add(newTemplatePanel);
			newTemplatePanel.Dock = DockStyle.Fill;
			newTemplatePanel.Resize += new EventHandler(this.OntemplatelistPanel_Resize);
			newTemplatePanel.OnSelectedTemplateChanged	+= new TemplateDisplayPanel.OnTemplateChangedHandler(this.templatelistPanel_OnSelectedTemplateChanged);
			newTemplatePanel.OnAddTemplate				+= new TemplateDisplayPanel.OnTemplateAddEventHandler(this.templatelistPanel_OnAddTemplate);
			newTemplatePanel.OnRemoveTemplate			+= new TemplateDisplayPanel.OnTemplateChangedHandler(this.templatelistPanel_OnRemoveTemplate);
			newTemplatePanel.OnRemoveTemplateList		+= new TemplateDisplayPanel.OnRemoveTemplateListHandler(this.templatelistPanel_OnRemoveTemplateList);

			_templateList.Add(newTemplatePanel);
		}

		// force the scroll bar position
		private void OntemplatelistPanel_Resize(object sender, EventArgs e)
		{
			this.RefreshScrollbarPosition();
		}

		/// <summary>
		/// For each pack panel, asks the controller which version of its selected template is
		/// applied and selects that version, then resets the scroll position.
		/// </summary>
		private void GetCurrentTemplatesInPolicy()
		{
			foreach (TemplateDisplayPanel templatePanel in _templateList)
			{
				string version = _PolicyController.GetTemplateAppliedVersion(templatePanel.SelectedTemplate);
				templatePanel.SelectVersion(version);
			}

			this.RefreshScrollbarPosition();
		}

		#region event handler
		/// <summary>
		/// Applies the chosen template to the policy, then re-highlights every panel, since the
		/// applied version may have changed.
		/// </summary>
		private void templatelistPanel_OnSelectedTemplateChanged(skExtXPTemplate t)
		{
			if (_currentPolicy.DBState == skEntity.eDBState.New)
			{
				_PolicyController.Checkout();
				UpdateMainToolbarState();
			}

			_PolicyController.AddTemplateToPolicy(t);
			GetCurrentTemplatesInPolicy();
		}

		/// <summary>
		/// A name is valid only if no template in the pack matches it under invariant,
		/// case-insensitive comparison, so "Base" clashes with "base". An empty list accepts any
		/// name.
		/// </summary>
		private bool IsTemplateNameValid(string templateName, List<skExtXPTemplate> templates)
		{
			foreach (skExtXPTemplate t in templates)
			{
				if (string.Compare(templateName, t.Name, StringComparison.InvariantCultureIgnoreCase) == 0)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// When `from` is given, the dialog starts from that parameter's configuration. It returns
		/// null on cancel; otherwise it returns a template with a new Guid, version 1, the UTC
		/// creation time and one General parameter holding the serialized settings.
		/// </summary>
		skExtXPTemplate CreateGeneralSettingTemplate(string pack, skTemplateParameter from)
		{
			GeneralPolicySetting settings = new GeneralPolicySetting();
			if (from != null)
			{
				XmlUtils.LoadConfiguration(settings, from.Data); // load ExtXP configuration
			}

			using (AddGeneralSettingsDialog dlg = new AddGeneralSettingsDialog(settings))
			{
				DialogResult res = DialogResult.None;
				// A name clash shows an error and resets res to None so the dialog opens again;
				// only OK with a unique name or a cancel leaves the loop.
				while (res == DialogResult.None)
				{
					res = dlg.ShowDialog();
					if (res != DialogResult.OK)
					{
						break;
					}
					if (!this.IsTemplateNameValid(dlg.TemplateName, this._templateContainer.Templates[pack]))
					{
						MessageBoxes.ShowErrorOK(this, "__err_template_name_taken__");
						res = DialogResult.None;
					}
				}

				if (res != DialogResult.OK)
				{
					return null;
				}

				skExtXPTemplate newTemplate = new skExtXPTemplate();

				newTemplate.Guid = Guid.NewGuid();
				newTemplate.TemplatePack = pack;
				newTemplate.Name = dlg.TemplateName;
				newTemplate.Version = 1;
				newTemplate.Date = DateTime.UtcNow;

				// add general parameter
				skTemplateParameter parameter = skTemplateParameter.CreateParameter(ETemplateType.General);
				settings = dlg.Settings;
				// The serialized settings carry the template name as their Version, because
				// dlg.Settings is the object saved on the next line.
				settings.Version = newTemplate.Name;
				parameter.Data = XmlUtils.SaveConfigurationToByteArray(dlg.Settings);	// save configuration
				newTemplate.Parameters.Add(parameter);

				return newTemplate;
			}
		}

		/// <summary>
		/// Follows the same flow as the general-settings builder, but it returns null directly from
		/// the loop on cancel, and it stores the dialog's rule collection in a Custom parameter.
		/// </summary>
		skExtXPTemplate CreateCustomTrustTemplate(string pack, skTemplateParameter from)
		{
			TrustedRuleCollection settings = new TrustedRuleCollection();
			if (from != null)
			{
				XmlUtils.LoadConfiguration(settings, from.Data); // load ExtXP configuration
			}

			using (AddCustomTrustDialog dlg = new AddCustomTrustDialog(pack, settings))
			{
				DialogResult res = DialogResult.None;
				while (res == DialogResult.None)
				{
					res = dlg.ShowDialog();
					if (res != DialogResult.OK)
					{
						return null;
					}
					if (!this.IsTemplateNameValid(dlg.TemplateName, this._templateContainer.Templates[pack]))
					{
						MessageBoxes.ShowErrorOK(this, "__err_template_name_taken__");
						res = DialogResult.None;
					}
				}

				skExtXPTemplate newTemplate = new skExtXPTemplate();

				newTemplate.Guid = Guid.NewGuid();
				newTemplate.TemplatePack = pack;
				newTemplate.Name = dlg.TemplateName;
				newTemplate.Version = 1;
				newTemplate.Date = DateTime.UtcNow;

				// add custom trust parameter
				skTemplateParameter parameter = skTemplateParameter.CreateParameter(ETemplateType.Custom);
				settings = dlg.Rules;
				parameter.Data = XmlUtils.SaveConfigurationToByteArray(dlg.Rules);	// save configuration
				newTemplate.Parameters.Add(parameter);

				return newTemplate;
			}
		}

		private void templatelistPanel_OnAddTemplate(string pack, ETemplateType requestedTemplateType, skTemplateParameter from)
		{
			// Only General and Custom requests build a template; any other type leaves newTemplate
			// null and nothing changes.
			if (string.IsNullOrEmpty(pack)) return;

			skExtXPTemplate newTemplate = null;

			if (requestedTemplateType == ETemplateType.General)
			{
				newTemplate = this.CreateGeneralSettingTemplate(pack, from);
			}
			if (requestedTemplateType == ETemplateType.Custom)
			{
				newTemplate = this.CreateCustomTrustTemplate(pack, from);
			}
			if (newTemplate == null)
			{
				return;
			}

			if (_currentPolicy.DBState == skEntity.eDBState.New)
			{
				_PolicyController.Checkout();
				UpdateMainToolbarState();
			}

			// Registers the new template with the controller, applies it to the current policy,
			// then rebuilds all panels so the new entry appears.
			_PolicyController.AddTemplate(newTemplate);
			_PolicyController.AddTemplateToPolicy(newTemplate);
			this.FillTemplatePanel();
		}


		private void templatelistPanel_OnRemoveTemplate(skExtXPTemplate template)
		{
			// A template with Version 0 is ignored.
			if (template.Version == 0) return;		// invalid template - nothing to do

			if (_currentPolicy.DBState == skEntity.eDBState.New)
			{
				_PolicyController.Checkout();
				UpdateMainToolbarState();
			}
			
			_PolicyController.RemoveTemplate(template, true);
			UpdatePanel();
		}

		private void templatelistPanel_OnRemoveTemplateList(string pack, List<skExtXPTemplate> templates)
		{
			// A null list ignores the request; an empty one still opens the dialog.
			if (templates == null) return;

			using (RemoveTemplatesListDialog dlg = new RemoveTemplatesListDialog(pack, templates))
			{
				DialogResult res = DialogResult.None;
				while (res == DialogResult.None)
				{
					res = dlg.ShowDialog();
					if (res != DialogResult.OK)
					{
						break;
					}

					// check if pack can be removed
					string error;
					// If the whole pack is to be removed and the controller refuses, the error
					// text it returns is shown and the dialog reopens.
					if (dlg.RemovePack && !_PolicyController.CanRemoveTemplatePack(templates[0], out error))
					{
						MessageBoxes.ShowErrorOK(this, Messages.FormatString("__err_remove_pack_used__", error));
						res = DialogResult.None;
					}
				}

				// user hit cancel; abort
				if (res != DialogResult.OK)
				{
					return;
				}

				// reset panel
				if (_currentPolicy.DBState == skEntity.eDBState.New)
				{
					_PolicyController.Checkout();
					UpdateMainToolbarState();
				}

				// remove only selected templates
				if (dlg.RemovePack)
				{
					_PolicyController.RemovePack(pack);
				}
				else
				{
					foreach (skExtXPTemplate template in dlg.SelectedTemplate)
					{
						_PolicyController.RemoveTemplate(template, false);
					}
				}

				UpdatePanel();
			}
		}

		#endregion

		#endregion

		#region UI actions

		private void UpdatePolicy()
		{
			// Reloads from the database unless the policy is Existing and already has Data.
			if ((_currentPolicy.DBState != skEntity.eDBState.Existing) ||	// policy from database
				(_currentPolicy.Data == null))								// no xml or empty
			{
				_PolicyController.LoadPolicyFromDataBase();
			}
		}

		private void UpdatePanel()
		{
			UpdateMainToolbarState();
			FillTemplatePanel();
		}

		private void _btnImportTemplates_Click(object sender, EventArgs e)
		{
			// OK reports success and Cancel is silent; every other result reports failure.
			DialogResult res = _PolicyController.ImportTemplates();
			if (res == DialogResult.OK)
			{
				MessageBoxes.ShowInformationOK(this, Messages.GetString("__template_import_success__"));
			}
			else if (res != DialogResult.Cancel)
			{
				MessageBoxes.ShowErrorOK(this, Messages.GetString("__template_import_failed__"));
			}
		}

		private void _btnCheckin_Click(object sender, EventArgs e)
		{
			// refresh policy & templates
			List<skExtXPTemplate> failedTemplateToCheckIn = new List<skExtXPTemplate>();

			// Passes the selected template of each pack panel, in display order, to CheckIn.
			foreach (TemplateDisplayPanel templatePanel in _templateList)
			{
				failedTemplateToCheckIn.Add(templatePanel.SelectedTemplate);
			}

			// checkin already refresh entire panel context
			_PolicyController.CheckIn(failedTemplateToCheckIn);
		}

		private void _btnUndo_Click(object sender, EventArgs e)
		{
			this._PolicyController.UndoCheckout();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion		
	
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tbPolicy = new ToolBarEx();
			this._btnImportTemplates = new DalsaVio._Controls.ToolBarExButton();
			this._btnCheckin = new DalsaVio._Controls.ToolBarExButton();
			this._btnUndo = new DalsaVio._Controls.ToolBarExButton();
			this.panelContent = new System.Windows.Forms.Panel();
			this.tableLayoutTemplates = new System.Windows.Forms.TableLayoutPanel();
			this.panelContent.SuspendLayout();
			this.SuspendLayout();
			// 
			// tbPolicy
			// 
			this.tbPolicy.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
            this._btnImportTemplates,
            this._btnCheckin,
            this._btnUndo});
			this.tbPolicy.Dock = System.Windows.Forms.DockStyle.Top;
			this.tbPolicy.ImageList = staticImageList1;
			this.tbPolicy.Location = new System.Drawing.Point(0, 0);
			this.tbPolicy.Name = "tbPolicy";
			this.tbPolicy.Size = new System.Drawing.Size(790, 20);
			this.tbPolicy.TabIndex = 1;
			// 
			// _btnImportTemplates
			// 
			this._btnImportTemplates.Bounds = new System.Drawing.Rectangle(0, 0, 176, 19);
			this._btnImportTemplates.ImageIndex = 186;
			this._btnImportTemplates.Parent = this.tbPolicy;
			this._btnImportTemplates.Text = "__g_tbutton_load_templates__";
			this._btnImportTemplates.Click += new System.EventHandler(this._btnImportTemplates_Click);
			// 
			// _btnCheckin
			// 
			this._btnCheckin.Bounds = new System.Drawing.Rectangle(178, 0, 112, 19);
			this._btnCheckin.ImageIndex = 23;
			this._btnCheckin.Parent = this.tbPolicy;
			this._btnCheckin.Text = "__g_m_checkin__";
			this._btnCheckin.Click += new System.EventHandler(this._btnCheckin_Click);
			// 
			// _btnUndo
			// 
			this._btnUndo.Bounds = new System.Drawing.Rectangle(292, 0, 99, 19);
			this._btnUndo.ImageIndex = 185;
			this._btnUndo.Parent = this.tbPolicy;
			this._btnUndo.Text = "__g_m_undo__";
			this._btnUndo.Click += new System.EventHandler(this._btnUndo_Click);
			// 
			// panelContent
			// 
			this.panelContent.Controls.Add(this.tableLayoutTemplates);
			this.panelContent.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelContent.Location = new System.Drawing.Point(0, 20);
			this.panelContent.Name = "panelContent";
			this.panelContent.Size = new System.Drawing.Size(790, 450);
			this.panelContent.TabIndex = 1;
			// 
			// tableLayoutTemplates
			// 
			this.tableLayoutTemplates.AutoScroll = true;
			this.tableLayoutTemplates.ColumnCount = 1;
			this.tableLayoutTemplates.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutTemplates.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutTemplates.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.tableLayoutTemplates.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutTemplates.Name = "tableLayoutTemplates";
			this.tableLayoutTemplates.RowCount = 1;
			this.tableLayoutTemplates.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutTemplates.Size = new System.Drawing.Size(790, 450);
			this.tableLayoutTemplates.TabIndex = 0;
			// 
			// ExtXPPolicyPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelContent);
			this.Controls.Add(this.tbPolicy);
			this.Name = "ExtXPPolicyPanel";
			this.Size = new System.Drawing.Size(790, 470);
			this.panelContent.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
