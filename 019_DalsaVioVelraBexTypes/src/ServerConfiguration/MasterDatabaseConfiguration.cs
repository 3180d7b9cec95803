/*
 * Describes the database connection that the master server writes to XML. The type, database name,
 * instance type and user name are fixed read-only values, and only the instance address and
 * password can be edited. MasterKeyDatabaseConfiguration keeps the serializer and the editable
 * fields but overrides three of the fixed values. Because ToXmlCallBack reads through the virtual
 * properties, a key database writes the overridden values.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using DalsaVio._Resources;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.CommonConfiguration;

namespace DalsaVio.VelraBex.Types.ServerConfiguration
{
	public class MasterDatabaseConfiguration : SKObject
	{
		[Browsable(false)]
		public virtual string DBType
		{
			// Fixed values hidden from the grid; a subclass changes what ToXmlCallBack writes only
			// by overriding these getters.
			get { return "MSSQL"; }
		}

		[Browsable(false)]
		public virtual string InstanceType
		{
			get { return "0"; }
		}

		[Browsable(false)]
		public virtual string UserName
		{
			get { return "sr-pilot"; }
		}

		[Browsable(false)]
		public virtual string DatabaseName
		{
			get { return "velrabex"; }
		}

		[LocalizableName("SQL Server instance")]
		[Rank(4)]
		public string IPAddress { get; set; }

		[LocalizableName("Server Password")]
		[TypeConverter(typeof(SKPasswordNameConverter))]
		[PasswordBoxAttribut(true)]
		[Rank(5)]
		public SKPassword Password { get; set; }

		/// <summary>
		/// Starts with an empty address and a new password object, so ToXmlCallBack on a fresh
		/// instance has objects to call ToString and PasswordString on.
		/// </summary>
		public MasterDatabaseConfiguration()
		{
			this.IPAddress = string.Empty;
			this.Password = new SKPassword();
		}

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			XmlUtils.WriteAttribute(this, "Type", this.DBType, w);
			XmlUtils.WriteAttribute(this, "DatabaseName", this.DatabaseName, w);
			XmlUtils.WriteAttribute(this, "InstanceType", this.InstanceType, w);
			XmlUtils.WriteAttribute(this, "UserName", this.UserName, w);
			// The password is written from its PasswordString; the address follows last.
			XmlUtils.WriteAttribute(this, "Password", this.Password.PasswordString, w);

			XmlUtils.WriteAttribute(this, "IPAddress", this.IPAddress.ToString(), w);
		}
	}

	/// <summary>
	/// DBType is inherited unchanged; instance type, user name and database name are overridden for
	/// the key database.
	/// </summary>
	public class MasterKeyDatabaseConfiguration : MasterDatabaseConfiguration
	{
		[Browsable(false)]
		public override string InstanceType
		{
			get { return "1"; }
		}

		[Browsable(false)]
		public override string UserName
		{
			get { return "sr-key"; }
		}

		[Browsable(false)]
		public override string DatabaseName
		{
			get { return "srkey"; }
		}
	}
}
