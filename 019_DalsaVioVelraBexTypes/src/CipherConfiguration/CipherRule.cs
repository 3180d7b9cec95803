/*
 * Common base for path rules in the encrypted and unencrypted filters. It holds State, key type
 * and Description, which a property grid shows in Rank order. Each derived class supplies its own
 * Value property. The constructor's defaults are Enabled, Computer and empty strings. The base XML
 * callback writes only State and Description, so derived callbacks call it first and then append
 * Value.
 */
using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.CipherConfiguration.Enums;
using DalsaVio.VelraBex.Types.CipherConfiguration.Interfaces;

namespace DalsaVio.VelraBex.Types.CipherConfiguration
{
	/// <summary>
	/// Base rule for any path in encrypted or unencrypted filters.
	/// </summary>
	public abstract class CipherRule : XmlGenerable, IStringValueIdentifiable, ICipherRule
	{
		#region public properties

		/// <summary>
		/// Value.
		/// </summary>
	    public abstract string Value { get; set; }

        /// <summary>
		/// State.
		/// </summary>
		[EnumDisplayControl(new string[] { "generic_notification_enabled", "generic_notification_disabled" }, typeof(eEnabledDisabledSetting), typeof(DalsaVio._Controls.EnumDisplayControl), false, true, true, false)]
		[LocalizableName("__g_column_state__")]
        [Rank(1)]
		public eEnabledDisabledSetting State { get; set; }

		/// <summary>
		/// EncryptionKeyType.
		/// </summary>
		[LocalizableName("__g_column_encryptionkeytype__")]
        [Rank(3)]
        [EnumDisplayControl(new string[] { "generic_network_ad_computer", "generic_network_ad_user" }, typeof(EKeyType), typeof(DalsaVio._Controls.EnumDisplayControl), false, true, true, false)]
		[LocalizableEnumTypeConverter(new[] { "Computer", "User" }, typeof(EKeyType), typeof(GenericEnumTypeConverter))]
		public EKeyType EncryptionKeyType { get; set; }
		/// <summary>
		/// Description.
		/// </summary>
		[LocalizableName("__g_column_description__")]
        [Rank(4)]
		public string Description { get; set; }
		#endregion

		#region protected access
		/// <summary>
		/// Constructor.
		/// </summary>
		protected CipherRule()
		{
			// These defaults are what a rule has until its properties are set or loaded from XML.
			this.State = eEnabledDisabledSetting.Enabled;
			this.EncryptionKeyType = EKeyType.Computer;
            // Value is abstract, so this assignment runs the derived class's setter before the
            // derived constructor body runs. With the auto-properties shown in the derived
            // classes, it simply stores the empty string.
            this.Description = this.Value = string.Empty;

		}
		#endregion
		#region public functions
		/// <summary>
		/// ToXmlCallback.
		/// </summary>
		public override void ToXmlCallBack(object sender, System.Xml.XmlTextWriter w)
		{
			// Only these two attributes are written here; Value and any key type come from the
			// derived callbacks, which call this one first.
			XmlUtils.WriteAttribute(this, "State", this.State.ToString(), w);
			XmlUtils.WriteAttribute(this, "Description", this.Description, w);
		}
		/// <summary>
		/// ToString.
		/// </summary>
		public override string ToString()
		{
			// Wraps Value in square brackets, e.g. Value "abc" gives "[abc]", and an empty Value
			// gives "[]".
			return string.Format(System.Globalization.CultureInfo.InvariantCulture,
			"[{0}]", this.Value);
		}
		#endregion
	}
}
