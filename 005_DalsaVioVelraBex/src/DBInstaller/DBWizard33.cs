/*
 * A confirmation page that shows a summary of the choices stored in DbWizardData.Instance and lets
 * the wizard go on only after that summary has been shown. The constructor clears the verified
 * flag, so ComputeAction refuses until ShowForm has run and set it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Forms;
using DalsaVio._Localization;
using System.Globalization;


namespace DalsaVio.VelraBex.DBInstaller
{
	public class DBWizard33 : BaseForm
	{
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Container components = null;

		public DBWizard33(string label) : base(label)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            DalsavioLoadComponent();

			DbWizardData.Instance.verified = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(24, 176);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(82, 15);
            this.label3.TabIndex = 2;
            this.label3.Text = "Backup path :";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label4.Location = new System.Drawing.Point(40, 200);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(0, 15);
            this.label4.TabIndex = 3;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label5.Location = new System.Drawing.Point(40, 144);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(107, 15);
            this.label5.TabIndex = 5;
            this.label5.Text = "sa on 192.168.3.107";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.label6.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label6.Location = new System.Drawing.Point(24, 120);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(142, 15);
            this.label6.TabIndex = 4;
            this.label6.Text = "Connection information:";
            // 
            // DBWizard33
            // 
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Name = "DBWizard33";
            this.Controls.SetChildIndex(this.label3, 0);
            this.Controls.SetChildIndex(this.label4, 0);
            this.Controls.SetChildIndex(this.label6, 0);
            this.Controls.SetChildIndex(this.label5, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private void DalsavioLoadComponent()
        {
            this.Text = Messages.GetString("__dbinstall__g_desc_wizard23__", true);
            Label2.Text = Messages.GetString("__dbinstall__g_label_wizard23_info__", true);

            label6.Text = Messages.GetString("__dbinstall__g_label_verification_part1__", true);
            label6.Font = Fonts.MediumBold;

            label3.Text = Messages.GetString("backup file path :", true);
            label3.Font = Fonts.MediumBold;
        }

        protected override eWizardAction ComputeAction(object sender, WizardFormArgs args)
		{
			if (DbWizardData.Instance.verified)
				return eWizardAction.NextForm;
			return eWizardAction.Refused;
		}

		protected override void ShowForm(object sender, WizardFormArgs args)
		{
			// Purge is tested first, so it decides the summary even if another flag is also set.
			// If neither purge nor update is set, the page shows a backup or a restore path.
			if (DbWizardData.Instance.DoPurge)
			{
                label3.Text = Messages.GetString("__dbinstall__g_label_purge_log__", true);
                label4.Text = Messages.GetString("__dbinstall__g_label_older_than__", true);
                label4.Text += " ";
				// The date is formatted with the current culture's default date and time format.
				label4.Text += DbWizardData.Instance.DateTimeBeforeThan.ToString();
				// Each selected category is added after a space, in this order: software, device,
				// network, system, agents. With Software and System checked, the text is the
				// older-than label, the date, then the software and system names.
				if (DbWizardData.Instance.PurgeSoftware)
				{
					label4.Text += " ";
					label4.Text += Messages.GetString("__dbinstall__g_cbox_software__", true);
				}
				if (DbWizardData.Instance.PurgeDevice)
				{
					label4.Text += " ";
					label4.Text += Messages.GetString("__dbinstall__g_cbox_device__", true);
				}
				if (DbWizardData.Instance.PurgeNetwork)
				{
					label4.Text += " ";
					label4.Text += Messages.GetString("__dbinstall__g_cbox_network__", true);
				}
				if (DbWizardData.Instance.PurgeSystem)
				{
					label4.Text += " ";
					label4.Text += Messages.GetString("__dbinstall__g_cbox_system__", true);
				}
				if (DbWizardData.Instance.PurgeAgents)
				{
					label4.Text += " ";
					label4.Text += Messages.GetString("__Agents__", true);
				}
			}
			else if (DbWizardData.Instance.DoUpdate)
			{
                label3.Text = Messages.GetString("Database action :", true);
                label4.Text = Messages.GetString("Update database", true);
			}
			else
			{
				// DoBackup being false in this branch means a restore was chosen.
				if (DbWizardData.Instance.DoBackup)
				{
                    label3.Text = Messages.GetString("Backup file path :", true);
				}
				else
				{
                    label3.Text = Messages.GetString("Restore file path :", true);
				}
				label4.Text = DbWizardData.Instance.backupMainPath;
			}

            // The login and path are put into the localized "{0} on {1}" pattern.
            label5.Text = string.Format(CultureInfo.InvariantCulture, Messages.GetString("{0} on {1}", true), DbWizardData.Instance.DbLogin, DbWizardData.Instance.Path);

			// Marks the summary as seen so that ComputeAction lets the wizard move to the next
			// page.
			DbWizardData.Instance.verified = true;
		}
	}
}
