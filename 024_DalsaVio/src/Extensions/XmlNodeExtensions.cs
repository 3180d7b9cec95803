using System;
using System.Globalization;
using System.Xml;

namespace DalsaVio.Extensions
{
    /// <summary>
    /// Attribute read and write helpers that do not create an attribute unless asked to.
    /// </summary>
    public static class XmlNodeExtensions
    {
        /// <summary>
        /// Gets the value of a node's attribute without create a new one.
        /// </summary>
        /// <exception cref="InvalidOperationException">If attribute is not defined</exception>
        public static string GetAttributeValue(this XmlNode node, string attributeName)
        {
            return GetAttributeValue(node, attributeName, null, false);
        }

        /// <summary>
        /// Get the value of the requested attribute, if creationDefault is not null, then
        /// it will be created as a new attribute else an exception will be thrown.
        /// </summary>
        /// <returns>Attribute value</returns>
        /// <exception cref="InvalidOperationException">If no value and createNew is set to false</exception>
        public static string GetAttributeValue(this XmlNode node, string attributeName, string defaultValue, bool createNew)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }
            // Attributes is null for nodes other than elements, so GetNamedItem would throw there.
            XmlNode attributeNode = node.Attributes.GetNamedItem(attributeName);
            if (attributeNode == null)
            {
                // A null default means the attribute is required, so a missing one throws instead
                // of giving null.
                if (defaultValue == null)
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Missing attribute '{0}' in node '{1}'", attributeName, node.Name));
                }
                if (createNew)
                {
                    // The default is written back only when createNew is set; otherwise it is just
                    // returned.
                    UpdateAttribute(node, attributeName, defaultValue, true);
                }
                return defaultValue;
            }
            return attributeNode.Value;
        }

        /// <summary>
        /// Update an existing attribute with a new value, if createNew is set and the
        /// attribute does not exist, it will be created (if newValue not null).
        /// </summary>
        /// <returns>The attribute updated or created</returns>
        public static XmlNode UpdateAttribute(this XmlNode node, string attributeName, string newValue, bool createNew)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }
            if (newValue == null)
            {
                throw new ArgumentNullException("newValue");
            }

            // With createNew false, a missing attribute is left absent and null is returned.
            XmlNode result = node.Attributes.GetNamedItem(attributeName);
            if ((result == null) && createNew)
            {
                // OwnerDocument is null for an XmlDocument node itself, so creation needs a node
                // that belongs to a document.
                result = node.OwnerDocument.CreateAttribute(attributeName);
                node.Attributes.SetNamedItem(result);
            }
            if (result != null)
            {
                result.Value = newValue;
            }
            return result;
        }
    }
}
