/*
 * Statement type for the agents node: it hides its property page, reports the label 'agents' and
 * the batch type collection, and uses 'GA' as its database type code.
 */
using System.ComponentModel;
using DalsaVio;
using DalsaVio.VelraBex.Plugins;

namespace DalsaVio.VelraBex._Types
{
    public class skAgents : skStatement
    {
        public skAgents()
        {
        }
        
        [Browsable(false)]
        [SkyDiffBrowsable(false)]
        public override bool ShowProperties { get { return false; } }
        
        [Browsable(false)]
        [SkyDiffBrowsable(false)]
        public override string Label { get { return "agents"; } }

        [Browsable(false)]
        [SkyDiffBrowsable(false)]
        public override eBatchType enumType { get { return eBatchType.collection; } }
        
        [Browsable(false)]
        [SkyDiffBrowsable(false)]
        public override string DBType { get { return "GA"; } }
    }
}
