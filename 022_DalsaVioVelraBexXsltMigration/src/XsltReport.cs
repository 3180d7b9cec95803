using System;

namespace DalsaVio.VelraBex.Xslt.Migration
{
    /// <summary>
    /// This delegate is called when a policy fails to perform a conversion.
    /// </summary>
    public delegate void OnPolicyConversionFailure(Guid value, long policyIndex, long count);

    /// <summary>
    /// This delegate is called when a policy has been perform a conversion.
    /// </summary>
    public delegate void OnPolicyConverted(XsltConversion conversion, long policyIndex, long count);
}
