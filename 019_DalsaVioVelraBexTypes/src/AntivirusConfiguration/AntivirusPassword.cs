using DalsaVio.CommonTypes.UserManager;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio.ComponentModel;
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using DalsaVio.VelraBex.Types.AntivirusConfiguration.TypeConverters;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;

namespace DalsaVio.VelraBex.Types.AntivirusConfiguration
{
	/// <summary>
	/// Class used to manage antivirus password
	/// </summary>
	public class AntivirusPassword : XmlGenerable, IIniConf 
	{
		/// <summary>
		/// Returns or sets the encoded password
		/// </summary>
		[Browsable(false)]
		public string AVEncodedPassword { get; set; }

		private  Password _avPassword = new Password();

		/// <summary>
		/// Returns or sets antivirus password
		/// </summary>
		[LocalizableName("password")]
		[TypeConverter(typeof(PasswordNameConverter))]
		[PasswordBoxAttribut(true)]
		[Rank(1)]
		public Password AVPassword
		{
			get { return _avPassword; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				// The length checks run in order from too long to empty, so an empty string
				// reports "too short". The limit is 20 characters, so a 21-character password is
				// rejected.
				if (value.PasswordString.Length > 20)
				{
					throw new DalsaVioException(Messages.GetString("__av_pwd_too_long", true));
				}

				if (value.PasswordString.Length == 0)
				{
					throw new DalsaVioException(Messages.GetString("__av_pwd_too_short", true));
				}

				if (!IsAlphanumeric(value.PasswordString))
				{
					throw new DalsaVioException(Messages.GetString("__av_pwd_invalid_char", true));
				}

				// Setting a password requires a console key, even though UpdateEncodedPassword
				// could instead encrypt with the software id.
				if(string.IsNullOrEmpty(DalsaVio.VelraBex._Types.TypeCore.Instance.ConsoleKey))
				throw new DalsaVioException(Messages.GetString("__g_error_console_antivirus_password__", true));
				
				// When the text is unchanged, no new Password is created and nothing is
				// re-encrypted.
				if (_avPassword.PasswordString == value.PasswordString)
				{
					return;
				}

				// A fresh Password is built from the string so this object keeps its own instance
				// rather than the caller's.
				_avPassword = new Password(value.PasswordString);
				UpdateEncodedPassword();
			}
		}

		/// <summary>
		/// Returns or sets areas to protect
		/// </summary>
		[TypeConverter(typeof(AntivirusPasswordSettingsConverter))]
		[Editor(typeof(AntivirusPasswordSettingsUITypeEditor), typeof(UITypeEditor))]
		[LocalizableName("__av_areas_to_protect__")]
		[Rank(2)]
		public AntivirusPasswordParameter AreasToProtect { get; set; }

		private string _modCertSoftwareId = string.Empty;

		/// <summary>
		/// Constructor
		/// </summary>
		public AntivirusPassword()
		{
			this.AreasToProtect = new AntivirusPasswordParameter();

			// The constructor overrides the field initializer's empty Password with a default
			// "password" value.
			this._avPassword = new Password("password");
		}

		/// <summary>
		/// Updates cert software id from VelraBex.Core module
		/// </summary>
		/// <param name="id">the software id</param>
		public void UpdateModCertSoftwareId(string id)
		{
			this._modCertSoftwareId = id;
		}		

		/// <summary>
		/// Updates values in the antivirus INI file according to this class' values :
		/// * [COMMON]
		///		* SecurityExtension = value (optional)
		///		* Password = password hash (mandatory)
		/// </summary>
		/// <param name="conf">the INI configuration to fill</param>
		public void FillIniConfig(AntivirusIniConfig conf)
		{
			if (conf == null)
			{
				throw new ArgumentNullException("conf");
			}

			// The protected-area bitmask is written as "0x" followed by eight lowercase hex
			// digits; a value of 255 becomes "0x000000ff".
			conf.AddValue("COMMON", "SecurityExtension",
				"0x" + string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:x8}", AreasToProtect.SumParameter));

			string encodedpassword = string.Empty;

			// The INI gets a hash produced from the plain password held in memory, not the
			// encrypted AVEncodedPassword.
			conf.AntivirusCryptoGenPasswordHashWex(out encodedpassword, this._avPassword.PasswordString);
			conf.AddValue("COMMON", "Password", encodedpassword);
		}

		/// <summary>
		/// This method use to encrypt password.
		/// </summary>
		/// <param name="password">password.</param>
		/// <param name="softwareId">SoftwareID.</param>
		/// <returns>Encrypted password</returns>
		public static string EncryptAntivirusPasswordAes256(string password, string softwareId)
		{
			IntPtr passwordPtr = IntPtr.Zero;
			IntPtr softwareIdPtr = IntPtr.Zero;
			IntPtr encodedPasswordPtr = IntPtr.Zero;
			string encodedPasswordString = string.Empty;

			try
			{
				passwordPtr = Marshal.StringToHGlobalAnsi(password);
				softwareIdPtr = Marshal.StringToHGlobalAnsi(softwareId);

				int size;
				encodedPasswordPtr = AntivirusIniConfig.CRYPTO_AVEncodePasswordSr(passwordPtr, softwareIdPtr, out size);

				// The managed copy is sized from the length reported by the native encoder.
				byte[] encodedPassword = new byte[size];
				Marshal.Copy(encodedPasswordPtr, encodedPassword, 0, encodedPassword.Length);

				encodedPasswordString = Convert.ToBase64String(encodedPassword);
			}
			catch (ArgumentException ex)
			{
				Logger.Instance.ShowException(ex);
			}
			catch (OutOfMemoryException ex)
			{
				Logger.Instance.ShowException(ex);
			}
			finally
			{
				// Freeing happens even when an earlier step threw or left a pointer at
				// IntPtr.Zero. Only ArgumentException and OutOfMemoryException are caught; in
				// those cases an empty string is returned.
				Marshal.FreeHGlobal(passwordPtr);
				Marshal.FreeHGlobal(softwareIdPtr);

				AntivirusIniConfig.CRYPTO_AVFreeEncodedPasswordSr(encodedPasswordPtr);
			}

			return encodedPasswordString;
		}

		/// <summary>
		/// This method is used to check the string which is alphanumeric
		/// </summary>
		/// <param name="str">verify the string which is alphanumeric or not</param>
		/// <returns>return true or false</returns>
		private static bool IsAlphanumeric(string str)
		{
			if (str == null)
			{
				return false;
			}

			for (int i = 0; i < str.Length; ++i)
			{
				// Spaces are accepted alongside any Unicode letter or digit, not only ASCII.
				if (!char.IsLetterOrDigit(str[i]) && str[i] != ' ')
				{
					return false;
				}
			}

			return true;
		}

		/// <param name="node"></param>
		/// <param name="ev">an optionnal event</param>
		public override void FromXml(System.Xml.XmlNode node, XmlGenerableEvent ev)
		{
			XmlUtils.FillObjectFromXml(this, node);

			base.FromXml(node, ev);

			// AreasToProtect has its own XML, read after this object's own attributes.
			XmlUtils.CallFromXmlFor(AreasToProtect, node);

			// The password is decrypted only with the console key, even when it was encrypted
			// using a software id; with no key or no stored value, the in-memory password is kept
			// as is.
			if (!string.IsNullOrEmpty(DalsaVio.VelraBex._Types.TypeCore.Instance.ConsoleKey) && !string.IsNullOrEmpty(AVEncodedPassword))
				_avPassword.PasswordString = AesTools.DecryptAesString(AVEncodedPassword, DalsaVio.VelraBex._Types.TypeCore.Instance.ConsoleKey);
		}

		private void UpdateEncodedPassword()
		{
			string id = this._modCertSoftwareId;
			string consoleKey = DalsaVio.VelraBex._Types.TypeCore.Instance.ConsoleKey;

			// A software id, when set, takes precedence over the console key; when there is
			// neither, AVEncodedPassword keeps its previous value.
			if (string.IsNullOrEmpty(id))
			{
				if (!string.IsNullOrEmpty(consoleKey))
					AVEncodedPassword = AesTools.EncryptWithAes(_avPassword.PasswordString, consoleKey);
			}
			else
			{
				AVEncodedPassword = EncryptAntivirusPasswordAes256(_avPassword.PasswordString, id);
			}
		}

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			// This one first, so the password can be kept in memory if it hasn't been made encrypted
			this.UpdateEncodedPassword();

			XmlUtils.WriteAttribute(this, "AVEncodedPassword", AVEncodedPassword, w);

			AreasToProtect.ToXml(w);
		}
	}
}
