using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Xml;

namespace DalsaVio.VelraBex.Xslt.Migration.Loaders
{
    /// <summary>
    /// XSLT resolver used to get the transform from embedded resource instead of outside of
    /// the managed assembly.
    /// </summary>
    public class EmbeddedResourceXsltResolver : XmlResolver
    {
        /// <summary>
        /// Contains the credentials to use to retrieve the URI specified in ResolveUri method.
        /// Setting credentials is not supported.
        /// </summary>
        public override ICredentials Credentials
        {
            // Credentials cannot be set because resources are read from this assembly, never over
            // the network.
            set { throw new NotSupportedException(); }
        }
        /// <summary>
        /// Resolves any URI back with tdb:
        /// </summary>
        /// <param name="baseUri">The base URI.</param>
        /// <param name="relativeUri">The current URI.</param>
        /// <returns>The URI obtained by combining the 2 previous URIs.</returns>
        public override Uri ResolveUri(Uri baseUri, string relativeUri)
        {
            // The base URI is dropped, so an import or include always resolves to "tdb:" plus its
            // relative text, whatever folder it names.
            return new Uri("tdb:" + relativeUri);
        }
        /// <summary>
        /// Gets the XSLT from embedded resource. This function do not use the absoluteUri since
        /// the import or include should be managed like it was. The absoluteUri parameter is only
        /// used to get the file name without path and extension.
        /// </summary>
        /// <param name="absoluteUri">The entered absolute uri</param>
        /// <param name="ofObjectToReturn">Not in use.</param>
        public override object GetEntity(Uri absoluteUri, string role, Type ofObjectToReturn)
        {
            if (absoluteUri != null && !string.IsNullOrEmpty(absoluteUri.LocalPath))
            {
                // Only the local path is used; its final segment must match the tail of a manifest
                // resource name.
                Stream stream = GetXsltStream(absoluteUri.LocalPath);
                if (stream != null)
                {
                    // The stream is rewound before reading so the reader starts at the first byte.
                    stream.Position = 0;
                    return XmlReader.Create(new StreamReader(stream), null, absoluteUri.LocalPath);
                }
            }
            // Thrown when the URI is null, its local path is empty, or no resource name matches,
            // so an unresolved import fails the whole transform load.
            throw new FileNotFoundException("Did not find Xslt as Embedded Resource.");
        }
        /// <summary>
        /// Gets the stream corresponding to the XSLT in embedded resources.
        /// </summary>
        /// <param name="localPathIn">The filename and extension of the resource</param>
        /// <returns>Return the stream if the resource name fit the requested one.
        /// Otherwise, return null.</returns>
        public static Stream GetXsltStream(string localPathIn)
        {
            Assembly currentAssembly = Assembly.GetExecutingAssembly();

            // The leading dot stops a partial name match: ".a_action.xslt" matches
            // "Ns.xslt.a_action.xslt" but not "Ns.xslt.xa_action.xslt".
            localPathIn = "." + localPathIn;   // prepend dot separator
            foreach (string resourceName in currentAssembly.GetManifestResourceNames())
            {
                // The first match in manifest order wins, so two resources with the same tail are
                // ambiguous.
                if (resourceName.EndsWith(localPathIn, StringComparison.Ordinal))
                {
                    return currentAssembly.GetManifestResourceStream(resourceName);
                }
            }
            return null;
        }
    }
}
