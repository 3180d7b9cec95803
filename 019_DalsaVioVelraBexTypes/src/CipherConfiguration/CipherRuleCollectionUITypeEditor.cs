/*
 * Lets a property grid edit a rule container in a modal CipherRuleEditor dialog. It returns the
 * editor's Rules after confirmation, and null otherwise.
 */
using DalsaVio.VelraBex.Types.CipherConfiguration.Editors;
using DalsaVio.VelraBex.Types.CipherConfiguration.Interfaces;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DalsaVio._Types;
using System.Drawing.Design;

namespace DalsaVio.VelraBex.Types.CipherConfiguration
{
	/// <summary>
	/// This class is used to determine the editor to be used for displaying and editing a CipherRuleCollection object in any PropertyGrid.
	/// </summary>
	[System.Security.SecurityCritical]
	public class CipherRuleCollectionUITypeEditor : UITypeEditor
	{
		#region Public Functions
		
		public override object
			EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// A missing provider or value ends the edit with null instead of the original value.
			if (provider == null || value == null)
				return null;
			IWindowsFormsEditorService wfe =
				(IWindowsFormsEditorService)
				provider.GetService(typeof(IWindowsFormsEditorService));
			// The value is passed with an as-cast, so a value that is not an ICipherRuleContainer
			// reaches the editor as null.
			using (CipherRuleEditor ule = new CipherRuleEditor(value as ICipherRuleContainer))
			{
				// Cancel returns null; any other dialog result returns the editor's Rules.
				if (wfe.ShowDialog(ule) == DialogResult.Cancel)
					return null;
				return ule.Rules;
			}
		}

		public override UITypeEditorEditStyle
			GetEditStyle(ITypeDescriptorContext context)
		{
			// Modal style makes the grid show a button that calls EditValue.
			return UITypeEditorEditStyle.Modal;
		}
		#endregion
	}
}
