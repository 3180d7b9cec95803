using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;
using DalsaVio._Controls;

namespace DalsaVio.VelraBex.DBInstaller
{
	/// <summary>
	/// Wizard step that runs the database install on a background thread and reports progress
	/// through the two callbacks below.
	/// </summary>
	public class DBWizard34 : BaseForm
	{
		private System.Windows.Forms.Label descLabel;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.ComponentModel.IContainer components;
		private ThreadWithCallbackBackupAlert threadCallback;
		private System.Threading.Thread _thrd;
		private bool backclick = false;
		public DBWizard34(WizardForm parent, String label) : base (label)
		{
			if(parent == null)
			{
				throw new ArgumentNullException("parent");
			}
			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();
			DalsavioLoadComponent();
			// Subscribes to the parent's Closing so that closing the wizard waits for a running
			// install instead of leaving it mid-way.
			parent.Closing += new System.ComponentModel.CancelEventHandler(this.DbWizard34_Closing);
		}
		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			// descLabel
			// 
			this.descLabel.AutoSize = true;
			this.descLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.descLabel.Location = new System.Drawing.Point(20, 122);
			this.descLabel.Name = "descLabel";
			this.descLabel.Size = new System.Drawing.Size(142, 15);
			this.descLabel.TabIndex = 21;
			this.descLabel.Text = "Connecting to database...";
			// 
			// progressBar
			// 
			this.progressBar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.progressBar.Location = new System.Drawing.Point(23, 146);
			this.progressBar.Maximum = 12;
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(496, 23);
			this.progressBar.Step = 1;
			this.progressBar.TabIndex = 20;
			// 
			// DBWizard34
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.Controls.Add(this.descLabel);
			this.Controls.Add(this.progressBar);
			this.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.Name = "DBWizard34";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		private void DalsavioLoadComponent()
		{
			this.Text = _Localization.Messages.GetString("__dbinstall__g_desc_install24__", true);
			this.Label2.Text = _Localization.Messages.GetString("__dbinstall__g_label_install24_info__", true);
			this.descLabel.Text = _Localization.Messages.GetString("Connecting to database server...", true);

		}

		/// <summary>
		/// définit le nombre de step maximum pour la barre de progression
		/// </summary>
		/// <param name="max"></param>
		public void ProgressMaxCallback(int max)
		{
			this.progressBar.Maximum = max;
		}

		/// <summary>
		/// met à jour les labels/la barre de progression
		/// </summary>
		/// <param name="label">ressource du label</param>
		/// <param name="reset">remet la barre de progression à 0</param>
		/// <param name="finished">mettre à true pour finir l'installation et mettre à jour le form</param>
		public void ProgressBarCallback(string label, bool reset, bool finished)
		{

			if(finished)
			{
				this.Label2.Text = label;
				this.descLabel.Visible = false;
				this.progressBar.Visible = false;
				_UpdateFormState(this, null);
			} 
			else
			{
				this.Label2.Text =_Localization.Messages.GetString("__dbinstall__g_label_install24_info__", true);
				this.descLabel.Text = label;
			}
			// Steps even on the final call, then reset, if set, sets the bar back to zero after
			// the step.
			this.progressBar.PerformStep();
			if(reset)
			{
				this.progressBar.Value = 0;
			}
		}

		/// <summary>
		/// handler de l'event closing de la fenetre parente
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DbWizard34_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Only waits when a thread exists and is still running; _thrd is cleared afterwards so
			// a second call does nothing.
			if((this._thrd != null) && (this._thrd.IsAlive))
			{
				using (WaitingSqlServerResponse f = new WaitingSqlServerResponse(_thrd))
				{
					// UserStop is set before the modal dialog opens so the worker can notice it
					// while the dialog waits on the thread.
					this.threadCallback.UserStop = true;
					f.ShowDialog(this);
					this._thrd = null;
				}
			}
		}

		protected override eWizardAction ComputeAction(object sender, WizardFormArgs args)
		{
			// No worker has been started yet, so the page cannot move on.
			if (this.threadCallback == null)
			{
				return eWizardAction.SamePage;
			}

			if (this.threadCallback.status == eWizardState.Passing)
			{
				// When Back was pressed the page stays put even after a successful run.
				this.progressBar.Value = 0;
				//Back pressed
				if(backclick)
				{
					return eWizardAction.SamePage;	
				}
				// Finish, or Next where the key database's pages follow (Update the databases).
				return eWizardAction.Finish | eWizardAction.Next;
			}
			return eWizardAction.SamePage;	
		}

		protected override void ShowForm(object sender, WizardFormArgs args)
		{
			this.backclick = false;
			this.descLabel.Text = _Localization.Messages.GetString("Connecting to database...", true);
			this.descLabel.Visible = true;
			this.progressBar.Visible = true;
			// A fresh callback object and thread are made on each display, so results from an
			// earlier run never leak into this one.
			threadCallback = new ThreadWithCallbackBackupAlert(new ProgressCallback(ProgressMaxCallback),
				new ThreadCallback(ProgressBarCallback), this);
			this._thrd = new System.Threading.Thread(new System.Threading.ThreadStart(threadCallback.ThreadProc));
			// Lowest priority and background thread keep the UI responsive and let the process
			// exit without waiting on it.
			this._thrd.Priority = System.Threading.ThreadPriority.Lowest;
			this._thrd.IsBackground = true;
			this._thrd.Name = "DB Installer";
			this._thrd.Start();
		}
		protected override void HideForm(object sender, WizardFormArgs args)
		{
			if(args == null)
			{
				throw new ArgumentNullException("args");
			}
			// Remembered for ComputeAction: any button other than Next counts as Back.
			this.backclick = !args.IsNextButton;
			this.DbWizard34_Closing(null, null);


		}
	}
}
