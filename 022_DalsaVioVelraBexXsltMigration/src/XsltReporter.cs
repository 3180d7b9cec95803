using System.Collections.Generic;

namespace DalsaVio.VelraBex.Xslt.Migration
{
    /// <summary>
    /// This identify the type of the message.
    /// </summary>
    public enum XsltMessageType
    {
        /// <summary>
        /// The values here are only symbolic; XsltMessage maps message keys to them by name.
        /// </summary>
        Unknown = 0,
        DeprecatedAttribute,
        NewAttribute,
        CheckReferenceGuid,
        InvalidEnumValue,
        AbortedConversion,
        INVALID_FILE = AbortedConversion,
        GPO_IN_DEP_CONFLICT = CheckReferenceGuid,
        POLICY_ATTRIBUTE_DEPRECATED = DeprecatedAttribute,
        POLICY_ATTRIBUTE_NEW = NewAttribute,
        INVALID_ENUM_VALUE = InvalidEnumValue
    }

    /// <summary>
    /// This interface is used by a XsltSource instance to generate a report.
    /// </summary>
    public interface IXsltReporter
    {
        string GenerateReport(IList<XsltMessage> messagesIn);
    }  
}
