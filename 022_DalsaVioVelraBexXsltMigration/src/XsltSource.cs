using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;

namespace DalsaVio.VelraBex.Xslt.Migration
{
    /// <summary>
    /// This class is used to manage policy to be converted.
    /// </summary>
    public sealed class XsltSource
    {
        /// <summary>
        /// This contains the XML node names and corresponding policy type for the older
        /// DalsaVio version.
        /// </summary>
        static private readonly Dictionary<string, XsltSourceType> _oldPoliciesMatches = new Dictionary<string, XsltSourceType>
        {
            { "UserDefinedAction", XsltSourceType.ActionPolicy },
            { "AgentConfiguration", XsltSourceType.AgentPolicy },
            { "CipherPolicyBase", XsltSourceType.CipherPolicy },
            { "Batch", XsltSourceType.ScriptPolicy },
            { "skPolicy", XsltSourceType.SecurityPolicy },
            { "skMaster", XsltSourceType.ServerPolicy },
            { "UserDefinedTest", XsltSourceType.TestPolicy }
        };

        /// <summary>
        /// This contains the XML node names and corresponding policy type for the newest
        /// DalsaVio version.
        /// </summary>
        static private readonly Dictionary<string, XsltSourceType> _newPoliciesMatches = new Dictionary<string, XsltSourceType>
        {
            { "UserDefinedAction", XsltSourceType.ActionPolicy },
            { "SKAgent", XsltSourceType.AgentPolicy },
            { "SKCipher", XsltSourceType.CipherPolicy },
            { "SKBatch", XsltSourceType.ScriptPolicy },
            { "SKSecurityPolicy", XsltSourceType.SecurityPolicy },
            { "ApplicativeRuleCollection", XsltSourceType.SecurityPolicy },
            { "ExtensionRuleCollection", XsltSourceType.SecurityPolicy },
            { "TrustedRuleCollection", XsltSourceType.SecurityPolicy },
            { "SKMaster", XsltSourceType.ServerPolicy },
            { "UserDefinedTest", XsltSourceType.TestPolicy }
        };

        /// <summary>
        /// Gets the error message if the source failed at conversion.
        /// </summary>
        /// <value>The error.</value>
        public string Error { get; set; }

        /// <summary>
        /// Gets the input version of the policy.
        /// </summary>
        public string InputVersion { get; private set; }

        /// <summary>
        /// Gets the type of the source policy.
        /// </summary>
        /// <value>The type of the source.</value>
        public XsltSourceType SourceType { get; private set; }
        /// <summary>
        /// Defines the source.
        /// </summary>
        public IXPathNavigable Input { get; set; }
        /// <summary>
        /// Contains the result of the source conversion.
        /// </summary>
        /// <value>The output.</value>
        public IXPathNavigable Output { get; set; }

        /// <summary>
        /// Contains all messages raised during conversion.
        /// </summary>
        public IList<XsltMessage> Messages
        {
            get { return _messages; }
        }

        /// <summary>
        /// List of all messages generated during the conversion of policy.
        /// </summary>
        private IList<XsltMessage> _messages = new List<XsltMessage>();

        /// <summary>
        /// Initializes a new instance of the <see cref="XsltSource"/> class.
        /// </summary>
        /// <param name="xmlDocIn">The XML doc in.</param>
        /// <param name="operation">The XSlt operation in order to use a specific XMl node name.</param>
        public XsltSource(IXPathNavigable xmlDocIn, EXsltConversionOperation operation)
        {
            if (xmlDocIn == null)
            {
                throw new ArgumentNullException("xmlDocIn");
            }

            XmlDocument xmlInput = (xmlDocIn as XmlDocument);
            if (xmlInput == null)
            {
                throw new InvalidCastException("Invalid XSLT source: expecting an XML document");
            }

            Input = xmlInput;
            // The type is taken from the root's first child using the table for the starting
            // operation, so the same element name can give a different type depending on the
            // operation.
            SourceType = GetPolicyType(Input, operation);
            InputVersion = XsltConverter.GetInputVersion(Input);
        }

        /// <summary>
        /// Adds the message to the list of messages.
        /// </summary>
        /// <param name="messageIn">The message in.</param>
        public void AddMessage(string messageIn)
        {
            if (string.IsNullOrEmpty(messageIn))
            {
                throw new ArgumentNullException("messageIn");
            }
            _messages.Add(new XsltMessage(messageIn));
        }

        /// <summary>
        /// Gets the first child of DalsaVio root node (this is the policy node).
        /// </summary>
        /// <param name="nodeIn">The node in(document or element).</param>
        /// <returns>Returns the policy node</returns>
        public static IXPathNavigable GetPolicyNode(IXPathNavigable nodeIn)
        {
            XmlNode node = (XsltConverter.GetRootNode(nodeIn) as XmlNode);
            // FirstChild can be a comment or whitespace node, and the type lookup will then fail.
            return (node != null) ? node.FirstChild : null;
        }

        /// <summary>
        /// Gets the policy matches corresponding to the given operation.
        /// </summary>
        /// <param name="operation">The operation that will be performed.</param>
        /// <returns>Returns a table of policy match corresponding to the required operation.</returns>
        private static Dictionary<string, XsltSourceType> GetPolicyMatches(EXsltConversionOperation operation)
        {
            // Every operation except FromLegacyTo70 uses the newer name table, including NotSet
            // and Current.
            return ((operation == EXsltConversionOperation.FromLegacyTo70) ? _oldPoliciesMatches : _newPoliciesMatches);
        }

        /// <summary>
        /// Gets the type of the policy.
        /// </summary>
        /// <param name="nodeIn">The policy XML document.</param>
        /// <param name="operation">The desired operation.</param>
        /// <returns>Return the corresponding policy type</returns>
        public static XsltSourceType GetPolicyType(IXPathNavigable nodeIn, EXsltConversionOperation operation)
        {
            XsltSourceType type = XsltSourceType.Invalid;
            XmlNode node = (GetPolicyNode(nodeIn) as XmlNode);
            Dictionary<string, XsltSourceType> targetMatch = GetPolicyMatches(operation);

            if (node != null && targetMatch.ContainsKey(node.Name))
            {
                type = targetMatch[node.Name];
            }
            return type;
        }

        /// <summary>
        /// Determines whether the specified markup is a known policy node name.
        /// </summary>
        /// <param name="markup">The markup.</param>
        /// <returns>Returns true if the markup is known, otherwise false.</returns>
        public static bool IsValidMarkup(string markup)
        {
            // Only the newer names count as valid, so legacy-only names such as "skPolicy" return
            // false.
            return (_newPoliciesMatches.ContainsKey(markup));
        }

        /// <summary>
        /// Generates a report of the modified policy.
        /// </summary>
        /// <param name="reporterIn">Reporter that generates the report.</param>
        /// <returns>Returns The report string</returns>
        public string GenerateReport(IXsltReporter reporterIn)
        {
            return ((reporterIn != null) ? reporterIn.GenerateReport(_messages) : string.Empty);
        }
    }
}
