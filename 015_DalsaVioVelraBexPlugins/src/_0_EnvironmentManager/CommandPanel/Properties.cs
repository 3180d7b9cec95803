/*
 * Holds descriptive values for one item: its name, version, owner, timestamps and sending data.
 * Each value sits in a private field behind a read-write property that does no checks.
 */
using System;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel
{
	public class Properties
	{
		private string _name;
		private DateTime _created;
		private DateTime _updated;
		private string _version;
		private string _owner;
		private string _sent;
		/// <summary>
		/// Kept as a string rather than a number, so any text is accepted.
		/// </summary>
		private string _nbSent;
		private DateTime _expiresOn;

		public string Name
		{
			get { return this._name; }
			set { this._name = value; }
		}

		public DateTime Created
		{
			get { return this._created; }
			set { this._created = value; }
		}

		public DateTime Updated
		{
			get { return this._updated; }
			set { this._updated = value; }
		}

		public string Version
		{
			get { return this._version; }
			set { this._version = value; }
		}

		public string Owner
		{
			get { return this._owner; }
			set { this._owner = value; }
		}

		public string Sent
		{
			get { return this._sent; }
			set { this._sent = value; }
		}

		public string NbSent
		{
			get { return this._nbSent; }
			set { this._nbSent = value; }
		}

		/// <summary>
		/// Stays at DateTime.MinValue until it is assigned, like the other DateTime fields.
		/// </summary>
		public DateTime ExpiresOn
		{
			get { return this._expiresOn; }
			set { this._expiresOn = value; }
		}
	}
}
