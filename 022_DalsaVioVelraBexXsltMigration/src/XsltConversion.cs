using System;
using System.Xml.XPath;

namespace DalsaVio.VelraBex.Xslt.Migration
{
    /// <summary>
    /// This class is used by the event that is raised on end of policy conversion.
    /// </summary>
    public class XsltConversion
    {
        /// <summary>
        /// This represent the performed operation. This could be the same operation
        /// as the initial one or a more modern operation.
        /// </summary>
        public EXsltConversionOperation Operation { get; private set; }

        /// <summary>
        /// This is the XSLT conversion result. The stored objet is the root node of the Xml.
        /// Cast it to a XmlNode object in order to use it.
        /// </summary>
        public IXPathNavigable XmlData { get; private set; }

        /// <summary>
        /// The type of the transformed policy.
        /// </summary>
        public XsltSourceType SourceType { get; private set; }

        /// <summary>
        /// This can be set to the policy identifier and stored for future use.
        /// </summary>
        public Guid PolicyGuid { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="XsltConversion"/> class.
        /// </summary>
        /// <param name="xmlData">The Xml that has been converted.</param>
        /// <param name="sourceType">The type of the policy that has been converted.</param>
        /// <param name="value">The user defined value that has been assigned at addition.
        /// It is often used to set the policy identifier.</param>
        /// <param name="operation">The performed operation.</param>
        public XsltConversion(IXPathNavigable xmlData, XsltSourceType sourceType, Guid value, EXsltConversionOperation operation)
        {
            // XmlData must never be null because callbacks cast it to an XmlNode without checking.
            if (xmlData == null)
            {
                throw new ArgumentNullException("xmlData");
            }

            SourceType = sourceType;
            Operation = operation;
            // The value stored here is the key passed to AddSource, not a value read from the XML.
            PolicyGuid = value;
            XmlData = xmlData;
        }

    }
}
