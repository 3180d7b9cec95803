/*
 * Orders sibling tree nodes. If the parent node's controller implements IComparer, the objects in
 * the two nodes' tags are compared by that controller, and a LimitExceeded placeholder sinks to
 * the bottom. Otherwise, nodes are ordered by their text using the current culture.
 */
using System.Collections;
using System.Windows.Forms;

using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager;

internal sealed class EnvironmentTreeViewCommandPanelNodeSorter : IComparer
{
    public int Compare(object x, object y)
    {
        TreeNodeBase node1 = (TreeNodeBase)x;
        TreeNodeBase node2 = (TreeNodeBase)y;
        TreeNodeBase parentNode = (TreeNodeBase)node1.Parent;

        // Root nodes have no parent, so they always use the text comparison.
        IComparer comparer = parentNode != null ? ((NodeTag)parentNode.Tag).Controller as IComparer : null;
        if (comparer != null)
        {
            NodeTag tag1 = (NodeTag)node1.Tag;
            NodeTag tag2 = (NodeTag)node2.Tag;

            // Exceed node is always on the bottom
            if (tag1.Object is LimitExceeded)
                return 1;
            if (tag2.Object is LimitExceeded)
                return -1;

            return comparer.Compare(tag1.Object, tag2.Object);
        }

        return Application.CurrentCulture.CompareInfo.Compare(node1.Text, node2.Text);
    }
}
