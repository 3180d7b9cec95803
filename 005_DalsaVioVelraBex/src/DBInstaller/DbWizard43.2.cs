/*
 * Lets the user choose an operation (backup, restore, update, or certificate-authority change) and
 * collects the file paths it needs. The choice is recorded in the shared DbWizardData singleton.
 * One handler serves all four radio buttons and recomputes every flag and control state from
 * scratch. Browse buttons fill the text boxes, and HideForm copies the paths into DbWizardData
 * when the page is left. ComputeAction decides whether the inputs are complete, and
 * InitializeCallback sends input changes to the base form's validation handler.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Cryptography;
using DalsaVio._Localization;
using DalsaVio._Controls;
using System.Security;

namespace DalsaVio.VelraBex.DbInstaller
{
	public class DbWizard43 : BaseForm
	{
		private ButtonEx buttonEx1;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.RadioButton radioButton1;
		private System.Windows.Forms.RadioButton radioButton2;
		private System.Windows.Forms.Label label4;

		private System.Windows.Forms.RadioButton radioButton3;

		private System.Windows.Forms.RadioButton radioButton4;
		private System.Windows.Forms.GroupBox groupBoxCA;
		private System.Windows.Forms.TextBox textBoxNewCA;
		private System.Windows.Forms.TextBox textBoxOldCA;
		private System.Windows.Forms.Label labelNew;
		private System.Windows.Forms.Label labelOld;
		private ButtonEx buttonExBrowseNewCA;
		private ButtonEx buttonExBrowseOldCA;
		private System.ComponentModel.IContainer components = null;
		
		public DbWizard43(WizardForm p, string label) : base(p, label)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.DalsavioLoadComponent();
            
    		// These defaults match the designer state, where Backup is checked, so DbWizardData is
    		// consistent even if no radio button is ever clicked.
    		DbWizardData.Instance.DoUpdate = false;
			DbWizardData.Instance.DoBackup = true;
            DbWizardData.Instance.backupMainPath = string.Empty;
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.buttonEx1 = new DalsaVio._Controls.ButtonEx();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.label4 = new System.Windows.Forms.Label();
            this.radioButton3 = new System.Windows.Forms.RadioButton();
            this.radioButton4 = new System.Windows.Forms.RadioButton();
            this.groupBoxCA = new System.Windows.Forms.GroupBox();
            this.buttonExBrowseNewCA = new DalsaVio._Controls.ButtonEx();
            this.buttonExBrowseOldCA = new DalsaVio._Controls.ButtonEx();
            this.textBoxNewCA = new System.Windows.Forms.TextBox();
            this.textBoxOldCA = new System.Windows.Forms.TextBox();
            this.labelNew = new System.Windows.Forms.Label();
            this.labelOld = new System.Windows.Forms.Label();
            this.groupBoxCA.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.Text = "Please specify the operation type and provide necessary information if needed.";
            // 
            // buttonEx1
            // 
            this.buttonEx1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.buttonEx1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonEx1.Location = new System.Drawing.Point(392, 220);
            this.buttonEx1.Name = "buttonEx1";
            this.buttonEx1.Size = new System.Drawing.Size(24, 23);
            this.buttonEx1.TabIndex = 37;
            this.buttonEx1.Text = "...";
            this.buttonEx1.Click += new System.EventHandler(this.buttonEx1_Click);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(128, 220);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(264, 20);
            this.textBox1.TabIndex = 36;
            this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // label3
            // 
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(24, 220);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(104, 32);
            this.label3.TabIndex = 35;
            this.label3.Text = "Backup file path:";
            // 
            // radioButton1
            // 
            this.radioButton1.Checked = true;
            this.radioButton1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioButton1.Location = new System.Drawing.Point(136, 112);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(160, 24);
            this.radioButton1.TabIndex = 38;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "Backup";
            this.radioButton1.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // radioButton2
            // 
            this.radioButton2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioButton2.Location = new System.Drawing.Point(136, 136);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(160, 24);
            this.radioButton2.TabIndex = 39;
            this.radioButton2.Text = "Restore";
            this.radioButton2.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label4.Location = new System.Drawing.Point(24, 120);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(94, 13);
            this.label4.TabIndex = 40;
            this.label4.Text = "Operation type:";
            // 
            // radioButton3
            // 
            this.radioButton3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioButton3.Location = new System.Drawing.Point(136, 160);
            this.radioButton3.Name = "radioButton3";
            this.radioButton3.Size = new System.Drawing.Size(160, 24);
            this.radioButton3.TabIndex = 41;
            this.radioButton3.Text = "Update";
            this.radioButton3.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // radioButton4
            // 
            this.radioButton4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioButton4.Location = new System.Drawing.Point(136, 185);
            this.radioButton4.Name = "radioButton4";
            this.radioButton4.Size = new System.Drawing.Size(230, 24);
            this.radioButton4.TabIndex = 42;
            this.radioButton4.Text = "__dbinstall__g_rbutton_wizard43_change_ca__";
            this.radioButton4.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // groupBoxCA
            // 
            this.groupBoxCA.Controls.Add(this.buttonExBrowseNewCA);
            this.groupBoxCA.Controls.Add(this.buttonExBrowseOldCA);
            this.groupBoxCA.Controls.Add(this.textBoxNewCA);
            this.groupBoxCA.Controls.Add(this.textBoxOldCA);
            this.groupBoxCA.Controls.Add(this.labelNew);
            this.groupBoxCA.Controls.Add(this.labelOld);
            this.groupBoxCA.Location = new System.Drawing.Point(0, 215);
            this.groupBoxCA.Name = "groupBoxCA";
            this.groupBoxCA.Size = new System.Drawing.Size(464, 75);
            this.groupBoxCA.TabIndex = 43;
            this.groupBoxCA.TabStop = false;
            this.groupBoxCA.Text = "__consoleconfiguration_authorityfile__";
            this.groupBoxCA.Visible = false;
            // 
            // buttonExBrowseNewCA
            // 
            this.buttonExBrowseNewCA.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.buttonExBrowseNewCA.Location = new System.Drawing.Point(429, 44);
            this.buttonExBrowseNewCA.Name = "buttonExBrowseNewCA";
            this.buttonExBrowseNewCA.Size = new System.Drawing.Size(23, 23);
            this.buttonExBrowseNewCA.TabIndex = 6;
            this.buttonExBrowseNewCA.Text = "...";
            this.buttonExBrowseNewCA.UseVisualStyleBackColor = true;
            this.buttonExBrowseNewCA.Click += new System.EventHandler(this.buttonExBrowseNewCA_Click);
            // 
            // buttonExBrowseOldCA
            // 
            this.buttonExBrowseOldCA.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.buttonExBrowseOldCA.Location = new System.Drawing.Point(429, 17);
            this.buttonExBrowseOldCA.Name = "buttonExBrowseOldCA";
            this.buttonExBrowseOldCA.Size = new System.Drawing.Size(23, 23);
            this.buttonExBrowseOldCA.TabIndex = 5;
            this.buttonExBrowseOldCA.Text = "...";
            this.buttonExBrowseOldCA.UseVisualStyleBackColor = true;
            this.buttonExBrowseOldCA.Click += new System.EventHandler(this.buttonExBrowseOldCA_Click);
            // 
            // textBoxNewCA
            // 
            this.textBoxNewCA.Location = new System.Drawing.Point(136, 44);
            this.textBoxNewCA.Name = "textBoxNewCA";
            this.textBoxNewCA.Size = new System.Drawing.Size(295, 20);
            this.textBoxNewCA.TabIndex = 4;
            // 
            // textBoxOldCA
            // 
            this.textBoxOldCA.Location = new System.Drawing.Point(136, 17);
            this.textBoxOldCA.Name = "textBoxOldCA";
            this.textBoxOldCA.Size = new System.Drawing.Size(295, 20);
            this.textBoxOldCA.TabIndex = 1;
            // 
            // labelNew
            // 
            this.labelNew.AutoSize = true;
            this.labelNew.Location = new System.Drawing.Point(12, 47);
            this.labelNew.Name = "labelNew";
            this.labelNew.Size = new System.Drawing.Size(32, 13);
            this.labelNew.TabIndex = 3;
            this.labelNew.Text = "__g_column_newvalue__";
            // 
            // labelOld
            // 
            this.labelOld.AutoSize = true;
            this.labelOld.Location = new System.Drawing.Point(12, 21);
            this.labelOld.Name = "labelOld";
            this.labelOld.Size = new System.Drawing.Size(26, 13);
            this.labelOld.TabIndex = 0;
            this.labelOld.Text = "__g_column_oldvalue__";
            // 
            // DbWizard43
            // 
            this.ClientSize = new System.Drawing.Size(464, 293);
            this.Controls.Add(this.groupBoxCA);
            this.Controls.Add(this.radioButton4);
            this.Controls.Add(this.radioButton3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.radioButton2);
            this.Controls.Add(this.radioButton1);
            this.Controls.Add(this.buttonEx1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.label3);
            this.Name = "DbWizard43";
            this.Controls.SetChildIndex(this.label3, 0);
            this.Controls.SetChildIndex(this.textBox1, 0);
            this.Controls.SetChildIndex(this.buttonEx1, 0);
            this.Controls.SetChildIndex(this.radioButton1, 0);
            this.Controls.SetChildIndex(this.radioButton2, 0);
            this.Controls.SetChildIndex(this.label4, 0);
            this.Controls.SetChildIndex(this.radioButton3, 0);
            this.Controls.SetChildIndex(this.radioButton4, 0);
            this.Controls.SetChildIndex(this.groupBoxCA, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.groupBoxCA.ResumeLayout(false);
            this.groupBoxCA.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        private void DalsavioLoadComponent()
		{
			this.Text = DalsaVio._Localization.Messages.GetString("__dbinstall__g_desc_wizard22__");
			this.label2.Text = DalsaVio._Localization.Messages.GetString("__dbinstall__g_label_wizard22_info__");
			this.label4.Text = DalsaVio._Localization.Messages.GetString("__dbinstall__g_label_wizard22_part1__");
			this.radioButton1.Text = DalsaVio._Localization.Messages.GetString("__dbinstall__g_rbutton_wizard22_option1__");
			this.radioButton2.Text = DalsaVio._Localization.Messages.GetString("__dbinstall__g_rbutton_wizard22_option2__");
			this.radioButton3.Text = DalsaVio._Localization.Messages.GetString("__dbinstall__g_rbutton_wizard22_option3__");
			this.radioButton4.Text = DalsaVio._Localization.Messages.GetString("__dbinstall__g_rbutton_wizard43_change_ca__");
			this.label3.Text = DalsaVio._Localization.Messages.GetString("backup file path :");

			this.groupBoxCA.Text = DalsaVio._Localization.Messages.GetString("__consoleconfiguration_authorityfile__");
			this.labelOld.Text = DalsaVio._Localization.Messages.GetString("__g_column_oldvalue__");
			this.labelNew.Text = DalsaVio._Localization.Messages.GetString("__g_column_newvalue__");
		}

		private void buttonEx1_Click(object sender, System.EventArgs e)
		{
			// The browser is told whether Backup is selected, and its result reaches the path box
			// only on OK.
			using (DbDirectoryBrowser dlg = new DbDirectoryBrowser (radioButton1.Checked))
			{
				if( dlg.ShowDialog() == DialogResult.OK ) 
				{
					this.textBox1.Text = dlg.Result;
				}
			}
		}

		private void textBox1_TextChanged(object sender, System.EventArgs e)
		{
			// Any edit to the backup path clears the shared verified flag.
			DbWizardData.Instance.verified = false;
		}

		private void radioButton1_CheckedChanged(object sender, System.EventArgs e)
		{
			// A radio change fires this handler for both the button that gained the check and the
			// one that lost it, so every flag is recomputed from all four buttons rather than from
			// sender. Example: choosing Restore leaves DoBackup, DoUpdate and DoChangekey false
			// and enables the path box.
			if( radioButton1.Checked) 
				DbWizardData.Instance.DoBackup = true;
			else
				DbWizardData.Instance.DoBackup = false;
			// The path box and its browse button apply only to backup and restore; Update and the
			// CA change disable them.
			if (radioButton1.Checked || radioButton2.Checked) {
				this.buttonEx1.Enabled = true;
				this.textBox1.Enabled = true;
			} else {
				this.buttonEx1.Enabled = false;
				this.textBox1.Enabled = false;
			}
			if( radioButton3.Checked) 
				DbWizardData.Instance.DoUpdate = true;
			else
				DbWizardData.Instance.DoUpdate = false;
			if( radioButton4.Checked) {
				DbWizardData.Instance.DoChangekey = true;
				// The CA group sits almost where the backup path row is and is ordered in front of
				// it, so it takes that row's place while it is shown.
				this.groupBoxCA.Visible = true;
			} else {
				DbWizardData.Instance.DoChangekey = false;
				this.groupBoxCA.Visible = false;
			}
		}

		private DialogResult OpenPemDialog(IWin32Window owner, out string filename)
		{ 
			DialogResult result = DialogResult.None;	
		
			using (OpenFileDialog open = new OpenFileDialog())
			{
				open.Filter = "pem (*.pem)|*.pem";
				open.DefaultExt = "pem";
				// Suggests root.pem as the file name. filename is set even on cancel, so callers
				// use it only after OK.
				open.FileName = "root.pem";				
				result = open.ShowDialog(this);
				filename = open.FileName;
			}
			return result;
		}

		private void buttonExBrowseOldCA_Click(object sender, System.EventArgs e)
		{						
			string filename;
			if( OpenPemDialog(this, out filename ) == DialogResult.OK ) {
				textBoxOldCA.Text = filename;
			}
		}

		private void buttonExBrowseNewCA_Click(object sender, System.EventArgs e)
		{			
			string filename;
			if( OpenPemDialog(this, out filename ) == DialogResult.OK ) {
				textBoxNewCA.Text = filename;
			}
		}

        protected override void HideForm(object sender, WizardFormArgs args)
        {
            // All three paths are copied whatever operation is selected; the unused ones keep
            // whatever text their boxes hold.
            DbWizardData.Instance.backupMainPath = this.textBox1.Text;
            DbWizardData.Instance.OldCAFileName = this.textBoxOldCA.Text;
            DbWizardData.Instance.NewCAFileName = this.textBoxNewCA.Text;
        }

		protected override void InitializeCallback()
		{
			// Hooks the base form's Control_Validating to every input that ComputeAction reads, so
			// each change reaches the base form's validation.
			this.radioButton1.CheckedChanged += new System.EventHandler(Control_Validating);
			this.radioButton2.CheckedChanged += new System.EventHandler(Control_Validating);
			this.radioButton3.CheckedChanged += new System.EventHandler(Control_Validating);
			this.radioButton4.CheckedChanged += new System.EventHandler(Control_Validating);
			this.textBox1.TextChanged += new System.EventHandler(Control_Validating);
			this.textBoxNewCA.TextChanged += new System.EventHandler(Control_Validating);
			this.textBoxOldCA.TextChanged += new System.EventHandler(Control_Validating);
		
		}

		protected override eWizardAction ComputeAction (object sender, WizardFormArgs args)
		{
			// Update needs no input, backup and restore need a path, and any other choice needs
			// both CA files. Example: Restore with an empty path gives PreviousStep, and once a
			// path is entered it gives NextStep.
			if( radioButton3.Checked)
				return eWizardAction.NextStep;
			if (radioButton1.Checked || radioButton2.Checked) {
				if (this.textBox1.Text != string.Empty)
					return eWizardAction.NextStep;
			} 
			else {
				if (this.textBoxNewCA.Text != string.Empty &&
				    this.textBoxOldCA.Text != string.Empty)
					return eWizardAction.NextStep;
			}
			return eWizardAction.PreviousStep;
		}
	}
}
