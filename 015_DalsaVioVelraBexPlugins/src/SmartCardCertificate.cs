/*
 * Turns encoded certificate bytes into an X509Certificate2 and keeps, read-only, the CSP name it
 * was given, the subject's simple name and a 16-byte MD5 digest of the raw certificate. Display
 * shows the owner name as a one-item list row.
 */
using DalsaVio._Utils;
using System.Security.Cryptography;
using DalsaVio.VelraBex._Types;
using DalsaVio._Controls;
using System.Drawing;

namespace DalsaVio.VelraBex.Plugins
{
    public class SmartCardCertificate : ObjListItem
    {
        string _CSP = string.Empty;
        public string CSP
        {
            get { return _CSP; }
        }

        private System.Security.Cryptography.X509Certificates.X509Certificate2 _cert = null;

        string _OwnerName = string.Empty;
        public string OwnerName
        {
            get { return _OwnerName; }
        }
        byte[] _MD5 = null;
        public byte[] MD5
        {
            get { return _MD5; }
        }

        public override void Display(ListViewEx list)
        {

            ListViewLineEx line = new ListViewLineEx(1,
                list.Lines,
                this,
                new Rectangle(0, 0, 0, 20));
            line.Items.Add(new ListViewItemEx("OwnerName", eItemInfo.TXT_ED));
            line.Tag = this;
            line = null;
        }

        /// <summary>
        /// X509Certificate2 throws for bytes it cannot parse, so no partial object is built;
        /// GetNameInfo with false reads the subject, not the issuer.
        /// </summary>
        public SmartCardCertificate(byte[] rawData, string csp)
        {
            _cert = new System.Security.Cryptography.X509Certificates.X509Certificate2(rawData);
            _CSP = csp;
            _OwnerName = _cert.GetNameInfo(System.Security.Cryptography.X509Certificates.X509NameType.SimpleName, false);
            using (MD5 md5 = new MD5CryptoServiceProvider())
            {
                _MD5 = md5.ComputeHash(_cert.GetRawCertData());
            }
        }
        /// <summary>
        /// Leaves CSP and OwnerName empty and MD5 null.
        /// </summary>
        public SmartCardCertificate() { }
    }
}
