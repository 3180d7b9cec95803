/*
 * Holds the server's mail notification settings: sender, recipient, SMTP server, subject, and a
 * sending frequency that defaults to 10. The nested sender, recipient and server objects each
 * handle their own XML. FromXml and ToXmlCallBack process this object's own attributes first, then
 * hand the same node or writer to each nested object. Both constructors give every nested property
 * a fresh instance.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml;

namespace DalsaVio.VelraBex.Types.ServerConfiguration
{
	/// <summary>
	/// Server SMTP Configuration
	/// </summary>
	public sealed class ServerSmtpConfiguration : SKObject
	{
		/// <summary>
		/// Sender informations
		/// </summary>
		[TypeConverter(typeof(DalsaVio.VelraBex.Types.ServerConfiguration.SMTP.SmtpMailTypeConverter))]
		[Editor(typeof(DalsaVio.VelraBex.Types.ServerConfiguration.SMTP.SmtpMailUITypeEditor),typeof(UITypeEditor))]
		[_Utils.LocalizableName("__g_label_smtpsender__"), _Utils.Rank(0)]
		public SMTP.SmtpSender			Sender
		{
			get; set;
		}
		
		/// <summary>
		/// Recipient informations
		/// </summary>
		[_Utils.LocalizableName("__g_label_smtprecipient__"), _Utils.Rank(1)]
		[TypeConverter(typeof(DalsaVio.VelraBex.Types.ServerConfiguration.SMTP.SmtpMailTypeConverter))]
		[Editor(typeof(DalsaVio.VelraBex.Types.ServerConfiguration.SMTP.SmtpMailUITypeEditor),typeof(UITypeEditor))]
		public SMTP.SmtpRecipient		Recipient
		{
			get; set;
		}
		
		/// <summary>
		/// SMTP server configuration
		/// </summary>
		[_Utils.LocalizableName("__g_label_smtpserver__"), _Utils.Rank(2)]
		[TypeConverter(typeof(DalsaVio.VelraBex.Types.ServerConfiguration.SMTP.SmtpServerTypeConverter))]
		[Editor(typeof(DalsaVio.VelraBex.Types.ServerConfiguration.SMTP.SmtpServerUITypeEditor),typeof(UITypeEditor))]
		public SMTP.SmtpServer	Server
		{
			get; set;
		}
		
		/// <summary>
		/// Subject of the mail
		/// </summary>
		[_Utils.LocalizableName("__g_label_smtpsubject__"), _Utils.Rank(3)]
		public string					Subject
		{
			get; set;
		}
		
		/// <summary>
		/// Message sending threshold
		/// </summary>
		[_Utils.LocalizableName("__g_label_smtpfrequency__"), _Utils.Rank(4)]
		public uint						Frequency
		{
			get; set;
		}
		
		/// <summary>
		/// SmptMailConfiguration specialized copy constructor
		/// </summary>
		/// <param name="from">Instance to copy from</param>
		/// <exception cref="ArgumentNullException"><paramref name="from"/> is null</exception>
		public ServerSmtpConfiguration(ServerSmtpConfiguration from)
		{
			if (from == null)
				throw new ArgumentNullException("from");
			// New instances are built from the source's nested objects, so the copy and the source
			// do not share Server, Sender or Recipient. Editing one therefore does not change the
			// other.
			this.Server = new DalsaVio.VelraBex.Types.ServerConfiguration.SMTP.SmtpServer(from.Server);
			this.Sender = new DalsaVio.VelraBex.Types.ServerConfiguration.SMTP.SmtpSender(from.Sender);
			this.Recipient = new DalsaVio.VelraBex.Types.ServerConfiguration.SMTP.SmtpRecipient(from.Recipient);
			this.Frequency = from.Frequency;
			this.Subject = from.Subject;
		}
		
		/// <summary>
		/// SmptMailConfiguration constructor
		/// </summary>
		public ServerSmtpConfiguration()
		{
			this.Server = new DalsaVio.VelraBex.Types.ServerConfiguration.SMTP.SmtpServer();
			this.Sender = new DalsaVio.VelraBex.Types.ServerConfiguration.SMTP.SmtpSender();
			this.Recipient = new DalsaVio.VelraBex.Types.ServerConfiguration.SMTP.SmtpRecipient();
			this.Frequency = 10;
			this.Subject = String.Empty;
		}
		
		/// <inheritdoc/>
		public override void FromXml(XmlNode node, _Utils.XmlGenerableEvent ev)
		{
			// Simple properties such as Subject and Frequency are filled from the node itself. The
			// nested objects then read their own data through the same node.
			_Utils.XmlUtils.FillObjectFromXml(this, node);
			_Utils.XmlUtils.CallFromXmlFor(Server, node);
			_Utils.XmlUtils.CallFromXmlFor(Sender, node);
			_Utils.XmlUtils.CallFromXmlFor(Recipient, node);
		}
		
		/// <inheritdoc/>
		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			_Utils.XmlUtils.WriteAttribute(this, "Frequency", Frequency, w);
			// The subject is written twice. SubjectUTF8 holds it as a base64 encoded word, for
			// example "Hi" becomes "=?UTF-8?B?SGk=?=", and Subject holds the raw text.
			_Utils.XmlUtils.WriteAttribute(this, "SubjectUTF8", SMTP.SmtpMail.GetMailUTF8String(Subject), w);
			_Utils.XmlUtils.WriteAttribute(this, "Subject", Subject, w);
			// Attributes come first because XmlTextWriter accepts attributes only while the start
			// tag is still open. Moving them after these calls would fail once the nested objects
			// write content.
			Server.ToXml(w);
			Sender.ToXml(w);
			Recipient.ToXml(w);
		}
	}
}
