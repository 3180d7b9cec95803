using System;
using System.ComponentModel;
using System.Windows.Forms;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types
{
	//Collection of networks.
	public sealed class MNetworkCollection : XmlGenerableCollection
	{
		private object _parentManager = null;

		//Indexer
		public MNetwork this[int Index]
		{
			get { return List[Index] as MNetwork;}
			set {List[Index] = value;}
		}

		public object ParentManager
		{
			get {return _parentManager;}
			set {_parentManager = value;}
		}

		//Check if nework is already in collection.
		public MNetwork Exist(MNetwork net)
		{
		  foreach (MNetwork val in this)
		    {
		      // Networks are matched by networkid alone, compared with case-sensitive Equals.
		      if(val.networkid.Equals(net.networkid))
			return val;
		    }
		  return null;
		}


	        //Add networks to collection, merge networks as they have
	        //the same id.
		public void Add(MNetworkCollection netc)
		{
		        MNetwork net;
		  	foreach(MNetwork n in netc)
			{
			        net = Exist(n);
				if(net != null)
				{
				        // On a match only the hosts are merged; the incoming network's own server
				        // list is not copied into the stored one.
				        net.Merge(n);
				}
				else
				{
				        // The incoming object itself is stored, not a copy, and its
				        // ParentCollection now points here.
				        List.Add(n);
					n.ParentCollection = this;
				}
			}
		}

		//Add networks from a server (with IP as argument)
		public void Add(MNetworkCollection netc, string IP)
		{
			MNetwork net;

			foreach(MNetwork n in netc)
			{
			        net = Exist(n);
			        if(net != null)
				{
				        // The server is recorded before the merge, so the network lists it even
				        // when every incoming host is older.
				        net.AddServer(IP);
				        net.Merge(n);
				}
			        else
				{
				        n.AddServer(IP);
				        List.Add(n);
					n.ParentCollection = this;
				}
			}
		}

		//Remove networks from collection
		public void Remove(MNetwork net)
		{
			List.Remove(net);
			net.ParentCollection = null;
		}

		//Set ip for all servers
		public void setServer(String ip)
		{
		  foreach(MNetwork net in this)
		  {
			// Throws for a network whose host collection was never created.
			net.ChildCollection.setServer(ip);
		  }
		}
		
		//Accessors
		[Browsable(false)]
		public override Type Type
		{
			get { return typeof(MNetwork); }
		}

		//Constructor
		public MNetworkCollection()
		{
		}
	}
}
