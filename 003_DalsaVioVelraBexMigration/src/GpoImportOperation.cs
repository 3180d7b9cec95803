using DalsaVio.VelraBex.Xslt.Migration;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.XPath;

/// <summary>
/// Namespace containing all GPO migration code.
/// </summary>
namespace DalsaVio.VelraBex.Migration
{
    /// <summary>
    /// Migration/Conversion operation context and result class.
    /// </summary>
    public class GpoImportOperation
    {
        #region [Properties]
        // read-only
        public OperationEventArgs Parameters { get; private set; }
        /// <summary>
        /// The converter passed in is kept so callers can reach it from the operation; it is never
        /// null.
        /// </summary>
        public XsltConverter Converter { get; private set; }
        public string ReportContent { get; private set; }
        public bool Converted { get; private set; }
        // read-write
        public IXPathNavigable ResultNode { get; set; }
        #endregion
        #region [Constructor]
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="converter">Converter that performed the operation</param>
        /// <param name="xmlDoc">XML document containing migrated data</param>
        /// <param name="type">Document type</param>
        /// <param name="operation">Operation performed</param>
        public GpoImportOperation( XsltConverter converter, IXPathNavigable xmlDoc, XsltSourceType type, EXsltConversionOperation operation )
        {
            if( converter == null ) throw new ArgumentNullException( "converter" );
            if( xmlDoc == null ) throw new ArgumentNullException( "xmlDoc" );
            // Null checks run first, so Parameters is only built from a non-null document.
            Parameters = new OperationEventArgs( xmlDoc, type, operation );
            Converter = converter;
            Converted = false;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Only way Converted becomes true; a null node or report still counts as converted.
        /// </summary>
        public void SetResult( IXPathNavigable convertedNode, string report )
        {
            ResultNode = convertedNode;
            ReportContent = report;
            Converted = true;
        }
        #endregion
    }
}
