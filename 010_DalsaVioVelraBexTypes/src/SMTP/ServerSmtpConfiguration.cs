/*
 * Holds the mail-alert settings (sender, recipient, server, subject and a frequency count) and
 * moves them between three forms: property-grid editing, the object's own XML round trip, and a
 * separate configuration XML. The sender, recipient and server are child objects that serialize
 * themselves. Both XML writers and FromXml handle the two scalar values here and delegate the rest
 * to the children. Copies are deep, because each child is rebuilt through its own copy
 * constructor.
 */
using System;
using DalsaVio._Utils;
using System.Drawing.Design;
using System.ComponentModel;
using System.Xml;

namespace DalsaVio.VelraBex._Types.SMTP
{
    public sealed class ServerSmtpConfiguration : DalsavioObject
    {
        SmtpSender _sender;
        SmtpRecipient _recipient;
        SmtpServer _server;
        string _subject;
        uint _frequency;

        [Rank(0), LocalizableName("__g_label_smtpsender__")]
        [TypeConverter(typeof(SmtpMailConverter))]
        [Editor(typeof(SmtpMailUITypeEditor), typeof(UITypeEditor))]
        public SmtpSender Sender
        {
            get { return _sender; }
            set { _sender = value; }
        }

        [Rank(1), LocalizableName("__g_label_smtprecipient__")]
        [TypeConverter(typeof(SmtpMailConverter))]
        [Editor(typeof(SmtpMailUITypeEditor), typeof(UITypeEditor))]
        public SmtpRecipient Recipient
        {
            get { return _recipient; }
            set { _recipient = value; }
        }

        [Rank(2), LocalizableName("__g_label_smtpserver__")]
        [TypeConverter(typeof(SmtpServerConverter))]
        [Editor(typeof(SmtpServerUITypeEditor), typeof(UITypeEditor))]
        public SmtpServer Server
        {
            get { return _server; }
            set { _server = value; }
        }

        [Rank(3), LocalizableName("__g_label_smtpsubject__")]
        public string Subject
        {
            get { return _subject; }
            set { _subject = value; }
        }

        [Rank(4), LocalizableName("__g_label_smtpfrequency__")]
        public uint Frequency
        {
            get { return _frequency; }
            set { _frequency = value; }
        }

        /// <summary>
        /// Passing null throws on the first field read. The three children go through their copy
        /// constructors, so editing the copy leaves the source's server, sender and recipient
        /// untouched.
        /// </summary>
        public ServerSmtpConfiguration(ServerSmtpConfiguration from)
        {
            _server = new SmtpServer(from._server);
            _sender = new SmtpSender(from._sender);
            _recipient = new SmtpRecipient(from._recipient);
            _frequency = from._frequency;
            _subject = from._subject;
        }

        /// <summary>
        /// Each child starts in its own default state and the subject starts empty, so the XML
        /// writers have non-null children until a setter assigns null.
        /// </summary>
        public ServerSmtpConfiguration()
        {
            _server = new SmtpServer();
            _sender = new SmtpSender();
            _recipient = new SmtpRecipient();
            _frequency = 10;
            _subject = String.Empty;
        }

        public override void FromXml(XmlNode n, XmlGenerableEvent ev)
        {
            // Scalar attributes are filled on this object first, then each child is handed the
            // same node to read its own part.
            XmlUtils.FillObjectFromXml(this, n);
            XmlUtils.CallFromXmlFor(Server, n);
            XmlUtils.CallFromXmlFor(Sender, n);
            XmlUtils.CallFromXmlFor(Recipient, n);
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            XmlUtils.WriteAttribute(this, "Frequency", Frequency, w);
            XmlUtils.WriteAttribute(this, "Subject", Subject, w);
            _server.ToXml(w);
            _sender.ToXml(w);
            _recipient.ToXml(w);
        }

        public void ToConfXml(XmlTextWriter w)
        {
            w.WriteStartElement("frequency");
            // The frequency goes out as a logcount attribute on its own frequency element; for
            // example, the default 10 gives logcount="10".
            w.WriteAttributeString("logcount", _frequency.ToString());
            w.WriteEndElement();
            _server.ToConfXml(w);
            _sender.ToConfXml(w);
            w.WriteStartElement("subject");
                // The subject passes through SmtpMail.GetMailUTF8String before it is written. The
                // element order is frequency, optional auth, server, sender, subject, recipient.
                w.WriteAttributeString("value", SmtpMail.GetMailUTF8String(_subject));
            w.WriteEndElement();

            _recipient.ToConfXml(w);
        }
    }
}
