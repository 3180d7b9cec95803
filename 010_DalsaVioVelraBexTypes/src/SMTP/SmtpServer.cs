/*
 * Describes the outgoing mail server: address, port, TLS flag and optional login credentials. It
 * writes itself in two ways. ToXmlCallBack stores the editable values as attributes for the
 * object's own XML, and ToConfXml emits auth and server elements for the configuration output. The
 * copy constructor copies all six fields.
 */
using System;
using DalsaVio._Utils;
using System.Xml;
using System.ComponentModel;

namespace DalsaVio.VelraBex._Types.SMTP
{
    public sealed class SmtpServer : XmlGenerable
    {
        string _address;
        ushort _port;
        bool _tls;
        string _login;
        string _password;
        bool _auth;

        [LocalizableName("__g_label_smtpserver__")]
        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }

        [LocalizableName("__g_label_smtpport__")]
        public ushort Port
        {
            get { return _port; }
            set { _port = value; }
        }

        /// <summary>
        /// Hidden from the property grid and not written by ToXmlCallBack, so it reaches output
        /// only through ToConfXml as the TLS attribute.
        /// </summary>
        [Browsable(false)]
        public bool Tls
        {
            get { return _tls; }
            set { _tls = value; }
        }

        [LocalizableName("__g_label_smtplogin__")]
        public string Login
        {
            get { return _login; }
            set { _login = value; }
        }

        [LocalizableName("__g_label_smtppassword__")]
        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        [LocalizableName("__g_label_authentication__")]
        public bool Auth
        {
            get { return _auth; }
            set { _auth = value; }
        }
        
        /// <summary>
        /// Defaults to port 25 and no TLS. Auth keeps the bool default false, so ToConfXml omits
        /// the auth element until Auth is switched on.
        /// </summary>
        public SmtpServer()
        {
            _login = String.Empty;
            _password = String.Empty;
            _address = String.Empty;
            _port = 25;
            _tls = false;
        }

        public SmtpServer(SmtpServer from)
        {
            _login = from._login;
            _password = from._password;
            _address = from._address;
            _port = from._port;
            _tls = from._tls;
            _auth = from._auth;
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            XmlUtils.WriteAttribute(this, "Address", Address, w);
            XmlUtils.WriteAttribute(this, "Port", Port, w);
            XmlUtils.WriteAttribute(this, "Auth", Auth, w);
            XmlUtils.WriteAttribute(this, "Login", Login, w);
            XmlUtils.WriteAttribute(this, "Password", Password, w);
        }

        public void ToConfXml(XmlTextWriter w)
        {
            // Login and password are emitted only when Auth is set, and their auth element always
            // precedes the server element.
            if (_auth)
            {
                w.WriteStartElement("auth");
                w.WriteAttributeString("login", _login);
                w.WriteAttributeString("pass", _password);
                w.WriteEndElement();
            }

            w.WriteStartElement("server");
            w.WriteAttributeString("address", _address);
            w.WriteAttributeString("port", _port.ToString());
            // The flag is written as "1" or "0", not as true/false.
            w.WriteAttributeString("TLS", (this.Tls ? "1" : "0"));
            w.WriteEndElement();
        }
    }
}
