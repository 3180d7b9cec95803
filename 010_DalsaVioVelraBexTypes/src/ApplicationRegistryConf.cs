/*
 * Models one registry rule entry: a root key, a key name stored lower-cased and trimmed when set
 * through its property, and an access right. It also provides a collection of these entries and
 * two converters that render them as text. The entry's attributes drive the property grid.
 * Changing the root key triggers validation of the key name. AddLine builds a list row,
 * ToXmlCallBack writes the editor XML, and ToConfXml writes a "resource" element for the filtering
 * configuration. The collection writes its entries in reverse order and finds diff partners by
 * root key plus key name.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Xml;

using DalsaVio.DalsaVioCommon;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Equality and diff lookup both use only the root key and key name, so two entries that differ
	/// only in rights, state or description count as the same entry.
	/// </summary>
	public sealed class ApplicationRegistryConf : ApplicationConfBase, IEquatable<ApplicationRegistryConf>
	{
		//***************************************************************************
		// Enumerations
		//***************************************************************************
		enum eRegKey : uint
		{
			HKLM		= 0x00000000u,
			HKCU		= 0x00000001u,
			HKCC		= 0x00000002u,
			HKCR		= 0x00000003u,
			ALL			= 0x00000004u
		}

		#region variables

		private eRegistryKey _RegistryRootKey = eRegistryKey.CurrentUser;
		private string _Keyname = string.Empty;
		private eRegRights _FileRights = eRegRights.Allowed;

		#endregion

		#region Properties

		[Browsable(false)]
		[SkyDiffKey]
		public string DiffKeyName
		{
			get
			{
				// The root key is cast by numeric value to the private enum to get a short name.
				// For example, a root key whose underlying value is 1 prints as "HKCU\\<key>". A
				// value outside 0 to 4 prints as its number.
				return string.Format("{0}\\{1}", ((eRegKey)_RegistryRootKey).ToString(), _Keyname);
			}
		}

		[EnumDisplayControlAttribute(null, typeof(eRegistryKey), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)]
		[LocalizableEnumTypeConverter( new string[] { "Local Machine", "Users", "Current Config", "Classes Root", "All Root Keys" }, typeof( eRegistryKey ), typeof( GenericEnumTypeConverter ) ) ]
		[Rank(2)]
		[LocalizableName("__g_column_rootkey__")]
		public eRegistryKey RegistryRootKey
		{
			get
			{
				return _RegistryRootKey;
			}
			set
			{
				// The new value is stored before validation because ValidateFilename receives this
				// entry and checks the key name against the current root key. If validation
				// throws, the old root key is restored and the error is shown instead of being
				// raised.
				eRegistryKey oldValue = _RegistryRootKey;
				_RegistryRootKey = value;
				try
				{
					// An empty key name skips validation, so any root key is accepted while no key
					// has been entered.
					if(this.Keyname.Length > 0)
						RegistryFilenameTypeConverter.ValidateFilename(Keyname, this);
				}
				catch (Exception e)
				{
					_RegistryRootKey = oldValue;

					MessageBoxes.ShowErrorOK(null, e.Message);
					return;
				}

				_RegistryRootKey = value;
			}
		}

		[TypeConverter( typeof( RegistryFilenameTypeConverter ) ) ]
		[Rank(3)]
		[LocalizableName("__g_column_regkey__")]
		public string Keyname
		{
			get
			{
				return _Keyname ;
			}
			set
			{
				//On force en minuscule
				_Keyname = value.ToLower() ;
				// Trimming happens after lower-casing, so " Software\\X " is stored as
				// "software\\x".
				_Keyname = _Keyname.Trim();
			}
		}

		[EnumDisplayControlAttribute(null, typeof(eRegRights), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)]
		[LocalizableEnumTypeConverter( new string[] { "Read Only", "Access Denied", "Access Allowed" }, typeof( eRegRights ), typeof( GenericEnumTypeConverter ) ) ]
		[Rank(4)]
		[LocalizableName("__g_column_rights__")]
		public eRegRights FileRights
		{
			get
			{
				return _FileRights ;
			}
			set
			{
				_FileRights = value ;
			}
		}

		#endregion

		#region methodes

		internal override bool ContainString(TextBoxSearchArgs filter)
		{
			// An empty filter matches every entry. Otherwise the entry matches when either the
			// description or the key name matches.
			if (filter.IsNullOrEmpty)
				return true;

			if (filter.Matching(Description))
				return true;

			if (filter.Matching(Keyname))
				return true;

			return false;
		}

		public override void AddLine( ListViewEx list , TextBoxSearchArgs filter)
		{
			try
			{
				if (!this.ContainString(filter))
					return;

				// Six items follow, each named after the property it shows, and only the first is
				// flagged as the rank cell. Any exception is logged and not rethrown, so a failing
				// entry adds no row and the caller keeps going.
				ListViewLineEx line = new ListViewLineEx(
					6 ,
					list.Lines ,
					this ) ;

				line.Items.Add( new ListViewItemEx( "Rank", eItemInfo.Rank ) ) ;
				line.Items.Add( new ListViewItemEx( "State" ) ) ;
				line.Items.Add( new ListViewItemEx( "RegistryRootKey" ) ) ;
				line.Items.Add( new ListViewItemEx( "Keyname" ) ) ;
				line.Items.Add( new ListViewItemEx( "FileRights") ) ;
				line.Items.Add( new ListViewItemEx( "Description") ) ;                
			}
			catch ( Exception e )
			{
				Logger.Instance.ShowException( e ) ;
			}
		}

		protected override  void CopyObject(ApplicationConfBase conf)
		{
			base.CopyObject(conf);

			// The cast throws InvalidCastException if conf is not an ApplicationRegistryConf. The
			// key name is lower-cased here but not trimmed.
			_RegistryRootKey = (( ApplicationRegistryConf ) conf)._RegistryRootKey;
			_Keyname = (( ApplicationRegistryConf ) conf)._Keyname.ToLower();
			_FileRights = (( ApplicationRegistryConf ) conf)._FileRights;
		}


		/// <summary>
		/// Only the lengths of the key names decide the order: a shorter other key returns 1, a
		/// longer other key returns -1, and equal lengths return 0. The wildcard branch gives the
		/// same result as the plain branch.
		/// </summary>
		public override int CompareTo( ApplicationConfBase Conf )
		{
			// Any argument that is not a registry entry, including null, compares as equal.
			ApplicationRegistryConf entry = Conf as ApplicationRegistryConf;
			if ( entry == null )
				return 0;

			if ( ( entry.Keyname.IndexOf( "*" ) != -1 ) && ( Keyname.IndexOf( "*" ) != -1 ) )
			{
				if ( entry.Keyname.Length < Keyname.Length )
					return 1 ;
				else
					return ( entry.Keyname.Length > Keyname.Length ) ? -1 : 0 ;
			}
			else
			{
				if ( entry.Keyname.Length < Keyname.Length )
					return 1 ;
				else
					return ( entry.Keyname.Length > Keyname.Length ) ? -1 : 0 ;
			}
		}
		#endregion

		#region IEquatable<ApplicationRegistryConf> Members

		public bool Equals(ApplicationRegistryConf other)
		{
			// Both values come from the lower-cased stored key, so keys set through the property
			// compare without regard to case.
			return (_RegistryRootKey.Equals(other._RegistryRootKey) && Keyname.Equals(other.Keyname));
		}

		#endregion

		#region constructeurs
		public ApplicationRegistryConf()
			: base()
		{}

		/// <summary>
		/// The key name goes through the property setter, so it is lower-cased and trimmed. The
		/// parent is passed to the base as ApplicationRule, which is null if the rule is another
		/// type.
		/// </summary>
		public ApplicationRegistryConf(string name, ApplicationConfBaseCollection collection, Rule parentRule)
			: base(parentRule as ApplicationRule, collection)
		{
			this.Keyname = name;
		}

		public ApplicationRegistryConf(eRegistryKey RootKey, string keyName, eRegRights fileRights, string description, Rule parentRule)
			: base(parentRule, null)
		{
			// These fields are set directly, bypassing the setters, so the key name is stored
			// exactly as given and no validation runs.
			this._RegistryRootKey = RootKey ;
			this._Keyname = keyName ;
			this._FileRights = fileRights;
			this._Description = description ;
		}

		//	copie ...
		public ApplicationRegistryConf(ApplicationRegistryConf from, ApplicationConfBaseCollection collection)
			: base(from, collection)
		{
			_RegistryRootKey = from._RegistryRootKey;
			_Keyname = from._Keyname.ToLower();
			_FileRights = from._FileRights;
		}
		#endregion
	
		/// <summary>
		/// Methode appellee par le rich editor avant export en Xml
		/// </summary>
		/// <param name="w"></param>
		public override void ToXmlCallBack( object sender, XmlTextWriter w )
		{
			// Writes five attributes: root key, key name, rights, description and state.
			ApplicationRegistryConf conf = sender as ApplicationRegistryConf;
		
			XmlUtils.WriteAttribute( conf , "RegistryRootKey" , conf.RegistryRootKey , w ) ;
			XmlUtils.WriteAttribute( conf , "Keyname" , conf.Keyname , w ) ;
			XmlUtils.WriteAttribute( conf , "FileRights" , conf.FileRights , w ) ;
			XmlUtils.WriteAttribute( conf , "Description" , conf.Description , w ) ;
			XmlUtils.WriteAttribute( conf , "State" , conf.State , w ) ;
		}

		private string GetRightsString()
		{
			// Each right maps to a single letter in the config output. Any other value writes an
			// empty right attribute.
			if ( _FileRights == eRegRights.Denied )
				return "D" ;
			else if ( _FileRights == eRegRights.ReadOnly ) 
				return "N" ;
			else if ( _FileRights == eRegRights.Allowed )
				return "R" ;
			else
				return "";
		}

		public void ToConfXml(XmlTextWriter writer, uint Rid, RuleLID lid)
		{
			// A disabled entry writes nothing.
			if (State == eState.Disabled)
				return;

			writer.WriteStartElement("resource");
			// The root key is written as its number. For a root key with value 1, "software\\app"
			// becomes "1\\software\\app". A key starting with "*" or "|" is appended without the
			// separator, so "*\\run" becomes "1*\\run".
			if (Keyname.StartsWith("*") || Keyname.StartsWith("|"))
			{
				writer.WriteAttributeString("", "value", "", String.Format("{0}{1}", (int)RegistryRootKey, Keyname));
			}
			else
			{
				writer.WriteAttributeString("", "value", "", String.Format("{0}\\{1}", (int)RegistryRootKey, Keyname));
			}
			writer.WriteAttributeString("", "right", "", GetRightsString() );
			// Rid and lid come from the caller and are the same for every entry of one collection
			// call.
			writer.WriteAttributeString("", "rid", "", Rid.ToString());
			writer.WriteAttributeString("", "lid", "", lid.Lid.ToString());
			writer.WriteEndElement();
		}
	}

	/// <summary>
	/// Collection de ApplicationRegistryConf
	/// </summary>
	public sealed class ApplicationRegistryConfCollection : 
		ApplicationConfBaseCollection ,
		IDiffCollection<ApplicationRegistryConf>
	{
		#region constructeurs
		public ApplicationRegistryConfCollection()
		{
		}
		
		public ApplicationRegistryConfCollection( ApplicationRule parent )
			: base( parent )
		{
		}

		//	Pour pouvoir inserer toute les donnees de la collection en parametre dans collection
		public ApplicationRegistryConfCollection(ApplicationConfBaseCollection from)
			: base(from)
		{
			// Each source element is cast to ApplicationRegistryConf, which throws if it is
			// another type. Each entry is copied with this collection as its owner.
			foreach (ApplicationRegistryConf conf in from)
			{
				this.List.Add(new ApplicationRegistryConf(conf, this));
			}
		}

		#endregion

		#region methodes

		[Browsable( false )]
		public override Type Type
		{
			get
			{
				return typeof( ApplicationRegistryConf ) ;
			}
		}

		public override void ToConfXml( XmlTextWriter writer ) 
		{
			// This overload always throws. Callers must use the overload that takes a rid and a
			// lid.
			throw new NotImplementedException( Messages.GetString( "Not Implemented, call Inherited methods instead" ) );
		}

		/// <summary>
		/// Methode pour exporter les informations dans un fichier configuration
		/// lisible pour le filtrage
		/// </summary>
		/// <param name="writer"></param>
		public void ToConfXml(XmlTextWriter writer, uint Rid, RuleLID lid)
		{
			// Entries are written from last to first. An exception from one entry is swallowed, so
			// the remaining entries are still written.
			for (int i = this.Count - 1 ; i >= 0 ; i--)
			{
				try
				{
					((ApplicationRegistryConf)this[i]).ToConfXml(writer, Rid, lid);
				}
				catch
				{ 
				}
			}
		}
		#endregion

		#region IDiffCollection<ApplicationRegistryConf> Members

		/// <summary>
		/// Nothing needs preparing, because GetElementByValue searches the list directly each time.
		/// </summary>
		public void PrepareDiffComparison()
		{
		}

		public ApplicationRegistryConf GetElementByValue(ApplicationRegistryConf obj)
		{
			// This is a linear search that returns the first entry with the same key name and root
			// key, or null if there is none.
			foreach (ApplicationRegistryConf conf in List)
			{
				if (conf.Keyname.Equals(obj.Keyname) && conf.RegistryRootKey == obj.RegistryRootKey)
				{
					return conf;
				}
			}
			return null;
		}

		#endregion
	}
	
	public sealed class ApplicationRegistryConfTypeConverter : CustomTypeConverter
	{
		/// <summary>
		/// Converts given value object to the specified type, using the arguments.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that specifies the context for this type.</param>
		/// <param name="culture">A CultureInfo object. If a null reference is passed, the current culture is assumed.</param>
		/// <param name="value">The Object to convert.</param>
		/// <param name="destinationType">The Type to convert the value parameter to.</param>
		/// <returns>An Object that represents the converted value.</returns>
		public override object ConvertTo(ITypeDescriptorContext context,
			System.Globalization.CultureInfo culture,
			object value,
			Type destinationType)
		{
			if ((value is ApplicationRegistryConf) && (destinationType == typeof(string)))
			{
				// The output has the form "root\\key (rights), ", including the trailing comma and
				// space.
				StringBuilder o = new StringBuilder();

				ApplicationRegistryConf m = value as ApplicationRegistryConf;

				o.AppendFormat("{0}\\{1} ({2}), ", m.RegistryRootKey, m.Keyname, Messages.GetString(m.FileRights.ToString()));

				return o.ToString();
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	public sealed class ApplicationRegistryConfCollectionTypeConverter : CustomTypeConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context,
			System.Globalization.CultureInfo culture,
			object value,
			Type destinationType)
		{
			if ((value is ApplicationConfBaseCollection) && (destinationType == typeof(string)))
			{
				StringBuilder o = new StringBuilder();

				//	pas d'usage des bindings....a cause du fichier de config
				ApplicationConfBaseCollection m = value as ApplicationConfBaseCollection;

				foreach (ApplicationRegistryConf conf in m)
				{
					ApplicationRegistryConf file = conf;
					// Disabled entries are left out. Every written entry, the last one included,
					// ends with ", ".
					if (conf.State == eState.Disabled)
						continue;

					// The property handler's display text is used for the root key when one is
					// found. Otherwise the enum name is used.
					PropertyHandlerInfo pHI = PropertyHandlerInfo.GetPropertyHandlerInfo(file, "RegistryRootKey");
					string rootKey = file.RegistryRootKey.ToString();
					if (pHI != null && pHI.info != null)
					{
						rootKey = pHI.ConvertToString(file);
					}

					o.AppendFormat("{0}\\{1} ({2}), ", rootKey, conf.Keyname, Messages.GetString(conf.FileRights.ToString()));
				}

				return o.ToString();
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
