/*
 * Holds an immutable pair of the controller that handles a tree node and the object the node
 * shows; both values are fixed at construction.
 */
using System;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel
{
    internal sealed class NodeTag
    {
        private IController _Controller;
        private object _Object;

        public IController Controller
        {
          get
          {
            return this._Controller;
          }
        }

        public object Object
        {
          get
          {
            return this._Object;
          }
        }

        public NodeTag(IController controller, object obj)
        {
            this._Controller = controller;
            this._Object = obj;
        }
    }
}
