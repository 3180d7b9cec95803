using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace DalsaVio.VelraBex.Types.Certificates
{
    /// <summary>
    /// Certificate representation
    /// </summary>
    public class SKCertificate : IEquatable<SKCertificate>, IDisposable
    {
        /// <summary>
        /// List supported X509 extensions
        /// </summary>
        private static readonly string[] SupportedX509Extensions = new[] { ".cer", ".crt", ".der", ".pem"};

        /// <summary>
        /// List supported certificate container
        /// </summary>
        private static readonly string[] SupportedCertContainer = new[] { ".p7b", ".p7c"};

        /// <summary>
        /// Inner X509Certificate2
        /// </summary>
        private X509Certificate2 _Certificate;

        /// <summary>
        /// Name of the certificate folder on distant servers.
        /// </summary>
        public const string DistantFolder = "certificates";

        /// <summary>
        /// Extension of the certificate file on distant servers.
        /// </summary>
        public const string DistantExtension = ".cer.srn";


        #region Helpers

        /// <summary>
        /// Internal method for extension validation
        /// </summary>
        /// <param name="ext">Extension filename</param>
        /// <param name="supportedValues">List of supported values</param>
        /// <returns>True if extension is accepted, false otherwise</returns>
        private static bool IsSupported(string ext, string[] supportedValues)
        {
            foreach(string _supported in supportedValues)
            {
                // The match ignores case, so ".CER" is accepted. A null extension matches nothing
                // and returns false.
                if(String.Compare(ext, _supported, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Get Extension filter for FileDialog widgets
        /// </summary>
        /// <remarks>X509 and Container supported</remarks>
        public static string ExtensionFilter
        {
            get
            {
                // For example this yields "*.cer;*.crt;*.der;*.pem;*.p7b;*.p7c", which is a single
                // pattern list that contains no description part.
                return String.Format(CultureInfo.InvariantCulture, "{0};{1}", BuildFilterString(SupportedX509Extensions), BuildFilterString(SupportedCertContainer));
            }
        }
        
        /// <summary>
        /// Build Extension filter from extensions list
        /// </summary>
        /// <param name="extensions">List of extensions</param>
        /// <returns>Extension string</returns>
        private static string BuildFilterString(string[] extensions)
        {
            StringBuilder builder = new StringBuilder();
            foreach(string _supported in extensions)
            {
                builder.AppendFormat(CultureInfo.InvariantCulture, "*{0};", _supported);
            }
            // This drops the separator left after the last pattern. An empty list gives an empty
            // string.
            return builder.ToString().TrimEnd(';');
        }

        /// <summary>
        /// Checks if the provided extension is supported (X509 formats) 
        /// </summary>
        /// <param name="ext">Extension file</param>
        /// <returns>true if extension</returns>
        public static bool IsSupportedX509Extensions(string ext)
        {
            return IsSupported(ext, SupportedX509Extensions);
        }

        /// <summary>
        /// Checks if the provided extension is supported (Containers)
        /// </summary>
        /// <param name="ext">Extension file</param>
        /// <returns>true if extension</returns>
        public static bool IsSupportedCertContainer(string ext)
        {
            return IsSupported(ext, SupportedCertContainer);
        }

        #endregion

        /// <summary>
        /// Gets the database index
        /// </summary>
        public long Index { get; private set; }

        /// <summary>
        /// Gets the certificate human readable name
        /// </summary>
        public string Description { get; set; }
        
        /// <summary>
        /// Gets the certificate
        /// </summary>
        public X509Certificate2 Certificate
        {
            get { return _Certificate; }
        }

        /// <summary>
        /// Get certificate Delivered to 
        /// </summary>
        public string DeliveredTo
        {
            // This dereferences the certificate, so it throws once the object has been disposed,
            // because Dispose sets the field to null. Issuer and Validity behave the same way.
            get { return Certificate.GetNameInfo(X509NameType.SimpleName, false); }
        }

        /// <summary>
        /// Get certificate Issuer
        /// </summary>
        public string Issuer
        {
            get { return Certificate.GetNameInfo(X509NameType.SimpleName, true); }
        }

        /// <summary>
        /// Get certificate Validity until
        /// </summary>
        public DateTime Validity 
        {
            get { return _Certificate.NotAfter; }
        }
        
        /// <summary>
        /// Creates an instance from a real certificate
        /// </summary>
        /// <param name="index">Certificate identifier</param>
        /// <param name="name">Certificate Name</param>
        /// <param name="data">Certificate blob</param>
        public SKCertificate(long index, string name, byte[] data)
        {
            Index = index;
            Description = name;
            // The blob is parsed at once, so malformed data makes the constructor throw and no
            // instance is created.
            _Certificate = new X509Certificate2(data);
        }

        /// <summary>
        /// Certificates comparer 
        /// </summary>
        /// <param name="other">Other compared object</param>
        /// <returns>Returns true if certificate thumbprints are equal</returns>
        public bool Equals(SKCertificate other)
        {
            if (other == null)
                return false;

            // Equality goes by thumbprint, not by Index or Description, so the same certificate
            // stored under two indexes counts as equal.
            return Equals(other.Certificate.Thumbprint);    
        }

        /// <summary>
        /// Certificate equality with thumbprint
        /// </summary>
        /// <param name="thumbprint">Certifate thumbprint</param>
        /// <returns>True if equals</returns>
        public bool Equals(string thumbprint)
        {
            // A null or empty thumbprint never matches, even against another certificate.
            if (String.IsNullOrEmpty(thumbprint))
                return false;

            return String.Compare(Certificate.Thumbprint, thumbprint, StringComparison.OrdinalIgnoreCase) == 0;
        }

        /// <summary>
        /// Gets the certificate description and issuer string representation
        /// </summary>
        /// <returns>String name</returns>
        public override string ToString()
        {
            if (!String.IsNullOrEmpty(Description))
            {
                return Description + " (" + Issuer + ")";
            }

            return Issuer;
        }

        /// <summary>
        /// Dispose of the object
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Internal Dispose of the object
        /// </summary>
        /// <param name="disposing">
        ///  To be called from Dispose method only.  Switch indicating that the Dispose
        /// method has as called.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the managed X509Certificate2 is released, so nothing needs to happen when this
            // runs from a finalizer.
            if (!disposing) 
                return;
            
            if (_Certificate == null) 
                return;

            _Certificate.Dispose();
            // The field is nulled so a second Dispose call returns early instead of disposing
            // again.
            _Certificate = null;
        }
    }

    /// <summary>
    /// Certificate Store representation
    /// </summary>
    public class SKCertificateStore
    {

        private readonly List<SKCertificate> _Certificates = new List<SKCertificate>();

        /// <summary>
        /// Gets the database index
        /// </summary>
        public long Index { get; set; }

        /// <summary>
        /// Gets the certificate store name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Associated environment
        /// </summary>
        public Types.Environment.SKEnvironment Environment { get; set; }

        /// <summary>
        /// Gets the certificate collection
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public List<SKCertificate> Certificates
        {
            get
            {
                return _Certificates;
            }
        }

        /// <summary>
        /// Certificate list already got from File or Database
        /// </summary>
        public bool CertificateListInitDone { get; set; }
        
        /// <summary>
        /// Find a certificate by it's thumbprint
        /// </summary>
        /// <param name="thumbprint">Certificate thrumbprint</param>
        /// <returns>Certificate or null</returns>
        public SKCertificate FindByThumbprint(string thumbprint)
        {
            // Returns the first match by case-insensitive thumbprint, or null. Duplicates are not
            // prevented because the list is exposed directly.
            return _Certificates.Find(cert => (cert.Equals(thumbprint)));
        }
    }
}
