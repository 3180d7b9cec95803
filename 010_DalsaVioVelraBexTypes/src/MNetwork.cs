/*
 * Describes one network by its id, the server IPs it was seen from and its hosts, and links it to
 * its owning MNetworkCollection. FromXml reads the id, then builds a new host collection owned by
 * this network from the same node.
 */
using DalsaVio._Localization;
using System;
using System.Collections;
using System.Xml;
using System.Windows.Forms;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types
{
	//This class decribes networks.
	public sealed class MNetwork : DalsavioObject
	{
		private string _networkID = string.Empty;
		public ArrayList _servers= new ArrayList();
		private MNetworkCollection _parentCollection = null;
		private MHostCollection _childCollection = null;

		//Constructor
		public MNetwork(){}

		//Serialization
		public override void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			XmlUtils.FillObjectFromXml(this, node);
			_childCollection = new MHostCollection(this);
			XmlUtils.CallFromXmlFor(_childCollection, node);
		}

		//Serialization call
		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			// Values are read from sender rather than from this.
			MNetwork n = sender as MNetwork;
			XmlUtils.WriteAttribute(n, "networkid", n.networkid, w);
			n.ChildCollection.ToXml(w);
		}

		//Accessors

		public string networkid
		{
		  get {return _networkID;}
		  set {_networkID = value;}
		}

		//Parent and child collections

		public MNetworkCollection ParentCollection
		{
			get {return _parentCollection;}
			set {_parentCollection = value;}
		}
		
		public MHostCollection ChildCollection
		{
			get {return _childCollection;}
			set {_childCollection = value;}
		}


		//Add a server to at object 
		public void AddServer(string IP)
		{
		        // Duplicates are skipped using exact, case-sensitive string comparison.
		        foreach(string s in _servers)
		        {
		                if(s.Equals(IP))
				  return;
		        }
		        _servers.Add(IP);
		}

		//Merge two Networks
		public void Merge(MNetwork net)
		{
			if (net == null || net.ChildCollection == null)
				return;
			// Each incoming host goes through updateHost. If the stored host's last_timestamp is
			// newer, the stored host is kept. Otherwise the incoming host replaces it, taking over
			// the earlier start_timestamp and any missing conf values.
			foreach(MHost h in net.ChildCollection)
			  {
			    ChildCollection.updateHost(h);
			  }
		}
	}
}
