using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;

namespace DalsaVio.VelraBex.Xslt.Migration
{
    /// <summary>
    /// This exception is raised if a Xslt transform encounter an error.
    /// </summary>
    [Serializable]
    public class XsltTransformException : XsltException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XsltTransformException"/> class with serialized data.
        /// </summary>
        /// <param name="info">The <see cref="System.Runtime.Serialization.SerializationInfo" /> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="System.Runtime.Serialization.StreamingContext" /> that contains contextual information about the source or destination.</param>
        protected XsltTransformException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)  : base(info,context)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XsltTransformException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception, or a null value if no inner exception is specified.</param>
        public XsltTransformException(string message, Exception innerException)
            : base(message, innerException)
        {

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="XsltTransformException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        public XsltTransformException(string message)
            : base(message)
        {

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="XsltTransformException"/> class.
        /// </summary>
        public XsltTransformException()
            : base()
        {

        }
    }


    /// <summary>
    /// This class manage an unique instance of XsltMessage.
    /// A single instance of this class must be used for all the policies of the same version.
    /// </summary>
    public class XsltConverter
    {
        /// <summary>
        /// This is a list of working policy for XSLT conversion operation
        /// </summary>
        private readonly Dictionary<Guid, XsltSource> _sources = new Dictionary<Guid, XsltSource>();
        
        /// <summary>
        /// This is an XsltArgumentList argument which contains global variables that wont change during conversion
        /// like directories paths.
        /// </summary>
        private XsltArgumentList _argList = new XsltArgumentList();

        /// <summary>
        /// Contains the policy source that is currently under conversion
        /// </summary>
        private XsltSource _capturedSource;

        /// <summary>
        /// Contains the reporter that generates the report of messages
        /// </summary>
        private IXsltReporter _reporter;

        /// <summary>
        /// Gets the post transform operations to perform for this source.
        /// </summary>
        /// <value>The post transform operations.</value>
        protected MigrationOperations PostTransformOperations
        {
            get;
            private set;
        }

        /// <summary>
        /// Name of the root node.
        /// </summary>
        private const string _rootName = "DalsaVio";

        /// <summary>
        /// Name of the version attribute equal to console keyword because
        /// this attribute has different official name depending of the older
        /// policies.
        /// </summary>
        private const string _versionAttributeName = "Console";

        /// <summary>
        /// Initializes a new instance of the <see cref="XsltConverter"/> class.
        /// </summary>
        /// <param name="reporterInOpt">The reporter in opt.</param>
        public XsltConverter(IXsltReporter reporterInOpt)
        {
            _reporter = reporterInOpt;
            // One argument list is shared by every conversion, so its message callback sends
            // messages to whichever source _capturedSource names at that moment.
            _argList.XsltMessageEncountered += MessageCallBack;
            PostTransformOperations = new MigrationOperations();
        }
        /// <summary>
        /// Adds a policy to the list of policies to convert.
        /// </summary>
        /// <param name="valueIn">User value that could be used in the defined callbacks.</param>
        /// <param name="dalsaVioNodeIn">The policy xml node</param>
        /// <returns>Return true if succeed, otherwise false</returns>
        public bool AddSource(Guid valueIn, IXPathNavigable dalsaVioNodeIn)
        {
            // The starting step comes from the policy's version attribute, so a missing attribute
            // starts at FromLegacyTo70.
            return AddSource(valueIn, dalsaVioNodeIn, IsConversionNeeded(dalsaVioNodeIn));
        }

        /// <summary>
        /// Adds a policy to the list of policies to convert.
        /// </summary>
        /// <param name="valueIn">User value that could be used in the defined callbacks.</param>
        /// <param name="dalsaVioNodeIn">The policy xml node</param>
        /// <param name="operation">The desired operation</param>
        /// <returns>Return true if succeed, otherwise false</returns>
        public bool AddSource(Guid valueIn, IXPathNavigable dalsaVioNodeIn, EXsltConversionOperation operation)
        {
            XmlNode node = dalsaVioNodeIn as XmlNode;

            // Only the root element of a document is accepted; a document node or a nested element
            // returns false.
            if (node != null && node.Name == _rootName && node.OwnerDocument != null)
            {
                // Dictionary.Add throws ArgumentException when the same key is added twice.
                _sources.Add(valueIn, new XsltSource(node.OwnerDocument, operation));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Converts all the policies configured with AddSource function.
        /// </summary>
        /// <param name="operation">The desired operation</param>
        /// <param name="onConvertDelegate">Callback that have to be raised when the policy has been converted.</param>
        /// <param name="onConversionFailureDelegate">Callback that have to be raised if the policy conversion failure.</param>
        /// <returns>Returns the number of processed policies</returns>
        public int ConvertAll(EXsltConversionOperation operation, OnPolicyConverted onConvertDelegate, OnPolicyConversionFailure onConversionFailureDelegate)
        {
            int index = 0;

            long totalCount = _sources.Count;
            XsltSource captured = null;
            // Current (None) means no transform is left to run, so nothing is processed.
            if (operation == EXsltConversionOperation.Current)
            {
                return 0;
            }

            foreach (KeyValuePair<Guid, XsltSource> item in _sources)
            {
                try
                {
                    captured = item.Value;
                    // The same starting operation is used for every source, whatever each one's
                    // own version is.
                    if (captured != null)
                    {
                        if (Convert(captured, operation) != null)
                        {
                            if (onConvertDelegate != null)
                            {
                                onConvertDelegate(new XsltConversion(captured.Output, captured.SourceType, item.Key, operation), index, totalCount);
                            }
                        }
                    }
                }
                catch (XsltTransformException)
                {
                    if (onConversionFailureDelegate != null)
                    {
                        onConversionFailureDelegate(item.Key, index, totalCount);
                    }
                }
                finally
                {
                    // The index advances on success, failure and skip alike, so the return value
                    // is the count of sources visited.
                    ++index;
                }
            }
            return index;
        }

        /// <summary>
        /// Converts only one policy that has been set with AddSource function.
        /// </summary>
        /// <param name="valueIn">The policy identifier.</param>
        /// <param name="operation">The desired operation</param>
        /// <returns>The transformed data if the conversion succeed, otherwise null.</returns>
        public IXPathNavigable Convert(Guid valueIn, EXsltConversionOperation operation)
        {
            if (_sources.ContainsKey(valueIn))
            {
                XsltSource targetSrc = _sources[valueIn];
                if (targetSrc != null)
                {
                    return Convert(targetSrc, operation);
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the collection of generated messages, this should be called after a conversion.
        /// </summary>
        /// <param name="valueIn">Policy identifier</param>
        /// <returns>Returns a collection of the generated messages</returns>
        public ICollection<XsltMessage> GetMessages(Guid valueIn)
        {
            if (_sources.ContainsKey(valueIn))
            {
                XsltSource targetSrc = _sources[valueIn];
                if (targetSrc != null)
                {
                    return targetSrc.Messages;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the version of the source data. This should be called after AddSource operation.
        /// </summary>
        /// <param name="valueIn">Policy identifier</param>
        /// <returns>The version of the policy.</returns>
        public string GetInputVersion(Guid valueIn)
        {
            if (_sources.ContainsKey(valueIn))
            {
                XsltSource targetSrc = _sources[valueIn];
                if (targetSrc != null)
                {
                    return targetSrc.InputVersion;
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// Generates a report of the modified policy.
        /// </summary>
        /// <param name="valueIn">Policy identifier.</param>
        /// <returns>Returns The report string</returns>
        public string GenerateReport(Guid valueIn)
        {
            if (_reporter != null)
            {
                if (_sources.ContainsKey(valueIn))
                {
                    XsltSource targetSrc = _sources[valueIn];
                    if (targetSrc != null)
                    {
                        // Trailing CR and LF are removed so callers can add their own line breaks.
                        return targetSrc.GenerateReport(_reporter).TrimEnd('\r', '\n');
                    }
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// Converts the input source.
        /// </summary>
        /// <param name="sourceInOut">The policy source that need to be converted.</param>
        /// <returns>Returns the converted XML data</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private IXPathNavigable Convert(XsltSource sourceInOut, EXsltConversionOperation operation)
        {
            if (sourceInOut != null && _argList != null)
            {
                using (MemoryStream memStream = new MemoryStream())
                {
                    try
                    {
                        XslCompiledTransform xsltTransform = null;
                        XmlDocument data = null;
                        XmlNode outData = null;
                        // Set before the transforms run so that xsl:message output is stored with
                        // this source.
                        _capturedSource = sourceInOut;

                        data = sourceInOut.Input as XmlDocument;

                        if (data == null)
                        {
                            throw new InvalidOperationException("The input data is not an XML document");
                        }

                        // Steps run in enum order, so starting at FromLegacyTo70 runs that step
                        // and then From70To72, with each output feeding the next input.
                        for (EXsltConversionOperation testedOp = operation; testedOp < EXsltConversionOperation.Current; ++testedOp)
                        {
                            xsltTransform = GetTransformObject(sourceInOut.SourceType, testedOp);

                            if (xsltTransform != null)
                            {
                                // Output goes to a memory stream that is parsed again into a new
                                // document for the next step.
                                xsltTransform.Transform(data, _argList, memStream);
                                PerformPostTransform(memStream, sourceInOut, testedOp);
                            }
                            else
                            {
                                // The XSLT transform is not modified (not version dependent)
                                PerformPostTransform(data, sourceInOut, testedOp);
                            }

                            // Output is the root node of the step's result; if that result has no
                            // root element, Output is null and the next line throws, which is
                            // reported as a conversion failure.
                            outData = sourceInOut.Output as XmlNode;
                            data = outData.OwnerDocument;
                        }
                        // Left unchanged when an exception is thrown, so it can still point to the
                        // failed source until the next conversion.
                        _capturedSource = null;
                        return outData;
                    }
                    catch (Exception ex)
                    {
                        // Always throws for a non-null exception, so the return below is reached
                        // only when the source or argument list is null.
                        ThrowConversionException(sourceInOut, ex);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Perform the post transform operation.
        /// </summary>
        /// <param name="operations">The operations to perform</param>
        /// <param name="node">The node that need to be tested.</param>
        /// <returns>Returns true if at least one call back function has been called.</returns>
        protected static bool PerformOperations(MigrationOperations operations, IXPathNavigable node)
        {
            if (operations == null)
            {
                throw new ArgumentNullException("operations");
            }
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            // The node's type is looked up with the table for its own version, not for the step
            // being run.
            EXsltConversionOperation convOp = IsConversionNeeded(node);

            // test the type of document
            XsltSourceType type = XsltSource.GetPolicyType(node, convOp);
            if (type == XsltSourceType.Invalid)
            {
                throw new InvalidOperationException();
            }

            return PerformOperations(operations, node, type, convOp);
        }

        /// <summary>
        /// Perform the post transform operation.
        /// </summary>
        /// <param name="operations">The operations to perform</param>
        /// <param name="node">The node that need to be tested.</param>
        /// <param name="sourceType">The type of the policy for the source.</param>
        /// <param name="operation">The desired operation</param>
        /// <returns>
        /// Returns true if at least one call back function has been called.
        /// </returns>
        protected static bool PerformOperations(MigrationOperations operations, IXPathNavigable node, XsltSourceType sourceType, EXsltConversionOperation operation)
        {
            XmlDocument xmlDoc;

            if (operations == null)
            {
                throw new ArgumentNullException("operations");
            }
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }
            XmlNode xmlNode = node as XmlNode;

            if (xmlNode == null)
            {
                throw new InvalidCastException();
            }

            // A node with no owner document must be the document itself, so the cast is valid.
            xmlDoc = (xmlNode.OwnerDocument == null) ? (XmlDocument)xmlNode : xmlNode.OwnerDocument;

            return (operations.Perform(xmlDoc, sourceType, operation) != null);
        }

        /// <summary>
        /// Performs post transform operations.
        /// </summary>
        /// <param name="streamIn">The stream of transformed data.</param>
        /// <param name="sourceInOut">The source.</param>
        private void PerformPostTransform(Stream streamIn, XsltSource sourceInOut, EXsltConversionOperation operation)
        {
            XmlNode input = sourceInOut.Input as XmlNode;
            if (input == null)
            {
                throw new InvalidCastException();
            }

            // An empty stream means the transform wrote nothing; no post transform runs and Output
            // keeps its earlier value.
            if (streamIn != null &&
                streamIn.Length > 0 &&
                !string.IsNullOrEmpty(input.Name))
            {
                XmlDocument xmlDoc = new XmlDocument();

                streamIn.Position = 0;
                xmlDoc.Load(streamIn);
                PerformPostTransform(xmlDoc, sourceInOut, operation);
                // The stream is emptied after each step so the next transform does not append to
                // the previous output.
                streamIn.SetLength(0);
            }
        }

        /// <summary>
        /// Performs post transform operations.
        /// </summary>
        /// <param name="xmlDoc">The modified XMLDocument.</param>
        /// <param name="sourceInOut">The source.</param>
        private void PerformPostTransform(XmlDocument xmlDoc, XsltSource sourceInOut, EXsltConversionOperation operation)
        {
            PostTransformOperations.Perform(xmlDoc, sourceInOut.SourceType, operation);
            // Hooks run before the root is selected, so anything they change on the document is
            // included in Output.
            sourceInOut.Output = xmlDoc.SelectSingleNode(_rootName);
        }

        /// <summary>
        /// Throw an exception corresponding to the error catched during conversion. This function fills also
        /// the output data of the conversion structure.
        /// </summary>
        /// <param name="sourceInOut">The source that contains the information about why the conversion failed.</param>
        /// <param name="innerExceptionIn">The exception encountered during the convertion process</param>
        private static void ThrowConversionException(XsltSource sourceInOut, Exception innerExceptionIn)
        {
            if (innerExceptionIn != null && sourceInOut != null)
            {
                // The message is kept on the source and Output is cleared, so no partial result
                // can be read after a failure.
                sourceInOut.Error = innerExceptionIn.Message;
                sourceInOut.Output = null;
                throw new XsltTransformException(sourceInOut.Error, innerExceptionIn);
            }
        }
 
        /// <summary>
        /// Gets the XSLT transform object that correspond to the given policy type.
        /// </summary>
        /// <param name="typeIn">The type of policy</param>
        /// <param name="operation">The desired operation</param>
        /// <returns>Returns a transform object</returns>
        private static XslCompiledTransform GetTransformObject(XsltSourceType typeIn, EXsltConversionOperation operation)
        {
            // An Invalid type fails here, before any resource lookup.
            if (typeIn != XsltSourceType.Invalid && operation != EXsltConversionOperation.Current)
            {
                // Returns null when no resource exists for this step and type; the caller then
                // runs only the post transform hooks on the unchanged document.
                return XsltEmbeddedResource.GetXslTransform(operation, typeIn);
            }
            throw new ArgumentException("XSLT conversion: the transform file could not be loaded.");
        }

        /// <summary>
        /// This callback is assigned to XsltArgumentList that is common to all the policy conversion. This callback add
        /// messages to the XsltMessages object that has been assigned at converter construction. 
        /// </summary>
        /// <param name="sender">Not in use.</param>
        /// <param name="e">The event argument that contains the user message.</param>
        private void MessageCallBack(object sender, XsltMessageEncounteredEventArgs e)
        {
            // Messages raised outside a conversion are dropped; a badly formed message throws from
            // inside the transform.
            if (_capturedSource != null)
            {
                _capturedSource.AddMessage(e.Message);
            }
        }

        /// <summary>
        /// Returns true if nodeIn is of type typeIn.
        /// </summary>
        /// <param name="nodeIn">The node to test.</param>
        /// <param name="typeIn">The type of the policy</param>
        /// <param name="operation">The desired operation</param>
        /// <returns>Returns true if the given node is the desired type.</returns>
        public static bool IsPolicyOfType(IXPathNavigable nodeIn, XsltSourceType typeIn, EXsltConversionOperation operation)
        {
            if (nodeIn == null)
            {
                throw new ArgumentNullException("nodeIn");
            }
            return typeIn == XsltSource.GetPolicyType(nodeIn, operation);
        }
        /// <summary>
        /// Gets the input version of DalsaVio policy.
        /// The first found "Console" attribute is used. So at first the ExtensionRules has to be tested.
        /// Since they are stored inside a CDATA section, there is no problem.
        /// But other policy type could emit incorrect type if there is a problem.
        /// </summary>
        /// <param name="nodeIn">The node.</param>
        /// <returns>Returns the input version of the policy.</returns>
        public static string GetInputVersion(IXPathNavigable nodeIn)
        {
            if (nodeIn == null)
            {
                throw new ArgumentNullException("nodeIn");
            }
            XmlElement dalsaVioNode = GetRootNode(nodeIn) as XmlElement;
            string result = null;

            if (dalsaVioNode != null &&
                dalsaVioNode.HasAttribute(_versionAttributeName))
            {
                result = dalsaVioNode.GetAttribute(_versionAttributeName);
            }
            return result;
        }

        /// <summary>
        /// Gets the root node from an xml data. The retreived data is always a XmlElement.
        /// </summary>
        /// <param name="nodeIn">The node that belongs to a DalsaVio document.</param>
        /// <returns>Returns the DalsaVio root node</returns>
        public static IXPathNavigable GetRootNode(IXPathNavigable nodeIn)
        {
            if (nodeIn == null)
            {
                throw new ArgumentNullException("nodeIn");
            }
            XmlNode node = nodeIn as XmlNode;
            if (node == null)
            {
                throw new InvalidCastException("XSLT conversion: expecting an XML Node");
            }
            XmlDocument doc = node.OwnerDocument;
            // A document node has no owner document, so it is searched directly; any other node
            // searches its own document from the top.
            return (node.OwnerDocument == null) ? node.SelectSingleNode(_rootName) : doc.SelectSingleNode(_rootName);
        }

        /// <summary>
        /// Determines the conversion needed for nodeIn depending on its version
        /// compared to the current DalsaVio version.
        /// </summary>
        /// <remarks>
        /// As the versions of the <see cref="Version"/> are less restricted than the those
        /// of DalsaVio, this function tests their value for consistency and not redundancy.
        /// </remarks>
        /// <param name="nodeIn">The node that needs to be tested.</param>
        /// <returns>Returns the conversion to operate for the provided policy</returns>
        public static EXsltConversionOperation IsConversionNeeded(IXPathNavigable nodeIn)
        {
            if (nodeIn == null)
            {
                throw new ArgumentNullException("nodeIn");
            }

            // GetInputVersion reads the version from the document's root element, so a document
            // node or any node of the document may be given.
            string rawVersion = GetInputVersion(nodeIn);

            if(string.IsNullOrEmpty(rawVersion))
            {
                // The VersionAttribute does not exist, it is a legacy policy
                return EXsltConversionOperation.FromLegacyTo70;
            }

            try
            {
                return IsConversionNeeded(new Version(rawVersion));
            }
            catch (ArgumentOutOfRangeException) { }
            catch (ArgumentException) { }
            catch (FormatException) { }
            catch (OverflowException) { }

            // A version string that cannot be parsed is treated as up to date, so that policy is
            // never converted.
            return EXsltConversionOperation.Current;
        }

        /// <summary>
        /// Determines the conversion needed for the given version compared to the current DalsaVio version.
        /// </summary>
        /// <param name="version">The version that needs to be tested</param>
        /// <returns>Returns the conversion to operate for the provided policy</returns>
        public static EXsltConversionOperation IsConversionNeeded(Version version)
        {
            if (version == null)
            {
                throw new ArgumentNullException("version");
            }

            // Examples: "6.5" gives FromLegacyTo70, "7.1.3" gives From70To72, "7.2" and "8.0" give
            // Current.
            if(version.Major < 7)
            {
                return EXsltConversionOperation.FromLegacyTo70;
            }
            
            if(version.Major == 7 && version.Minor < 2)
            {
                return EXsltConversionOperation.From70To72;
            }
            return EXsltConversionOperation.Current;
        }
    }

    /// <summary>
    /// Determine the operations required to convert the data
    /// </summary>
    public enum EXsltConversionOperation
    {
        /// <summary>
        /// The conversion loop increments this enum, so its values must stay consecutive and in
        /// step order, with Current last.
        /// </summary>
        NotSet = -1,
        Undefined = NotSet,
        /// <summary>
        /// Convert the document from all legacy policies to the lowest version of DalsaVio 7.0,
        /// </summary>
        FromLegacyTo70,
        /// <summary>
        /// Convert the document from the lowest version of DalsaVio 7.0 to the last version of DalsaVio 7.2,
        /// </summary>
        From70To72,
        UnpackAndConvert = From70To72,
        /// <summary>
        /// Runs the post transform operations registered for an imported policy (no XSLT).
        /// </summary>
        GpoImport,
        postXsltTransform = GpoImport,
        /// <summary>
        /// this operation should never be requested, it is the final policy version.
        /// </summary>
        Current,
        None = Current
    }
}
