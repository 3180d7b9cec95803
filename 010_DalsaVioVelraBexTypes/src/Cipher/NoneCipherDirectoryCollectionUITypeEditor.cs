/*
 * Opens NoneCipherDirectoryEditor as a modal dialog from a property grid for a
 * CipherDirectoryCollectionGrid value. Any result other than Cancel returns the value passed in,
 * through the base UITypeEditor. Cancel returns null.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio.Properties;
using DalsaVio._Localization;
using DalsaVio._Types;


namespace DalsaVio.VelraBex._Types.Cipher
{
	public sealed class NoneCipherDirectoryCollectionUITypeEditor : UITypeEditor
	{
		#region Code
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// With no editor service, svc is null and ShowDialog throws.
			IWindowsFormsEditorService svc = (IWindowsFormsEditorService) provider.GetService(typeof(IWindowsFormsEditorService));
			
			// A value that is not a grid becomes null, and the editor constructor throws when it
			// reads DirectoryCollection.
			using (NoneCipherDirectoryEditor ce = new NoneCipherDirectoryEditor (value as CipherDirectoryCollectionGrid ))
			{
				if (svc.ShowDialog(ce) != DialogResult.Cancel)
				{
					return base.EditValue (context, provider, value);
				}
				else
					return null;
			}
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}
		#endregion
	}
}
