/*
 * Queries an LDAP directory for user accounts. The public methods build an LDAP filter from
 * configured patterns, with caller input escaped by EncodeAttributeValue, and pass it to a paged,
 * lazy Search that opens its own signed and sealed connection on each call. Each result entry
 * becomes a User whose Id comes from the configured GUID attribute and whose Display is the
 * entry's DN rewritten by FormatDN. Connection settings and filter patterns come from properties
 * that must be set before searching.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices.Protocols;
using System.Net;
using System.Text;
using DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Entities;

namespace DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Data.Impl
{
    internal sealed class DirectoryDao : IDirectoryDao
    {
        #region Fields
        private string _server;
        private NetworkCredential _credential;
        private string _baseDN;
        private string _autocompleteFilter;
        private string _administratorFilter;
        private string _guidAttribute;
        private string _userFilter;
        private string _searchUserFilter;
        private string _searchDepartmentFilter;
        private AuthType _authType;

        #endregion Fields

        #region Properties
        public string Server
        {
            get { return _server; }
            set { _server = value; }
        }
        public NetworkCredential Credential
        {
            get { return _credential; }
            set { _credential = value; }
        }
        public string BaseDN
        {
            get { return _baseDN; }
            set { _baseDN = value; }
        }
        public string AutoCompleteFilter
        {
            get { return _autocompleteFilter; }
            set { _autocompleteFilter = value; }
        }
        public string AdministratorFilter
        {
            get { return _administratorFilter; }
            set { _administratorFilter = value; }
        }
        public string GuidAttribute
        {
            get { return _guidAttribute; }
            set { _guidAttribute = value; }
        }
        public string UserFilter
        {
            get { return _userFilter; }
            set { _userFilter = value; }
        }
        public string SearchUserFilter
        {
            get { return _searchUserFilter; }
            set { _searchUserFilter = value; }
        }
        public string SearchDepartmentFilter
        {
            get { return _searchDepartmentFilter; }
            set { _searchDepartmentFilter = value; }
        }
        public AuthType AuthType
        {
            get { return _authType; }
            set { _authType = value; }
        }
        #endregion Properties

        #region IDirectoryDao Membres
        public System.Collections.Generic.IList<User> AutoCompleteUsers(string name)
        {
            // The escaped name fills the pattern's {0} (null becomes empty), and the result is
            // ANDed with UserFilter. With a pattern (cn={0}*) and the name a(b, the filter starts
            // (&(cn=a\28b*).
            string filter = "(&" + string.Format(AutoCompleteFilter, EncodeAttributeValue(name) ?? "") + UserFilter + ")";
            IList<User> users = Search(filter);
            return users;
        }

        public User SearchAdministrator(string name)
        {
            string filter = "(&" + string.Format(AdministratorFilter, EncodeAttributeValue(name) ?? "") + UserFilter + ")";
            IList<User> users = Search(filter);
            // Returns null both when nothing matches and when the name matches more than one user.
            if (users.Count != 1) return null;
            return users[0];
        }

        public System.Collections.Generic.IList<User> SearchUsers(UserFilter filter)
        {
            // Escaped input cannot contain *, so ** can only come from the pattern around an empty
            // value. With (cn=*{0}*) and an empty name it collapses to (cn=*). The department
            // clause is added only for a non-empty department.
            string ldapFilter = "(&" +
                string.Format(SearchUserFilter, EncodeAttributeValue(filter.Name) ?? "").Replace("**", "*") +
                (string.IsNullOrEmpty(filter.Department) ? "" : string.Format(SearchDepartmentFilter, EncodeAttributeValue(filter.Department)).Replace("**", "*"))
                    + UserFilter + ")";

            System.Collections.Generic.List<User> oRet = new System.Collections.Generic.List<User>();
            // Unlike the private Search(string), this also fetches displayname, cn and mail, and
            // caps the results at 500.
            foreach (SearchResultEntry entry in Search(ldapFilter, new string[] {GuidAttribute, "displayname", "cn", "mail"}, 500))
            {
                var objectGuidBytes = (byte[])entry.Attributes[GuidAttribute].GetValues(typeof(byte[]))[0];
                // A 16-byte value is read as a binary GUID. Any other length is decoded as UTF-8
                // text and parsed, which throws if that text is not a GUID string.
                Guid objectGuid = objectGuidBytes.Length == 16
                   ? new Guid(objectGuidBytes)
                   : new Guid(Encoding.UTF8.GetString(objectGuidBytes));
                User user = new User();
                // N format is 32 hex digits without hyphens.
                user.Id = objectGuid.ToString("N");
                user.Display = FormatDN(entry.DistinguishedName);
                user.Mail = GetAttributeValue(entry, "mail");
                // Falls back to cn when displayname is missing or has no values.
                user.Name = GetAttributeValue(entry, "displayname") ?? GetAttributeValue(entry, "cn");
                oRet.Add(user);
            }
            return oRet;
        }

        #endregion IDirectoryDao Membres

        #region Private methods
        /// <summary>
        /// Returns users with only Id and Display filled, and with no size limit, since 0 leaves
        /// SizeLimit unset.
        /// </summary>
        private IList<User> Search(string filter)
        {
            System.Collections.Generic.List<User> users = new System.Collections.Generic.List<User>();
            foreach (SearchResultEntry entry in Search(filter, new string[] { GuidAttribute }, 0))
            {
                var objectGuidBytes = (byte[])entry.Attributes[GuidAttribute].GetValues(typeof(byte[]))[0];
                Guid objectGuid = objectGuidBytes.Length == 16
                   ? new Guid(objectGuidBytes)
                   : new Guid(Encoding.UTF8.GetString(objectGuidBytes));
                User user = new User();
                user.Id = objectGuid.ToString("N");
                user.Display = FormatDN(entry.DistinguishedName);
                users.Add(user);
            }

            return users;
        }

        #endregion Private methods

        /// <summary>
        /// This is an iterator: nothing is sent until enumeration starts, and the connection is
        /// disposed when enumeration finishes or the enumerator is disposed, so each call uses a
        /// fresh connection. Pages are requested with the paged-results control until the server
        /// returns an empty cookie.
        /// </summary>
        private System.Collections.Generic.IEnumerable<SearchResultEntry> Search(string filter, string[] attributes, int sizeLimit)
        {
            var point = new LdapDirectoryIdentifier(Server);
            var credential = Credential;
            using (LdapConnection connection = new LdapConnection(point, credential, _authType))
            {
                // Uses LDAP v3, with both signing and sealing of the session.
                connection.SessionOptions.ProtocolVersion = 3;
                connection.SessionOptions.Sealing = true;
                connection.SessionOptions.Signing = true;
                SearchRequest request = new SearchRequest();
                request.DistinguishedName = BaseDN;
                request.Filter = filter;
                request.Scope = SearchScope.Subtree;
                request.Attributes.AddRange(attributes);
                if (sizeLimit > 0) request.SizeLimit = sizeLimit;
                var pageRequest = new PageResultRequestControl();
                request.Controls.Add(pageRequest);
                request.Controls.Add(new SearchOptionsControl(SearchOption.DomainScope));
                do
                {
                    SearchResponse response;
                    try
                    {
                        response = (SearchResponse)connection.SendRequest(request);
                    }
                    catch (DirectoryOperationException ex)
                    {
                        // A size-limit error still carries the entries received so far, so they
                        // are yielded as a partial result. Any other directory error is rethrown
                        // to the caller.
                        if (ex.Response != null && ex.Response.ResultCode == ResultCode.SizeLimitExceeded)
                        {
                            response = (SearchResponse)ex.Response;
                        }
                        else
                        {
                            throw;
                        }
                    }
                    foreach (SearchResultEntry entry in response.Entries) yield return entry;
                    if (response.Controls.Length > 0)
                    {
                        // The first response control is taken as the paging response. Its cookie
                        // goes back with the next request to fetch the following page.
                        var control = (PageResultResponseControl)response.Controls[0];
                        pageRequest.Cookie = control.Cookie;
                        if (pageRequest.Cookie != null && pageRequest.Cookie.Length > 0) continue;
                    }
                    break;
                }
                while (true);
            }
        }

        private static string GetAttributeValue(SearchResultEntry entry, string attributeName)
        {
            DirectoryAttribute attribute = entry.Attributes[attributeName];
            // Returns null for a missing attribute or one with no values; otherwise only the first
            // value is returned.
            if (attribute == null || attribute.Count == 0) return null;
            return (string)attribute.GetValues(typeof(string))[0];
        }

        /// <summary>
        /// Escapes the LDAP filter special characters *, (, ), backslash and NUL as a backslash and
        /// two hex digits. A builder is created only at the first special character; otherwise the
        /// input string itself is returned. Example: a*b gives a\2ab. At i = 1 the run a and \2a
        /// are appended and istart becomes 2, then the tail b is appended after the loop.
        /// </summary>
        private static string EncodeAttributeValue(string value)
        {
            if (value == null) return null;
            StringBuilder builder = null;
            int istart = 0;
            int i = 0, n = value.Length;
            while (i < n)
            {
                switch (value[i])
                {
                    case '*':
                        builder = assertBuilder(builder, value, istart, i, @"\2a");
                        istart = i + 1;
                        break;
                    case '(':
                        builder = assertBuilder(builder, value, istart, i, @"\28");
                        istart = i + 1;
                        break;
                    case ')':
                        builder = assertBuilder(builder, value, istart, i, @"\29");
                        istart = i + 1;
                        break;
                    case '\\':
                        builder = assertBuilder(builder, value, istart, i, @"\5c");
                        istart = i + 1;
                        break;
                    case '\0':
                        builder = assertBuilder(builder, value, istart, i, @"\00");
                        istart = i + 1;
                        break;
                }
                ++i;
            }
            if (builder == null) return value;
            builder.Append(value, istart, i - istart);
            return builder.ToString();
        }

        /// <summary>
        /// Appends the plain run from istart up to iend, then the escape sequence. The builder is
        /// created on first use, with a little spare room.
        /// </summary>
        private static StringBuilder assertBuilder(StringBuilder builder, string value, int istart, int iend, string special)
        {
            if (builder == null) builder = new StringBuilder(value.Length + 15);
            builder.Append(value, istart, iend - istart);
            builder.Append(special);
            return builder;
        }

        /// <summary>
        /// Rewrites a DN as its RDN values joined by separators: '.' after a value whose RDN starts
        /// with uppercase DC, '/' otherwise. Example: CN=Box\, 1,OU=Sales,DC=ex,DC=com becomes Box,
        /// 1/Sales/ex.com. Empty input gives an empty string, and if no '=' remains after the
        /// current position, the original DN is returned.
        /// </summary>
        private static string FormatDN(string dn)
        {
            if (string.IsNullOrEmpty(dn)) return string.Empty;
            StringBuilder builder = new StringBuilder(dn.Length);
            // The condition is always true; the loop ends through break or return.
            for (int i = 0; i >= 0; )
            {
                int k = dn.IndexOf('=', i);
                if (k < 0) return dn; // invalid DN
                int j = IndexOfUnescapedComma(dn, k + 1);
                if (j < 0)
                {
                    AppendUnescaped(builder, dn, k + 1, dn.Length - k - 1);
                    break;
                }
                else
                {
                    AppendUnescaped(builder, dn, k + 1, j - k - 1);
                    // The separator is chosen from the first two characters of the current RDN,
                    // compared case-sensitively.
                    builder.Append(dn[i] == 'D' && dn[i + 1] == 'C' ? '.' : '/');
                    i = j + 1;
                }
            }
            return builder.ToString();
        }

        private static int IndexOfUnescapedComma(string dn, int start)
        {
            for (int p = start; p < dn.Length; p++)
            {
                // A backslash skips the next character, so an escaped comma is not treated as a
                // separator.
                if (dn[p] == '\\') p++;
                else if (dn[p] == ',') return p;
            }
            return -1;
        }

        private static void AppendUnescaped(StringBuilder builder, string dn, int start, int count)
        {
            int end = start + count;
            for (int p = start; p < end; p++)
            {
                // Drops an escaping backslash and keeps the character after it. A backslash at the
                // very end of the range is kept.
                if (dn[p] == '\\' && p + 1 < end) p++;
                builder.Append(dn[p]);
            }
        }
    }
}
