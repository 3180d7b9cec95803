using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using DalsaVio._Utils;
using DalsaVio._Controls;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.DBInstaller
{
    /// <summary>
    /// An information-only page with no input. It always lets the wizard continue.
    /// </summary>
    public class DBWizard31 : BaseForm
    {
		System.ComponentModel.IContainer components;
		#region constructors
		public DBWizard31(string label) : base(label)
		{
			InitializeComponent();
			DalsavioLoadComponent();
		} //DBWizard31
		#endregion

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null) 
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}
		#endregion
		#region Designer
		private void InitializeComponent() {
			this.SuspendLayout();
			// 
			// DBWizard31
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.Name = "DBWizard31";
			this.ResumeLayout(false);

		}
		#endregion
		#region DalsavioLoadComponent
		/// <summary>
		/// Load all message from dictionnary
		/// </summary>
		private void DalsavioLoadComponent()
		{
			// Text comes from the localized dictionary, replacing any text set by the designer.
			this.Text			= Messages.GetString("__dbinstall__g_desc_wizard1__", true);
			this.Label2.Text	= Messages.GetString("__dbinstall__g_label_wizard31_info__", true);
		} //DalsavioLoadComponent
		#endregion
		/// <summary>
		/// Call when Form will be test for validation.
		/// 
		/// Return action (next, waiting or previous).
		/// </summary>
		override protected eWizardAction	ComputeAction(Object sender, WizardFormArgs args)
		{
			// There is nothing to validate, so the wizard can always move on.
			return eWizardAction.Next;
		} //TestForm
	} //DBWizard31
} //DalsaVio.VelraBex.DBInstaller
