/*
 * Holds the console's SSL settings and splits a certificate file into a certification-authority
 * part and a console part. Assigning ConsoleCertificate reads the named file and stores both parts
 * as raw byte buffers. It then copies the current PrivateKey passphrase into
 * TypeCore.Instance.ConsoleKey, so the passphrase should be set before the certificate. FromXml
 * restores the buffers and pushes the same key again. ToXmlCallBack writes the buffers only when a
 * CA buffer exists. CertificateConverter shows the grid text "Not Set" or a certificate label,
 * depending on CertificateBuffer.
 */
using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio._Utils;
using System;
using System.Security.Cryptography.X509Certificates;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Xml;
using System.Drawing.Design;

namespace DalsaVio.VelraBex._Types
{
    /// <summary>
    /// Only ConsoleCertificate and PrivateKey are browsable. The path properties and byte buffers
    /// stay hidden and are kept for serialization and internal use.
    /// </summary>
    public sealed class CertificateConfiguration : XmlGenerable, IFileBrowserEditor
    {
        public const string CertificateCaSecret = "<certificate-ca-secret>";

        /// <summary>
        /// Chemin vers le fichier qui contient le certificat de l'autorité de certification durds
        /// </summary>
        private FilePathName _CertificateAuthorityFile = new FilePathName();
        [Editor(typeof(FileBrowserCustomEditor), typeof(UITypeEditor))]
        [ReadOnly(false)]
        [LocalizableCategory("General")]
        [TypeConverter(typeof(FilePathNameConverter))]
        [System.ComponentModel.Browsable(false)]
        [LocalizableName("__consoleconfiguration_authorityfile__")]
        [Rank(1)]
        public FilePathName CertificateAuthorityFile
        {
            get { return _CertificateAuthorityFile; }
            set { _CertificateAuthorityFile = value; }
        }

        /// <summary>
        /// Chemin vers le fichier contenant le certificat de la console durds
        /// </summary>
        private FilePathName _CertificateFile = new FilePathName();
        [Rank(2)]
        [TypeConverter(typeof(FilePathNameConverter))]
        [ReadOnly(false)]
        [LocalizableCategory("General")]
        [System.ComponentModel.Browsable(false)]
        [Editor(typeof(FileBrowserCustomEditor), typeof(UITypeEditor))]
        [LocalizableName("__consoleconfiguration_certificatefile__")]
        public FilePathName CertificateFile
        {
            get { return _CertificateFile; }
            set { _CertificateFile = value; }
        }

        /// <summary>
        /// Données brute du certificat de l'autorité de certification
        /// </summary>
        private byte[] _CertificateCaBuffer = null;
        /// <summary>
        /// Null until ParseCertificate succeeds or XML supplies a value. FromXml and ToXmlCallBack
        /// test this field, not CertificateBuffer, to decide whether a certificate is present.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [TypeConverter(typeof(ByteGenerableConverter))]
        public byte[] CertificateCaBuffer
        {
            get { return _CertificateCaBuffer; }
            set { _CertificateCaBuffer = value; }
        }

        /// <summary>
        /// Données brute du certificat de la console
        /// </summary>
        private byte[] _CertificateBuffer = null;
        /// <summary>
        /// Holds the bytes that follow the first END marker, copied unchanged from the file rather
        /// than re-encoded.
        /// </summary>
        [TypeConverter(typeof(ByteGenerableConverter))]
        [System.ComponentModel.Browsable(false)]
        public byte[] CertificateBuffer
        {
            get { return _CertificateBuffer; }
            set { _CertificateBuffer = value; }
        }

        private DalsaVio._Types.FilePathName _ConsoleCertificate = new DalsaVio._Types.FilePathName();
        /// <summary>
        /// Shown in the grid through CertificateConverter, which displays a status label instead of
        /// the path.
        /// </summary>
        [ReadOnly(false)]
        [LocalizableCategory("General")]
        [Editor(typeof(FileBrowserCustomEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(CertificateConverter))]
        [Rank(2)]
        [LocalizableName("__consoleconfiguration_certificatefile__")]
        public DalsaVio._Types.FilePathName ConsoleCertificate
        {
            get { return _ConsoleCertificate; }
            set
            {
                // The new path is kept only if parsing succeeds. On a missing or malformed file
                // the previous path and buffers stay as they were.
                if (ParseCertificate(value.FileName))
                {
                    _ConsoleCertificate = value;
                }
            }
        }


        private DalsaVio._Types.FilePathName _PrivateKeyFile = new DalsaVio._Types.FilePathName();
        [Editor(typeof(FileBrowserCustomEditor), typeof(UITypeEditor))]
        [ReadOnly(false)]
        [LocalizableCategory("General")]
        [Rank(3)]
        [System.ComponentModel.Browsable(false)]
        [TypeConverter(typeof(FilePathNameConverter))]
        [LocalizableName("__consoleconfiguration_privatekey__")]
        public DalsaVio._Types.FilePathName PrivateKeyFile
        {
            get { return _PrivateKeyFile; }
            set
            {
                // A null assignment is ignored, so the field always keeps a FilePathName instance.
                if (value != null)
                {
                    _PrivateKeyFile = value;
                }
            }
        }

        private DalsaVio._Types.Password _PrivateKey = new DalsaVio._Types.Password();
        /// <summary>
        /// Its PasswordString is read at parse time and after loading, and is written as the
        /// PrivateKey XML attribute.
        /// </summary>
        [PasswordBoxAttribut(true)]
        [Rank(4)]
        [LocalizableCategory("General")]
        [TypeConverter(typeof(PasswordNameConverter))]
        [ReadOnly(false)]
        [LocalizableName("Passphrase")]
        public DalsaVio._Types.Password PrivateKey
        {
            get { return _PrivateKey; }
            set { _PrivateKey = value; }
        }

        /// <summary>
        /// Both markers use a bare LF, so a file saved with CRLF line endings fails the prefix
        /// test.
        /// </summary>
        private const string sBEGIN = "-----BEGIN CERTIFICATE-----\n";

        private const string sEND = "\n-----END CERTIFICATE-----\n";

        /// <summary>
        /// Parse le certificat pour récuperer le certificat de l'autorité de certification ainsi que celui de la console
        /// </summary>
        /// <param name="filename">fichier certificat</param>
        private bool ParseCertificate(string filename)
        {
            // Any exception, such as an unreadable file, is swallowed and reported as false.
            try
            {
                byte[] bytes = null;
                byte[] bytes_ca = null;
                byte[] bytes_console = null;

                if (File.Exists(filename))
                {
                    bytes = File.ReadAllBytes(filename);
                    // ASCII gives one character per byte, so string indexes found below match byte
                    // offsets in the raw array.
                    string sCertificate = Encoding.ASCII.GetString(bytes);

                    if (!sCertificate.StartsWith(CertificateConfiguration.sBEGIN))
                    {
                        return false;
                    }

                    // Offset just past the first END marker, which is where the CA block ends.
                    // Example: a marker that begins at index 573 gives 573 + 27 = 600.
                    int markend = sCertificate.IndexOf(CertificateConfiguration.sEND) + CertificateConfiguration.sEND.Length;

                    // Rejects the file when no bytes remain after that offset, so a file holding
                    // only one certificate block is refused.
                    if (markend <= 0 || bytes.Length - markend <= 0)
                    {
                        return false;
                    }

                    // The CA buffer is rebuilt from the decoded string. Any non-ASCII byte in that
                    // range comes back as '?'.
                    bytes_ca = new byte[markend];
                    Encoding.ASCII.GetBytes(sCertificate, 0, markend, bytes_ca, 0);

                    // With a 1000-byte file and markend 600, the console buffer is the last 400
                    // bytes and the CA buffer the first 600.
                    bytes_console = new byte[bytes.Length - markend];
                    Buffer.BlockCopy(bytes, markend, bytes_console, 0, bytes_console.Length);

                    this._CertificateBuffer = bytes_console;
                    this._CertificateCaBuffer = bytes_ca;
                    // The console certificate's passphrase is the console key (antivirus password,
                    // sending configurations).
                    TypeCore.Instance.ConsoleKey = PrivateKey.PasswordString;

                    bytes_console = null;
                    bytes_ca = null;
                    bytes = null;

                    return true;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// A stored certificate gives the console key as a parsed one does.
        /// </summary>
        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            // The base class fills the properties, including the buffers through
            // ByteGenerableConverter, before the key is pushed.
            base.FromXml(node, ev);
            if (CertificateCaBuffer != null)
                TypeCore.Instance.ConsoleKey = PrivateKey.PasswordString;
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            if (CertificateCaBuffer != null)
            {
                // Both buffers are written only when the CA buffer is set, so an unparsed
                // configuration stores just the passphrase.
                XmlUtils.WriteAttribute(this, "CertificateCaBuffer", CertificateCaBuffer, w);
                XmlUtils.WriteAttribute(this, "CertificateBuffer", CertificateBuffer, w);
            }
            XmlUtils.WriteAttribute(this, "PrivateKey", PrivateKey.PasswordString, w);
        }

        /// <summary>
        /// Gets the filter string to display in the OpenFileDialog;
        /// </summary>
        /// <param name="infoName">Name of the Browsable property</param>
        /// <returns>Filter string</returns>
        public string GetFileBrowserFilter(string infoName)
        {
            // Gives two dialog entries: the localized label for *.sr12 files, and an all-files
            // entry whose label is "*.*".
            return string.Format("{0}|*.sr12|*.*|*.*", Messages.GetString("Console Certificate"));
        }
    }

    public class CertificateConverter : CustomTypeConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            if (destType == typeof(string))
            {
                if (value is FilePathName)
                {
                    // context.Instance must be a CertificateConfiguration, or the cast throws. The
                    // status reflects the parsed console bytes, not the stored path.
                    if (((CertificateConfiguration)context.Instance).CertificateBuffer == null)
                    {
                        return Messages.GetString("Not Set");
                    }
                    return Messages.GetString("__certificate__");

                }
            }
            // Values that are not a FilePathName, and targets other than string, fall back to the
            // base converter.
            return base.ConvertTo(context, culture, value, destType);
        }
    }
}
