/*
 * Keeps one database client per login name. The Login overloads build a connection string, and
 * ClientLogin either logs in a client already stored for that login again, or creates a new one by
 * reflection and stores it only once it connects. Clients are held both in a list and in a table
 * keyed by login, which the login indexer, Logout and SetStateHandlerOnClient read. A second table
 * maps EDbId values to logins so that Logout(id) can find the login later. The text of the latest
 * failure is kept for ErrorMessage.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Reflection;

namespace DalsaVio._Utils
{
	public sealed class DatabaseManager
	{
		/// <summary>
		/// Cleared at the start of each ClientLogin and set to the client's Error when that attempt
		/// fails, so it describes only the latest login.
		/// </summary>
		private string _error = String.Empty;
		private Hashtable _HashTable;
		private List<IManageableDBClient> _ClientList;
		public event StateChangeEventHandler StateChange;

		public DatabaseManager()
		{
			this._HashTable = new Hashtable();
			this._ClientList = new List<IManageableDBClient>();
		}
		public string ErrorMessage
		{
			get {
				return this._error;
			}
		}
		/// <summary>
		/// Wraps a value in single quotes and doubles any quote inside it, so O'Neil becomes
		/// 'O''Neil'; a null value is treated as empty.
		/// </summary>
		private static string QuoteValue(string value)
		{
			return "'" + (value ?? String.Empty).Replace("'", "''") + "'";
		}
		public bool Login(DatabaseClientType DbType, bool winAuth, string host,string login,string password)
		{
			string connectionString;	
			if (winAuth)
			{
				// With Windows authentication the login and password are left out of the string;
				// Pooling=false keeps each login off the connection pool.
				connectionString = String.Format("SERVER={0};Integrated Security=true;Application Name={1};Pooling=false;", QuoteValue(host), _Localization.Messages.Instance.PRODUCT);
			}
			else
			{
				connectionString = String.Format("SERVER={0};UID='{1}';PASSWORD='{2}';Application Name={3};Pooling=false;", QuoteValue(host), login.Replace("'", "''"), password.Replace("'", "''"), _Localization.Messages.Instance.PRODUCT);
			}
			// The client is stored under the login name, not the host, so two logins to one host
			// get separate clients.
			if (this.ClientLogin(DbType,login,connectionString))
			{
				return true;
			}
			Logger.Instance.LogUserMessage(String.Format("{0} : {1}.", _Localization.Messages.GetString("Invalid database host specified in master", true), host), eMessageSeverity.Error);
			return false;
		}
		public bool Login(DatabaseClientType DbType, bool winAuth, string host, string login, string password, string initialDB)
		{
			string connectionString;
			if (winAuth)
			{
				connectionString = String.Format("SERVER={0};Integrated Security=true;Initial Catalog={1};Application Name={2};Pooling=false;", QuoteValue(host), QuoteValue(initialDB), _Localization.Messages.Instance.PRODUCT);
			}
			else
			{
				connectionString = String.Format("SERVER={0};UID='{1}';PASSWORD='{2}';Initial Catalog={3};Application Name={4};Pooling=false;", QuoteValue(host), login.Replace("'", "''"), password.Replace("'", "''"), QuoteValue(initialDB), _Localization.Messages.Instance.PRODUCT);
			}
			if (this.ClientLogin(DbType, login, connectionString))
			{
				return true;
			}
			Logger.Instance.LogUserMessage(String.Format("{0} : {1}.", _Localization.Messages.GetString("Invalid database host specified in master", true), host), eMessageSeverity.Error);
			return false;
		}
		/// <summary>
		/// Login under a connection id: the client stays the login's, the id names it for Logout(id).
		/// A null initialDB keeps the server's default database.
		/// </summary>
		public bool Login(DatabaseClientType DbType, bool winAuth, string host, string login, string password, string initialDB, EDbId id)
		{
			lock (this)
			{
				// The id is recorded before the login is tried, and a later call with the same id
				// replaces the earlier login.
				this._Ids[id] = login;
			}
			return initialDB == null ? this.Login(DbType, winAuth, host, login, password) : this.Login(DbType, winAuth, host, login, password, initialDB);
		}
		private Hashtable _Ids = new Hashtable();
		public bool Logout(EDbId id)
		{
			// The id mapping is dropped whether or not a login is found; with no mapping the
			// result is false and Logout(login) is not called.
			string login = this._Ids[id] as string;
			this._Ids.Remove(id);
			return login != null && this.Logout(login);
		}
		public IDatabaseClient this[string login, EDbId id]
		{
			// The id is not used; the lookup goes by login alone.
			get { return this[login]; }
		}
		private bool ClientLogin(DatabaseClientType DbType, string login,string connectionString)
		{
				lock (this)
				{
					this._error = String.Empty;
					// A client already stored for this login is logged in again with the new
					// connection string rather than replaced.
					IManageableDBClient client = this._HashTable[login] as IManageableDBClient;
					if (client != null)
					{
						if (client.Login(connectionString))
						{
							return true;
						}
					}
					else
					{
						client = this.CreateClientInstance(DbType);
						// Only handlers subscribed to StateChange at the time the client is
						// created are passed to it.
						if (this.StateChange != null)
							client.SetConnectionStateModifier(this.StateChange);
						if (client.Login(connectionString))
						{
							// A new client is added only after a successful login, so a client
							// that fails is not kept under the login.
							this._ClientList.Add(client );
							this._HashTable.Add(login, _ClientList[_ClientList.Count - 1]);
							return true;
						}
					}
					this._error = client.Error;
				}

			return false;
		}
		public bool Logout(string login)
		{
			lock (this)
			{
				IManageableDBClient client = this._HashTable[login] as IManageableDBClient;
				if (client != null)
				{
					// The client is logged out before it is removed from the list and the table.
					client.Logout();
					this._ClientList.Remove(client );
					this._HashTable.Remove(login);
					return true;
				}
			}
			return false;
		}
		private IManageableDBClient CreateClientInstance(DatabaseClientType type)
		{
			Type[] types;
			try
			{
				types = Assembly.GetExecutingAssembly().GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				// Where WPF is missing (Mono) its controls in this assembly can't load; the
				// others are still searched.
				types = e.Types;
			}
			foreach (Type asmType in types)
			{
				// Takes the first type whose name contains the enum value's name, so the choice
				// depends on the order of the types array; types that failed to load come back as
				// null in e.Types and are skipped.
				if (asmType != null && asmType.Name.IndexOf(type.ToString()) >= 0)
				{
					return Activator.CreateInstance(asmType) as IManageableDBClient;
				}
			}
			return null;
		}
		public void SetStateHandlerOnClient(string login,StateChangeEventHandler handler)
		{
			IManageableDBClient dbClt = this._HashTable[login] as IManageableDBClient;
			if (dbClt != null)
				dbClt.SetConnectionStateModifier(handler);
		}
		public IDatabaseClient this[string login] 
		{ 
			get
			{
				// When the login has no stored client, a debug line is written and null is
				// returned.
				if (this._HashTable.ContainsKey(login) && this._HashTable[login] is IDatabaseClient)
					return this._HashTable[login] as IDatabaseClient;
				else
					Logger.Instance.OutputDebug("User " + login + " don't exist or is disconnected");
				return null;
			}
		}


	}		
}
