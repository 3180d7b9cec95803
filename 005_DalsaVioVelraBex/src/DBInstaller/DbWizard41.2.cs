using System.Drawing;
using System.Windows.Forms;
using System.Security.Cryptography;
using DalsaVio._Localization;
using DalsaVio._Controls;
using System.Security;

namespace DalsaVio.VelraBex.DbInstaller
{
	/// <summary>
	/// Welcome page; it only shows localized text and always allows moving on.
	/// </summary>
	public class DbWizard41 : BaseForm
	{
		private System.ComponentModel.IContainer components = null;
		
		public DbWizard41(WizardForm p, string label) : base(p, label)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Runs after InitializeComponent, so the localized strings replace the designer's
			// default text.
			this.DalsavioLoadComponent();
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
			this.SuspendLayout();	
			
			this.label2.Text = "This wizard help you update the Velrabex keys database. Please follow the steps carefully.";
			
			// 
			// DbWizard41
			// 
			this.ClientSize = new System.Drawing.Size(464, 293);
			this.Name = "DbWizard41";
			this.ResumeLayout(false);
		}
		#endregion
		
		private void DalsavioLoadComponent()
		{
			this.Text = DalsaVio._Localization.Messages.GetString("__dbinstall__g_desc_wizard1__");
			this.label2.Text = DalsaVio._Localization.Messages.GetString("__dbinstall__g_label_wizard41_info__");
		}

		/// <summary>
		/// This page needs no input, so the Next step is never blocked.
		/// </summary>
		protected override eWizardAction ComputeAction (object sender, WizardFormArgs args)
		{
			return eWizardAction.NextStep;
		}
	}
}
