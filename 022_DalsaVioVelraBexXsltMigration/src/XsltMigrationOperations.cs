using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;

namespace DalsaVio.VelraBex.Xslt.Migration
{
    /// <summary>
    /// This class is passed to the post transform callbacks.
    /// </summary>
    public class OperationEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the performing operation.
        /// </summary>
        /// <value>The operation.</value>
        public EXsltConversionOperation Operation { get; private set; }

        /// <summary>
        /// Gets the type of the source policy.
        /// </summary>
        /// <value>The type.</value>
        public XsltSourceType SourceType { get; private set; }

        /// <summary>
        /// Gets the document of the source policy.
        /// </summary>
        /// <value>The document.</value>
        public IXPathNavigable Document { get; private set; }

        /// <summary>
        /// This can be set to the policy identifier and stored for future use.
        /// </summary>
        public Guid PolicyIdentifier { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="OperationEventArgs"/> class.
        /// </summary>
        /// <param name="xmlDoc">The Xml that has been converted.</param>
        /// <param name="type">The type of the policy that has been converted.</param>
        /// <param name="operation">The performed operation.</param>
        public OperationEventArgs(IXPathNavigable xmlDoc, XsltSourceType type, EXsltConversionOperation operation)
        {
            PolicyIdentifier = Guid.Empty;
            Operation = operation;
            Document = xmlDoc;
            SourceType = type;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OperationEventArgs"/> class.
        /// </summary>
        /// <param name="xmlDoc">The Xml that has been converted.</param>
        /// <param name="type">The type of the policy that has been converted.</param>
        /// <param name="operation">The performed operation.</param>
        /// <param name="policyIdentifier">The policy identifier.</param>
        public OperationEventArgs(IXPathNavigable xmlDoc, XsltSourceType type, EXsltConversionOperation operation, Guid policyIdentifier)
            : this(xmlDoc, type, operation)
        {
            PolicyIdentifier = policyIdentifier;
        }
    }

    /// <summary>
    /// This class is used by a <see cref="XsltConverter"/> instance,
    /// it is in charge of performing operations.
    /// </summary>
    public class MigrationOperations
    {
        /// <summary>
        /// The operation delegate storage
        /// </summary>
        private Dictionary<EXsltConversionOperation, EventHandler<OperationEventArgs>> _operationDelegates = new Dictionary<EXsltConversionOperation, EventHandler<OperationEventArgs>>();
        /// <summary>
        /// Registers a new operation delegate for the given operation.
        /// </summary>
        /// <param name="operation">The operation.</param>
        /// <param name="operationHandler">The operation handler.</param>
        public void Add(EXsltConversionOperation operation, EventHandler<OperationEventArgs> operationHandler)
        {
            if (!_operationDelegates.ContainsKey(operation))
            {
                // A null entry is needed before += so the combined delegate starts out empty.
                _operationDelegates[operation] = null;
            }
            // Storing the handler itself keeps its target and method; delegate
            // equality compares target and method, so Remove can find it. A null handler
            // is ignored here.
            _operationDelegates[operation] += operationHandler;
        }

        /// <summary>
        /// Unregisters an existing operation delegate for the given operation.
        /// </summary>
        /// <param name="operation">The operation.</param>
        /// <param name="operationHandler">The operation handler.</param>
        public void Remove(EXsltConversionOperation operation, EventHandler<OperationEventArgs> operationHandler)
        {
            if (_operationDelegates.ContainsKey(operation))
            {
                // Removing the last handler leaves a null entry, which Perform skips.
                _operationDelegates[operation] -= operationHandler;
            }
        }

        /// <summary>
        /// Performs the given operation.
        /// </summary>
        /// <param name="xmlDoc">The document.</param>
        /// <param name="type">The type of the policy that has been converted.</param>
        /// <param name="operation">The operation.</param>
        /// <returns>Returns The transformed document</returns>
        public IXPathNavigable Perform(IXPathNavigable xmlDoc, XsltSourceType type, EXsltConversionOperation operation)
        {
            if (xmlDoc == null)
            {
                throw new ArgumentNullException("xmlDoc");
            }

            if (!(xmlDoc is XmlDocument))
            {
                throw new InvalidCastException();
            }

            if (_operationDelegates.ContainsKey(operation) && _operationDelegates[operation] != null)
            {
                // Handlers run in the order they were added and change the document in place; the
                // event arguments always carry an empty policy identifier.
                _operationDelegates[operation](this, new OperationEventArgs(xmlDoc, type, operation));
            }
            // The same instance that was passed in is always returned, so callers can treat a
            // non-null result as success.
            return xmlDoc;
        }
    }
}
