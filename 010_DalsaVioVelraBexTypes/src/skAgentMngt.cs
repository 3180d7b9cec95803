/*
 * Entity that carries an agent collection and a network collection. Both start empty and non-null,
 * can be replaced through their setters and are hidden from the property grid, and ShowProperties
 * returns false as well.
 */
using System.ComponentModel;

using DalsaVio._Utils;
using DalsaVio._Types;
using DalsaVio._Net;


namespace DalsaVio.VelraBex._Types
{
	/////////////////////////////////////////////////////////////////////////////////////
	/// <summary>Agent management entity holding the managed agents and networks</summary>
	/////////////////////////////////////////////////////////////////////////////////////
	public sealed class skAgentMngt : skEntity
	{
		#region Fields
		/// <summary>
		/// The setters store whatever they are given, so null can replace these initial
		/// collections.
		/// </summary>
		AgentCollection _agentsCollection = new AgentCollection( );
		NetworkCollection _networks = new NetworkCollection( );
		#endregion

		#region Browsable Properties
		[Browsable( false )]
		public override bool ShowProperties											  { get { return false; } }
		[Browsable( false )]
		public AgentCollection AgentGestions										  { get { return _agentsCollection; }	 set { _agentsCollection = value; } }
		[Browsable( false )]
		public NetworkCollection Networks											  { get { return _networks; }			 set { _networks = value; } }
		#endregion
	}
}
