using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace DalsaVio._Controls
{
	public class SkyForm : IconForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Creation code

		public SkyForm()
		{
			InitializeComponent();

			// Set after InitializeComponent so the localized title replaces any designer value.
			Text = DalsaVio._Localization.Messages.GetResourceString("text_console_title");
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// SkyForm
			// 
			this.ClientSize = new System.Drawing.Size( 312, 157 );
			this.Name = "SkyForm";
			this.ResumeLayout( false );

		}

		#endregion

		/// <summary>
		/// Hidden from designer serialization, so designer code of derived forms writes no Text
		/// that would overwrite the localized title.
		/// </summary>
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}
	}
}
