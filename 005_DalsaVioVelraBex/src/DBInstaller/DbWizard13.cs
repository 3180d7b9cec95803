/*
 * Shows a read-only summary page before uninstalling, built from the shared DbWizardData.Instance
 * singleton. The constructor clears the verified flag. ShowForm runs when the page is displayed:
 * it lists the selected databases, fills in the login and server path, then sets verified.
 * ComputeAction lets the wizard move Next only after that, so the summary must have been shown
 * before the page can be left forward.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DalsaVio._Localization;
using DalsaVio._Controls;
using DalsaVio._Utils;
using System.IO;
using System.Data.SqlClient;


namespace DalsaVio.VelraBex.DBInstaller
{
	/// <summary>
	/// Wizard page showing the uninstallation parameters for verification
	/// </summary>
	public class DbWizard13 : BaseForm
	{
		public DbWizard13( WizardForm p, string label )
			: base( p, label )
		{
			InitializeComponent();
			this.DalsavioLoadComponent();
			// Cleared here so ComputeAction reports None until ShowForm has filled the labels at
			// least once.
			DbWizardData.Instance.verified = false;
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}



		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.ComponentModel.IContainer components;

		#region Code généré par le Concepteur Windows Form

		private void InitializeComponent()
		{
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			this.label2.Name = "label2";
			this.label2.Text = "The wizard will proceed to the uninstallation with the following parameters. Please verify them and proceed.";
			// 
			// label4
			// 
			this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label4.Location = new System.Drawing.Point(48, 208);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(384, 40);
			this.label4.TabIndex = 5;
			this.label4.Text = "toto, titi";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label3.Location = new System.Drawing.Point(24, 184);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(121, 16);
			this.label3.TabIndex = 4;
			this.label3.Text = "Database to uninstall :";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label5.Location = new System.Drawing.Point(48, 152);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(107, 16);
			this.label5.TabIndex = 7;
			this.label5.Text = "sa on 192.168.3.107";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label6.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label6.Location = new System.Drawing.Point(24, 128);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(129, 16);
			this.label6.TabIndex = 6;
			this.label6.Text = "Connection information:";
			// 
			// DbWizard13
			// 
			this.ClientSize = new System.Drawing.Size(464, 293);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Name = "DbWizard13";
			this.Text = "Verification";
			this.Controls.SetChildIndex(this.label2, 0);
			this.Controls.SetChildIndex(this.label3, 0);
			this.Controls.SetChildIndex(this.label4, 0);
			this.Controls.SetChildIndex(this.label6, 0);
			this.Controls.SetChildIndex(this.label5, 0);
			this.ResumeLayout(false);
		}
		#endregion
		#region Methodes

		/// <summary>
		/// initialize component with the right language
		/// </summary>
		private void DalsavioLoadComponent()
		{
			this.Text = Messages.GetString("__dbinstall__g_label_wizard13__");
			this.label2.Text = Messages.GetString("__dbinstall__g_label_wizard13_info__");
			this.label6.Text = Messages.GetString("__dbinstall__g_label_verification_part1__");
			this.label3.Text = Messages.GetString("__dbinstall__g_label_wizard13_part2__");
		}

		/// <summary>
		/// Show the current Form of the Wizard
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		protected override void ShowForm(object sender, WizardFormArgs args)
		{
			string s = string.Empty;
			// Tracks whether an entry has already been appended, so a newline goes only between
			// entries; with main and key selected and alert not, s becomes the main text, a
			// newline, then the key text.
			bool first = false;
			if (DbWizardData.Instance.DoAlert == false && DbWizardData.Instance.DoConfiguration == false 
				&& DbWizardData.Instance.DoDbKey == false)
			{
				// Only reached when no database is selected; otherwise s starts empty and the
				// branches below append to it.
				s = Messages.GetString("None");
			}
			if ( DbWizardData.Instance.DoConfiguration  )
			{
				s = s + Messages.GetString("__dbinstaller__main_database__");
				first = true;
			}

			if ( DbWizardData.Instance.DoAlert  )
			{
				if (first)
					s = s + "\n";
				s = s + Messages.GetString("__dbinstaller__alert_database__");
				first = true;
			}

			if ( DbWizardData.Instance.DoDbKey  )
			{
				if (first)
					s = s + "\n";
				s = s + Messages.GetString("__dbinstaller__key_database__");
				first = true;
			}

			label4.Text = s;
			// The format string itself goes through Messages.GetString; {0} receives the login and
			// {1} receives Path.
			label5.Text = string.Format( Messages.GetString("{0} on {1}"), DbWizardData.Instance.DbLogin, DbWizardData.Instance.Path);
			DbWizardData.Instance.verified = true;
		}

		protected override eWizardAction ComputeAction(object sender, WizardFormArgs args)
		{
			if (DbWizardData.Instance.verified)
				return eWizardAction.Next;
			else
				return eWizardAction.None;
		}

		#endregion
	}
}
