/*
 * Carries an skEntity parent and an optional TreeNode for a load event; the parent is fixed at
 * construction, while the node can still be set afterwards.
 */
using System;
using DalsaVio._Localization;
using DalsaVio.VelraBex._Utils;

using System.Windows.Forms;

namespace DalsaVio.VelraBex._Types
{
	public class LoadEntityEventArgs : System.EventArgs
	{
		private TreeNode _node;
		private skEntity _parent;
	
		public TreeNode Node
		{
			get
			{
				return _node;
			}
			set
			{
				_node = value;
			}
		}

		public skEntity Parent
		{
			get {return _parent;}			
		}

		public LoadEntityEventArgs(skEntity parent)
		{
			_parent = parent;
		}

		public LoadEntityEventArgs(skEntity parent, TreeNode node)
		{
			_parent = parent;
			_node = node;
		}
	}
}
