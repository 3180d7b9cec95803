/*
 * Global encryption policy settings: archive and shredding permissions, shredding passes, swap
 * deletion, password length and strength, key size, forced policy, account status and account
 * expiration. The range-checked setters log a warning and keep the previous value rather than
 * throwing. When built with a parent SKCipher, two setters report their change to it by name.
 * ToXmlCallBack writes each setting as its value plus, for most, a numeric or seconds form.
 * FromXml first rewrites older password-strength names in the node and then hands it to the base
 * class.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;
using DalsaVio.ComponentModel;
using DalsaVio.VelraBex.Types.CipherConfiguration.Enums;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio._Utils.UI;
using System.Collections.Generic;

namespace DalsaVio.VelraBex.Types.CipherConfiguration
{
	/// <summary>
	/// global Parameters for Encryption module
	/// </summary>
	public class GlobalParameters : SKObject
	{
		#region Members

		/// <summary>
		/// This is the inclusive range enforced by the ShreddingCount setter, and the default of 3
		/// lies inside it.
		/// </summary>
		private const int ShreddingCountMinimumLimit = 1;
		private const int ShreddingCountMaximumLimit = 30;
		/// <summary>
		/// This is a lower bound only, so MinPasswordLength has no upper limit apart from the
		/// ushort maximum of 65535.
		/// </summary>
		private const int MinPasswordLengthMinimumLimit = 4;

		private eAllowedDenied _allowAutoArchive;
		private eAllowedDenied _allowShredding;
		private uint _shreddingCount = 3;
		private eEnabledDisabledSetting _deleteSwap = eEnabledDisabledSetting.Disabled;

		private ushort _minPasswordLength = 8;
		private EPasswordMinimumStrength _minimumPasswordStrength = EPasswordMinimumStrength.Standard;

		private EEncryptionKey _encryptionKey = EEncryptionKey.Aes256;
		private eEnabledDisabledSetting _forceApplyPolicy = eEnabledDisabledSetting.Disabled;
		private ENepAccount _accountStatus;
		private TimeValue _accountExpiration = new TimeValue(1, CommonConfiguration.Enums.ETimeValueFormats.DH);

		/// <summary>
		/// Only the SKCipher constructor sets this. While it is null (default or copy constructor),
		/// the setters make no SettingChanged calls.
		/// </summary>
		private readonly SKCipher _parentCipherConfiguration;

		#endregion

		#region Constructors

		public GlobalParameters() { }

		public GlobalParameters(SKCipher cipherConfiguration)
		{
			_parentCipherConfiguration = cipherConfiguration;
		}

		/// <summary>
		/// Copies every setting field but not the parent, so the copy is detached and its setters
		/// never notify a cipher configuration.
		/// </summary>
		public GlobalParameters(GlobalParameters source)
		{
			if (source == null)
				throw new ArgumentNullException("source");

			_allowAutoArchive = source._allowAutoArchive;
			_allowShredding = source._allowShredding;
			_shreddingCount = source._shreddingCount;
			_deleteSwap = source._deleteSwap;

			_minPasswordLength = source._minPasswordLength;
			_minimumPasswordStrength = source._minimumPasswordStrength;

			_encryptionKey = source._encryptionKey;
			_forceApplyPolicy = source._forceApplyPolicy;

			_accountStatus = source._accountStatus;
			_accountExpiration = source._accountExpiration;
		}
		
		#endregion

		#region Properties
		
		[EndUserAttribute("argus_admin")]
		[LocalizableNameAttribute("__cipher_allowautoarchive__"), RankAttribute(2)]
		[EnumDisplayControlAttribute(new string[] { "generic_notification_allowed", "generic_notification_denied"}, typeof(eAllowedDenied), typeof(EnumDisplayControl), true, false, false, false)]
		[LocalizableEnumTypeConverter(
		  new [] { "Allowed", "Denied"}, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
		public eAllowedDenied AllowAutoArchive
		{
			get { return _allowAutoArchive; }
			set { _allowAutoArchive = value;}
		}

		[EndUserAttribute("argus_admin")]
		[LocalizableNameAttribute("__cipher_allowshreddind__"), RankAttribute(3)]
		[EnumDisplayControlAttribute(new string[] { "generic_notification_allowed", "generic_notification_denied"}, typeof(eAllowedDenied), typeof(EnumDisplayControl), true, false, false, false)]
		[LocalizableEnumTypeConverter(
		  new [] { "Allowed", "Denied"}, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
		public eAllowedDenied AllowShredding
		{
			get { return _allowShredding; }
			set 
			{ 
				_allowShredding = value;
				// The notification goes out on every assignment, even when the value is unchanged.
				// Only this setter and AccountStatus report to the parent.
				if (_parentCipherConfiguration != null)
					_parentCipherConfiguration.SettingChanged("__cipher_allowshreddind__");
			}
		}

		[DynamicBrowsable(DynamicBrowsableAttribute.eItemState.EndUser)]
		[EndUserAttribute("argus_admin")]
		[LocalizableNameAttribute("__cipher_shreddingcount__"), RankAttribute(4)]
		public uint ShreddingCount
		{
			get	{ return _shreddingCount; }
			set
			{
				// Out-of-range values are not stored and no exception is thrown. For example, 0 or
				// 31 leaves the current count (initially 3) in place and only logs a warning that
				// names the 1 to 30 range.
				if ((value >= ShreddingCountMinimumLimit) && (value <= ShreddingCountMaximumLimit))
					_shreddingCount = value;
				else
				{
					string msg = string.Format (CultureInfo.InvariantCulture,
												Messages.GetString("__g_range_limit__", true),
												ShreddingCountMinimumLimit, ShreddingCountMaximumLimit);

					Logger.Instance.LogUserMessage(msg, eMessageSeverity.Warning);
				}
			}
		}

		[EndUserAttribute("argus_admin")]
		[LocalizableNameAttribute("__cipher_deleteswap__"), RankAttribute(5)]
		[EnumDisplayControlAttribute(new string[] { "generic_notification_allowed", "generic_notification_denied"}, typeof(eEnabledDisabledSetting), typeof(EnumDisplayControl), true, false, false, false)]
		[LocalizableEnumTypeConverter(
		  new [] { "Enabled", "Disabled"}, typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter))]
		public eEnabledDisabledSetting DeleteSwap
		{
			get { return _deleteSwap; }
			set { _deleteSwap = value;}
		}

		[EndUserAttribute("argus_admin")]
		[LocalizableNameAttribute("__cipher_minpasswordlenth__"), RankAttribute(6)]
		public ushort MinPasswordLength
		{
			get{ return _minPasswordLength; }
			set
			{
				// Same pattern as ShreddingCount: 3 is rejected and the length keeps its previous
				// value (initially 8), while 4 or more is accepted.
				if (value >= MinPasswordLengthMinimumLimit)
					_minPasswordLength = value;
				else
				{
					string msg = string.Format (CultureInfo.InvariantCulture,
												Messages.GetString("__g_min_limit__", true),
												MinPasswordLengthMinimumLimit);

					Logger.Instance.LogUserMessage(msg, eMessageSeverity.Warning);
				}
			}
		}

		[EndUserAttribute("argus_admin"), LocalizableNameAttribute("__cipher_minpasswordstrength__"), RankAttribute(7)]
		[EnumDisplayControlAttribute(new string[] { }, typeof(EPasswordMinimumStrength), typeof(EnumDisplayControl), true, false, false, false)]
		[LocalizableEnumTypeConverter(
		  new[] { "__g_password_minimum_strength_low__",
				  "__g_password_minimum_strength_standard__",
				  "__g_password_minimum_strength_high__" },
			typeof(EPasswordMinimumStrength), typeof(GenericEnumTypeConverter))]
		public EPasswordMinimumStrength MinimumPasswordStrength
		{
			get{ return _minimumPasswordStrength; }
			set{ _minimumPasswordStrength = value; }
		}
		
		[EndUserAttribute("argus_admin"), LocalizableNameAttribute("__cipher_encryptionkey__"), RankAttribute(8)]
		[EnumDisplayControlAttribute(new string[] { }, typeof(EEncryptionKey), typeof(EnumDisplayControl), true, false, false, false)]
		[LocalizableEnumTypeConverter(
		  new[] { "128",
				  "192",
				  "256" },
			typeof(EEncryptionKey), typeof(GenericEnumTypeConverter))]
		public EEncryptionKey EncryptionKey
		{
			get { return _encryptionKey; }
			set { _encryptionKey = value;}
		}
		
		[EndUserAttribute("argus_admin")]
		[LocalizableNameAttribute("__cipher_forceapply__"), RankAttribute(9)]
		[EnumDisplayControlAttribute(new string[] { "generic_notification_allowed", "generic_notification_denied"}, typeof(eEnabledDisabledSetting), typeof(EnumDisplayControl), true, false, false, false)]
		[LocalizableEnumTypeConverter(
		  new [] { "Enabled", "Disabled"}, typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter))]
		public eEnabledDisabledSetting ForceApplyPolicy
		{
			get { return _forceApplyPolicy; }
			set { _forceApplyPolicy = value;}
		}

		[EndUserAttribute("argus_admin"), LocalizableNameAttribute("__cipher_account__"), RankAttribute(10)]
		[EnumDisplayControlAttribute(new string[] { "generic_notification_denied", "generic_notification_allowed"}, typeof(ENepAccount), typeof(EnumDisplayControl), true, false, false, false)]
		[LocalizableEnumTypeConverter(
		  new[] { "Disabled"
				, "Enabled"
				}
		, typeof(ENepAccount), typeof(GenericEnumTypeConverter))]
		public ENepAccount AccountStatus
		{
			get { return _accountStatus; }
			set
			{
				_accountStatus = value;
				if (_parentCipherConfiguration != null)
					_parentCipherConfiguration.SettingChanged("__cipher_account__");
			}
		}

		[DynamicBrowsable(DynamicBrowsableAttribute.eItemState.EndUser)]
		[EndUserAttribute("argus_admin"), LocalizableNameAttribute("__nep_account_expiration__"), RankAttribute(11)]
		[TypeConverter(typeof(TimeTypeConverterDH))]
		public TimeValue AccountExpiration
		{
			get { return _accountExpiration; }
			set { _accountExpiration = value; }
		}

		#endregion

		#region ToXml/FromXml (IXmlTextWriter Members)

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			XmlUtils.WriteAttribute (this, "AllowAutoArchive", AllowAutoArchive, w);
			// Each enum is written twice, as its name and as a number. The Int form here is
			// inverted as 1 - value, so an underlying value of 0 is written as 1 and 1 as 0.
			// DeleteSwap and ForceApplyPolicy below use the same inversion.
			XmlUtils.WriteAttribute (this, "AllowAutoArchiveInt", (1 - (int)AllowAutoArchive).ToString(CultureInfo.InvariantCulture), w);

			XmlUtils.WriteAttribute (this, "AllowShredding", AllowShredding, w);
			XmlUtils.WriteAttribute (this, "AllowShreddingInt", (1 - (int)AllowShredding).ToString(CultureInfo.InvariantCulture), w);

			XmlUtils.WriteAttribute (this, "ShreddingCount", ShreddingCount, w);

			XmlUtils.WriteAttribute (this, "DeleteSwap", DeleteSwap, w);
			XmlUtils.WriteAttribute (this, "DeleteSwapInt", (1 - (int)DeleteSwap).ToString(CultureInfo.InvariantCulture), w);


			XmlUtils.WriteAttribute (this, "MinPasswordLength", MinPasswordLength, w);

            XmlUtils.WriteAttribute(this, "MinimumPasswordStrength", MinimumPasswordStrength, w);
            // Unlike the allowed and enabled settings, password strength, key size and account
            // status write their underlying value unchanged.
            XmlUtils.WriteAttribute(this, "MinimumPasswordStrengthInt", ((int)MinimumPasswordStrength).ToString(CultureInfo.InvariantCulture), w);


            XmlUtils.WriteAttribute(this, "EncryptionKey", EncryptionKey, w);
			XmlUtils.WriteAttribute (this, "EncryptionKeyInt", ((int)EncryptionKey).ToString(CultureInfo.InvariantCulture), w);
			
			XmlUtils.WriteAttribute (this, "ForceApplyPolicy", ForceApplyPolicy, w);
			XmlUtils.WriteAttribute (this, "ForceApplyPolicyInt", (1 - (int)ForceApplyPolicy).ToString(CultureInfo.InvariantCulture), w);

			XmlUtils.WriteAttribute (this, "AccountStatus", AccountStatus, w);
			XmlUtils.WriteAttribute (this, "AccountStatusInt", ((int)AccountStatus).ToString(CultureInfo.InvariantCulture), w);
			
			XmlUtils.WriteAttribute (this, "AccountExpiration", AccountExpiration, w);
			// The expiration is also written as a plain second count from ToSeconds, formatted
			// with the invariant culture so that no culture-specific separators appear.
			XmlUtils.WriteAttribute (this, "AccountExpirationSec", AccountExpiration.ToSeconds().ToString(CultureInfo.InvariantCulture), w);
		}

		public override void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			// The attribute must be rewritten before base.FromXml reads the node; otherwise an
			// older strength name would reach the base parse unchanged.
			ApplyConversionToXml(node);
			base.FromXml(node, ev);
		}

		private static void ApplyConversionToXml(XmlNode node)
		{
			// Looks only at an attribute on this node itself, not on its descendants. If the
			// attribute is missing, nothing changes.
			XmlAttribute attrMinimumPasswordStrength = node.SelectSingleNode("./@MinimumPasswordStrength") as XmlAttribute;
			EPasswordMinimumStrength newMinimumPasswordStrength;
			// Names absent from the map, such as Standard, are left as they are. For example,
			// "Medium" becomes "Standard" and "VeryHigh" becomes "High", written with the enum's
			// ToString member name.
			if (attrMinimumPasswordStrength != null && mapOldPasswordStrengthToNew.TryGetValue(attrMinimumPasswordStrength.Value, out newMinimumPasswordStrength))
				attrMinimumPasswordStrength.Value = newMinimumPasswordStrength.ToString();
		}

		/// <summary>
		/// Folds five older strength names onto the three current levels: VeryLow and Low to Low,
		/// Medium to Standard, and High and VeryHigh to High. Keys use the default string comparer,
		/// so matching is case-sensitive and "medium" would not be converted.
		/// </summary>
		private static readonly Dictionary<string, EPasswordMinimumStrength> mapOldPasswordStrengthToNew = new Dictionary<string, EPasswordMinimumStrength>()
        {
			{"VeryLow", EPasswordMinimumStrength.Low},
			{"Low", EPasswordMinimumStrength.Low},
            {"Medium", EPasswordMinimumStrength.Standard},
            {"High", EPasswordMinimumStrength.High},
            {"VeryHigh", EPasswordMinimumStrength.High},
        };
		#endregion IXmlTextWriter Members
	}
}
