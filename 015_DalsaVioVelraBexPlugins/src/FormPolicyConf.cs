/*
 * Wizard page where the user names a policy and picks an empty, standard or advanced template;
 * picking advanced unlocks seven group checkboxes. The wizard asks ComputeAction, which runs
 * CheckForm, whether Next is allowed. ShowForm and HideForm both call UpdateData, which writes the
 * choice into the shared Configuration: flags, template file path and the names of unticked
 * groups. Template paths come from a console folder read from the registry plus a product-specific
 * subfolder. A template's radio button is disabled when its file is missing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;
using DalsaVio._Utils;
using static DalsaVio.VelraBex.Core;
using DalsaVio.VelraBex._Utils;

namespace DalsaVio.VelraBex.Plugins
{
	public class FormPolicyConf : WizardControl
	{
		/// <summary>
		/// Registry subkeys: the first is opened under ClassesRoot through
		/// Configuration.OpenSubKeyEx, the second directly under ClassesRoot for the Product value,
		/// and the pre-4.5 path under CurrentUser.
		/// </summary>
		private const string _consoleId = @"CLSID\{57E31333-9DE9-49ad-9B65-9DAE61FBFFE3}\Management Console";
		private const string _consoleClsid = @"CLSID\{57E31333-9DE9-49ad-9B65-9DAE61FBFFE3}";
		private const string _consoleIdPre4p5 = @"Software\Dalsavio\DalsaVio Management Console";
		/// <summary>
		/// Subfolder names; ConsoleFolder appends one of them, chosen by the product name.
		/// </summary>
		private const string _velraBexConsoleFolder = "DalsaVio Management Console";
		private const string _prirerixConsoleFolder = "Security Suite Management Console";
		private const string _renlazaConsoleFolder = "Renlaza 360 Management Console";

		/// <summary>
		/// Group names written verbatim into Configuration.ExcludedPoliciesGroups for each unticked
		/// group checkbox.
		/// </summary>
		private const string _baseNetworkGroupName			= "Base Network";
		private const string _baseSystemGroupName			= "Base System";
		private const string _emailClientsGroupName			= "Email Clients";
		private const string _instantMessagingGroupName		= "Instant Messaging";
		private const string _multimediaFilesGroupName		= "Multimédia";
		private const string _p2pGroupName					= "P2P";
		private const string _webBrowsersGroupName			= "Web browsers";

		#region vars
		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.RadioButton radioButtonStandardPolicy;
        private System.Windows.Forms.RadioButton radioButtonAdvancedPolicy;
        private System.Windows.Forms.CheckBox checkBoxBaseNetwork;
        private System.Windows.Forms.CheckBox checkBoxBaseSystem;
        private System.Windows.Forms.CheckBox checkBoxEmailClients;
        private System.Windows.Forms.CheckBox checkBoxInstantMess;
        private System.Windows.Forms.CheckBox checkBoxP2p;
        private System.Windows.Forms.CheckBox checkBoxWebBrowsers;
        private System.Windows.Forms.CheckBox checkBoxMultimediaFiles;
        private System.Windows.Forms.GroupBox groupBoxPolicyDesc;
		private System.Windows.Forms.TextBox textBoxPolicyName;
        private System.Windows.Forms.Label labelPolicyName;
        private System.Windows.Forms.TextBox textBoxDesc;
        private System.Windows.Forms.RadioButton radioButtonEmptyPolicy;
        private System.Windows.Forms.Label labelTitle;
        #endregion

		#region Constructor

        public FormPolicyConf()
        {
            InitializeComponent();

            // Properties setting
			textBoxDesc.BackColor = Colors._Control;

			labelTitle.Text = Messages.GetString("__wiz_wizard_title");
			labelPolicyName.Text = Messages.GetString("__wiz_policy_name");
			radioButtonStandardPolicy.Text = Messages.GetString("__wiz_standard_policy");
			radioButtonEmptyPolicy.Text = Messages.GetString("__g_rb_empty_policy");
			radioButtonAdvancedPolicy.Text = Messages.GetString("__wiz_advanced_policy");
			checkBoxBaseNetwork.Text = Messages.GetString("__wiz_base_network");
			checkBoxBaseSystem.Text = Messages.GetString("__wiz_base_system");
			checkBoxEmailClients.Text = Messages.GetString("__wiz_email_clients");
			checkBoxInstantMess.Text = Messages.GetString("__wiz_instant_mess");
			checkBoxMultimediaFiles.Text = Messages.GetString("__wiz_multimedia_files");
			checkBoxP2p.Text = Messages.GetString("__wiz_p2p");
			checkBoxWebBrowsers.Text = Messages.GetString("__wiz_web_browsers");
			groupBoxPolicyDesc.Text = Messages.GetString("__wiz_policy_desc");
			textBoxDesc.Text = Messages.GetString("__wiz_policy_desc_mess");
			// Tags hold message keys rather than text; checkBox_MouseHover looks the key up each
			// time the pointer rests on a box.
			checkBoxBaseNetwork.Tag = "__wiz_base_network_desc";
			checkBoxBaseSystem.Tag = "__wiz_base_system_desc";
			checkBoxEmailClients.Tag = "__wiz_email_clients_desc";
			checkBoxInstantMess.Tag = "__wiz_instant_messaging_desc";
			checkBoxMultimediaFiles.Tag = "__wiz_multimedia_files_desc";
			checkBoxP2p.Tag = "__wiz_p2p_desc";
			checkBoxWebBrowsers.Tag = "__wiz_web_browsers_desc";
			Text = Messages.GetString("__wiz_formPolicyConf_title");
		}
		#endregion

		#region Privates methods
		private bool CheckForm()
		{
			// The page is locked while a save runs or after it has finished. It then reports valid
			// without checking its inputs, so ComputeAction returns Next.
			Enabled = !Configuration.IsSaving && !Configuration.Saved;

			if (!Enabled)
				return true;

			// These are refreshed on every check, so a template file that appears or disappears is
			// picked up next time. Each path read queries the registry again through
			// ConsoleFolder.
			radioButtonStandardPolicy.Enabled = File.Exists(BasePolicyPath);
			radioButtonAdvancedPolicy.Enabled = File.Exists(AdvancedPoliciespPath);

			// Next requires a non-empty name and, for a chosen template, that its file exists;
			// the advanced template also needs at least one ticked group.
			return (!String.IsNullOrEmpty(textBoxPolicyName.Text) &&
					(radioButtonEmptyPolicy.Checked ||
						(radioButtonStandardPolicy.Enabled && radioButtonStandardPolicy.Checked) ||
						(radioButtonAdvancedPolicy.Enabled && radioButtonAdvancedPolicy.Checked &&
						 (checkBoxBaseNetwork.Checked ||
						  checkBoxBaseSystem.Checked ||
						  checkBoxEmailClients.Checked ||
						  checkBoxInstantMess.Checked ||
						  checkBoxMultimediaFiles.Checked ||
						  checkBoxP2p.Checked ||
						  checkBoxWebBrowsers.Checked))));
		}
		#endregion

		#region Events
		private void radioButtonAdvancedPolicy_CheckedChanged(object sender, EventArgs e)
		{
			// Group boxes are usable only in advanced mode. Their ticks are kept while disabled,
			// but UpdateData reads them only in the advanced branch.
			checkBoxBaseNetwork.Enabled = checkBoxBaseSystem.Enabled =
				checkBoxEmailClients.Enabled = checkBoxInstantMess.Enabled =
				checkBoxMultimediaFiles.Enabled = checkBoxP2p.Enabled =
				checkBoxWebBrowsers.Enabled = radioButtonAdvancedPolicy.Checked;
		}

		private void checkBox_MouseHover(Object sender, EventArgs e)
		{
			// Only the seven group checkboxes are wired to this handler. A box without a string
			// Tag leaves the description unchanged.
			CheckBox	checkBox = sender as CheckBox;
			String		key = checkBox.Tag as String;

			if (key != null)
				textBoxDesc.Text = Messages.GetString(key);
		}

		private void FormPolicyConf_VisibleChanged(object sender, EventArgs e)
		{
		}
		#endregion

		#region Properties
		private String ConsoleFolder
		{
			get
			{
				string	consoleFolder = String.Empty;
				object	objConsoleFolder = null;

				try
				{
					// The CurrentUser key is tried only when the ClassesRoot key is absent. Either
					// key's default value ("") holds the base folder.
					using (RegistryKey key64 = Configuration.OpenSubKeyEx(Registry.ClassesRoot, _consoleId))
					{
						if (key64 != null)
							objConsoleFolder = key64.GetValue("");
						else
						{
							using (RegistryKey key32 = Configuration.OpenSubKeyEx(Registry.CurrentUser, _consoleIdPre4p5))
							{
								if (key32 != null)
									objConsoleFolder = key32.GetValue("");
							}
						}
					}

					if (objConsoleFolder != null)
						consoleFolder = objConsoleFolder.ToString();
					else
						return String.Empty;

					// Ensures a separator before the product subfolder is appended, e.g. "C:\Apps"
					// becomes "C:\Apps\DalsaVio Management Console".
					if (!consoleFolder.EndsWith(@"\"))
						consoleFolder += @"\";

					// Matching ignores case and is tried in this order. For example, a product
					// "Renlaza 360" gives "...\Renlaza 360 Management Console". With no match, the
					// folder keeps only its trailing separator.
					if (skProductName.ToLower().Contains("velrabex"))
						consoleFolder += _velraBexConsoleFolder;
					else if (skProductName.ToLower().Contains("prirerix"))
						consoleFolder += _prirerixConsoleFolder;
					else if (skProductName.ToLower().Contains("renlaza"))
						consoleFolder += _renlazaConsoleFolder;

					return consoleFolder;
				}
				catch (Exception ex)
				{
					// Any failure is logged and the folder falls back to an empty string.
					Logger.Instance.ShowException(ex, Logger.eLogMode.Log);
				}

				return String.Empty;
			}
		}

		/// <summary>
		/// Product name from the class key; defaults to "VelraBex" when the key is absent or
		/// reading fails.
		/// </summary>
		private String skProductName
		{
			get
			{
				try
				{
					using (var key64 = Registry.ClassesRoot.OpenSubKey(_consoleClsid))
					{
						if (key64 != null)
							return key64.GetValue(@"Product") as String;
						else
							return "VelraBex";
					}
				}
				catch (Exception ex)
				{
					Logger.Instance.ShowException(ex, Logger.eLogMode.Log);
				}

				return "VelraBex";
			}
		}

		public String BasePolicyPath
		{
			get
			{
				// Example: the folder "C:\Apps\DalsaVio Management Console" gives
				// "C:\Apps\DalsaVio Management Console\Sample\base_policy.scep".
				String basePolicyPath = ConsoleFolder + @"\Sample\base_policy.scep";
				return basePolicyPath;
			}
		}

		private String AdvancedPoliciespPath
		{
			get
			{
				String advancedPolicyPath = ConsoleFolder + @"\Sample\advanced_policy.scep";
				return advancedPolicyPath;
			}
		}
		#endregion

		#region vars
		/// <summary>
		/// Lets ShowForm seed the default name only on the first display, so a name the user edits
		/// survives later visits to the page.
		/// </summary>
		private bool	_first = true;
		#endregion

		private void textBoxPolicyName_TextChanged(object sender, EventArgs e)
		{
			// The name reaches Configuration on every change, independently of UpdateData.
			Configuration._policyName = textBoxPolicyName.Text;
		}

		private void checkBox_MouseLeave(object sender, EventArgs e)
		{
			// Restores the generic description once the pointer leaves a group box.
			textBoxDesc.Text = Messages.GetString("__wiz_policy_desc_mess");
		}
		#region WizardControl methods

		protected override eWizardAction ComputeAction(object sender, WizardFormArgs args)
		{
			if (CheckForm())
				return (eWizardAction.Next);

			return (eWizardAction.Disabled);
		}

		protected override void HideForm(object sender, WizardFormArgs args)
		{
			// Commits the current selection to Configuration when the page is left.
			UpdateData();
		}

		protected override void InitializeCallback()
		{
			 // Every name, template and group change is routed to _UpdateFormState, so the Next
			 // state is re-evaluated as the user edits.
			 textBoxPolicyName.TextChanged += _UpdateFormState.Invoke;
			 radioButtonAdvancedPolicy.CheckedChanged += _UpdateFormState.Invoke;
			 radioButtonEmptyPolicy.CheckedChanged += _UpdateFormState.Invoke;
			 radioButtonStandardPolicy.CheckedChanged += _UpdateFormState.Invoke;
			 checkBoxBaseNetwork.CheckedChanged += _UpdateFormState.Invoke;
			 checkBoxBaseSystem.CheckedChanged += _UpdateFormState.Invoke;
			 checkBoxEmailClients.CheckedChanged += _UpdateFormState.Invoke;
			 checkBoxInstantMess.CheckedChanged += _UpdateFormState.Invoke;
			 checkBoxMultimediaFiles.CheckedChanged += _UpdateFormState.Invoke;
			 checkBoxP2p.CheckedChanged += _UpdateFormState.Invoke;
			 checkBoxWebBrowsers.CheckedChanged += _UpdateFormState.Invoke;
		}

		protected override void ShowForm(object sender, WizardFormArgs args)
		{
			textBoxPolicyName.Focus();

			if (_first)
			{
				_first = false;
				// Setting Text fires TextChanged, which also copies the default name into
				// Configuration._policyName.
				textBoxPolicyName.Text = "Policy 1";
				textBoxPolicyName.Text = textBoxPolicyName.Text.Replace("/", "-");
			}

			UpdateData();
		}

		private void UpdateData()
		{
			if (CheckForm())
			{
				// Writes nothing when CheckForm fails, so Configuration keeps the last valid
				// choice. The empty branch leaves _policyFile and the excluded list untouched.
				if (radioButtonEmptyPolicy.Checked)
				{
					Configuration.IsEmpyPolicy = true;
					Configuration.IsAdvancedPolicy = false;
				}
				else if (radioButtonStandardPolicy.Checked)
				{
					Configuration.IsEmpyPolicy = false;
					Configuration.IsAdvancedPolicy = false;
					Configuration._policyFile = BasePolicyPath;
					Configuration.ExcludedPoliciesGroups.Clear();
				}
				else
				{
					Configuration.IsEmpyPolicy = false;
					Configuration.IsAdvancedPolicy = true;
					Configuration._policyFile = AdvancedPoliciespPath;
					// The list is cleared before refilling, because UpdateData runs on both show
					// and hide and names would otherwise repeat. Example: with only Email Clients
					// and P2P ticked, five names are added: Base Network, Base System, Instant
					// Messaging, Multimédia and Web browsers.
					Configuration.ExcludedPoliciesGroups.Clear();

					if (!checkBoxBaseNetwork.Checked)
						Configuration.ExcludedPoliciesGroups.Add(_baseNetworkGroupName);

					if (!checkBoxBaseSystem.Checked)
						Configuration.ExcludedPoliciesGroups.Add(_baseSystemGroupName);

					if (!checkBoxEmailClients.Checked)
						Configuration.ExcludedPoliciesGroups.Add(_emailClientsGroupName);

					if (!checkBoxInstantMess.Checked)
						Configuration.ExcludedPoliciesGroups.Add(_instantMessagingGroupName);

					if (!checkBoxMultimediaFiles.Checked)
						Configuration.ExcludedPoliciesGroups.Add(_multimediaFilesGroupName);

					if (!checkBoxP2p.Checked)
						Configuration.ExcludedPoliciesGroups.Add(_p2pGroupName);

					if (!checkBoxWebBrowsers.Checked)
						Configuration.ExcludedPoliciesGroups.Add(_webBrowsersGroupName);
				}
			}
		}
		#endregion

		#region Clean-up
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Lays out the page. Empty policy starts checked, the group checkboxes start disabled, and
		/// the name box accepts at most 259 characters.
		/// </summary>
		private void InitializeComponent()
		{
			this.radioButtonStandardPolicy = new System.Windows.Forms.RadioButton();
			this.radioButtonAdvancedPolicy = new System.Windows.Forms.RadioButton();
			this.checkBoxBaseNetwork = new System.Windows.Forms.CheckBox();
			this.checkBoxBaseSystem = new System.Windows.Forms.CheckBox();
			this.checkBoxEmailClients = new System.Windows.Forms.CheckBox();
			this.checkBoxInstantMess = new System.Windows.Forms.CheckBox();
			this.checkBoxP2p = new System.Windows.Forms.CheckBox();
			this.checkBoxWebBrowsers = new System.Windows.Forms.CheckBox();
			this.checkBoxMultimediaFiles = new System.Windows.Forms.CheckBox();
			this.groupBoxPolicyDesc = new System.Windows.Forms.GroupBox();
			this.textBoxDesc = new System.Windows.Forms.TextBox();
			this.textBoxPolicyName = new System.Windows.Forms.TextBox();
			this.labelPolicyName = new System.Windows.Forms.Label();
			this.radioButtonEmptyPolicy = new System.Windows.Forms.RadioButton();
			this.labelTitle = new System.Windows.Forms.Label();
			this.groupBoxPolicyDesc.SuspendLayout();
			this.SuspendLayout();
			// 
			// radioButtonStandardPolicy
			// 
			this.radioButtonStandardPolicy.AutoSize = true;
			this.radioButtonStandardPolicy.Location = new System.Drawing.Point(12, 110);
			this.radioButtonStandardPolicy.Name = "radioButtonStandardPolicy";
			this.radioButtonStandardPolicy.Size = new System.Drawing.Size(132, 17);
			this.radioButtonStandardPolicy.TabIndex = 2;
			this.radioButtonStandardPolicy.Text = "__wiz_standard_policy";
			this.radioButtonStandardPolicy.UseVisualStyleBackColor = true;
			// 
			// radioButtonAdvancedPolicy
			// 
			this.radioButtonAdvancedPolicy.AutoSize = true;
			this.radioButtonAdvancedPolicy.Location = new System.Drawing.Point(12, 146);
			this.radioButtonAdvancedPolicy.Name = "radioButtonAdvancedPolicy";
			this.radioButtonAdvancedPolicy.Size = new System.Drawing.Size(139, 17);
			this.radioButtonAdvancedPolicy.TabIndex = 3;
			this.radioButtonAdvancedPolicy.Text = "__wiz_advanced_policy";
			this.radioButtonAdvancedPolicy.UseVisualStyleBackColor = true;
			this.radioButtonAdvancedPolicy.CheckedChanged += new System.EventHandler(this.radioButtonAdvancedPolicy_CheckedChanged);
			// 
			// checkBoxBaseNetwork
			// 
			this.checkBoxBaseNetwork.AutoSize = true;
			this.checkBoxBaseNetwork.Enabled = false;
			this.checkBoxBaseNetwork.Location = new System.Drawing.Point(25, 169);
			this.checkBoxBaseNetwork.Name = "checkBoxBaseNetwork";
			this.checkBoxBaseNetwork.Size = new System.Drawing.Size(126, 17);
			this.checkBoxBaseNetwork.TabIndex = 8;
			this.checkBoxBaseNetwork.Text = "__wiz_base_network";
			this.checkBoxBaseNetwork.UseVisualStyleBackColor = true;
			this.checkBoxBaseNetwork.MouseLeave += new System.EventHandler(this.checkBox_MouseLeave);
			this.checkBoxBaseNetwork.MouseHover += new System.EventHandler(this.checkBox_MouseHover);
			// 
			// checkBoxBaseSystem
			// 
			this.checkBoxBaseSystem.AutoSize = true;
			this.checkBoxBaseSystem.Enabled = false;
			this.checkBoxBaseSystem.Location = new System.Drawing.Point(25, 187);
			this.checkBoxBaseSystem.Name = "checkBoxBaseSystem";
			this.checkBoxBaseSystem.Size = new System.Drawing.Size(120, 17);
			this.checkBoxBaseSystem.TabIndex = 9;
			this.checkBoxBaseSystem.Text = "__wiz_base_system";
			this.checkBoxBaseSystem.UseVisualStyleBackColor = true;
			this.checkBoxBaseSystem.MouseLeave += new System.EventHandler(this.checkBox_MouseLeave);
			this.checkBoxBaseSystem.MouseHover += new System.EventHandler(this.checkBox_MouseHover);
			// 
			// checkBoxEmailClients
			// 
			this.checkBoxEmailClients.AutoSize = true;
			this.checkBoxEmailClients.Enabled = false;
			this.checkBoxEmailClients.Location = new System.Drawing.Point(25, 205);
			this.checkBoxEmailClients.Name = "checkBoxEmailClients";
			this.checkBoxEmailClients.Size = new System.Drawing.Size(119, 17);
			this.checkBoxEmailClients.TabIndex = 10;
			this.checkBoxEmailClients.Text = "__wiz_email_clients";
			this.checkBoxEmailClients.UseVisualStyleBackColor = true;
			this.checkBoxEmailClients.MouseLeave += new System.EventHandler(this.checkBox_MouseLeave);
			this.checkBoxEmailClients.MouseHover += new System.EventHandler(this.checkBox_MouseHover);
			// 
			// checkBoxInstantMess
			// 
			this.checkBoxInstantMess.AutoSize = true;
			this.checkBoxInstantMess.Enabled = false;
			this.checkBoxInstantMess.Location = new System.Drawing.Point(25, 223);
			this.checkBoxInstantMess.Name = "checkBoxInstantMess";
			this.checkBoxInstantMess.Size = new System.Drawing.Size(120, 17);
			this.checkBoxInstantMess.TabIndex = 11;
			this.checkBoxInstantMess.Text = "__wiz_instant_mess";
			this.checkBoxInstantMess.UseVisualStyleBackColor = true;
			this.checkBoxInstantMess.MouseLeave += new System.EventHandler(this.checkBox_MouseLeave);
			this.checkBoxInstantMess.MouseHover += new System.EventHandler(this.checkBox_MouseHover);
			// 
			// checkBoxP2p
			// 
			this.checkBoxP2p.AutoSize = true;
			this.checkBoxP2p.Enabled = false;
			this.checkBoxP2p.Location = new System.Drawing.Point(25, 241);
			this.checkBoxP2p.Name = "checkBoxP2p";
			this.checkBoxP2p.Size = new System.Drawing.Size(77, 17);
			this.checkBoxP2p.TabIndex = 12;
			this.checkBoxP2p.Text = "__wiz_p2p";
			this.checkBoxP2p.UseVisualStyleBackColor = true;
			this.checkBoxP2p.MouseLeave += new System.EventHandler(this.checkBox_MouseLeave);
			this.checkBoxP2p.MouseHover += new System.EventHandler(this.checkBox_MouseHover);
			// 
			// checkBoxWebBrowsers
			// 
			this.checkBoxWebBrowsers.AutoSize = true;
			this.checkBoxWebBrowsers.Enabled = false;
			this.checkBoxWebBrowsers.Location = new System.Drawing.Point(25, 259);
			this.checkBoxWebBrowsers.Name = "checkBoxWebBrowsers";
			this.checkBoxWebBrowsers.Size = new System.Drawing.Size(127, 17);
			this.checkBoxWebBrowsers.TabIndex = 13;
			this.checkBoxWebBrowsers.Text = "__wiz_web_browsers";
			this.checkBoxWebBrowsers.UseVisualStyleBackColor = true;
			this.checkBoxWebBrowsers.MouseLeave += new System.EventHandler(this.checkBox_MouseLeave);
			this.checkBoxWebBrowsers.MouseHover += new System.EventHandler(this.checkBox_MouseHover);
			// 
			// checkBoxMultimediaFiles
			// 
			this.checkBoxMultimediaFiles.AutoSize = true;
			this.checkBoxMultimediaFiles.Enabled = false;
			this.checkBoxMultimediaFiles.Location = new System.Drawing.Point(25, 277);
			this.checkBoxMultimediaFiles.Name = "checkBoxMultimediaFiles";
			this.checkBoxMultimediaFiles.Size = new System.Drawing.Size(132, 17);
			this.checkBoxMultimediaFiles.TabIndex = 14;
			this.checkBoxMultimediaFiles.Text = "__wiz_multimedia_files";
			this.checkBoxMultimediaFiles.UseVisualStyleBackColor = true;
			this.checkBoxMultimediaFiles.MouseLeave += new System.EventHandler(this.checkBox_MouseLeave);
			this.checkBoxMultimediaFiles.MouseHover += new System.EventHandler(this.checkBox_MouseHover);
			// 
			// groupBoxPolicyDesc
			// 
			this.groupBoxPolicyDesc.Controls.Add(this.textBoxDesc);
			this.groupBoxPolicyDesc.Location = new System.Drawing.Point(200, 136);
			this.groupBoxPolicyDesc.Name = "groupBoxPolicyDesc";
			this.groupBoxPolicyDesc.Size = new System.Drawing.Size(257, 158);
			this.groupBoxPolicyDesc.TabIndex = 15;
			this.groupBoxPolicyDesc.TabStop = false;
			this.groupBoxPolicyDesc.Text = "__wiz_policy_desc";
			this.groupBoxPolicyDesc.Visible = false;
			// 
			// textBoxDesc
			// 
			this.textBoxDesc.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBoxDesc.Cursor = System.Windows.Forms.Cursors.Default;
			this.textBoxDesc.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBoxDesc.Location = new System.Drawing.Point(3, 16);
			this.textBoxDesc.Multiline = true;
			this.textBoxDesc.Name = "textBoxDesc";
			this.textBoxDesc.ReadOnly = true;
			this.textBoxDesc.Size = new System.Drawing.Size(251, 139);
			this.textBoxDesc.TabIndex = 0;
			// 
			// textBoxPolicyName
			// 
			this.textBoxPolicyName.Location = new System.Drawing.Point(200, 38);
			this.textBoxPolicyName.MaxLength = 259;
			this.textBoxPolicyName.Multiline = true;
			this.textBoxPolicyName.Name = "textBoxPolicyName";
			this.textBoxPolicyName.Size = new System.Drawing.Size(257, 20);
			this.textBoxPolicyName.TabIndex = 0;
			this.textBoxPolicyName.TextChanged += new System.EventHandler(this.textBoxPolicyName_TextChanged);
			// 
			// labelPolicyName
			// 
			this.labelPolicyName.Location = new System.Drawing.Point(9, 41);
			this.labelPolicyName.Name = "labelPolicyName";
			this.labelPolicyName.Size = new System.Drawing.Size(182, 28);
			this.labelPolicyName.TabIndex = 16;
			this.labelPolicyName.Text = "__wiz_policy_name";
			// 
			// radioButtonEmptyPolicy
			// 
			this.radioButtonEmptyPolicy.AutoSize = true;
			this.radioButtonEmptyPolicy.Checked = true;
			this.radioButtonEmptyPolicy.Location = new System.Drawing.Point(12, 76);
			this.radioButtonEmptyPolicy.Name = "radioButtonEmptyPolicy";
			this.radioButtonEmptyPolicy.Size = new System.Drawing.Size(125, 17);
			this.radioButtonEmptyPolicy.TabIndex = 1;
			this.radioButtonEmptyPolicy.TabStop = true;
			this.radioButtonEmptyPolicy.Text = "__g_rb_empty_policy";
			this.radioButtonEmptyPolicy.UseVisualStyleBackColor = true;
			// 
			// labelTitle
			// 
			this.labelTitle.AutoSize = true;
			this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelTitle.Location = new System.Drawing.Point(12, 9);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(155, 20);
			this.labelTitle.TabIndex = 17;
			this.labelTitle.Text = "__wiz_wizard_title";
			// 
			// FormPolicyConf
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.labelTitle);
			this.Controls.Add(this.radioButtonEmptyPolicy);
			this.Controls.Add(this.textBoxPolicyName);
			this.Controls.Add(this.labelPolicyName);
			this.Controls.Add(this.groupBoxPolicyDesc);
			this.Controls.Add(this.checkBoxMultimediaFiles);
			this.Controls.Add(this.checkBoxWebBrowsers);
			this.Controls.Add(this.checkBoxP2p);
			this.Controls.Add(this.checkBoxInstantMess);
			this.Controls.Add(this.checkBoxEmailClients);
			this.Controls.Add(this.checkBoxBaseSystem);
			this.Controls.Add(this.checkBoxBaseNetwork);
			this.Controls.Add(this.radioButtonAdvancedPolicy);
			this.Controls.Add(this.radioButtonStandardPolicy);
			this.Name = "FormPolicyConf";
			this.Size = new System.Drawing.Size(472, 309);
			this.VisibleChanged += new System.EventHandler(this.FormPolicyConf_VisibleChanged);
			this.groupBoxPolicyDesc.ResumeLayout(false);
			this.groupBoxPolicyDesc.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();


		}
		#endregion
    }
}
