/*
 * Holds the network entries of an application rule along with a default policy, and exports them
 * as socket elements. ToConfXml writes the enabled entries from last to first and notes whether
 * any of them covers the client or the server side. It then adds default socket elements chosen by
 * DefaultRuleParam and those notes. Disabled entries write nothing and do not count. The
 * collection also saves its default as an XML attribute, and finds entries by mode and ports for
 * diff comparison.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Xml;
using DalsaVio._Utils;
using System.Collections.Generic;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex._Types
{
	[Serializable]
	public sealed class ApplicationNetworkConfCollection : ApplicationConfBaseCollection, IDiffCollection<ApplicationNetworkConf>
	{
		#region "Methods definition"
      /// <summary>
      /// With the initial AuthorizeAllAccess, export adds no default socket elements.
      /// </summary>
      private eDefaultRuleParam _DefaultRuleParam = eDefaultRuleParam.AuthorizeAllAccess;

		[LocalizableName("__g_label_bydefault__")]
		[LocalizableEnumTypeConverter(new string[]{
			"Deny Server Only",
			"Deny Client Only",
			"Deny All",
			" "
												  },
			typeof(eDefaultRuleParam),
			typeof(GenericEnumTypeConverter))]
		public eDefaultRuleParam DefaultRuleParam
		{
			get { return _DefaultRuleParam; }
			set { _DefaultRuleParam = value; }
		}

		#endregion
		
		#region "Constructor"
		public ApplicationNetworkConfCollection() { }
		public ApplicationNetworkConfCollection(ApplicationRule parent) : base(parent) { }

		/// <summary>
		/// Each element of from must be an ApplicationNetworkConf and from itself an
		/// ApplicationNetworkConfCollection, or a cast throws.
		/// </summary>
		public ApplicationNetworkConfCollection(ApplicationConfBaseCollection from) : base (from)
		{
			foreach(ApplicationNetworkConf conf in from)
				List.Add(new ApplicationNetworkConf(conf, this));
			_DefaultRuleParam = ((ApplicationNetworkConfCollection)from).DefaultRuleParam; 
		}

		[Browsable(false)]
		public override Type Type
		{
			get { return typeof(ApplicationNetworkConf); }
		}
		#endregion

		#region "IXMLGenerable Function"
		/// <summary>
		/// With entries present they are written through WriteCollectionToXml; an empty collection
		/// is written through WriteObjectoToXml.
		/// </summary>
		public override void ToXml(XmlTextWriter writer)
		{
			//   Never export collection without elements
			if (this.Count > 0)
				XmlUtils.WriteCollectionToXml(this, writer);
				else
				XmlUtils.WriteObjectoToXml(this, writer);
		}
		
		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			ApplicationNetworkConfCollection conf = sender as ApplicationNetworkConfCollection;
			XmlUtils.WriteAttribute(conf, "DefaultRuleParam", conf.DefaultRuleParam, w);
		}

		/// <summary>
		/// Only the NoNetworkAccess branch of ToConfXml calls this, where it yields "client,
		/// server".
		/// </summary>
		private string GetFormatedValueFromDefaultRule()
		{
			if (DefaultRuleParam == eDefaultRuleParam.ClientOnly)
				return "server";
			if (DefaultRuleParam == eDefaultRuleParam.ServerOnly)
				return "client";
			if (DefaultRuleParam == eDefaultRuleParam.NoNetworkAccess)
				return "client, server";

			return "error";
		}

		/// <summary>
		/// Writes a socket with value sa on ports 1-65535 unless a is true, and one with value sb
		/// on port 0 unless b is true. ToConfXml always passes false for b, so the sb element is
		/// always written. Example: ServerOnly with an enabled Server entry writes only "client" on
		/// port 0. With no such entry it writes "server" on 1-65535 as well.
		/// </summary>
		static void DefaultXmlPart(XmlTextWriter writer, bool a, bool b, string sa, string sb, uint Rid, RuleLID lid)
		{
			if (!a)
			{
				writer.WriteStartElement("socket");
				writer.WriteAttributeString("", "value", "", sa);
				writer.WriteAttributeString("", "port", "", "1-65535");
				writer.WriteAttributeString("", "rid", "", Rid.ToString());
				writer.WriteAttributeString("", "lid", "", lid.Lid.ToString());
				writer.WriteEndElement();
			}

			if (!b)
			{
				writer.WriteStartElement("socket");
				writer.WriteAttributeString("", "value", "", sb);
				writer.WriteAttributeString("", "port", "", "0");
				writer.WriteAttributeString("", "rid", "", Rid.ToString());
				writer.WriteAttributeString("", "lid", "", lid.Lid.ToString());
				writer.WriteEndElement();
			}
		}

		public override void ToConfXml(
			XmlTextWriter writer
			)
		{
			throw new NotImplementedException(Messages.GetString("Not Implemented, call Inherited methods instead")); 
		}
		
		public void ToConfXml(
			XmlTextWriter writer,
			uint Rid,
			RuleLID lid
			)
		{
			bool HadClient = false;
			bool HadServer = false;

			// AuthorizeAllAccess sets both flags, but none of the default branches below runs for
			// that value.
			if (this.DefaultRuleParam.Equals(eDefaultRuleParam.AuthorizeAllAccess))
			{
				HadClient = true;
				HadServer = true;
			}

			// Entries are written from last to first, like the file collection.
			foreach (ApplicationNetworkConf conf in ReverseIterator())
			{
				if (false == conf.State.Equals(eState.Disabled))
				{
					if ((conf.NetworkMode == eApplicationNetworkMode.Client) ||
						(conf.NetworkMode == eApplicationNetworkMode.ClientAndServer))
						HadClient = true;
					if ((conf.NetworkMode == eApplicationNetworkMode.Server) ||
						(conf.NetworkMode == eApplicationNetworkMode.ClientAndServer))
						HadServer = true;
					conf.ToConfXml(writer, Rid, lid); 
				}
			}
			if(this.DefaultRuleParam.Equals(eDefaultRuleParam.ServerOnly))
				DefaultXmlPart(writer, HadServer, false, "server", "client", Rid, lid);
			if(DefaultRuleParam.Equals(eDefaultRuleParam.ClientOnly))
				DefaultXmlPart(writer, HadClient, false, "client", "server", Rid, lid);
			// NoNetworkAccess ignores both flags and always writes one socket with value "client,
			// server" on port 0.
			if (DefaultRuleParam.Equals(eDefaultRuleParam.NoNetworkAccess))
			{
				writer.WriteStartElement("socket");
				writer.WriteAttributeString("", "value", "", this.GetFormatedValueFromDefaultRule());
				writer.WriteAttributeString("", "port", "", "0");
				writer.WriteAttributeString("", "rid", "", Rid.ToString());
				writer.WriteAttributeString("", "lid", "", lid.Lid.ToString());
				writer.WriteEndElement();
			}

		}
		#endregion


		#region [ Iterator interface ]
		/// <summary>
		/// Yields lazily from the end of List to the start, as the caller enumerates.
		/// </summary>
		public System.Collections.IEnumerable ReverseIterator()
		{
			for (int i = List.Count - 1; i >= 0; i--)
			{
				yield return List[i];
			}
		}
		#endregion

		#region [ IDiffCollection generic method implementation ]
		public void PrepareDiffComparison() { }

		/// <summary>
		/// Uses Equals(ApplicationNetworkConf), so ports and mode decide the match; returns the
		/// first hit or null.
		/// </summary>
		public ApplicationNetworkConf GetElementByValue(ApplicationNetworkConf obj)
		{
			foreach (ApplicationNetworkConf p in List)
			{
				if (p.Equals(obj))
					return p; 
			}
			return null; 
		}
		#endregion
	}
}
