using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace DalsaVio.Utils.ActiveDirectory
{
    /// <summary>
    /// Helpers that split a distinguished name with the native wldap32 parser and rebuild its parts
    /// as a parent DN, a DC-only DN, a canonical name or a dotted name.
    /// </summary>
    public static class ActiveDirectoryUtils
    {
        #region Native methods

        /// <summary>
        /// ldap_explode_dn returns a null-terminated array of string pointers that must be released
        /// with ldap_value_free.
        /// </summary>
        [DllImport(@"wldap32.dll", EntryPoint = @"ldap_explode_dn", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr ldap_explode_dn(string dn, int notypes);

        [DllImport(@"wldap32.dll", EntryPoint = @"ldap_value_free", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint ldap_value_free(IntPtr ptr);

        #endregion Native methods

        /// <summary>
        /// Each escapable DN character gets a random GUID token per process, so a token cannot
        /// collide with real text and the escapes survive the native split.
        /// </summary>
        private static readonly Dictionary<char, string> SpecialCharacters = new Dictionary<char, string>() {
            {',', Guid.NewGuid().ToString()},
            {'+', Guid.NewGuid().ToString()},
            {'"', Guid.NewGuid().ToString()},
            {'/', Guid.NewGuid().ToString()},
            {'<', Guid.NewGuid().ToString()},
            {'>', Guid.NewGuid().ToString()},
            {';', Guid.NewGuid().ToString()},
            {'=', Guid.NewGuid().ToString()},
            {'#', Guid.NewGuid().ToString()},
            {' ', Guid.NewGuid().ToString()},
            {'\\', Guid.NewGuid().ToString()},
            {'\n', Guid.NewGuid().ToString()},
            {'\r', Guid.NewGuid().ToString()},
        };

        /// <summary>
        /// With undo false, each backslash escape such as "\," becomes its token; with undo true,
        /// each token becomes the bare character, without the backslash.
        /// </summary>
        private static string SwitchSpecialCharacters(bool undo, string value)
        {
            string result = value;
            if (!undo)
            {
                // The order of the Dictionary enumeration matters: the "\\" pair comes after ",",
                // so in "\\," the escaped comma is replaced before the escaped backslash is.
                foreach (KeyValuePair<char, string> kvp in SpecialCharacters)
                {
                    string sc = "\\" + kvp.Key;
                    if (result.Contains(sc))
                    {
                        result = result.Replace(sc, kvp.Value);
                    }
                }
            }
            else
            {
                // The restore writes the bare character only, so an escaped comma comes back as an
                // unescaped comma.
                result = RestoreSpecialCharacters(value, string.Empty);
            }

            return result;
        }

        /// <summary>
        /// Turns each token back into its character preceded by escape: a backslash keeps the
        /// result a valid DN, an empty escape gives the bare character.
        /// </summary>
        private static string RestoreSpecialCharacters(string value, string escape)
        {
            string result = value;
            foreach (KeyValuePair<char, string> kvp in SpecialCharacters)
            {
                result = result.Replace(kvp.Value, escape + kvp.Key);
            }
            return result;
        }

        /// <summary>
        /// Parses a ADS dn in an array of dn hierarchy from the most deep to the top level
        /// </summary>
        /// <param name="value">A distinguished name in the form "OU=Financing,DC=DomU1,DC=Dalsavio,DC=COM"</param>
        /// <returns>An array of dn in the order "{OU=Financing}", "{DC=DomU1}", "{DC=Dalsavio}", "{DC=COM}"</returns>
        public static string[] ParseDN(string value)
        {
            // Null, empty and whitespace input all give null, so callers must check for null
            // rather than an empty array.
            if (string.IsNullOrWhiteSpace(value))
            {
                return null;
            }

            try
            {
                // Explodes the string and returns us
                // an array with the components.
                IntPtr components = ldap_explode_dn(value, 0);

                // If all goes well, we get an
                // array -  with each value
                // of the array being an IntPtr
                // to an UNICODE string.
                if (components == IntPtr.Zero)
                {
                    return null;
                }
                // The pointer array is walked entry by entry until the null terminator.
                IntPtr pComponents = components;
                IntPtr pValue = Marshal.ReadIntPtr(pComponents);

                List<string> result = new List<string>();
                // The do/while reads the first entry before its test, so a non-null array whose
                // first entry is already null would still add one string from a null pointer.
                do
                {
                    string val = Marshal.PtrToStringAuto(pValue);

                    result.Add(val);

                    // The cursor advances by IntPtr.Size, so the loop works for both 32-bit and
                    // 64-bit processes.
                    pComponents = new IntPtr(pComponents.ToInt64() + IntPtr.Size);
                    pValue = Marshal.ReadIntPtr(pComponents);
                } while (!(pValue == IntPtr.Zero));

                // Remember to free the memory allocated
                // by the ldap_explode_dn function.
                // No LDAP API function allocates any internal
                // memory except for ldap_explode_dn,
                // so only ldap_value_free is required.
                ldap_value_free(components);
                return result.ToArray();
            }
            catch (AccessViolationException exp)
            {
                // An access violation is turned into a null result, and the native array is not
                // freed on that path.
                System.Diagnostics.Debug.WriteLine("Parameter DN '" + value + "' is invalid." + exp);
                return null;
            }
        }

        /// <summary>
        /// Extracts the domain name from the forest name part of the DN
        /// </summary>
        /// <param name="distinguishedName">The DN to analyse</param>
        /// <returns>The FQDN to which this DN belongs to</returns>
        public static string ExtractFullDomainNameFromDN(string distinguishedName)
        {
            // "DC=Example,DC=COM" gives "example.com". Labels are lowercased, and every non-DC
            // component is ignored.
            if (string.IsNullOrEmpty(distinguishedName))
            {
                return string.Empty;
            }
            string result = string.Empty;
            const string pattern = "dc=";
            string[] dns = ParseDN(distinguishedName);
            if (dns == null)
            {
                return string.Empty;
            }
            foreach (string dn in dns)
            {
                // The lowercased prefix "dc=" is removed from the lowercased component. Replace
                // removes every "dc=" it finds, so one inside a value is removed too.
                if (dn.ToLowerInvariant().StartsWith(pattern))
                {
                    result += dn.ToLowerInvariant().Replace(pattern, "") + ".";
                }
            }
            // The trailing dot added after the last label is removed; a DN with no DC part gives
            // an empty string.
            return string.IsNullOrWhiteSpace(result) ? string.Empty : result.Remove(result.Length - 1, 1);
        }

        /// <summary>
        /// Returns the DN of the parent it exists
        /// </summary>
        /// <param name="distinguishedName">The DN to analyse</param>
        /// <returns>The DN of the parent or an empty string if no parent exists</returns>
        public static string GetParentDN(string distinguishedName)
        {
            if (string.IsNullOrEmpty(distinguishedName))
            {
                return string.Empty;
            }
            // Escapes are turned into tokens first, so an escaped comma inside a value does not
            // split a component.
            string[] dns = ParseDN(SwitchSpecialCharacters(false, distinguishedName));
            if (dns == null)
            {
                return string.Empty;
            }
            // A DN made only of DC components is treated as a domain root and has no parent.
            if (dns.Count(dn => dn.ToLowerInvariant().StartsWith("dc=")) == dns.Length)
            {
                return string.Empty;
            }
            StringBuilder parentDN = new StringBuilder();
            // The first, deepest component is dropped. "CN=A,OU=B,DC=X" gives "OU=B,DC=X".
            for (int index = 1; index < dns.Length; ++index)
            {
                parentDN.Append(dns[index]);
                if (index < dns.Length - 1)
                {
                    parentDN.Append(",");
                }
            }

            return RestoreSpecialCharacters(parentDN.ToString(), "\\");
        }

        /// <summary>
        /// Extracts the DC fields from a DN and concatenate them to make a valid string
        /// </summary>
        /// <param name="distinguishedName">The DN to analyse</param>
        /// <returns>A valid distinguishedName containing solely the DC part of the provided distinguishedName</returns>
        public static string ExtractDCFieldsFromDN(string distinguishedName)
        {
            if (string.IsNullOrEmpty(distinguishedName))
            {
                return string.Empty;
            }
            StringBuilder builder = new StringBuilder();
            string[] dns = ParseDN(SwitchSpecialCharacters(false, distinguishedName));
            if (dns == null)
            {
                return string.Empty;
            }
            foreach (string dn in dns)
            {
                // Contains, unlike StartsWith, also matches a component such as "OU=adc=x".
                if (dn.ToLowerInvariant().Contains("dc="))
                {
                    if (builder.Length != 0)
                    {
                        builder.Append(",");
                    }
                    builder.Append(dn);
                }
            }
            return RestoreSpecialCharacters(builder.ToString(), "\\");
        }

        /// <summary>
        /// Converts a distinguishedName to CN format
        /// </summary>
        /// <param name="value">The DN to convert to CN format</param>
        /// <returns>A valid CN string from the provided value</returns>
        /// <exception cref="ArgumentException">A or more of the DN components are empty</exception>
        public static string ConvertDnToCanonical(string value)
        {
            // Input without any '=' cannot be a DN, so an empty string is returned before the
            // native call.
            if (string.IsNullOrEmpty(value) || value.IndexOf('=') == -1)
            {
                return string.Empty;
            }
            string domain = string.Empty, canonical = string.Empty;

            string[] components = ParseDN(SwitchSpecialCharacters(false, value));
            if (components == null)
            {
                return string.Empty;
            }

            foreach (string s in components)
            {
                // if is not DC, it's sth in the domain
                if (!s.ToLowerInvariant().Contains("dc="))
                {
                    // Each non-DC value is prepended, so the order is reversed from leaf-first to
                    // root-first. "CN=U,OU=S,DC=a,DC=b" gives "a.b/S/U".
                    canonical = canonical.Insert(0, @"/" + s.Remove(0, s.IndexOf('=') + 1));
                }
                else
                {
                    // domain component
                    domain += s.Remove(0, s.IndexOf('=') + 1) + ".";
                }
            }
            // A DN without DC components has no domain root and throws instead of returning an
            // empty string.
            if (string.IsNullOrEmpty(domain))
            {
                throw new ArgumentException();
            }
            canonical = domain.Remove(domain.Length - 1, 1) + canonical;
            return SwitchSpecialCharacters(true, canonical);
        }

        /// <summary>
        /// Converts a distinguishedName to FQDN format
        /// </summary>
        /// <param name="value">The DN to convert to FQDN format</param>
        /// <returns>A valid FQDN string from the provided value</returns>
        /// <exception cref="ArgumentException">A or more of the DN components are empty</exception>
        public static string ConvertDnToFullyQualified(string value)
        {
            if (string.IsNullOrEmpty(value) || value.IndexOf('=') == -1)
            {
                return string.Empty;
            }
            string fqdn = string.Empty;

            string[] components = ParseDN(SwitchSpecialCharacters(false, value));
            if (components == null)
            {
                return string.Empty;
            }
            foreach (string s in components)
            {
                // All component values are joined with dots whatever their type, so
                // "CN=h,DC=a,DC=b" gives "h.a.b".
                fqdn += s.Remove(0, s.IndexOf('=') + 1) + ".";
            }
            // The fqdn is never empty here, because ParseDN returns null or at least one component
            // and each one adds a dot.
            if (string.IsNullOrEmpty(fqdn))
            {
                throw new ArgumentException();
            }
            fqdn = fqdn.Remove(fqdn.Length - 1, 1);
            return SwitchSpecialCharacters(true, fqdn);
        }
    }
}
