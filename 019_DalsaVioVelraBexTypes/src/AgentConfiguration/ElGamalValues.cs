using System.Xml;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Types.AgentConfiguration
{
	/// <summary>
	/// The public part of the console's ElGamal key (SKElgamalKey) written into an agent
	/// configuration, in the attribute names of the older key element.
	/// </summary>
	public class ElGamalValues : XmlGenerable
	{
		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			XmlUtils.WriteAttribute(this, "alpha", SKElgamalKey.Alpha, w);
			XmlUtils.WriteAttribute(this, "beta", SKElgamalKey.Beta, w);
			XmlUtils.WriteAttribute(this, "prime", SKElgamalKey.Primary, w);
			XmlUtils.WriteAttribute(this, "id", SKElgamalKey.Version, w);
		}
	}
}
