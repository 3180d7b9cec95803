using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Security;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DalsaVio.VelraBex.Types.RuleUtilities.ApplicationRule;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers
{
	/// <summary>
	///   Class to define the rendering of the Editor and the Preview
	/// </summary>
	/// 
	[SecurityCritical]
	public class ApplicationNetworkConfCollectionUITypeEditor : UITypeEditor
	{
		/// <summary>
		///   Render of the ApplicationNetworkConfCollectionEditor form
		/// </summary>
		/// <param name="context"></param>
		/// <param name="provider"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// The arguments are checked before the editor service lookup, so a null argument fails
			// here and not with a null reference later.
			if (context == null)
				throw new ArgumentNullException("context");
			if (provider == null)
				throw new ArgumentNullException("provider");
			if (value == null)
				throw new ArgumentNullException("value");

			// Initialize context service
			IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

			// Create a instance off editorForm
			using (ApplicationNetworkConfCollectionEditor editorNetwork = new ApplicationNetworkConfCollectionEditor((ApplicationConfBaseCollection)value)) {
				// Show the editorForm in the gui
				if (editorService.ShowDialog(editorNetwork) == DialogResult.Cancel)
					return null;

				// Edits were made on the collection passed in, so on OK the value given to the
				// editor is returned.
				return base.EditValue(context, provider, value);
			}
		}

		/// <summary>
		///   Defines the style of rendering
		/// </summary>
		/// <param name="context">Context off the control</param>
		/// <returns></returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Modal style makes the property grid show an ellipsis button that opens the dialog.
			return UITypeEditorEditStyle.Modal;
		}

		/// <summary>
		///   Invoke a method
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return base.GetPaintValueSupported(context);
		}

		/// <summary>
		///   Render off the PaintValue
		/// 
		///   Allows the editor to draw a representation of the property's value.
		///   Nothing special to do, then pass the call to the parent
		/// 
		/// </summary>
		/// <param name="e"></param>
		public override void PaintValue(PaintValueEventArgs e)
		{
			base.PaintValue(e);
		}
	}
}
