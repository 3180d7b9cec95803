using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DalsaVio._Localization;
using DalsaVio._Utils;
using static DalsaVio.VelraBex.Core;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex.Plugins;


namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	/// Description résumée de ListPanel.
	/// </summary>
	public sealed class EnvironmentManagerListPanel : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Never assigned in the shown code, so Dispose skips it while it stays null.
		/// </summary>
		private System.ComponentModel.Container components;
		private System.Windows.Forms.PictureBox pictureBox1;
		private DalsaVioCollectionBase _EntityCollection;
		public DalsaVioCollectionBase EntityCollection{
			set
			{ 
				_EntityCollection = value;
			}

			get
			{
				return _EntityCollection;
			}
		}

		public EnvironmentManagerListPanel()
		{
			//
			// r?quis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();
			// The designer has already loaded a picture from the resources; it is replaced only
			// when a shared background is available, so a null keeps the built-in one.
			if(GraphicalItem.Instance.Emptypanelbg != null)
			{
				pictureBox1.Image = GraphicalItem.Instance.Emptypanelbg;
			}
		}

		/// <summary>
		/// Nettoyage des ressources utilis?es.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are released only on an explicit dispose; on finalization other managed
			// objects may already be gone.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Code g?n?r? par le Concepteur Windows Form
		/// <summary>
		/// M?thode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette m?thode avec l'?diteur de code.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EnvironmentManagerListPanel));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.pictureBox1.Location = new System.Drawing.Point(368, 192);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(248, 222);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex = 1;
			this.pictureBox1.TabStop = false;
			// 
			// EnvironmentManagerListPanel
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.pictureBox1);
			this.DockPadding.All = 3;
			this.Name = "EnvironmentManagerListPanel";
			this.Size = new System.Drawing.Size(624, 424);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
