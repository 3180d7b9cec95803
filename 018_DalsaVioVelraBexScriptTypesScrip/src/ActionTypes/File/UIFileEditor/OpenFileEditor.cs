/*
 * Property-grid editor that opens a file-open dialog and returns the picked path, or hands back
 * the old value when the dialog is cancelled or no name was chosen.
 */
using System.Drawing.Design;
using System.Windows.Forms;
using System;
using DalsaVio.Utils.FileDialog;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes.File.UIFileEditor
{
	public sealed class OpenFileEditor : UITypeEditor
	{
		public OpenFileEditor() {}

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			using (var openFD = FileDialogFactory.CreateOpenFileDialog())
			{
				if (openFD.ShowDialog() == DialogResult.OK)
				{
					if (openFD.FileName != null && openFD.FileName.Length > 0)
						return openFD.FileName;
				}
			}

			return value;
		}
	}
}
