using System;
using System.Collections.Generic;

namespace DalsaVio.VelraBex.Xslt.Migration
{
    /// <summary>
    /// Stores the message encountered during XSLT conversion of a DalsaVio policy.
    /// </summary>
    public class XsltMessage
    {
        /// <summary>
        /// This contains the messages dictionary and their corresponding type.
        /// </summary>
        static private readonly Dictionary<string, XsltMessageType> _messageTypes = new Dictionary<string, XsltMessageType>
        {
            { "DEPRECATED_ATTRIBUTE", XsltMessageType.DeprecatedAttribute },
            { "NEW_ATTRIBUTE", XsltMessageType.NewAttribute },
            { "INVALID_ENUM_VALUE", XsltMessageType.InvalidEnumValue },
            { "CHECK_REFERENCE_GUID", XsltMessageType.CheckReferenceGuid},
            { "ABORTED_CONVERSION", XsltMessageType.AbortedConversion }
        };
        
        /// <summary>
        /// The message type, depending on the source message.
        /// </summary>
        public XsltMessageType MessageType { get; private set; }
        /// <summary>
        /// The name of the last node/attribute message.
        /// </summary>
        public string AttributeName { get; private set; }
        /// <summary>
        /// The value of the last node / attribute message.
        /// </summary>
        public string AttributeValue { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="XsltMessage"/> class.
        /// </summary>
        /// <param name="messageIn">A detailed message that comes from XSLT transform engine.</param>
        public XsltMessage(string messageIn)
        {
            string[] message;

            if (string.IsNullOrEmpty(messageIn))
            {
                throw new ArgumentNullException("messageIn");
            }

            AttributeValue = AttributeName = string.Empty;
            MessageType = XsltMessageType.Unknown;
            // The expected format is "TYPE|name" or "TYPE|name=value"; anything other than exactly
            // two non-empty parts throws.
            message = messageIn.Split('|');

            if (message.Length == 2 && !string.IsNullOrEmpty(message[0]) && !string.IsNullOrEmpty(message[1]))
            {
                MessageType = GetMessageType(message[0]);
                // "@" characters are removed before the split, so "@Mode=Fast" gives name "Mode"
                // and value "Fast".
                message = message[1].Replace("@", string.Empty).Split('=');
                // Three or more parts after splitting on "=" leave both the name and the value
                // empty.
                switch (message.Length)
                {
                    case 1:
                        AttributeName = message[0];
                        break;

                    case 2:
                        AttributeValue = message[1];
                        AttributeName = message[0];
                        break;
                }
            }
            else
            {
                throw new ArgumentException("Invalid XSLT message format.");
            }
        }

        /// <summary>
        /// Retrieve The XSLT message type depending on the message.
        /// </summary>
        /// <param name="messageIn">The message that is used to identify the corresponding type.</param>
        /// <returns>Returns The message type otherwise unknown.</returns>
        static public XsltMessageType GetMessageType(string messageIn)
        {
            if (string.IsNullOrEmpty(messageIn))
            {
                throw new ArgumentNullException("messageIn");
            }
            // Keys are matched case-sensitively; an unknown key gives Unknown and does not throw.
            return _messageTypes.ContainsKey(messageIn) ? _messageTypes[messageIn] : XsltMessageType.Unknown;
        }
    }
}
