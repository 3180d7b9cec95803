/*
 * Final wizard page that shows the wizard title and one closing message. The flag passed to the
 * constructor is stored and picks that message: an already-configured notice when true, the normal
 * end text otherwise. ShowForm does nothing, so the text set at construction stays as shown.
 */
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;
using static DalsaVio.VelraBex.Core;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.ScriptTypes;
using DalsaVio.VelraBex.WpfUI.ReportManagement;
using DalsaVio.VelraBex.WpfUI;

namespace DalsaVio.VelraBex.Plugins
{
    public partial class FormEnd : WizardControl
    {
        private IContainer components;
        private bool _consoleConfigured;

        private Label labelDesc;
        private Label labelTitle;

        #region constructor

        public FormEnd(bool configured)
        {
            _consoleConfigured = configured;

            InitializeComponent();
            labelTitle.Font = Fonts.VeryBigBold;


            // The designer fills the labels with raw message keys; these lines replace them with
            // localized strings after InitializeComponent has run.
            labelTitle.Text = Messages.GetString("__wiz_wizard_title");
            this.Text = Messages.GetString("__wiz_formEnd_title");

            labelDesc.Text = configured ? Messages.GetString("__wiz_console_alreadyConfigured") : Messages.GetString("__wiz_end");
        }

        #endregion
        #region WizardControl Methods
        override protected void ShowForm(object sender, WizardFormArgs args)
        {
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        
        private void InitializeComponent()
        {
            this.labelDesc = new System.Windows.Forms.Label();
            this.labelTitle = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelDesc
            // 
            this.labelDesc.Location = new System.Drawing.Point(14, 82);
            this.labelDesc.Name = "labelDesc";
            this.labelDesc.Size = new System.Drawing.Size(483, 105);
            this.labelDesc.TabIndex = 4;
            this.labelDesc.Text = "__wiz_end";
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Location = new System.Drawing.Point(14, 10);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(98, 15);
            this.labelTitle.TabIndex = 3;
            this.labelTitle.Text = "__wiz_wizard_title";
            // 
            // FormEnd
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.Controls.Add(this.labelDesc);
            this.Controls.Add(this.labelTitle);
            this.Name = "FormEnd";
            this.Size = new System.Drawing.Size(517, 213);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
