using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Plugins;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.IO;
using System.Text.RegularExpressions;

namespace DalsaVio.VelraBex._Types.Cipher
{
    /// <summary>
    /// Defines a type converter used by {@link BaseFolder} and derivated classes to handle values containing a wildcard character at the end of the Value.
    /// </summary>
    public abstract class CipherTypeConverter : CustomTypeConverter
    {
        /// <summary>
        /// Environment paths that should be replaced
        /// </summary>
        protected static string[] _envpath = new string[] { "|mydocuments|\\", "|programfiles|\\", "|systemdrive|\\", "|systemroot|\\", "|programdata|\\", "|userprofile|\\", "|users|\\" };

        /// <summary>
        /// Environment variables that should be replaced by the Agent
        /// </summary>
        protected static string[] _envVar = new string[] { "|username|" };

        /// <summary>
        /// Determines if an environment path is Valid
        /// </summary>
        /// <param name="buffer">Path to evaluate</param>
        protected static bool IsValidEnvironmentPath(string buffer)
        {
            foreach (string s in _envpath)
            {
                // Prefix test only; a path such as "|systemroot|\windows" passes, but
                // "|systemroot|" with no backslash does not.
                if (buffer.StartsWith(s))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Determines if an environment variable is valid
        /// </summary>
        /// <param name="buffer">Variable to evaluate</param>
        protected static bool IsValidEnvironmentVar(string buffer)
        {
            string s = buffer;
            if (s.StartsWith("|"))
            {
                // Skip the leading "|token|" so only what follows the environment path is checked
                // for variables.
                s = s.Substring(s.IndexOf("|", 1) + 1);
            }

            if (s.IndexOf("|") >= 0)
            {
                // Pipes must come in pairs: an even number of split pieces means an odd number of
                // '|', so one token is left unclosed.
                if (s.Split('|').Length % 2 == 0)
                {
                    return false;
                }

                // The match is unanchored, so this only requires one "|username|" somewhere in the
                // rest of the path.
                Regex r = new Regex(@"([^\|]*\|username\|)+[^\|]*");

                if (!r.Match(s).Success)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Determines if the converter supports the conversion.
        /// </summary>
        /// <param name="sourceType">Object from which will take place the converstion.</param>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }

            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Determines if the converter can convert to the given type.
        /// </summary>
        /// <param name="destinationType">Object from wich will take place the conversion.</param>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Perform a conversion from a string.
        /// </summary>
        /// <param name="value">Value to convert from.</param>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // The base converter never parses; each concrete converter overrides ConvertFrom with
            // its own rules.
            throw new NotImplementedException(Messages.GetString("Not Implemented, call Inherited methods instead"));
        }
    }

    #region CipherExtensionTypeConverter Class

    /// <summary>
    /// Defines a type converter used in {@link LockerExtensionPolicy}		
    /// </summary>
    public sealed class CipherExtensionTypeConverter : CipherTypeConverter
    {
        /// <summary>
        /// Perform a conversion from a string.
        /// </summary>
        /// <param name="value">Value to convert from.</param>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            string filter = value as string;
            if (filter != null)
            {
                // The value is normalised to trimmed lower case before every check, so the result
                // is always lower case.
                filter = filter.Trim().ToLower();
            }

            if (filter == null || filter.Equals("*"))
            {
                throw new DalsaVioException(string.Format("{0}: {1}", Messages.GetString("Invalid Format"), value));
            }

            //valid characteres
            if (filter.IndexOf("*") > 0 || filter.EndsWith("*"))
            {
                throw new DalsaVioException(string.Format("{0}: {1}", Messages.GetString("Invalid Format"), value));
            }

            // Rejects line feeds, the characters ? " / < > |, and any two '*' in the value.
            string[] reg = new string[] { @"^.*[\n]+.*", @"^.*[?""/<>|]+.*$", @"^.*[*]+.*[*]+.*$" };

            foreach (string s in reg)
            {
                Regex r = new Regex(s);

                if (r.Match(filter).Success)
                {
                    throw new DalsaVioException(string.Format("{0}: {1}", Messages.GetString("Invalid Format"), value));
                }
            }

            // A ':' is allowed only at index 1, as in a drive letter like "c:".
            if (filter.IndexOf(":", 1) > 1)
            {
                throw new DalsaVioException(string.Format("{0}: {1}", Messages.GetString("Invalid Format"), value));
            }

            // A bare extension gets a '*' prefix, e.g. ".docx" becomes "*.docx"; values already
            // starting with '*' or holding a drive letter are returned unchanged.
            if ((filter.StartsWith("*")) || (filter.IndexOf(":") == 1))
            {
                return filter;
            }
            else
            {
                return "*" + filter;
            }
        }
    }
    #endregion

    #region CipherFolderTypeConverter
    /// <summary>
    /// Defines a type converter used in {@link CipherFolderPolicy}		
    /// </summary>
    public sealed class CipherFolderTypeConverter : CipherTypeConverter
    {
        /// <summary>
        /// Perform a conversion from a string.
        /// </summary>
        /// <param name="value">Value to convert from.</param>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            string filter = value as string;
            if (filter != null)
            {
                filter = filter.Trim().ToLower();
            }

            if (filter == null || filter.Equals("*"))
            {
                throw new DalsaVioException(string.Format("{0}: {1}", Messages.GetString("Invalid Format"), value));
            }

            // Rejects double backslashes, line feeds, ? " / < >, and "*:" at the start; '|' is
            // allowed here because it marks environment tokens.
            string[] reg = new string[] { @"\\\\", @"^.*[\n]+.*", @"^.*[?""/<>]+.*$", @"^\*:.*$" };

            foreach (string s in reg)
            {
                Regex r = new Regex(s);

                if (r.Match(filter).Success)
                {
                    throw new DalsaVioException(string.Format("{0}: {1}", Messages.GetString("Invalid Format"), value));
                }
            }

            // A value starting with '|' must begin with one of the known environment paths.
            if (filter.StartsWith("|") && !IsValidEnvironmentPath(filter.ToLower()))
            {
                throw new DalsaVioException(string.Format("{0}: {1}", Messages.GetString("Invalid Format"), value));
            }

            // Every folder must start with an environment token, a drive letter ("x:") or '*'.
            if ((!filter.StartsWith("|")) && (filter.IndexOf(":") != 1) && (!filter.StartsWith("*")))
            {
                throw new DalsaVioException(string.Format("{0}: {1}", Messages.GetString("Invalid Format"), value));
            }

            if (!IsValidEnvironmentVar(filter))
            {
                throw new DalsaVioException(string.Format("{0}: {1}", Messages.GetString("Invalid Format"), value));
            }

            // A single '*' is accepted but "**" is rejected anywhere in the path.
            if (filter.IndexOf("**") >= 0)
            {
                throw new DalsaVioException(string.Format("{0}: {1}", Messages.GetString("Invalid Format"), value));
            }

            return filter;
        }
    }
    #endregion

    /// <summary>
    /// Collection of encryption policy statements whose element type is CipherPolicyBase.
    /// </summary>
    public class CipherPolicyCollection : skStatementCollection
    {
        public override Type Type
        {
            get { return typeof(CipherPolicyBase); }
        }

    }
}
