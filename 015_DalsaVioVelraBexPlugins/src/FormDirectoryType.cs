/*
 * Wizard page where the user picks either an internal directory or Microsoft Active Directory for
 * the environment. The constructor builds the controls and then overwrites their placeholder text
 * with localized strings. Checking a radio button writes Configuration.DirectoryType and discards
 * state left over from the other type. In auto-install mode, ShowForm preselects the button from
 * the XML configuration, and ComputeAction skips the page once a type is set. Moving forward with
 * the internal type creates fresh InternalDirectorySettings in HideForm.
 */
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio.VelraBex;
using DalsaVio.VelraBex.Directory.Data;
using DalsaVio.VelraBex.DirectoryInterface;
using DalsaVio.VelraBex.DirectoryInterface.Entities;
using DalsaVio.VelraBex.Plugins.x_EnvironmentWizard.AutoInstall;
using DalsaVio.VelraBex.Types;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DalsaVio.VelraBex.Plugins
{
	public class FormDirectoryType : WizardControl
	{
		private System.ComponentModel.IContainer components;
		private Label labelDesc;
		private Label labelTitle;
		private Label warningIcon;
		private Label labelDirectoryType;
		private Panel adTypeGroup;
		private RadioButton adRadioButton;
		private Label adDescLabel;
		private Panel internalTypeGroup;
		private RadioButton internalRadioButton;
		private Label internalDescLabel;

		public FormDirectoryType()
		{
			InitializeComponent();
			DalsavioLoadComponent();
		}

		private void DalsavioLoadComponent()
		{
			labelTitle.Font = Fonts.VeryBigBold;
			// The same title resource is used for both the page caption and the big heading label.
			Text = Messages.GetString("__wiz_directory_type_title", true);
			labelTitle.Text = Messages.GetString("__wiz_directory_type_title", true);
			labelDirectoryType.Text = Messages.GetString("__wiz_directory_type_desc", true);
			internalRadioButton.Text = Messages.GetString("__wiz_radioButton_internal_ldap", true);
			internalDescLabel.Text = Messages.GetString("__wiz_internal_directory_desc", true);
			adRadioButton.Text = Messages.GetString("__wiz_radioButton_external_ldap", true);
			adDescLabel.Text = Messages.GetString("__wiz_active_directory_desc", true);
			labelDesc.Text = Messages.GetString("__wiz_directory_type_warning", true);
			internalRadioButton.CheckedChanged += RadioButton_CheckedChanged;
			adRadioButton.CheckedChanged += RadioButton_CheckedChanged;
			internalDescLabel.Click += DescLabel_Click;
			adDescLabel.Click += DescLabel_Click;
		}

		protected override void InitializeCallback()
		{
			// These handlers are added on top of the ones from DalsavioLoadComponent, so the
			// wizard recomputes its form state on every toggle of either button.
			internalRadioButton.CheckedChanged += _UpdateFormState.Invoke;
			adRadioButton.CheckedChanged += _UpdateFormState.Invoke;
		}

		protected override eWizardAction ComputeAction(object sender, WizardFormArgs args)
		{
			// If a type was already chosen, the page is skipped. args.Skip is flagged only in
			// auto-install mode and when args is non-null. With no type yet, PREVIOUS is returned.
			if (Configuration.DirectoryType != default(EDirectoryType))
			{
				if (Configuration.XmlConfigParser != null && args != null)
				{
					args.Skip = true;
				}
				return eWizardAction.SKIP;
			}
			return eWizardAction.PREVIOUS;
		}

		protected override void HideForm(object sender, WizardFormArgs args)
		{
			// Settings are recreated only when leaving with Next, so going back does not replace
			// them.
			if (args.IsNextButton && Configuration.DirectoryType == EDirectoryType.INTERNAL_TYPE)
			{
				Configuration._directorySettings = new InternalDirectorySettings();
			}
		}

		private void CleanupActiveDirectory()
		{
			// The connection is disposed and then set to null, so the Active Directory session is
			// not left open or reused after switching to the internal type.
			if (Core.Instance.DirectoryConnection != null)
			{
				((IDisposable)Core.Instance.DirectoryConnection).Dispose();
				Core.Instance.DirectoryConnection = null;
			}
			if (Configuration._serverObject != null)
			{
				Configuration._serverObject = null;
			}
		}

		private void CleanupInternalDirectory()
		{
			Configuration._directorySettings = null;
			if (Configuration._serverObject != null)
			{
				Configuration._serverObject = null;
			}
		}

		protected override void ShowForm(object sender, WizardFormArgs args)
		{
			if (Configuration.XmlConfigParser != null)
			{
				// An unknown value is logged as an error and leaves both buttons as they were.
				switch (Configuration.XmlConfigParser.FormDirectoryTypeConfig.DirectoryType)
				{
				case EAutoInstallActiveDirectoryType.ActiveDirectory:
					internalRadioButton.Checked = false;
					adRadioButton.Checked = true;
					InstallLogger.Log("Directory type = Active Directory");
					break;
				case EAutoInstallActiveDirectoryType.InternalDirectory:
					internalRadioButton.Checked = true;
					adRadioButton.Checked = false;
					InstallLogger.Log("Directory type = Internal Directory");
					break;
				default:
					InstallLogger.Log("ERROR: no directory type setting chosen");
					break;
				}
			}

			// Focus goes to the warning label so that neither radio button receives focus when the
			// page opens.
			labelDesc.Focus();
		}

		private void RadioButton_CheckedChanged(object sender, EventArgs e)
		{
			RadioButton button = sender as RadioButton;
			if (button != null)
			{
				bool isInternal = button == internalRadioButton;
				bool isActiveDirectory = button == adRadioButton;
				// Both radio buttons sit directly in the form's Controls rather than in the
				// panels, so they form one exclusive group. A change of selection raises this
				// handler once for the newly checked button and once for the cleared one.
				if (button.Checked)
				{
					button.Font = new System.Drawing.Font(button.Font, FontStyle.Bold);
					if (isActiveDirectory)
					{
						Configuration.DirectoryType = EDirectoryType.ACTIVE_DIRECTORY_TYPE;
						adTypeGroup.BorderStyle = BorderStyle.Fixed3D;
						CleanupInternalDirectory();
					}
					else if (isInternal)
					{
						Configuration.DirectoryType = EDirectoryType.INTERNAL_TYPE;
						internalTypeGroup.BorderStyle = BorderStyle.Fixed3D;
						CleanupActiveDirectory();
					}
				}
				else
				{
					// The cleared button's call resets the borders of both panels, not only its
					// own group's panel.
					internalTypeGroup.BorderStyle = BorderStyle.FixedSingle;
					adTypeGroup.BorderStyle = BorderStyle.FixedSingle;
					button.Font = new Font(button.Font, FontStyle.Regular);
				}
			}
		}

		private void DescLabel_Click(object sender, EventArgs e)
		{
			// Clicking a description label checks its radio button, which then raises
			// RadioButton_CheckedChanged as if the button itself had been clicked.
			RadioButton button = null;
			Label label = sender as Label;
			if (label != null)
			{
				if (label == adDescLabel)
				{
					button = adRadioButton;
				}
				else if (label == internalDescLabel)
				{
					button = internalRadioButton;
				}
			}
			if (button != null)
			{
				button.Checked = true;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Text beginning with "##" is design-time filler that DalsavioLoadComponent replaces.
		/// Layout is suspended so that the positions set here are applied in one pass at
		/// ResumeLayout and PerformLayout.
		/// </summary>
		private void InitializeComponent()
		{
			labelDesc = new Label();
			labelTitle = new Label();
			warningIcon = new Label();
			labelDirectoryType = new Label();
			adTypeGroup = new Panel();
			adDescLabel = new Label();
			adRadioButton = new RadioButton();
			internalTypeGroup = new Panel();
			internalDescLabel = new Label();
			internalRadioButton = new RadioButton();
			adTypeGroup.SuspendLayout();
			internalTypeGroup.SuspendLayout();
			SuspendLayout();
			labelDesc.ForeColor = Colors.Attention;
			labelDesc.ImageAlign = ContentAlignment.MiddleLeft;
			labelDesc.Location = new Point(49, 279);
			labelDesc.Name = "labelDesc";
			labelDesc.Size = new Size(467, 38);
			labelDesc.TabIndex = 4;
			labelDesc.Text = "##Once this configuration wizard is completed, you won't be able to change this setting. A new installation will be required.";
			labelDesc.TextAlign = ContentAlignment.MiddleLeft;
			labelTitle.AutoSize = true;
			labelTitle.Location = new Point(14, 10);
			labelTitle.Name = "labelTitle";
			labelTitle.Size = new Size(95, 15);
			labelTitle.TabIndex = 0;
			labelTitle.Text = "##Directory type";
			warningIcon.Image = Shared.generic_notification_warning;
			warningIcon.Location = new Point(23, 279);
			warningIcon.Name = "warningIcon";
			warningIcon.Size = new Size(19, 27);
			warningIcon.TabIndex = 3;
			labelDirectoryType.AutoSize = true;
			labelDirectoryType.Location = new Point(17, 48);
			labelDirectoryType.Name = "labelDirectoryType";
			labelDirectoryType.Size = new Size(324, 15);
			labelDirectoryType.TabIndex = 1;
			labelDirectoryType.Text = "##Please choose the type of directory for your environment:";
			adTypeGroup.BorderStyle = BorderStyle.FixedSingle;
			adTypeGroup.Controls.Add(adDescLabel);
			adTypeGroup.Location = new Point(19, 87);
			adTypeGroup.Name = "adTypeGroup";
			adTypeGroup.Padding = new Padding(10, 12, 10, 10);
			adTypeGroup.Size = new Size(497, 78);
			adTypeGroup.TabIndex = 5;
			adDescLabel.Dock = DockStyle.Fill;
			adDescLabel.Location = new Point(10, 12);
			adDescLabel.Name = "adDescLabel";
			adDescLabel.Size = new Size(475, 54);
			adDescLabel.TabIndex = 1;
			adDescLabel.Text = "##The environment will be based on your existing Microsoft Active Directory hierarchy.";
			adRadioButton.AutoSize = true;
			adRadioButton.Location = new Point(27, 78);
			adRadioButton.Name = "adRadioButton";
			adRadioButton.Size = new Size(177, 19);
			adRadioButton.TabIndex = 0;
			adRadioButton.TabStop = true;
			adRadioButton.Text = "##Microsoft Active Directory";
			adRadioButton.UseVisualStyleBackColor = true;
			internalTypeGroup.BorderStyle = BorderStyle.FixedSingle;
			internalTypeGroup.Controls.Add(internalDescLabel);
			internalTypeGroup.Location = new Point(19, 184);
			internalTypeGroup.Name = "internalTypeGroup";
			internalTypeGroup.Padding = new Padding(10, 12, 10, 10);
			internalTypeGroup.Size = new Size(497, 78);
			internalTypeGroup.TabIndex = 6;
			internalDescLabel.Dock = DockStyle.Fill;
			internalDescLabel.Location = new Point(10, 12);
			internalDescLabel.Name = "internalDescLabel";
			internalDescLabel.Size = new Size(475, 54);
			internalDescLabel.TabIndex = 1;
			internalDescLabel.Text = "##The environment will be based on groups of Velrabex agents defined by information from your network topology (netbios names, ip ranges, etc.).";
			internalRadioButton.AutoSize = true;
			internalRadioButton.Location = new Point(27, 175);
			internalRadioButton.Name = "internalRadioButton";
			internalRadioButton.Size = new Size(129, 19);
			internalRadioButton.TabIndex = 0;
			internalRadioButton.TabStop = true;
			internalRadioButton.Text = "##Internal directory";
			internalRadioButton.UseVisualStyleBackColor = true;
			AutoScaleDimensions = new SizeF(7f, 15f);
			Controls.Add(adRadioButton);
			Controls.Add(internalRadioButton);
			Controls.Add(adTypeGroup);
			Controls.Add(internalTypeGroup);
			Controls.Add(labelDirectoryType);
			Controls.Add(warningIcon);
			Controls.Add(labelDesc);
			Controls.Add(labelTitle);
			Name = "FormDirectoryType";
			Size = new Size(541, 338);
			adTypeGroup.ResumeLayout(false);
			internalTypeGroup.ResumeLayout(false);
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
