using System.Windows.Forms;

using System.Drawing;

namespace DalsaVio._Controls
{
	/// <summary>
	/// Shows the standard Button's toolbox icon for this control in the designer.
	/// </summary>
	[ToolboxBitmap( typeof( Button ) )]
	public sealed class ButtonEx : System.Windows.Forms.Button
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ButtonEx()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
