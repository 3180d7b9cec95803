/*
 * Shows the opening page of the alerts-database update wizard. It sets the localized title and
 * introduction text. It lets the user move on at once with no checks.
 */
namespace DalsaVio.VelraBex.DbInstaller
{
  using System;
  using System.Drawing;
  using System.ComponentModel;
  using System.Windows.Forms;

  using DalsaVio._Utils ;
  using DalsaVio._Controls;

  public class DbWizard31 : BaseForm
  {
    private System.ComponentModel.IContainer components = null;

    public DbWizard31(WizardForm p, String label) : base(p,label)
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      DalsavioLoadComponent();
    }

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

    #region Code généré par le Concepteur Windows Form
    /// <summary>
    /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
    /// le contenu de cette méthode avec l'éditeur de code.
    /// </summary>
    private void InitializeComponent()
    {
      this.SuspendLayout();
      // 
      // label2
      // 
      this.label2.Name = "label2";
      this.label2.Text = "This wizard help you update the Velrabex alerts database. Please follow the ste" +
          "ps carefully.";
      // 
      // DbWizard31
      // 
      this.ClientSize = new System.Drawing.Size(464, 293);
      this.Name = "DbWizard31";
      this.Text = "Introduction";
      this.ResumeLayout(false);

    }
    #endregion

    private void DalsavioLoadComponent()
    {
      this.Text = _Localization.Messages.GetString("__dbinstall__g_desc_wizard1__");
      label2.Text = _Localization.Messages.GetString("__dbinstall__g_label_wizard31_info__");
    }

    protected override eWizardAction ComputeAction(object sender, WizardFormArgs args)
    {
      // The page has no inputs, so Validate and Next are always offered.
      return eWizardAction.Validate | eWizardAction.Next;
    }
  }
}
