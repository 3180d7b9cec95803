/*
 * Property-grid editor that shows a save dialog and returns the chosen path, keeping the current
 * value when the dialog is cancelled or returns an empty name.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types;
using DalsaVio.Utils.FileDialog;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes.File.UIFileEditor
{
	public sealed class SaveFileEditor : UITypeEditor
	{
		public SaveFileEditor() {}

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// The using block disposes the dialog whichever way the method returns.
			using (var saveFD = FileDialogFactory.CreateSaveFileDialog())
			{
				if (saveFD.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					if (saveFD.FileName != null && saveFD.FileName.Length > 0)
						return saveFD.FileName;
				}
			}

			return value;
		}
	}
}
