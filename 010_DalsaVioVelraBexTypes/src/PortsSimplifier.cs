/*
 * Merges port ranges into an ordered list of non-overlapping ranges. SimplifyPort inserts one
 * range into a running list by walking the existing entries in order and asking GetPosition where
 * the new range lies relative to each one. DoThings then skips past the entry, inserts before it,
 * drops the new range as already covered, or widens the entry. A widened entry can come to overlap
 * its neighbours, so the recursive variants rerun passes until a pass no longer lowers the count.
 * A negative iPort2 means a single port equal to iPort1.
 */
using System;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Summary description for PortsSimplifier.
	/// </summary>
	public sealed class PortsSimplifier
	{
		/// <summary>
		/// Where a new range lies relative to an existing entry; Grrr covers overlaps and the
		/// adjacent cases that get merged.
		/// </summary>
		public enum ePortPosition
		{
			Inside = 0,
			Before = -1,
			After  = 1,
			Grrr   = 2
		};

		private PortsSimplifier()
		{
			// The PortsSimplifier cannot be instantiated.
		}

		/// <summary>
		/// Simplify ports collection
		/// for example [1-5][2-7][30][9-8][5-10]... is simplified into [1-10][30]
		/// </summary>
		/// <param name="ToSimplify"></param>
		/// <returns></returns>
		public static PortsCollection Simplify(PortsCollection ToSimplify)
		{
			PortsCollection Simplified = new PortsCollection();

			foreach(Port port in ToSimplify)
				PortsSimplifier.SimplifyPort(Simplified, new Port(port));

			// Example: [1-5], [2-7], [30]. [2-7] overlaps [1-5] and widens it to [1-7], then [30]
			// lies after it and is appended, giving [1-7][30].
			return PortsSimplifier.SimplifyRec(Simplified);
		}

		/// <summary>
		/// Simplify ports collection
		/// for example [1-5][2-7][30][9-8][5-10]... is simplified into [1-10][30]
		/// </summary>
		/// <param name="ToSimplify"></param>
		/// <returns></returns>
		public static PortsCollection SimplifyRec(PortsCollection ToSimplify)
		{
			PortsCollection Simplified = new PortsCollection();

			foreach(Port port in ToSimplify)
				PortsSimplifier.SimplifyPort(Simplified, new Port(port));

			if(Simplified.Count < ToSimplify.Count)
				return SimplifyRec(Simplified);
			else
				return Simplified;
		}


		/// <summary>
		/// Simplifie la collection en la concatenant a la collection passee en parametre
		/// </summary>
		/// <param name="ToSimplify"></param>
		/// <param name="ToConcat"></param>
		/// <returns></returns>
		public static PortsCollection SimplifyConcat(PortsCollection ToSimplify, PortsCollection ToConcat, eNetworkServiceStatus status)
		{
			// An empty input yields the whole range 0-65535 instead of a merge.
			if(ToSimplify.Count == 0)
			{
				PortsCollection fullPortRange = new PortsCollection();
				fullPortRange.Add(new Port(0, 65535));
				return fullPortRange;
			}

			// ToConcat itself receives the merged ports, so the caller's collection is changed
			// too.
			foreach(Port port in ToSimplify)
				PortsSimplifier.SimplifyPort(ToConcat, new Port(port));

			return PortsSimplifier.SimplifyConcatRec(new PortsCollection(ToConcat), new PortsCollection());
		}

		private static PortsCollection SimplifyConcatRec(PortsCollection ToSimplify, PortsCollection ToConcat)
		{
			foreach(Port port in ToSimplify)
				PortsSimplifier.SimplifyPort(ToConcat, new Port(port));

			if(ToConcat.Count < ToSimplify.Count)
				return SimplifyConcatRec(new PortsCollection(ToConcat), new PortsCollection());
			else
				return ToConcat;
		}

		private static void SimplifyPort(PortsCollection Simplified, Port newport)
		{
			int i = 0;
			int count = Simplified.Count;

			if(count == 0)
			{
				Simplified.Add(newport);
				return;
			}

			bool modified = false;
			Port port = null;
			// The count is reread after each step because an insert can grow the list; the loop
			// stops at the first entry that accepts the range.
			for(; count > 0 && i < count; i++, count=Simplified.Count)
			{
				port = Simplified[i];
				bool thisone = DoThings(Simplified, port, newport);
				if(thisone)
				{
					modified = true;
					break;
				}
			}

			// A range lying after every entry is appended at the end.
			if(!modified)
				Simplified.Add(newport);

			return;
		}

		private static bool DoThings(PortsCollection Simplified, Port port, Port newport)
		{
			int n1 = newport.iPort1;
			int n2 = newport.iPort2 >= 0 ? newport.iPort2 : newport.iPort1;
			int p1 = port.iPort1;
			int p2 = port.iPort2 >= 0 ? port.iPort2 : port.iPort1;

			PortsSimplifier.ePortPosition pos = PortsSimplifier.GetPosition(port, newport);

			if(pos == ePortPosition.After)
				return false;

			if(pos == PortsSimplifier.ePortPosition.Before)
			{
				int index = Simplified.IndexOf(port);
				Simplified.Insert(index, newport);
				return true;
			}

			if(pos == PortsSimplifier.ePortPosition.Inside)
				return true;

			if(pos == PortsSimplifier.ePortPosition.Grrr)
			{
				// The existing entry grows to span both: [1-5] with a new [4-9] becomes [1-9].
				int z1 = Math.Min(p1, n1);
				int z2 = Math.Max(p2, n2);
				port.iPort1 = z1;
				port.iPort2 = z2;
				return true;
			}

			return false;
		}
		
		private static PortsSimplifier.ePortPosition GetPosition(Port port, Port newport)
		{
			int n1 = newport.iPort1;
			int n2 = newport.iPort2 >= 0 ? newport.iPort2 : newport.iPort1;

			int p1 = port.iPort1;
			int p2 = port.iPort2 >= 0 ? port.iPort2 : port.iPort1;

			// New port is before port
			if (n1 < p1 && n2 < p1)
			{
			    // A range before the entry is merged when n1 + 1 equals p1 or n2 + 1 equals p2:
			    // single port 4 against [5-9] gives [4-9].
			    if (n1 + 1 == p1 || n2 + 1 == p2)
			        return PortsSimplifier.ePortPosition.Grrr;

				return PortsSimplifier.ePortPosition.Before;
			}
            
			// New port is inside port
			if (n1 >= p1 && n2 <= p2)
				return PortsSimplifier.ePortPosition.Inside;

			if (n1 > p2 && n2 > p2)
			{
				// Adjacent on the high side: [6-8] after [1-5] has n1 == p2 + 1 and merges into
				// [1-8].
				if(n1 == p2 + 1 || n2 == p2 + 1)
					return PortsSimplifier.ePortPosition.Grrr;

				return PortsSimplifier.ePortPosition.After;
			}

			// The remaining cases overlap the entry partly or enclose it, and are merged.
			return PortsSimplifier.ePortPosition.Grrr;
		}
	}
}
