/*
 * Supplies the common frame for the database installer wizard pages: a docked title label, a
 * description label that subclasses fill through Label2, and an error provider that marks invalid
 * fields. Derived pages pass their title to the constructor and override ComputeAction, ShowForm
 * and HideForm where they need behavior; the base versions of the last two do nothing. They call
 * SetErrorForm and UnsetErrorForm while validating. Input changes routed to ControlValidating
 * clear the shared DbWizardData.verified flag before the form state is refreshed.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Data.SqlClient;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Resources;

namespace DalsaVio.VelraBex.DBInstaller
{
    /// <summary>
    /// These attributes pair this class, whose constructors are all protected, with the concrete
    /// WizardBaseForm declared below for design-time type description.
    /// </summary>
    [System.ComponentModel.TypeDescriptionProvider(typeof(DalsaVio.ComponentModel.GeneralConcreteClassProvider))]
    [DalsaVio.ComponentModel.ConcreteClass(typeof(WizardBaseForm))]
    public class BaseForm : WizardControl
    {
#region « Properties / fields »

        /// <summary>
        /// Exposes the description label so derived pages can replace its designer text with
        /// localized text.
        /// </summary>
        protected Label Label2 => this.label2;
        private System.Windows.Forms.Label label1;
        protected System.Windows.Forms.Label label2;
        protected System.Windows.Forms.ErrorProvider errorProvider;
        private System.ComponentModel.IContainer components;

#endregion

#region « Constructor / Destructor »

        /// <summary>
        /// A null or empty title leaves the title label blank; the chained parameterless
        /// constructor has already created the controls.
        /// </summary>
        protected BaseForm(string label) : this()
        {
            if (!string.IsNullOrEmpty(label))
            {
                this.label1.Text = label;
                return;
            }

            this.label1.Text = string.Empty;
        }

        protected BaseForm(WizardForm parent, string label) : this(label)
        {
        }

        /// <summary>
        /// The designer's title text and font are overwritten here, so neither shows at run time;
        /// the title comes only from the label constructor.
        /// </summary>
        protected BaseForm()
        {
            this.InitializeComponent();
            this.label1.Text = string.Empty;
            this.label1.Font = DalsaVio._Controls.Drawing.Fonts.DBInstallerWizardTitle;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

#endregion

#region « Code généré par le Concepteur de composants »
        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Font = new System.Drawing.Font("Segoe UI", 12.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(14, 0, 0, 0);
            this.label1.Size = new System.Drawing.Size(541, 65);
            this.label1.TabIndex = 0;
            this.label1.Text = "Velrabex Database Configuration Wizard";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(14, 64);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(474, 40);
            this.label2.TabIndex = 1;
            this.label2.Text = "This wizard will guide you through the Velrabex database setup procedure. Pleas" +
    "e follow the steps carefully.";
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            // 
            // BaseForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "BaseForm";
            this.Size = new System.Drawing.Size(541, 338);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);

        }
#endregion

#region « Methods »

        protected void UnsetErrorForm(Control control)
        {
            this.errorProvider.SetErrorAndPadding(control, "");
        }

        /// <summary>
        /// Existing error text on the control is kept, so repeated validation does not reset the
        /// icon; every field gets the same localized login-error message.
        /// </summary>
        protected void SetErrorForm(Control control)
        {
            if (string.IsNullOrEmpty(this.errorProvider.GetError(control)))
            {
                this.errorProvider.SetErrorAndPadding(
                    control,
                    Messages.GetString("incorrect database login information.", true)
                );
            }
        }

        protected virtual void ControlValidating(object sender, EventArgs e)
        {
            DbWizardData.Instance.verified = false;
            _UpdateFormState(this, null);
        }

        protected override void InitializeCallback()
        {
            // NOP
        }

        protected override void HideForm(object sender, WizardFormArgs args)
        {
            // NOP
        }

        protected override void ShowForm(object sender, WizardFormArgs args)
        {
            // NOP
        }
#endregion
    }

    public class WizardBaseForm : BaseForm
    {
    }
}
