/*
 * Models an identifier entry that names an application by file path, by signing certificate, or by
 * both. The Path setter enforces the length limit and stores the path in lower case. The
 * Certificate setter keeps CertificateThumbprint and CertificateName in step with the assigned
 * certificate. An entry is valid when it has a valid path or any certificate; Matches,
 * AreValuesEqual and ToString build on these same properties. XML output writes the path,
 * thumbprint and name as attributes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml;

using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.Certificates;

namespace DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration
{
    public class ApplicationIdentifierPathCertEntry : ApplicationIdentifierEntry
    {
        public const int MaxPathLength = 260;

        private string _path;
        [LocalizableEnumTypeConverter(new string[] { "", "__type_path_certificate__", "__g_column_hash_identifier__" }, typeof(EIdentifierEntryType), typeof(GenericEnumTypeConverter))]
        public override EIdentifierEntryType EntryType { get { return (EIdentifierEntryType.PathCert); } }
        public override string Value { get { return ToString(); } }

        #region Properties
        [LocalizableName("path")]
        [Rank(4)]
        public string Path
        {
            get
            {
                return _path;
            }
            set
            {
                // A path over 260 characters is rejected with a localized DalsaVioException. Null
                // passes through unchanged, and anything else is lowered with the invariant
                // culture, so "C:\App\X.exe" is stored as "c:\app\x.exe".
                if(value != null && value.Length > MaxPathLength)
                {
                    throw new DalsaVioException(Messages.FormatString("__g_path_too_long__", MaxPathLength));
                }
                _path = value == null ? value : value.ToLowerInvariant();
            }
        }

        private SKCertificate _Certificate;
        public SKCertificate Certificate
        {
            get
            {
                return _Certificate;
            }
            set
            {
                _Certificate = value;
                // Setting a certificate copies its thumbprint and display text into the two string
                // properties. Setting null resets both to empty strings, so they do not keep
                // values from an earlier certificate.
                if (_Certificate != null)
                {
                    CertificateThumbprint = _Certificate.Certificate.Thumbprint;
                    CertificateName = _Certificate.ToString();
                }
                else
                {
                    CertificateThumbprint = string.Empty;
                    CertificateName = string.Empty;
                }
            }
        }

        public string CertificateThumbprint { get; set; }

        [LocalizableName("__g_column_certificate__")]
        public string CertificateName { get; set; }
        #endregion
        #region Constructors
        public ApplicationIdentifierPathCertEntry()
        {
            // Going through the Certificate setter also initializes CertificateThumbprint and
            // CertificateName to empty strings.
            Certificate = null;
            Path = string.Empty;
            IsOSProtection = false;
            Description = string.Empty;
        }

        public ApplicationIdentifierPathCertEntry(bool isOSProtection)
            : this()
        {
            IsOSProtection = isOSProtection;
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public ApplicationIdentifierPathCertEntry(ApplicationIdentifierPathCertEntry from)
        {
            Copy(from);
        }
        #endregion

        #region Methods
        public override void Copy(ApplicationIdentifierEntry from)
        {
            ApplicationIdentifierPathCertEntry othersource = from as ApplicationIdentifierPathCertEntry;

            if (othersource == null)
                throw new ArgumentException("You should copy from a ApplicationIdentifierPathCertEntry", "from");
            base.Copy(from);
            Path = othersource.Path;
            // The source's certificate instance is shared, and assigning it refreshes the
            // thumbprint and name.
            Certificate = othersource.Certificate;
        }

        public static bool IsPathValid(string path)
        {
            // A path passes only if it is non-empty, at most 260 characters long, and accepted by
            // SystemUtils.IsValidDalsavioPath with wildcards allowed. The length check comes
            // first, so an overlong path fails before that call.
            return !String.IsNullOrEmpty(path) && path.Length <= MaxPathLength && SystemUtils.IsValidDalsavioPath(path, SystemUtils.DalsavioWildcardPathType.WildcardAllowed, MaxPathLength, true);
        }

        public override string ToString()
        {
            // Example: path "c:\app\*.exe" with a certificate gives "c:\app\*.exe - " followed by
            // the certificate text. With only one of the two, the result is just that part; with
            // neither, it is an empty string.
            string str = string.Empty;

            if (!string.IsNullOrEmpty(Path))
                str += Path;
            if (Certificate != null)
            {
                if (!string.IsNullOrEmpty(str))
                    str += " - ";
                str += Certificate.ToString();
            }
            return (str);
        }

        public override bool Matches(bool safe, string searchTerm)
        {
            if (!IsValid())
                return (false);

            // OS-protection entries match only when safe is true. An empty term then matches;
            // otherwise the term is sought, ignoring case, in the description, the path and the
            // certificate text.
            return ((IsOSProtection ? safe : true)
                   && (string.IsNullOrEmpty(searchTerm)
                       || (Description.IndexOf(searchTerm, StringComparison.OrdinalIgnoreCase) != -1)
                       || (Path.IndexOf(searchTerm, StringComparison.OrdinalIgnoreCase) != -1)
                       || (Certificate != null && Certificate.ToString().IndexOf(searchTerm, StringComparison.OrdinalIgnoreCase) != -1)));
        }

        public override bool IsValid()
        {
            // A certificate alone is enough, even when the path is empty or fails IsPathValid.
            return (HasPath || HasCertificate);
        }

        public bool HasPath
        {
            get
            {
                return IsPathValid(Path);
            }
        }

        public bool HasCertificate
        {
            get
            {
                return (Certificate != null);
            }
        }

        public override void Clear()
        {
            base.Clear();
            // Clearing the certificate through its setter also empties the thumbprint and name.
            Certificate = null;
            Path = string.Empty;
        }

        public override bool AreValuesEqual(ApplicationIdentifierEntry other)
        {
            ApplicationIdentifierPathCertEntry otherEntry = other as ApplicationIdentifierPathCertEntry;

            if (otherEntry == null)
                return (false);
            // Presence of a valid path is compared first. The raw paths must then match ignoring
            // case, so two different invalid paths still make the entries unequal.
            if (HasPath != otherEntry.HasPath)
                return (false);
            if (string.Compare(Path, otherEntry.Path, StringComparison.OrdinalIgnoreCase) != 0)
                return (false);
            if (HasCertificate != otherEntry.HasCertificate)
                return (false);
            // When this entry has no certificate, the previous check has already ensured the other
            // has none either.
            if (Certificate != null && !Certificate.Equals(otherEntry.Certificate))
                return (false);
            return (base.AreValuesEqual(other));
        }


        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            base.ToXmlCallBack(sender, w);
            // Only the certificate's thumbprint and display name are written, not the certificate
            // itself.
            XmlUtils.WriteAttribute(this, "Path", Path, w);
            XmlUtils.WriteAttribute(this, "CertificateThumbprint", CertificateThumbprint, w);
            XmlUtils.WriteAttribute(this, "CertificateName", CertificateName, w);
        }

        public override ApplicationIdentifierEntry DeepCopy()
        {
            ApplicationIdentifierPathCertEntry entry = new ApplicationIdentifierPathCertEntry();

            entry.Copy(this);
            return (entry);
        }
        #endregion
    }
}
