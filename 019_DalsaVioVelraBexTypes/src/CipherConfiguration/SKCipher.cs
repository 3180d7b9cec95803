/*
 * Policy object made of three settings modules: global parameters, surface encryption and file
 * encryption. Each module is created with a reference back to this object. Loading from XML fills
 * this object's own attributes first and then lets each module read the same node. Writing emits
 * Version, Date, Name and Guid, followed by each module's XML in the same order.
 * UpdateBrowsableAttrib decides, by module and property name, which settings a grid shows.
 * SettingChanged forwards change notices to whatever handler NotifyCurrentPanel holds.
 */
namespace DalsaVio.VelraBex.Types.CipherConfiguration
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Drawing.Design;
	using System.Xml;
	using DalsaVio._Controls;
	using DalsaVio._Types;
	using DalsaVio._Utils;
	using DalsaVio.ComponentModel;
	using DalsaVio.VelraBex.Types.CipherConfiguration.Enums;
	using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;

	[ImageName("policy_settings_encryption_settings")]
    public class SKCipher : SKGpo, INotifyMemberChanged, IDynamicBrowsable
	{
		private GlobalParameters _globalParameters;

		private SurfaceEncryption _surfaceEncryption;

		private FileEncryption _fileEncryption;

		/// <summary>
		/// Handler raised by SettingChanged; while it is null, change notices are dropped.
		/// </summary>
		private MemberChangedEventHandler _notifyCurrentPanel;
		#region public properties
		/// <summary>
		/// Gets or sets the global parameters.
		/// </summary>
		/// <value>The global parameters.</value>
		[LocalizableCategory("__g_desc_generalsettings__", 1, "generic_action_settings")]
		[Rank(1)]
		public GlobalParameters GlobalParametersModule
		{
			get
			{
			    return this._globalParameters;
			}
	    	set
			{
			    this._globalParameters = value;
			}
		}

		/// <summary>
		/// Gets or sets the surface encryption.
		/// </summary>
		/// <value>The surface encryption.</value>
		[LocalizableCategory("__g_desc_nep_settings__", 2, "policy_settings_encryption_settings")]
		[Rank(2)]
		public SurfaceEncryption SurfaceEncryptionModule
		{
			get
			{
			    return this._surfaceEncryption;
			}
	    	set
			{
			    this._surfaceEncryption = value;
			}
		}

		/// <summary>
		/// Gets or sets the file encryption.
		/// </summary>
		/// <value>The file encryption.</value>
		[LocalizableCategory("__g_desc_odin_settings__", 3, "generic_action_settings")]
		[Rank(3)]
		public FileEncryption FileEncryptionModule
		{
			get
			{
			    return this._fileEncryption;
			}
	    	set
			{
			    this._fileEncryption = value;
			}
		}
		#endregion

		public override GpoType GpoType
		{
			get
			{
				return GpoType.Cipher;
			}
		}

		/// <summary>
		/// Builds a new policy in three steps: copy state from this object, overwrite it with
		/// configuration parsed from this object's database data, then call UpdateMD5 once both are
		/// in place.
		/// </summary>
		public override SKGpo CreateGpoFromDatabaseInformation()
		{
			SKCipher skCipher = new SKCipher();
			skCipher.Clone(this);
			XmlUtils.LoadConfiguration(skCipher, this.GetDatabaseData(), null);
			skCipher.UpdateMD5();
			return skCipher;
		}

		#region INotifyMemberChanged members
		/// <summary>
		/// Wraps the member name in event args and passes it to the current handler, if one is set.
		/// </summary>
		public void SettingChanged(string info)
		{
			var mce = new MemberChangedEventArgs(info);
			if (this._notifyCurrentPanel != null)
				this._notifyCurrentPanel(this, mce);
		}
		/// <summary>
		/// Changes the current panel.
		/// </summary>
		/// <value>The current panel.</value>
		[Browsable(false)]
		public MemberChangedEventHandler NotifyCurrentPanel
		{
			get
			{
				return this._notifyCurrentPanel;
			}
			set
			{
				this._notifyCurrentPanel = value;
			}
		}
		#endregion

		#region Constructor
		/// <summary>
		/// The modules are created here, so the module properties are non-null unless a setter
		/// later assigns null. FromXml and ToXmlCallBack use them without checks.
		/// </summary>
		public SKCipher()
		{
			this._globalParameters = new GlobalParameters(this);
			this._surfaceEncryption = new SurfaceEncryption(this);
			this._fileEncryption = new FileEncryption(this);
		}
		#endregion
		#region public function

		/// <summary>
		/// Own attributes are read first, then each module reads from the same node, in the order
		/// the writer emits them.
		/// </summary>
		public override void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			XmlUtils.FillObjectFromXml(this, node);
			XmlUtils.CallFromXmlFor(this.GlobalParametersModule, node);
			XmlUtils.CallFromXmlFor(this.SurfaceEncryptionModule, node);
			XmlUtils.CallFromXmlFor(this.FileEncryptionModule, node);
		}

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			// Version is formatted with invariant culture so the text does not depend on the
			// machine's locale.
			XmlUtils.WriteAttribute(this, "Version", Version.ToString(System.Globalization.DateTimeFormatInfo.InvariantInfo), w);
			// Date is the current local date at write time, as eight digits in year, month, day
			// order. Two writes of identical settings on different days therefore differ in this
			// attribute.
			XmlUtils.WriteAttribute(this, "Date", DateTime.Now.ToString("yyyyMMdd", System.Globalization.DateTimeFormatInfo.InvariantInfo), w);
			XmlUtils.WriteAttribute(this, "Name", this.Name, w);
			XmlUtils.WriteAttribute(this, "Guid", this.Guid, w);
			this.GlobalParametersModule.ToXml(w);
			this.SurfaceEncryptionModule.ToXml(w);
			this.FileEncryptionModule.ToXml(w);
		}
		#endregion
		#region browsable members

		/// <summary>
		/// Sets e.Browsable only for the property names it recognizes and leaves every other
		/// property's flag as it was. It ignores null arguments and senders that are not one of the
		/// three module types.
		/// </summary>
		public void UpdateBrowsableAttrib(object sender, BrowsableAttributeEventArgs e)
		{
			if (sender == null || e == null)
				return;
			var param = sender as GlobalParameters;
			if (param != null)
			{
				// In global parameters, ShreddingCount is shown only when shredding is allowed,
				// and AccountExpiration only when the account status is Expiration.
				if (e.Name == "ShreddingCount")
				{
					e.Browsable = param.AllowShredding == eAllowedDenied.Allowed;
					return;
				}
				if (e.Name == "AccountExpiration")
				{
					e.Browsable = param.AccountStatus == ENepAccount.Expiration;
					return;
				}
				return;
			}
			var nep = sender as SurfaceEncryption;
			if (nep != null)
			{
				// When surface encryption is Off, every property except EnabledState is hidden.
				// This check comes before the name checks, so it overrides them.
				if (nep.EnabledState == EOnOff.Off && e.Name != "EnabledState")
				{
					e.Browsable = false;
					return;
				}
				// GuestAccountExpiration is shown only for the Expiration guest account setting,
				// and NepShreddingCount only when shredding is Enabled.
				if (e.Name == "GuestAccountExpiration")
				{
					e.Browsable = nep.GuestAccount == ENepGuestAccount.Expiration;
					return;
				}
				if (e.Name == "NepShreddingCount")
				{
					e.Browsable = nep.NepAllowShredding == eEnabledDisabledSetting.Enabled;
				}
				return;
			}
			var file = sender as FileEncryption;
			if (file != null)
			{
				// File encryption applies the same rule: when it is Off, everything except its
				// EnabledState is hidden.
				if (file.EnabledState == EOnOff.Off && e.Name != "EnabledState")
				{
					e.Browsable = false;
					return;
				}
				// Csp is shown only when secondary authentication is Smartcard.
				if (e.Name == "Csp")
				{
					e.Browsable = file.SecondaryAuth == ECipherAuthType.Smartcard;
				}
				// FilterSystemDisk depends on the other module. For example, with file encryption
				// On and surface encryption Off, it is hidden.
				if (e.Name == "FilterSystemDisk")
				{
					e.Browsable = this.SurfaceEncryptionModule.EnabledState == EOnOff.On;
					return;
				}
			}
		}
		#endregion
	}
}
