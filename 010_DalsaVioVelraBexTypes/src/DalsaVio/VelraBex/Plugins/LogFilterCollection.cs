/*
 * Keeps an ordered list of LogFilter nodes, can copy another list item by item, and turns its
 * enabled members into one parenthesized condition joined by a given keyword such as AND or OR.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Plugins
{

    /// <summary>
    /// Represents a collection of LogFilters.
    /// </summary>
    
    public class LogFilterCollection : XmlGenerableCollection
    {
        #region Constructors
        public LogFilterCollection() : base()
        {
        }

        public LogFilterCollection(LogFilterCollection filters)
            : base()
        {
            this.Clone(filters);
        }

        /// <summary>
        /// Activator.CreateInstance calls each filter's public constructor that takes one argument
        /// of its own type, so every filter type stored here needs such a copy constructor or the
        /// copy throws.
        /// </summary>
        public void Clone(LogFilterCollection filters)
        {
            this.List.Clear();
            foreach (LogFilter filter in filters)
            {

                this.List.Add(Activator.CreateInstance(filter.GetType(), filter));
            }
        }
        #endregion

        #region Accessors
        public override Type Type
        {
            get
            {
                return typeof(LogFilter);
            }
        }
        #endregion


        public virtual string ToFilterString(string test, bool colorize)
        {
            try
            {
                StringBuilder buffer = new StringBuilder();

                foreach (LogFilter filter in List)
                {
                    if (filter != null)
                    {
                        // A filter is used only when it is enabled. A LogFilterColor is used only
                        // when colorize is true. When colorize is true, a filter whose Parent is a
                        // LogFilterParent is used only if it is itself a LogFilterColor.
                        if ((filter.State == eLogState.Enabled) && (!(filter is LogFilterColor) || colorize) &&
                            (!(filter.Parent is LogFilterParent) || (filter is LogFilterColor) || !colorize))
                        {
                            string str = filter.ToFilterString(colorize);
                            if ((str != null) && (str.Length > 0))
                            {
                                buffer.AppendFormat("{0} {1} ", str, test);
                            }
                        }
                    }
                }
                // TrimEnd strips trailing characters found in the separator's character set. With
                // AND, "c1 AND c2 AND " becomes "c1 AND c2" and then "(c1 AND c2)". If nothing was
                // appended, the result is empty, so the parent skips this group.
                string res = buffer.ToString().TrimEnd((" " + test + " ").ToCharArray());
                return (((res != null) && (res.Length > 0)) ? string.Format("({0})", res) : string.Empty);
            }
            catch (Exception exc)
            {
                Logger.Instance.ShowException(exc, Logger.eLogMode.MessageBox);
                return string.Empty;
            }
        }

        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            if ((node != null) && (node.ChildNodes != null))
                XmlUtils.FillCollectionFromXmlChildList(this, node.ChildNodes);
        }

        public override void ToXml(XmlTextWriter writer)
        {
            base.ToXml(writer);
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            base.ToXmlCallBack(sender, w);
        }
    }
}
