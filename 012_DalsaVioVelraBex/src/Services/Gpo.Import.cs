using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Migration;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.AgentConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.Environment;
using DalsaVio.VelraBex.Types.UserManagement.Permissions;
using DalsaVio.VelraBex.Xslt.Migration;

namespace DalsaVio.VelraBex.Services
{
    /// <summary>
    /// Whether a policy name can be used, and why not (the characters it can't hold).
    /// </summary>
    public sealed class GpoNameValidity
    {
        public bool IsValid { get; private set; }
        public string ErrorReason { get; private set; }

        public GpoNameValidity(bool isValid, string errorReason)
        {
            IsValid = isValid;
            ErrorReason = errorReason;
        }

        public static explicit operator bool(GpoNameValidity validity)
        {
            return validity != null && validity.IsValid;
        }
    }

    /// <summary>
    /// Policy files (import, conversion of older versions), dependencies, deletion and enrollment.
    /// </summary>
    public static partial class Gpo
    {
        private static readonly Regex _invalidNameChars = new Regex("[\\\\/:*?\"<>|;]");
        private static readonly Dictionary<Guid, Tuple<XsltGpoConverter, EXsltConversionOperation>> _converters = new Dictionary<Guid, Tuple<XsltGpoConverter, EXsltConversionOperation>>();
        private static readonly Dictionary<Guid, XmlNode> _converted = new Dictionary<Guid, XmlNode>();

        /// <summary>
        /// Raised when a policy is created in the database.
        /// </summary>
        public static event EventHandler GpoAdded;

        private static void OnGpoAdded(SKGpo gpo)
        {
            GpoAdded?.Invoke(gpo, EventArgs.Empty);
        }

        public static GpoNameValidity IsGpoNameValid(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                return new GpoNameValidity(false, string.Empty);
            }
            string invalid = string.Concat(_invalidNameChars.Matches(name).Cast<Match>().Select(m => m.Value).Distinct());
            return new GpoNameValidity(invalid.Length == 0, invalid);
        }

        /// <summary>
        /// The agents' organization is the environment's enrollment Guid.
        /// </summary>
        public static bool UpdateEnrollmentGuid()
        {
            Guid enrollmentGuid;
            SKEnvironment environment = Core.Instance.CurrentEnvironment;
            if (environment == null || !StoredProcedures.GetEnrollmentGuid(Core.Instance.DatabaseConnection, environment.Guid, out enrollmentGuid))
            {
                return false;
            }
            SKAgent.OrganizationGuid = enrollmentGuid;
            return true;
        }

        /// <summary>
        /// The given policies and all the policies they depend on, down the whole tree, each once.
        /// </summary>
        public static bool FillAllChildDependencies(ICollection<SKGpoGuidVersionDatabaseInfo> gpos, out ICollection<SKGpoGuidVersionDatabaseInfo> allGpos)
        {
            allGpos = new List<SKGpoGuidVersionDatabaseInfo>();
            var pending = new Queue<SKGpoGuidVersionDatabaseInfo>(gpos);
            bool result = true;
            while (pending.Count > 0)
            {
                SKGpoGuidVersionDatabaseInfo gpo = pending.Dequeue();
                if (allGpos.Contains(gpo))
                {
                    continue;
                }
                allGpos.Add(gpo);

                ICollection<SKGpoGuidVersionDatabaseInfo> children;
                result &= StoredProcedures.ListChildGpoReferencies(Core.Instance.DatabaseConnection, gpo.Guid, out children);
                foreach (SKGpoGuidVersionDatabaseInfo child in children)
                {
                    pending.Enqueue(child);
                }
            }
            return result;
        }

        /// <summary>
        /// Whether the policy may be deleted, and the question that confirms it: a policy still
        /// linked to directory entries, or used by other policies, says so.
        /// </summary>
        public static bool BeforeDelete(SKGpo gpo, SKEnvironment environment, PermissionCollection permissions, out string deleteMessage)
        {
            deleteMessage = null;
            if (gpo == null || environment == null || permissions == null || !permissions.IsPermitted(GpoTypeToPermission(gpo.GpoType)))
            {
                return Fail("__err_gpo_delete__", gpo == null ? string.Empty : gpo.Name);
            }

            ICollection<StatementDependency> parents;
            if (!StoredProcedures.ListUpperGpoReferencies(Core.Instance.DatabaseConnection, gpo.Guid, out parents))
            {
                return Fail("__err_gpo_delete__", gpo.Name);
            }
            if (parents.Count > 0)
            {
                return Fail("__err_gpo_delete_referenced__", gpo.Name);
            }

            int linkCount = GpoLink.GetGpoLinkListForGpo(gpo).Count;
            deleteMessage = linkCount == 0
                ? Messages.FormatString("__g_gpo_confirm_delete__", gpo.Name)
                : Messages.FormatString("__g_gpo_confirm_delete_linked__", gpo.Name, linkCount);
            return true;
        }

        #region Files

        /// <summary>
        /// The DalsaVio root of a policy file: a .scep document, or the .scep at the root of a .sczp archive.
        /// </summary>
        private static XmlNode LoadPolicyRoot(FileInfo file)
        {
            if (file == null || !file.Exists)
            {
                return null;
            }
            if (string.Compare(file.Extension, ".sczp", StringComparison.OrdinalIgnoreCase) != 0)
            {
                return XmlUtils.GetDalsaVioNode(file.FullName);
            }

            using (ZipArchive zip = ZipFile.OpenRead(file.FullName))
            {
                ZipArchiveEntry entry = zip.Entries.FirstOrDefault(e => !e.FullName.Contains("/")
                    && string.Compare(Path.GetExtension(e.Name), ".scep", StringComparison.OrdinalIgnoreCase) == 0);
                if (entry == null)
                {
                    return null;
                }
                using (Stream stream = entry.Open())
                using (var buffer = new MemoryStream())
                {
                    stream.CopyTo(buffer);
                    return XmlUtils.GetDalsaVioNode(buffer.ToArray());
                }
            }
        }

        /// <summary>
        /// The type of the policy in the file (its element names the policy class) and its name.
        /// </summary>
        public static bool GetGpoTypeAndName(FileInfo file, out GpoType gpoType, out string name)
        {
            gpoType = default(GpoType);
            name = null;
            XmlNode root = LoadPolicyRoot(file);
            XmlElement element = root == null ? null : root.ChildNodes.OfType<XmlElement>().FirstOrDefault();
            if (element == null)
            {
                return false;
            }

            KeyValuePair<GpoType, Type> gpoClass = GpoClasses.FirstOrDefault(c => c.Value.Name == element.Name);
            if (gpoClass.Value == null)
            {
                return false;
            }
            gpoType = gpoClass.Key;
            name = element.GetAttribute("Name");
            return true;
        }

        /// <summary>
        /// The policy of a file of the current version (an older one is converted first, without
        /// asking); null when it can't be read.
        /// </summary>
        public static SKGpo LoadCurrentVersionGpoFromFile(FileInfo file)
        {
            GpoType gpoType;
            string name;
            if (!GetGpoTypeAndName(file, out gpoType, out name))
            {
                return null;
            }

            SKGpo gpo = CreateEmptyGpo(gpoType);
            string version = string.Empty;
            bool cancelled = true;
            XmlNode root = ImportGpo(LoadPolicyRoot(file), Guid.NewGuid(), gpoType, null, false, true, ref version, ref cancelled);
            return root != null && !cancelled && XmlUtils.LoadConfiguration(gpo, root) ? gpo : null;
        }

        /// <summary>
        /// The policy document ready to be read: as it is when of the current version, else
        /// converted (after the user agreed through showUI, when given). Null with an error when
        /// it holds a policy of another type than gpoType or can't be converted; userCancelled
        /// tells whether the user refused. With forceIdentifiers the conversion also writes the
        /// application identifiers it finds to the database.
        /// </summary>
        public static XmlNode ImportGpo(XmlNode root, Guid identifier, GpoType gpoType, ShowImportGpoUI showUI, bool forceIdentifiers, bool allowConversion,
            ref string gpoVersion, ref bool userCancelled)
        {
            _LastErrorMessage = null;
            _LastErrorSeverity = eMessageSeverity.Info;
            if (root == null)
            {
                Fail("__err_gpo_import__", string.Empty);
                return null;
            }
            XmlElement element = root.ChildNodes.OfType<XmlElement>().FirstOrDefault();
            if (element != null && GpoClasses.Any(c => c.Key != gpoType && c.Value.Name == element.Name))
            {
                Fail("__importGpoWindow_error_invalidType", string.Empty);
                return null;
            }

            EXsltConversionOperation operation = XsltConverter.IsConversionNeeded(root);
            if (operation == EXsltConversionOperation.Current)
            {
                userCancelled = false;
                return root;
            }
            if (!allowConversion)
            {
                Fail("__err_gpo_import_version__", XsltConverter.GetInputVersion(root));
                return null;
            }

            SKEnvironment environment = Core.Instance.CurrentEnvironment;
            var converter = new XsltGpoConverter(new XsltReportWriter(), Core.Instance.DatabaseConnection, environment == null ? Guid.Empty : environment.Guid, forceIdentifiers);
            _converters[identifier] = Tuple.Create(converter, operation);
            _converted.Remove(identifier);
            if (!converter.AddSource(identifier, root, operation))
            {
                Fail("__err_gpo_import__", string.Empty);
                return null;
            }
            gpoVersion = converter.GetInputVersion(identifier);

            if (showUI != null && !showUI(identifier, gpoVersion))
            {
                userCancelled = true;
                return null;
            }

            string report;
            if (!_converted.ContainsKey(identifier) && !ExecuteConversion(identifier, out report))
            {
                return null;
            }
            userCancelled = false;
            return _converted[identifier];
        }

        /// <summary>
        /// Converts the policy ImportGpo prepared under that Guid; the report tells what changed.
        /// </summary>
        public static bool ExecuteConversion(Guid identifier, out string reportContent)
        {
            reportContent = string.Empty;
            Tuple<XsltGpoConverter, EXsltConversionOperation> conversion;
            if (!_converters.TryGetValue(identifier, out conversion))
            {
                return Fail("__err_gpo_import__", string.Empty);
            }

            XmlNode converted = conversion.Item1.Convert(identifier, conversion.Item2) as XmlNode;
            reportContent = conversion.Item1.GenerateReport(identifier);
            if (converted == null)
            {
                return Fail("__err_gpo_conversion__", string.Empty);
            }
            _converted[identifier] = converted;
            return true;
        }

        #endregion
    }
}
