using System.Windows.Forms;
using System.ComponentModel;

namespace DalsaVio._Controls
{
	public sealed class MDIContainer : System.Windows.Forms.UserControl
	{

		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The inner form is created with the control and owned by it; Dispose below releases it.
		/// </summary>
		private MDIForm _Container = new MDIForm();


		public MDIContainer()
		{
			// Cet appel est requis par le Concepteur Windows Form.
			InitializeComponent();
			
			this.BackColor = System.Drawing.Color.DarkGray;
			
			ShowContainer();
		}

		public void ShowContainer()
		{
			// A Form must stop being top-level before it can be given a parent control.
			_Container.TopLevel = false;
			_Container.Parent = this;
			// Borderless and filling the control so the inner form looks like part of the
			// UserControl.
			_Container.FormBorderStyle = FormBorderStyle.None;
			_Container.Dock = DockStyle.Fill;

			_Container.Show();
		}

		public void AddForm()
		{
			_Container.AddForm();
		}
			
		// Nettoyer les ressources utilisées.
		protected override void Dispose( bool disposing )
		{

			if( disposing && components != null )
			{
				components.Dispose();
			}

			// Disposed on every call, including the finalizer path where disposing is false.
			_Container.Dispose();

			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur de composants
		/// <summary> 
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// MDIContainer
			// 
			this.Name = "MDIContainer";
			this.Size = new System.Drawing.Size(464, 344);

		}
		#endregion

	}
}
