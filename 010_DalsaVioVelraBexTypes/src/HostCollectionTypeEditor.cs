using System.ComponentModel;
using System.Drawing.Design;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Base of the HostCollection editors; each derived editor opens its own HostCollectionEditor.
	/// </summary>
	public class HostCollectionTypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}
	}
}
