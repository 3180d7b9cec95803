/*
 * Orders command-panel tree nodes. When the first node's parent controller implements IComparer,
 * it compares the nodes' tag objects. Otherwise node text is compared with the current culture.
 * Root nodes have no parent, so they always sort by text.
 */
using System.Collections;
using System.Windows.Forms;

using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager
{
	internal sealed class TreeViewCommandPanelNodeSorter : IComparer
	{
		#region IComparer Members

		public int Compare(object x, object y)
		{
			TreeNodeBase xNode = (TreeNodeBase)x;
			TreeNodeBase yNode = (TreeNodeBase)y;
			TreeNodeBase parentNode = (TreeNodeBase)xNode.Parent;

			IComparer controllerComparer = null;
			if (parentNode != null)
			{
				NodeTag parentTag = (NodeTag)parentNode.Tag;
				controllerComparer = parentTag.Controller as IComparer;
			}

			if (controllerComparer != null)
			{
				NodeTag xTag = (NodeTag)xNode.Tag;
				NodeTag yTag = (NodeTag)yNode.Tag;
				return controllerComparer.Compare(xTag.Object, yTag.Object);
			}

			return Application.CurrentCulture.CompareInfo.Compare(xNode.Text, yNode.Text);
		}

		#endregion
	}
}
