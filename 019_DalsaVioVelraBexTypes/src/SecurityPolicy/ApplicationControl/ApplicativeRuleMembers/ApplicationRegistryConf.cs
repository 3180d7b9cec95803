/*
 * Describes one registry entry of an applicative rule: its root key, its lower-cased and trimmed
 * key name, its access right and its state, plus the description, guid and rank from the base
 * class. ToXmlCallBack writes every field as attributes, while ToConfXml writes a compact
 * "resource" element with only value, right letter, rid and lid, and skips disabled entries.
 * AddLine adds a six-column list row only when the search filter matches. Equality is based on
 * root key plus key name, and ordering compares key-name length.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;


using DalsaVio._Controls;
using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.CommonConfiguration.Rules;

using DalsaVio.VelraBex.Types.RuleUtilities;
using DalsaVio.VelraBex.Types.RuleUtilities.ApplicationRule;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.Enums;


namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers
{
	public sealed class ApplicationRegistryConf: ApplicationConfBase ,  IEquatable<ApplicationRegistryConf>
	{
		/// <summary>
		/// Used only to name the root key in DiffKeyName; ERegistryKey is cast by its numeric
		/// value, so a root value of 1 renders as HKCU.
		/// </summary>
		private enum ERegKey : uint
		{
			HKLM=0 ,//HKEY_LOCAL_MACHINE 
			HKCU=1 ,//HKEY_CURRENT_USER 
			HKCC=2 ,//HKEY_CURRENT_CONFIG
			 HKCR=3 ,//HKEY_CLASSES_ROOT
			ALL=4 ,
			
		}
		
		
		[Browsable(false)]
		[SkyDiffKey]
		public string DiffKeyName {
			
			// For example, root value 0 with key "software\x" gives "HKLM\software\x".
			get { return string.Format( CultureInfo.InvariantCulture , "{0}\\{1}" , ((ERegKey) _registryRootKey).ToString() , _keyName); }
		}
		private ERegistryKey _registryRootKey = ERegistryKey.CurrentUser; 
		
		[LocalizableName("__g_column_rootkey__")]
		[Rank(2)]
		[EnumDisplayControl(null, typeof(EnumDisplayControl), true, false, false, false)]
		[LocalizableEnumTypeConverter(new string[] { "Local Machine", "Users", "Current Config", "Classes Root", "All Root Keys"}, typeof(ERegistryKey), typeof(GenericEnumTypeConverter))]
		public ERegistryKey RegistryRootKey
		{
			get { return _registryRootKey; }
			set { _registryRootKey = value; }
		}
		
		private string _keyName = string.Empty;
		
		[SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
		[TypeConverter(typeof(DalsaVio.VelraBex._Types.RegistryFilenameTypeConverter))]
		[LocalizableName("__g_column_regkey__")]
		[Rank(3)]
		
		public string KeyName
		{
			get { return _keyName; }
			set 
			{ 
				if (value != null) 
				{
					// The value is lower-cased and then trimmed, so " Software\Foo " is stored as
					// "software\foo"; null is ignored.
					_keyName = value.ToLowerInvariant().Trim();
				}
			}
		}
		
		private ERegRight _fileRight = ERegRight.Allowed;
		
		[LocalizableName("__g_column_rights__")]
		[Rank(4)]
		[EnumDisplayControl(null, typeof(EnumDisplayControl), true, false, false, false)]
		[LocalizableEnumTypeConverter(new string[] { "Read Only", "Access Denied", "Access Allowed"}, typeof(ERegRight), typeof(GenericEnumTypeConverter))]
		public ERegRight FileRight
		{
			get { return _fileRight; }
			set { _fileRight = value; }
		}
		
		private ERuleState _State;
		
		[LocalizableName("__g_column_state__")]
		[Rank(1)]
		[EnumDisplayControl(
			new string[] { "generic_notification_enabled", "generic_notification_disabled", "policy_control_test"},
			typeof(ERuleState),
			typeof(EnumDisplayControl),
			true,false,false,false)]
		[LocalizableEnumTypeConverter(new string[] { "Enabled", "Disabled", "__cnx_state_rulewarning__"}, typeof(ERuleState), typeof(GenericEnumTypeConverter))]
		public ERuleState State
		{
			get { return _State; }
			set { _State = value; }
		}
		
		public ApplicationRegistryConf()
		{
		}
		
		/// <summary>
		/// The name goes through the KeyName setter, so it is normalized; a parent that is not an
		/// ApplicativeRule reaches the base as null.
		/// </summary>
		public ApplicationRegistryConf(string name, ApplicationConfBaseCollection collection, Rule parentRule)
			:base(parentRule as ApplicativeRule,collection)
		{
			KeyName = name;
		}
		
		
		public ApplicationRegistryConf( ERegistryKey rootKey, string keyName, ERegRight fileRight, string description, Rule parentRule )
			:base(parentRule,null)
		{
			if( keyName==null )
			{
				throw new ArgumentNullException("keyName");
			}
			
			if( description==null )
			{
				throw new ArgumentNullException("description");
			}
			
			if( parentRule==null )
			{
				throw new ArgumentNullException("parentRule");
			}
			
			// The properties are assigned through their setters, so keyName is lower-cased and
			// trimmed.
			RegistryRootKey = rootKey;
			KeyName = keyName;
			FileRight= fileRight;
			Description = description;
		}
		
		[SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
		public ApplicationRegistryConf(ApplicationRegistryConf from, ApplicationConfBaseCollection collection):base(from,collection)
		{
			if( from==null )
			{
				throw new ArgumentNullException("from");
			}
			
			if( collection==null )
			{
				throw new ArgumentNullException("collection");
			}
			
			// Guid and Rank are copied here explicitly; the new entry belongs to the given
			// collection rather than the source's.
			Guid = from.Guid;
			Rank = from.Rank;
			_registryRootKey = from._registryRootKey;
			_keyName = from._keyName.ToLowerInvariant();
			_fileRight = from._fileRight;
			State =  from.State;
			
		}
		
		internal override bool ContainString(TextBoxSearchArgs filter)
		{
			// An empty filter accepts every entry; only the description and the key name are
			// searched, never the root key or the right.
			if(filter.IsNullOrEmpty ){
				return true;
			}
			
			if(filter.Matching(this.Description)){ // description
				return true;
			}
			if(filter.Matching(this.KeyName)){ // registry key name
				return true;
			}
		
			
			return false;
		}
		
		
		// transschema
		//<resource value="" right="w" rid="2" lid="1"/>
		
		
		public override void ToXmlCallBack( object sender, XmlTextWriter w )
		{
			// The root key is written both by enum name and as an unsigned number, and the right
			// both by enum name and as its letter.
			XmlUtils.WriteAttribute(sender, "Guid", this.Guid, w);
			XmlUtils.WriteAttribute(sender, "Rank", this.Rank, w);
			XmlUtils.WriteAttribute( sender, "RegistryRootKey", this.RegistryRootKey ,w );
			XmlUtils.WriteAttribute( sender, "RegistryRootKeyInt", ((uint) RegistryRootKey).ToString(CultureInfo.InvariantCulture) ,w );
			XmlUtils.WriteAttribute( sender, "KeyName", this.KeyName ,w );
			XmlUtils.WriteAttribute( sender, "FileRight", this.FileRight ,w );
			XmlUtils.WriteAttribute( sender, "FileRightFirstLetter", GetRightsString() ,w );
			XmlUtils.WriteAttribute( sender, "Description", this.Description ,w );
			XmlUtils.WriteAttribute( sender, "State", this.State ,w );
		}
		
		/// <summary>
		/// Maps Denied to "D", ReadOnly to "N" and Allowed to "R"; any other value gives an empty
		/// string. Both XML outputs use this mapping.
		/// </summary>
		private String GetRightsString() {
			switch(_fileRight)
			{
				case ERegRight.Denied : return "D";
				case ERegRight.ReadOnly : return "N";
				case ERegRight.Allowed: return "R";
				default : return  "";
			}
		}
		
		public void ToConfXml(XmlWriter writer,uint rid,RuleLid lid)
		{
			if( writer==null )
			{
				throw new ArgumentNullException("writer");
			}
			
			if( lid==null )
			{
				throw new ArgumentNullException("lid");
			}
			
			// disabled entries are skipped
			if (this.State == ERuleState.Disabled) 
			{
				// Disabled entries write nothing at all, not even an empty element.
				return;
			}
			
			writer.WriteStartElement("resource");
			
			
			// only value and right are in schema
			// rank, state, description are only visible at GUI
			if (this.KeyName.StartsWith("*", StringComparison.Ordinal) || this.KeyName.StartsWith("|", StringComparison.Ordinal))
			{
				// A key starting with "*" or "|" is appended straight after the numeric root with
				// no backslash: root 1 with "*\run" gives "1*\run", while "software\foo" gives
				// "1\software\foo".
				writer.WriteAttributeString("","value","",(string.Format(CultureInfo.InvariantCulture, "{0}{1}", (int) RegistryRootKey ,this.KeyName)));
			}
			else
			{
				writer.WriteAttributeString("","value","",(string.Format(CultureInfo.InvariantCulture, "{0}\\{1}", (int) RegistryRootKey ,this.KeyName)));
			}
			
			writer.WriteAttributeString("","right","",GetRightsString());
			writer.WriteAttributeString("","rid","",rid.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("","lid","", lid.Lid.ToString(CultureInfo.InvariantCulture));
			
			
			writer.WriteEndElement();
		}
		
		public override bool Equals(ApplicationConfBase conf)
		{
			if( conf==null  )
			{
				// Null throws here rather than returning false; a conf of another type becomes
				// null through the cast and yields false.
				throw new ArgumentNullException("conf");
			}
			return this.Equals(conf as ApplicationRegistryConf );
		}

		public override bool Equals(string fileName)
		{
			// Case is ignored, as key names are kept lower-case.
			return string.Equals(KeyName, fileName, StringComparison.OrdinalIgnoreCase);
		}
		
		public bool Equals(ApplicationRegistryConf other)
		{
			if( other==null )
			{
				return false;
			}
			// The same key name under two different root keys counts as two different entries;
			// case-sensitive comparison works because key names are stored lower-case.
			return _registryRootKey.Equals(other._registryRootKey) && KeyName.Equals(other.KeyName);
		}

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public override void AddLine(ListViewEx list, TextBoxSearchArgs filter)
        {
            if (list == null)
            {
                throw new System.ArgumentNullException("list");
            }

            if (filter == null)
            {
                throw new System.ArgumentNullException("filter");
            }

            // Any exception raised while building the row is shown through the logger and
            // swallowed, so the row may be missing or partly filled.
            try
            {
                if (!ContainString(filter)) // return right away if the item is not to be added
                {
                    return;
                }
                // The six columns match the six items added below; each item's string equals the
                // name of a property of this class.
                ListViewLineEx line = new ListViewLineEx(6, list.Lines, this);

                line.Items.Add(new ListViewItemEx("Rank", eItemInfo.number));
                line.Items.Add(new ListViewItemEx("State", eItemInfo.text));
                line.Items.Add(new ListViewItemEx("RegistryRootKey", eItemInfo.text));
                line.Items.Add(new ListViewItemEx("KeyName", eItemInfo.text));
                line.Items.Add(new ListViewItemEx("FileRight", eItemInfo.text));
                line.Items.Add(new ListViewItemEx("Description", eItemInfo.text));
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }
		[SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
		protected override void CopyObject(ApplicationConfBase conf)
		{
			base.CopyObject(conf);
			// The cast throws for a conf of another type, but only after the base copy has already
			// run.
			ApplicationRegistryConf from = (ApplicationRegistryConf)conf;
			_registryRootKey = from._registryRootKey;
			_keyName = from._keyName.ToLowerInvariant();
			_fileRight = from._fileRight;
			_State = from._State;
		}
		
		
		
		/// <summary>
		/// Orders by key-name length only. A longer own name gives 1, a shorter one -1, and every
		/// other case gives 0, including a non-registry argument.
		/// </summary>
		public override int CompareTo(ApplicationConfBase conf)
		{
			ApplicationRegistryConf from = conf as ApplicationRegistryConf;
			
			if( from==null )
			{
				return 0;
			}
			
			if( from.KeyName.IndexOf("*",StringComparison.Ordinal)!=-1 && KeyName.IndexOf("*",StringComparison.Ordinal)!=-1 )
			{
				if( from.KeyName.Length < KeyName.Length)
				{
					return 1;
				}
				return from.KeyName.Length > KeyName.Length ? -1 : 0;
			}
			
			// For example, own key "software\ab" (length 11) against "software" (length 8) returns
			// 1.
			if( from.KeyName.Length < KeyName.Length)
			{
				return 1;
			}
			
			return from.KeyName.Length > KeyName.Length ? -1 : 0;
		}
	}
}
