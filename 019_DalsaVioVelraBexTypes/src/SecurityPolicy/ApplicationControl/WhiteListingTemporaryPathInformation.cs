/*
 * Pairs an operating system name with a path and writes both as XML attributes, OperatingSystem
 * first, then Path.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using DalsaVio._Utils;
using DalsaVio.ComponentModel;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl
{
	public class WhiteListingTemporaryPathInformation : XmlGenerable
	{
		#region field members

		public String OperatingSystem { get; set; }

		public String Path { get; set; }

		#endregion

		#region XmlGenerable overrides

		public override void ToXmlCallBack(Object sender, XmlTextWriter w)
		{
			XmlUtils.WriteAttribute(this, "OperatingSystem", OperatingSystem, w);
			XmlUtils.WriteAttribute(this, "Path", Path, w);
		}

		#endregion
	}
}
