/*
 * Collects the network entries of an application rule, together with a default action used as the
 * rule's "by default" setting. The copying constructor makes a new entry for each source element,
 * owned by the new collection, and copies the default. ToXml chooses between the collection writer
 * and the plain object writer depending on whether any entries exist, and ToXmlCallBack adds the
 * default as an attribute.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.RuleUtilities.ApplicationRule;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.Enums;
using System.ComponentModel;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers
{
    [SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface")]
    public sealed class ApplicationNetworkConfCollection : ApplicationConfBaseCollection, IDiffCollection<ApplicationNetworkConf>
    {

        #region ICollection Members
            /// <summary>
            /// New collections start with AuthorizeAllAccess.
            /// </summary>
            private EDefaultRuleParam _defaultRuleParam = EDefaultRuleParam.AuthorizeAllAccess;

            /// <summary>
            /// Display labels for the four defaults, passed to the converter in the order listed.
            /// </summary>
            [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Param")]
            [LocalizableName("__g_label_bydefault__")]
            [LocalizableEnumTypeConverter(
                new[] { "Deny Server Only", "Deny Client Only", "Deny All", "Allow All"
                    }, typeof(EDefaultRuleParam), typeof(GenericEnumTypeConverter))]
            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            public EDefaultRuleParam DefaultRuleParam
            {
                get
                {
                    return _defaultRuleParam;
                }
                set
                {
                    _defaultRuleParam = value;
                }
            }

            /// <summary>
            /// Yields entries lazily from last to first. With three entries it returns indexes 2, 1
            /// and 0.
            /// </summary>
            public IEnumerable ReverseIterator()
            {
                for (var i = List.Count - 1; i >= 0; --i)
                {
                    yield return List[i];
                }
            }
        #endregion ICollection Members

        public ApplicationNetworkConfCollection()
        {
        }

        public ApplicationNetworkConfCollection(ApplicativeRule parent)
            : base(parent)
        {
        }

        /// <summary>
        /// from must be an ApplicationNetworkConfCollection holding only ApplicationNetworkConf
        /// items, or the casts below throw. The null check runs after the base constructor has seen
        /// from.
        /// </summary>
        public ApplicationNetworkConfCollection(ApplicationConfBaseCollection from)
            : base(from)
        {
            if (from == null)
            {
                throw new ArgumentNullException("from");
            }

            foreach (ApplicationNetworkConf conf in from)
            {
                // Each copy gets this collection as its owner, so later edits do not touch the
                // source.
                List.Add(new ApplicationNetworkConf(conf, this));
            }

            _defaultRuleParam = ((ApplicationNetworkConfCollection)from).DefaultRuleParam;
        }

        [Browsable(false)] 
        public override Type Type
        {
            get { return typeof(ApplicationNetworkConf); }
        }

        public override void ToXml(System.Xml.XmlTextWriter writer)
        {
            // A collection with no entries is still written, as a single object carrying its
            // attributes.
            if (Count > 0)
                XmlUtils.WriteCollectionToXml(this, writer);
            else
                XmlUtils.WriteObjectoToXml(this, writer);
        }

        public override void ToXmlCallBack(object sender, System.Xml.XmlTextWriter w)
        {
            XmlUtils.WriteAttribute(sender, "DefaultRuleParam", DefaultRuleParam, w);
        }

        public override string NewValidName()
        {
            // A new entry always gets the fixed name "Client".
            return "Client";
        }

        /// <summary>
        /// Returns the first stored entry equal to obj under ApplicationNetworkConf.Equals, or null
        /// when none matches.
        /// </summary>
        public ApplicationNetworkConf GetElementByValue(ApplicationNetworkConf obj)
        {
            foreach (ApplicationNetworkConf elem in List)
            {
                if (elem.Equals(obj))
                {
                    return elem;
                }
            }
            return null;
        }
    }
}
