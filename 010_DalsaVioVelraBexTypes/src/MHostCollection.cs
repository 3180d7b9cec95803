using System;
using System.ComponentModel;
using System.Windows.Forms;
using DalsaVio._Utils;
using DalsaVio._Localization;
using DalsaVio._Controls;

namespace DalsaVio.VelraBex._Types

{
	//Collection of hosts from one network.
	public sealed class MHostCollection : XmlGenerableCollection
	{

		private MNetwork _ParentNetwork;

		//Indexer
		public MHost this[int Index]
		{
			get { return List[Index] as MHost;}
			set {List[Index] = value;}
		}

		//Parent network
		public MNetwork ParentNetwork
		{
			get { return _ParentNetwork;}
			set {_ParentNetwork = value;}
		}

		//Set server ip for each host in collection.
		public void setServer(String ip)
		  {
		    foreach (MHost host in this)
		      {
			host.serverIP = ip;
		      }
		  }


		//Check if a host is already in collection.
		private MHost Exist(MHost host)
		{
		  foreach (MHost h in this)
		    {
		      if(h.hostid.Equals(host.hostid))
			return h;
		    }
		  return null;
		}

		//Update host in collection.
		//Keep older timestamps.
		//If timestamps are null update them.
		public void updateHost(MHost host)
		{
		  MHost tmp;
		  // Hosts are matched by hostid only, so two entries with the same hostid from different
		  // servers count as one host.
		  tmp = Exist(host);
		  if(tmp != null)
		    {
		      // When the stored copy was seen more recently, the incoming host is dropped whole,
		      // including its conf fields.
		      if(tmp.last_timestamp > host.last_timestamp)
			return;
		      // The earliest start_timestamp of the two copies is carried onto the incoming host.
		      if(tmp.start_timestamp < host.start_timestamp)
			host.start_timestamp = tmp.start_timestamp;
		      // A zero conf_timestamp means the report had none, so the stored value is kept.
		      if(host.conf_timestamp == 0)
			host.conf_timestamp = tmp.conf_timestamp;
		      if(String.IsNullOrEmpty(host.conf_id))
			host.conf_id = tmp.conf_id;
		      // The incoming object replaces the stored one rather than being copied into it, so
		      // it moves to the end of the list.
		      Remove(tmp);
		    }
		  Add(host);
		}


		//Add a host in collection.
		public void Add(MHost host)
		{
			List.Add(host);
			// Sets the back-reference after the insert; Remove clears it, so a host holds a parent
			// only while it is listed.
			host.ParentCollection = this;
		}

		//Remove a host from collection.
		public void Remove(MHost host)
		{
			List.Remove(host);
			host.ParentCollection = null;
		}

		//Accessors
		[Browsable(false)]
		public override Type Type
		{
			get { return typeof(MHost); }
		}

		//Constructor
		public MHostCollection(MNetwork parent)
		{
			this._ParentNetwork = parent;
		}
		
		//Constructor with clone;
	    	public MHostCollection(MHostCollection collection)
		{
			// This copy shares the same MHost objects, and Add repoints each host's
			// ParentCollection to the new collection. The parent network is left null.
			this.List.Clear();
			foreach(MHost h in collection)
			  {
			    this.Add(h);
			  }
		}
	}
}
