/*
 * A controller that meets IController while doing nothing: it loads no child nodes, shows no
 * details, adds no images and returns no properties.
 */
using System;
using System.Windows.Forms;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel
{
	public class SizeLimitController : IController
	{
		#region IController Members

		public object Current { get; set; }
		public INodeAccessor NodeAccessor { get; set; }

		public TreeNodeBase Create(object obj)
		{
			// Callers asking this controller to build a node from an object always get
			// NotSupportedException.
			throw new NotSupportedException();
		}

		public void RequestNodes(TreeNodeBase parentNode)
		{
		}

		public Properties GetProperties()
		{
            // Callers must cope with null, since this controller supplies no properties.
            return null;
		}

		public void DisplayDetails(TreeNodeBase currentNode, DalsaVio._Controls.GroupBox parentContainer)
		{
		}

		public void SetupImages(ImageList imageList)
		{
		}

		#endregion
	}
}
