using System.Windows.Forms;

namespace DalsaVio._Controls
{
	/// <summary>
	/// A tree node carrying its images and the context menu its tree shows for it.
	/// </summary>
	public class TreeNodeEx : TreeNode
	{
		public TreeNodeEx(int imageIndex, int selectedImageIndex)
			: this(string.Empty, imageIndex, selectedImageIndex, null)
		{
		}

		public TreeNodeEx(int imageIndex, int selectedImageIndex, ContextMenu menu)
			: this(string.Empty, imageIndex, selectedImageIndex, menu)
		{
		}

		public TreeNodeEx(string text, int imageIndex, int selectedImageIndex)
			: this(text, imageIndex, selectedImageIndex, null)
		{
		}

		public TreeNodeEx(string text, int imageIndex, int selectedImageIndex, ContextMenu menu)
			: base(text, imageIndex, selectedImageIndex)
		{
			ContextMenu = menu;
		}
	}
}
