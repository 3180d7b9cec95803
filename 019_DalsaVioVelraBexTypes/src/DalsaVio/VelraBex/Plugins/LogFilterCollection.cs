/*
 * Holds an ordered list of LogFilter objects and turns the enabled ones into one bracketed
 * condition string, joined by a given word such as AND. LogFilter.ToFilterString calls
 * ToFilterString on its own Items, and each child can call back in the same way, so nested filters
 * produce nested brackets. Clone makes deep copies by running each element's copy constructor.
 * ToXml and ToXmlCallBack first drop temporary filters from the list itself and then write the
 * rest. Typed enumeration goes through LogFilterEnumerator, and untyped enumeration goes through
 * the underlying list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text;
using System.Xml;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.Monitoring.Logs;

namespace DalsaVio.VelraBex.Plugins
{    
    public class LogFilterCollection : XmlGenerableCollection, ICollection<LogFilter>, IEnumerable<LogFilter>, IEnumerable
    {
        #region Public properties
        /// <summary>
        /// Is this List collection read only.
        /// </summary>
        public bool IsReadOnly { get { return List.IsReadOnly; } }
        #endregion
        
        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        public LogFilterCollection() { }
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="filters"></param>
        public LogFilterCollection(LogFilterCollection filters) { Clone(filters); }
        #endregion

        #region Public methods
        /// <summary>
        /// Clone all elements.
        /// </summary>
        /// <param name="filters"></param>
        public void Clone(LogFilterCollection filters)
        {
            if (filters == null)
                throw new ArgumentNullException("filters");
            // Clearing first means that any earlier contents are dropped, so the collection ends
            // up holding only copies of the given filters.
            List.Clear();
            // Activator picks the public constructor whose parameter accepts the filter, so each
            // element's runtime type needs a copy constructor. The copy keeps the same subtype: a
            // LogFilterColor is copied as a LogFilterColor, along with its color.
            foreach (LogFilter filter in filters)
                List.Add(Activator.CreateInstance(filter.GetType(), filter));
        }

        /// <summary>
        /// Return the Type of element in the List.
        /// </summary>
        public override Type Type { get { return typeof(LogFilter); } }

        /// <summary>
        /// Indexer.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public LogFilter this[int index]
        {
            // An element that is not a LogFilter reads back as null instead of throwing.
            get { return base[index] as LogFilter; }
            set { base[index] = value; }
        }

        #endregion

        /// <summary>
        /// Generate a request string from a collection filters.
        /// </summary>        
        /// <returns>Empty string if an error occur.</returns>
        public virtual string ToFilterString(string test, bool colorize)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                // A filter is included only if it is non-null and Enabled. When colorize is false,
                // every LogFilterColor is skipped. When colorize is true, color filters are
                // included, and any other filter whose Parent is a LogFilterParent is skipped.
                foreach (LogFilter filter in List)
                    if (filter != null && filter.State == ELogState.Enabled && (!(filter is LogFilterColor) || colorize) && (!(filter.Parent is LogFilterParent && !(filter is LogFilterColor)) || !colorize))
                    {
                        // An empty child string is skipped, so a filter with no condition adds no
                        // extra joiner.
                        string criteriumFilter = filter.ToFilterString(colorize);
                        if (!string.IsNullOrEmpty(criteriumFilter))
                            sb.AppendFormat(CultureInfo.InvariantCulture, "{0} {1} ", criteriumFilter, test);
                    }
                // The trailing space, test and space appended after the last condition are removed,
                // so "A AND B AND " becomes "A AND B".
                string filterString = sb.Length > 0 ? sb.ToString(0, sb.Length - (" " + test + " ").Length) : string.Empty;                
                // A non-empty result is wrapped in parentheses so it can sit inside a parent's
                // join. For example, conditions A and B joined with AND give "(A AND B)".
                return string.IsNullOrEmpty(filterString)? string.Empty: string.Format(CultureInfo.InvariantCulture, "({0})", filterString);
            }
            catch (FormatException ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.KDebug); }
            catch (ArgumentOutOfRangeException ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.KDebug); }                          
            // This line is reached only after a caught format or range error, which has been
            // logged in debug mode.
            return string.Empty;
        }

        /// <summary>
        /// Remove temporaries filters
        /// </summary>
        public void RemoveTemporariesFilters()
        {
            // Temporary filters are gathered first and removed in a second loop, so the collection
            // is not changed while it is being enumerated.
            Collection<LogFilter> filters = new Collection<LogFilter>();
            foreach (LogFilter filter in this)
            {
                if (filter.Temporary) filters.Add(filter);
            }
            foreach (LogFilter filter in filters)
            {
                Remove(filter);
            }            
        }
        #region XmlGenerable Members

        /// <summary>
        /// InitializeModule from the xml generable.
        /// </summary>
        /// <param name="node"></param>
        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            // A null node, or one without child nodes, leaves the collection unchanged.
            if (node != null && node.ChildNodes != null)
                XmlUtils.FillCollectionFromXmlChildList(this, node.ChildNodes);
        }

        /// <summary>
        /// Write xml texte.
        /// </summary>
        /// <param name="writer"></param>
        public override void ToXml(XmlTextWriter writer)
        {
            // Temporary filters are removed from this collection itself, not just left out of the
            // output, so after writing they are gone from memory as well.
            RemoveTemporariesFilters();
            base.ToXml(writer);
        }
        /// <summary>
        /// ToXml from the xml generable.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="w"></param>
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            RemoveTemporariesFilters();
            base.ToXmlCallBack(sender, w);
        }
        #endregion                

        #region ICollection<> Members

        public void CopyTo(LogFilter[] array, int arrayIndex)
        { List.CopyTo(array, arrayIndex); }

        public void Add(LogFilter item)
        { List.Add(item); }

        public void AddRange(LogFilterCollection logFilterCollection)
        {
            List.AddRange(logFilterCollection);
        }

        public bool Contains(LogFilter item)
        { return List.Contains(item); }

        /// <summary>
        /// Returns false and changes nothing when the item is absent; otherwise it removes the item
        /// and returns true.
        /// </summary>
        public bool Remove(LogFilter item)
        {
            if (!List.Contains(item))
                return false;
            List.Remove(item);
            return true;
        }
        #endregion
                
        #region IEnumerable<LogFilter> Members

        /// <summary>
        /// Typed enumeration uses LogFilterEnumerator, which reads each item through the indexer
        /// above.
        /// </summary>
        IEnumerator<LogFilter> IEnumerable<LogFilter>.GetEnumerator()
        { return new LogFilterEnumerator(this); }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        { return List.GetEnumerator(); }

        #endregion
    }
}
