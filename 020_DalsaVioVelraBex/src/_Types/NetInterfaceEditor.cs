using System;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex;
using DalsaVio.VelraBex.Wizards;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// classe spécialisée pour l'edition d'une interface réseau (un seul élement)
	/// </summary>
	internal sealed class SingleNetInterfaceUIEditor : NetInterfaceUIEditor
	{
		/// <summary>
		/// overriden from UITypeEditor
		/// </summary>
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// The editor service is taken as always present; a provider without it leaves edSvc
			// null and ShowDialog then throws.
			System.Windows.Forms.Design.IWindowsFormsEditorService edSvc = (System.Windows.Forms.Design.IWindowsFormsEditorService)provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));
			using(NetWorkInterfaceEditor dlg = new NetWorkInterfaceEditor())
			{
				// Cancelling the dialog clears the property: null is returned, not the previous
				// value.
				value = null;
				if(edSvc.ShowDialog(dlg) == System.Windows.Forms.DialogResult.OK)
				{
					// Only the first selected entry is used; any further selection is dropped by
					// the break below.
					foreach(NetInterfaceInfo info in dlg._selected)
					{
						//DOC: on suppose qu'il y a un seul élément dans _selected, sinon on fait une troncature à la sélection
						value = base.EditValue(context, provider, info.Name);
						break;
					}
				}
			}
			// An OK with nothing selected also returns null.
			return value;
		}
	}
	/// <summary>
	/// classe specialisée pour l'edition de plusieurs interfaces
	/// </summary>
	internal sealed class MultiNetInterfaceUIEditor : NetInterfaceUIEditor
	{
		/// <summary>
		/// overriden from UITypeEditor
		/// </summary>
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			System.Windows.Forms.Design.IWindowsFormsEditorService edSvc = (System.Windows.Forms.Design.IWindowsFormsEditorService)provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));
			// A missing or foreign value starts an empty collection, so the grid always receives a
			// collection back.
			NetInterfaceCollection edit = value as NetInterfaceCollection;
			if(edit == null)
				edit = new NetInterfaceCollection();
			using(DalsaVio.VelraBex._Controls.NetInterfaceDownListEditor dlg = new DalsaVio.VelraBex._Controls.NetInterfaceDownListEditor(edit))
			{
				if(edSvc.ShowDialog(dlg) == System.Windows.Forms.DialogResult.OK)
				{
					// The same instance is cleared and refilled, so the property object keeps its
					// identity; Add again drops empty hashes and case-insensitive duplicates.
					edit.Clear();
					foreach(NetInterfaceInfo info in dlg.InterfaceCollection)
						if(!string.IsNullOrEmpty(info.Name))
							edit.Add(info);
				}
			}
			// On cancel the collection is returned unchanged.
			return edit;
		}
	}
}
