/*
 * A tree node that tracks whether its children are loaded and builds a full path in which the text
 * of nodes not marked as user text is upper-cased.
 */
using System.Windows.Forms;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel
{
	public class TreeNodeBase : TreeNode
	{
		public enum EChildrenState { Loaded, Loading, Dirty }

		private EChildrenState childrenState = EChildrenState.Loaded;
		public EChildrenState ChildrenState
		{
			get { return this.childrenState; }
			set
			{
				// Only a change from Loaded to Dirty discards the children, and a placeholder
				// child keeps the expand handle so the children can be requested again.
				if(value == EChildrenState.Dirty
					&& this.childrenState == EChildrenState.Loaded)
				{
					this.Nodes.Clear();
					this.Nodes.Add(new TreeNodeBase()); // Needed for the '+' handle
				}
				this.childrenState = value;
			}
		}

		private bool isUserText = true;
		/// <summary>
		/// Private because it is used only for the placeholder child.
		/// </summary>
		private TreeNodeBase()
		{
		}

		public TreeNodeBase(string text, string key, int imageIndex, ContextMenu menu, bool isUserText, object tag)
			: base(text)
		{
			this.Name = key;
			this.ImageIndex = imageIndex;
			this.SelectedImageIndex = imageIndex;
			this.ContextMenu = menu;
			this.isUserText = isUserText;
			this.Tag = tag;
		}

		public string FullPathWithUpperCase
		{
			get { return GetFullPathWithUpperCase(this); }
		}

		static string GetFullPathWithUpperCase(TreeNode node)
		{
			string path = "";

			// Walks from the node up to the root, prepending each node's text and the tree's
			// separator. For example, root "env" with child "Data" whose isUserText is false gives
			// "env\DATA" with a "\" separator. A node that is not in any tree gives an empty
			// string.
			while(true)
			{
				TreeView tv = node.TreeView;
				if (tv == null) 
					break;

				string nodeTxt = node.Text;
				TreeNodeBase nodeBase = node as TreeNodeBase;
				if(nodeBase != null && !nodeBase.isUserText)
					nodeTxt = nodeTxt.ToUpper();

				path = nodeTxt + path;
				TreeNode parent = node.Parent;
				if (parent == null)
					break;

				path = tv.PathSeparator + path;
				node = parent;
			}

			return path;
		}
	}
}
