/*
 * Turns text typed for an application file into an ApplicationFileName. ConvertFrom validates the
 * text and asks for confirmation before overwriting an entry that came from a profile. It then
 * appends ".exe" when there is no extension and prefixes "*\" or "*" unless the name is
 * drive-rooted, starts with "*" or is a special path. ValidateFileName either returns true or
 * throws DalsaVioException. It checks a list of patterns and requires a leading pipe to open one
 * of the known environment prefixes. IsSpecialPath recognizes the "|var|\" and UNC forms.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;
using System.IO;
using System.Windows.Forms;
using DalsaVio._Types;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers
{
    public class ApplicationFileNameTypeConverter : DalsaVio._Types.CustomTypeConverter
    {
        /// <summary>
        /// Accepted environment prefixes are lowercase with a trailing backslash. They are compared
        /// ordinally, so the input must be lowercased first.
        /// </summary>
        private static readonly string[] Envpath = new[] { "|programfiles|\\", "|systemdrive|\\", "|systemroot|\\", "|programfilesnative|\\" };

        /// <summary>
        /// Returns true when the buffer begins with any prefix in Envpath, for example
        /// "|systemroot|\notepad.exe".
        /// </summary>
        private static bool IsValidEnvironmentPath(string buffer)
        {
            if (buffer == null)
            {
                throw new System.ArgumentNullException("buffer");
            }

            foreach (string str in Envpath)
            {
                if (buffer.StartsWith(str, System.StringComparison.Ordinal))
                {
                    return true;
                }
            }
            return false;
        }


        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Besides string, the converter also reports that it can produce an ApplicationFileName.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }
            else if (destinationType == typeof(ApplicationFileName))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        [SuppressMessage("Microsoft.Globalization", "CA1300:SpecifyMessageBoxOptions")]
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (context == null) {
                throw new System.ArgumentNullException("context");
            }
            if (culture == null)  {
                throw new System.ArgumentNullException("culture");
            }
            if (value == null)  {
                throw new System.ArgumentNullException("value");
            }

            // A non-string or empty value skips every step and is returned unchanged.
            var valueAsString = value as string;
            if (!string.IsNullOrEmpty(valueAsString))
            {
                var fileName = valueAsString;
                if (!ValidateFileName(fileName))
                {
                    throw new DalsaVio._Types.DalsaVioException(_Localization.Messages.FormatString
                        ("Invalid Filename : {0}\\r\\n", fileName));
                }
                var appearedValue = new ApplicationFileName();
                // Reads the ApplicationName property of the edited object through TypeDescriptor.
                // The result is null when that property is missing or holds another type.
                var currentValue = TypeDescriptor.GetProperties(context.Instance)["ApplicationName"]?.GetValue(context.Instance) as ApplicationFileName;

                // The entry being edited is checked here, so the confirmation appears when it
                // came from a profile (its ApplicationName is non-empty). Answering No returns
                // the original string unchanged.
                if ((currentValue != null) && (currentValue.ApplicationName.Length != 0)
                    && (MessageBox.Show(_Localization.Messages.FormatString(
                                            _Localization.Messages.GetString(
                                                "The entry {0} comes from a profile\\r\\nEditing it without using the editor (Side button) will modify it to *\\{0}.exe\\r\\nAre you sure that you want to do this ?",
                                                true), currentValue.ApplicationName),
                                        _Localization.Messages.Instance.Company, MessageBoxButtons.YesNo,
                                        MessageBoxIcon.Exclamation,
                                        MessageBoxDefaultButton.Button2) == DialogResult.No))
                {
                    // Answering No keeps the original string and skips the rewrite.
                    return value;
                }
                appearedValue.ApplicationName = "";
                // Pipes are swapped first because .NET Framework path methods reject "|" as an
                // invalid path character, which would break names like "|systemroot|\app".
                var extension = System.IO.Path.GetExtension(fileName.Replace("|", "_"));
                var endWithAnAsterisk = fileName.EndsWith("*", System.StringComparison.Ordinal);
                // For example, "notepad" becomes "notepad.exe", while "notepad*" and "app.dll" are
                // kept as they are.
                if (((extension != null) && (extension.Length == 0)) && !endWithAnAsterisk)
                {
                    fileName = fileName + ".exe";
                }
                if (!(fileName.StartsWith("*\\", System.StringComparison.Ordinal)) &&
                    !(fileName.StartsWith("*", System.StringComparison.Ordinal)) &&
                    !ApplicationFileNameTypeConverter.IsSpecialPath(fileName)) {
                        // Only names without a drive letter at index 1 are prefixed. For example,
                        // "app.exe" becomes "*\app.exe" and "\dir\app.exe" becomes
                        // "*\dir\app.exe", while "c:\app.exe" is left alone.
                        if (!((fileName.Length >= 2) && (fileName[1] == ':')) || (fileName.Length < 2))
                        {
                            fileName = (fileName.StartsWith("\\", System.StringComparison.Ordinal) ? "*" : "*\\") + fileName;
                        }

                }

                appearedValue.ApplicationRealFileName = fileName;
                // Checks the rewritten name again. Only a thrown exception matters here, since a
                // successful call always returns true.
                ValidateFileName(appearedValue.ApplicationRealFileName);
                return appearedValue;
            }
            return value;
        }

        /// <summary>
        /// The first pattern matches names opening with "|something|\" and the second matches names
        /// opening with two backslashes followed by at least one character. For example,
        /// "\\srv\app.exe" returns true.
        /// </summary>
        public static bool IsSpecialPath(string fileName)
        {
            string[] strArray = new[] { @"^(\|.+\|)\\", @"^(\\\\).+" };
            foreach (string str in strArray)
            {
                Regex regex = new Regex(str);
                if (regex.Match(fileName).Success)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true or throws DalsaVioException with a localized message; it never returns
        /// false. Null or empty input throws.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
        internal static bool ValidateFileName(String fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new DalsaVio._Types.DalsaVioException(_Localization.Messages.FormatString(
                    _Localization.Messages.GetString("invalid fileName : {0}\\r\\nyou must type a fileName", true), fileName));
            }
            // A lone "*" is accepted before any pattern is checked.
            if (fileName == "*")
            {
                return true;
            }

            //Regular expression
            string[] regexs = new[] {"^.*[\\n]+.*", "^.*[\"/<>]+.*$", "[^\\?]\\?[^\\?]|\\?\\?\\?", "^.*[*][*].*$", @"^[^\|]+\|.*\|.*$", @"^[^\|]*\|[^\|]*$", @"^.*\|.*\|.*\|.*$"};

            // Rejects a newline, any of the characters " / < >, a single ? between two other
            // characters ("a?b") or three ?s in a row, and "**". It also rejects a pipe that is
            // not the first character, exactly one pipe, or three or more pipes. This leaves
            // exactly two pipes, starting at index 0.
            foreach (string str in regexs)
            {
                Regex regex = new Regex(str);
                if (regex.Match(fileName).Success)
                {
                    throw new DalsaVio._Types.DalsaVioException(_Localization.Messages.FormatString(
                        _Localization.Messages.GetString("invalid fileName : {0}\\r\\nyou must type a fileName", true), fileName));
                }
            }
            // A leading pipe must open a known prefix, ignoring case. "|SystemRoot|\x.exe" passes
            // and "|temp|\x.exe" throws.
            if (fileName.StartsWith("|", StringComparison.Ordinal) && !IsValidEnvironmentPath(fileName.ToLowerInvariant()))
            {
                throw new DalsaVio._Types.DalsaVioException(_Localization.Messages.FormatString(
                    _Localization.Messages.GetString("invalid fileName : {0}\\r\\nyou must type a fileName", true), fileName));
            }

            return true;
        }
    }
}
