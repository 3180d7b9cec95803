/*
 * Runs the database installation as a wizard page, on a background thread. ShowForm builds a
 * ThreadWithCallback with two progress delegates and this form, then starts its ThreadProc. The
 * thread reports a new maximum through ProgressMaxCallback and each step through
 * ProgressBarCallBack. ComputeAction reads the callback's status to decide whether the wizard may
 * go on. Leaving the page, or closing the parent wizard, sets UserStop and waits in a modal dialog
 * for the thread to end.
 */
namespace DalsaVio.VelraBex.DBInstaller
{
  using System;
  using System.Drawing;
  using System.ComponentModel;
  using System.Windows.Forms;

  using DalsaVio._Utils ;
  using DalsaVio._Controls;
  using System.Threading;

  public class DBWizard07: BaseForm
  {
    /// <summary>
    /// Shows the current step text. It is hidden once the final message arrives.
    /// </summary>
    private Label descLabel;
    private ProgressBar progressBar;

    /// <summary>
    /// Gestionnaire de thread pour l'installation
    /// </summary>
    private ThreadWithCallback threadCallback;

    private IContainer components = null;

    public DBWizard07(WizardForm p, String label) : base(p,label)
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      DalsavioLoadComponent();

      p.Closing += new System.ComponentModel.CancelEventHandler(parent_Closing);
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
      this.descLabel = new System.Windows.Forms.Label();
      this.progressBar = new System.Windows.Forms.ProgressBar();
      this.SuspendLayout();
      // 
      // label2
      // 
      this.label2.Name = "label2";
      this.label2.Text = "Proceding to installation...";
      // 
      // descLabel
      // 
      this.descLabel.AutoSize = true;
      this.descLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.descLabel.Location = new System.Drawing.Point(20, 122);
      this.descLabel.Name = "descLabel";
      this.descLabel.Size = new System.Drawing.Size(133, 16);
      this.descLabel.TabIndex = 17;
      this.descLabel.Text = "Connecting to database...";
      // 
      // progressBar
      // 
      this.progressBar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.progressBar.Location = new System.Drawing.Point(20, 146);
      this.progressBar.Maximum = 12;
      this.progressBar.Name = "progressBar";
      this.progressBar.Size = new System.Drawing.Size(424, 24);
      this.progressBar.Step = 1;
      this.progressBar.TabIndex = 16;
      // 
      // DbWizard07
      // 
      this.ClientSize = new System.Drawing.Size(464, 293);
      this.Controls.Add(this.descLabel);
      this.Controls.Add(this.progressBar);
      this.Name = "DbWizard07";
      this.Text = "Installation";
      this.Controls.SetChildIndex(this.label2, 0);
      this.Controls.SetChildIndex(this.progressBar, 0);
      this.Controls.SetChildIndex(this.descLabel, 0);
      this.ResumeLayout(false);
    }
    #endregion

    private void DalsavioLoadComponent()
    {
      this.Text = _Localization.Messages.GetString("__dbinstall__g_desc_install07__");
      label2.Text = _Localization.Messages.GetString("__dbinstall__g_label_install07_info__");

      // The lookup key here is the English sentence itself, not a "__dbinstall__" style key.
      descLabel.Text = _Localization.Messages.GetString("Connecting to database server...");
    }

    public void ProgressMaxCallback(int max)
    {
      // Replaces the designer's maximum of 12, so the steps the thread reports fill the bar
      // exactly.
      progressBar.Maximum = max;
    }

    /// <summary>
    /// When final is set, str becomes the page's headline and the step label and bar are hidden.
    /// Otherwise the headline is restored and str becomes the step description. A step is performed
    /// in both cases. With reset, the bar then drops to 0, so the step is lost.
    /// </summary>
    public void ProgressBarCallBack(string str , bool reset , bool final)
    {
      if(final)
      {
        label2.Text = str;
        descLabel.Visible = false;
        progressBar.Visible = false;
        // force update Form
        _UpdateFormState.Invoke(this,null);
      }
      else
      {
        label2.Text = _Localization.Messages.GetString("__dbinstall__g_label_install07_info__");
        descLabel.Text = str;
      }

      progressBar.PerformStep();
      if(reset)
      {
        progressBar.Value = 0;
      }
    }

    /// <summary>
    /// Thread started by ShowForm. It is cleared once a stop has been waited on, so a second close
    /// does nothing.
    /// </summary>
    Thread _thrd;
    /// <summary>
    /// le wizard a ete annule : on arrete le thread et on attend sa fin
    /// </summary>
    private void parent_Closing(object sender , System.ComponentModel.CancelEventArgs e)
    {
      // Also called from HideForm with null arguments, which this method never reads.
      if(_thrd != null
        &&
        _thrd.IsAlive)
      {
        using(WaitingSqlServerResponse dlg
                = new WaitingSqlServerResponse(_thrd))
        {

          // On notifie des le cancel
          threadCallback.UserStop = true;

          // on attends sa reponse !
          dlg.ShowDialog(this);

          // ShowDialog returns only when the dialog closes, so the thread is dropped after the
          // wait.
          _thrd = null;
        }
      }
    }

    /// <summary>
    /// True when the page was left by a button other than Next. A finished install then still
    /// yields Cancel.
    /// </summary>
    bool backclick = false;
    protected override eWizardAction ComputeAction(object sender, WizardFormArgs args)
    {
      // Before ShowForm has run there is no install thread, so nothing may proceed.
      if(threadCallback==null)
      {
        return eWizardAction.Cancel;
      }

      if(threadCallback.status == eWizardState.Finish)
      {
        // Marks the install as done in the shared wizard data even when the back click then
        // cancels.
        DbWizardData.Instance.installed = true;
        progressBar.Value = 0;

        if(backclick)
        {
          return eWizardAction.Cancel;
        }

        return eWizardAction.Validate | eWizardAction.Next | eWizardAction.Finish;
      }
      else
      {
        return eWizardAction.Cancel;
      }
    }

    protected override void ShowForm(object sender, WizardFormArgs args)
    {
      backclick = false;

      descLabel.Text = _Localization.Messages.GetString("Connecting to database...");
      descLabel.Visible = true;
      progressBar.Visible = true;
      
      threadCallback = 
        new ThreadWithCallback
          ( new ProgressCallback(ProgressMaxCallback)
          , new ThreadCallback(ProgressBarCallBack)
          , this
          );

      // On lance le thread
      _thrd = new Thread(new ThreadStart(threadCallback.ThreadProc));
      // Lowest priority keeps the wizard responsive. Because it is a background thread, it does
      // not keep the process alive at exit.
      _thrd.Priority    = System.Threading.ThreadPriority.Lowest;
      _thrd.IsBackground = true;  // Pour detruire automatiquement
      _thrd.Name = "DB Installer";
      _thrd.Start();
   }

    protected override void HideForm(object sender, WizardFormArgs args)
    {
      // Recorded before the stop so that a later ComputeAction sees it.
      backclick = args.IsNextButton==false;
      parent_Closing(null,null);
    }
  }
}
