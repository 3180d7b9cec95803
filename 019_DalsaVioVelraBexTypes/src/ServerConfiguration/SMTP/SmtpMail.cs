using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Net.Mail;
using System.Text;
using System.Xml;
using _Localization = DalsaVio._Localization;
using _Utils = DalsaVio._Utils;

namespace DalsaVio.VelraBex.Types.ServerConfiguration.SMTP
{
	/// <summary>
	/// Describe an abstract Smtp mail
	/// </summary>
	public abstract class SmtpMail : _Utils.XmlGenerable
	{
		/// <summary>
		/// Person's name
		/// </summary>
		[_Utils.LocalizableName("__g_label_smtpname__")]
		public string	Name
		{
			get; set;
		}
		
		/// <summary>
		/// Email address
		/// </summary>
		[_Utils.LocalizableName("__g_label_smtpmail__")]
		public string	Address
		{
			get; set;
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		protected SmtpMail()
		{
			this.Name = String.Empty;
			this.Address = String.Empty;
		}
		
		/// <summary>
		/// SmtpMailConfiguration specialized copy constructor
		/// </summary>
		/// <param name="from">Instance to copy from</param>
		/// <exception cref="ArgumentNullException"><paramref name="from"/> is null</exception>
		protected SmtpMail(SmtpMail from)
		{
			if (from == null)
				throw new ArgumentNullException("from");

			this.Address = from.Address;
			this.Name = from.Name;
		}
		
		/// <summary>
		/// Encode a string as a UTF-8 base64 mail header word
		/// </summary>
		/// <param name="value">String to convert in UTF8</param>
		/// <returns>encoded string</returns>
		public static string GetMailUTF8String(string value)
		{
			// Produces the encoded-word form used in mail headers: "Hi" becomes =?UTF-8?B?SGk=?=.
			// Null input throws from GetBytes.
			String converted = Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
			return String.Format(CultureInfo.InvariantCulture,"=?UTF-8?B?{0}?=", converted);
		}

		/// <summary>
		/// Check if strings are usable to create a mail address
		/// </summary>
		/// <param name="address">Smtp address</param>
		/// <param name="name">Related name</param>
		/// <returns><c>true</c> if mail address is valid</returns>
		[SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "mail")]
		[SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Net.Mail.MailAddress")]
		public static bool IsValidEmail(string address, string name)
		{
			// Both parts are required: a null or empty address or name fails before any parsing.
			if (address == null || name == null ||
			    address.Length == 0 || name.Length == 0)
				return false;
			try
			{
				// Construction is the check. MailAddress throws FormatException on a malformed
				// address, and the object itself is discarded.
				var mail = new System.Net.Mail.MailAddress(address, name);
				return true;
			}
			catch (FormatException)
			{
				return false;
			}
		}

		/// <inheritdoc/>
		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			// Name is written both encoded and plain, like the subject; Address is written only as
			// plain text.
			_Utils.XmlUtils.WriteAttribute(this, "NameUTF8", GetMailUTF8String(Name), w);
			_Utils.XmlUtils.WriteAttribute(this, "Name", Name, w);
			_Utils.XmlUtils.WriteAttribute(this, "Address", Address, w);
		}
	}
}
