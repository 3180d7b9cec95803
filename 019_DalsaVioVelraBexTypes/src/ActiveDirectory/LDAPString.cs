/*
 * Wraps one string Value for XML output: ToXmlCallBack writes it as a "Value" attribute through
 * XmlUtils. The parameterless constructor leaves Value null.
 */
using System.Diagnostics.CodeAnalysis;
using DalsaVio._Utils;
using System.Xml;

namespace DalsaVio.VelraBex.Types.ActiveDirectory
{
    public sealed class LDAPString : XmlGenerable
    {
        public string Value { get; set; }
     
        public LDAPString()
        {
        }

        public LDAPString(string value)
        {
            Value = value;
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            XmlUtils.WriteAttribute(this, "Value", Value, w);
        }
    }
}
