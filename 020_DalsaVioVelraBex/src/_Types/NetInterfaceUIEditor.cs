using System.Drawing.Design;
using DalsaVio.VelraBex.Wizards;
using DalsaVio.VelraBex;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// classe de base pour l'edition d'une ou plusieurs interfaces réseau
	/// </summary>
	public abstract class NetInterfaceUIEditor : UITypeEditor
	{
		/// <summary>
		/// overriden from UITypeEditor
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			// Modal makes the grid show a button that opens the dialog from EditValue.
			return UITypeEditorEditStyle.Modal;
		}

		/// <summary>
		/// overriden from UITypeEditor
		/// </summary>
		public override bool GetPaintValueSupported(System.ComponentModel.ITypeDescriptorContext context)
		{
			// Painting is left to UITypeEditor; these overrides change no behaviour.
			return base.GetPaintValueSupported (context);
		}

		/// <summary>
		/// overriden from UITypeEditor
		/// </summary>
		public override void PaintValue(PaintValueEventArgs e)
		{
			base.PaintValue (e);
		}
	}
}
