using System;
using System.Xml;
using DalsaVio._Utils;
using System.Security.Cryptography;

namespace DalsaVio.VelraBex._Types {
  /// <summary>The ElGamalKey of a Console.</summary>
  public sealed class ElGamalKey {
    /// <summary>The alpha number as hexadecimal. This field is readonly.</summary>
    public string Alpha = string.Empty;
    /// <summary>The beta number as hexadecimal. This field is readonly.</summary>
    public string Beta = string.Empty;
    /// <summary>The prime number as hexadecimal. This field is readonly.</summary>
    public string Prim = string.Empty;
    /// <summary>The Elgamal Id. This field is readonly.</summary>
    public string version = string.Empty;

    /// <summary>Resolve this object as building its configfile part.</summary>
    /// <param name="w">The xml textwriter.</param>
    public void ToConfXml(XmlTextWriter w) {
      // Any write failure is reported to the user and swallowed, so the caller carries on. In that
      // case the element may be left partly written in the XML.
      try {
        w.WriteStartElement("key");
        w.WriteAttributeString("alpha", Alpha);
        w.WriteAttributeString("beta", Beta);
        w.WriteAttributeString("prime", Prim);
        w.WriteAttributeString("id", version);
        w.WriteEndElement();
      }
      catch (Exception e) { Logger.Instance.LogUserMessage(e.Message, eMessageSeverity.CriticalError); }
    }

  }

}
