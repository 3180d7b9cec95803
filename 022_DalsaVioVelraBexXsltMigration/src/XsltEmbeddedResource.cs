using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using DalsaVio.VelraBex.Xslt.Migration.Loaders;

namespace DalsaVio.VelraBex.Xslt.Migration
{
    /// <summary>
    /// This class allow to load the XSLT file from embedded resource.
    /// </summary>
    static internal class XsltEmbeddedResource
    {
        /// <summary>
        /// Resource that is used to find the XSLT file.
        /// The key is the policy type, the value is the resource name format that will be
        /// used to locate and load the XSLT file.
        /// </summary>
        static private readonly Dictionary<XsltSourceType, string> _xsltResources = new Dictionary<XsltSourceType, string>()
        {
            { XsltSourceType.ActionPolicy, "xslt.{0}_action.xslt" }, 
            { XsltSourceType.AgentPolicy, "xslt.{0}_agent.xslt" }, 
            { XsltSourceType.CipherPolicy, "xslt.{0}_cipher.xslt" }, 
            { XsltSourceType.ScriptPolicy, "xslt.{0}_script.xslt" }, 
            { XsltSourceType.SecurityPolicy, "xslt.{0}_security.xslt" },
            { XsltSourceType.ServerPolicy, "xslt.{0}_server.xslt" }, 
            { XsltSourceType.TestPolicy, "xslt.{0}_test.xslt" }
        };

        /// <summary>
        /// Resolver object is used in this class instead of embedded resource in order
        /// to allow any extension to be managed.
        /// </summary>
        static private EmbeddedResourceXsltResolver _resolver = new EmbeddedResourceXsltResolver();

        /// <summary>
        /// This is the local cache for XSLT data. It prevent the file for being reload.
        /// </summary>
        static private readonly Dictionary<string, XslCompiledTransform> _xsltTransforms = new Dictionary<string, XslCompiledTransform>();

        /// <summary>
        /// Gets the XSLT transform.
        /// </summary>
        /// <param name="operation">The operation embedded in the requested transform name.</param>
        /// <param name="type">The type of the policy</param>
        /// <returns>Returns the transform, or null if it could not be found.</returns>
        static public XslCompiledTransform GetXslTransform(EXsltConversionOperation operation, XsltSourceType type)
        {
            // Null is returned for Current or for a type that has no entry in the table.
            string fullPath = GetAssemblyPath(operation, type);
            return ((string.IsNullOrEmpty(fullPath)) ? null : Load(fullPath));
        }

        /// <summary>
        /// Gets the assembly path.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>Returns the resource name corresponding to the policy type</returns>
        static private string GetAssemblyPath(EXsltConversionOperation operation, XsltSourceType type)
        {
            // The operation name is inserted as text, for example From70To72 with ScriptPolicy
            // gives "xslt.From70To72_script.xslt", so renaming an enum value also changes the
            // resource name it needs.
            return ((operation == EXsltConversionOperation.Current || !_xsltResources.ContainsKey(type)) ? null : string.Format(CultureInfo.InvariantCulture,  _xsltResources[type], operation));
        }

        /// <summary>
        /// Loads the embedded resource and try to create a XSLT object in order to operate a tranform.
        /// </summary>
        /// <param name="assemblyPath">The XSLT file name</param>
        /// <returns>Returns a XSLT object used to operate a tranform.</returns>
        static private XslCompiledTransform Load(string assemblyPath)
        {
            XslCompiledTransform result = null;

            // The cache is a plain static dictionary with no locking, so loading from several
            // threads at once is not covered by this code.
            if (!_xsltTransforms.TryGetValue(assemblyPath, out result))
            {
                Stream stream = null;

                try
                {
                    stream = EmbeddedResourceXsltResolver.GetXsltStream(assemblyPath);
                    // A missing resource is not cached, so it is searched for again on every call.
                    if (stream != null)
                    {
                        result = new XslCompiledTransform();
                        // The resolver finds imports and includes inside the stylesheet among the
                        // embedded resources.
                        result.Load(XmlReader.Create(stream), null, _resolver);
                        _xsltTransforms[assemblyPath] = result;
                    }
                }
                // exceptions are converted into transform failure
                catch (XmlException) { result = null; }
                catch (ArgumentException) { result = null; }
                catch (FileNotFoundException) { result = null; }
                finally
                {
                    if(stream != null)
                    {
                        stream.Close();
                    }
                }
            }
            return result;
        }
    }
}
