/*
 * Statement collection whose only change is a Type property returning skAgents, hidden from
 * property grids.
 */
using System;
using System.ComponentModel;
using DalsaVio.VelraBex.Plugins;

namespace DalsaVio.VelraBex._Types
{
    public sealed class AgentCollection : skStatementCollection
    {
        public AgentCollection()
        {
        }

        [Browsable(false)]
        public override Type Type
        {
            get { return typeof(skAgents); }
        }
    }
}
