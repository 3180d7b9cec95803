/*
 * Wraps a single script Guid so that it can be serialised as an element with a Value attribute and
 * compared by value. The implicit conversion from Guid lets raw Guids be used where a ScriptGuid
 * is expected.
 */
using System;
using System.Xml;

namespace DalsaVio.VelraBex.Types.Monitoring.ActionOnDetection
{
    public class ScriptGuid : DalsaVio._Utils.XmlGenerable, IEquatable<Guid>
    {
        public Guid Value { get; set; }

        public ScriptGuid()
        {
        }

        public ScriptGuid(Guid value)
        {
            Value = value;
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            DalsaVio._Utils.XmlUtils.WriteAttribute(this, "Value", Value.ToString(), w);
        }

        public override void FromXml(XmlNode node, DalsaVio._Utils.XmlGenerableEvent ev)
        {
            if (node == null)
                return;

            Guid result;
            // An unparsable Value leaves the previous Value untouched. A node without a Value
            // attribute makes GetNamedItem return null, and the .Value access then throws.
            if (Guid.TryParse(node.Attributes.GetNamedItem("Value").Value, out result) == true)
                Value = result;
        }

        public override void ToXml(XmlTextWriter writer)
        {
            DalsaVio._Utils.XmlUtils.WriteObjectoToXml(this, writer);
        }

        /// <summary>
        /// Each conversion allocates a new wrapper.
        /// </summary>
        public static implicit operator ScriptGuid(Guid value)
        {
            return new ScriptGuid(value);
        }

        #region IEquatable<Guid> Membres

        public bool Equals(Guid other)
        {
            // Compares by the wrapped Value only. For example, new ScriptGuid(g).Equals(g) is
            // true.
            return object.Equals(Value, other);
        }

        public bool Equals(ScriptGuid other)
        {
            if (other == null)
                return false;

            return object.Equals(Value, other.Value);
        }

        #endregion
    }
}
