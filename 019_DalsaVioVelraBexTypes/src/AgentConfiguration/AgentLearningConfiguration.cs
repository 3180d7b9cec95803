/*
 * Keeps the StopAgent switch, off by default, for an SKAgent and writes it to XML both by name and
 * as 1 or 0.
 */
using System;
using System.ComponentModel;
using System.Xml;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;

namespace DalsaVio.VelraBex.Types.AgentConfiguration
{
	public sealed class AgentLearningConfiguration : SKObject
	{
		private EOnOff _StopAgent = EOnOff.Off;

		[Browsable(false)]
		public EOnOff StopAgent { get { return _StopAgent; } set { _StopAgent = value; } }

		public AgentLearningConfiguration()
		{
		}

		public AgentLearningConfiguration(AgentLearningConfiguration conf)
		{
			if (conf == null)
				throw new ArgumentNullException("conf");

			// The copy takes only the switch value.
			_StopAgent = conf.StopAgent;
		}

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
			XmlUtils.WriteAttribute(this, "StopAgent", StopAgent, w);
			// StopAgentInt is 1 only for On; any other value gives 0.
			XmlUtils.WriteAttribute(this, "StopAgentInt", StopAgent == EOnOff.On ? "1" : "0", w);
		}
	}
}
