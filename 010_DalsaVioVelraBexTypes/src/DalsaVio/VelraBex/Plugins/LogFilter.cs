/*
 * Models a node in a tree of log filter conditions. Each node has a name, an enabled state, an
 * expanded flag, a list of child filters in Items and a Parent link back up the tree.
 * ToFilterString turns the enabled children into one AND-joined condition through
 * LogFilterCollection.ToFilterString, which calls each child's own ToFilterString. The copy
 * constructor and FromXml both rebuild the children and then set each child's Parent to this node.
 */
using System;
using System.Xml;
using System.ComponentModel;
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Utils;

namespace DalsaVio.VelraBex.Plugins
{
	public class LogFilter: XmlGenerable
	{
        /// <summary>
        /// Null for a root node. LogFilterCollection.ToFilterString checks the parent's type to
        /// decide whether a child is included.
        /// </summary>
        protected LogFilter _Parent=null;
        protected eLogState _State;
        protected bool _Expanded = false;
		/// <summary>
		/// Each node starts with its own empty child list; the setter can replace it, so FromXml
		/// checks for null.
		/// </summary>
		protected LogFilterCollection _Items = new LogFilterCollection();
        protected string _Name = string.Empty;

        public LogFilter()
        {
        }

        public LogFilter(LogFilter filter)
        {
            // Name and State go through the virtual properties, so subclass overrides run during
            // the copy.
            this.Name = filter.Name;
            this.State = filter.State;
            this.Expanded = filter.Expanded;

            // Clone builds each child through that child's own copy constructor, which does not
            // copy Parent, so the copies start with a null Parent until the loop below sets it.
            this.Items.Clone(filter.Items);
            foreach (LogFilter logFilter in this.Items)
            {
                logFilter.Parent = this;
            }
        }

        //Accessors
        
        #region CollectionItems
		[Browsable(false)]
		public LogFilterCollection Items 
		{
            get { return _Items; }
            set { _Items = value; }
		}
        #endregion

        #region Parent
        [Browsable(false)]
        public LogFilter Parent
        {
            get { return _Parent; }
            set { _Parent = value; }
        }
        #endregion

        #region State
        [LocalizableCategory("Filter criteria", 0, 37), Rank(0), LocalizableName("__g_column_state__")]
        [EnumDisplayControl(new object[] { StaticImageList.eImages.Enable, StaticImageList.eImages.Disable }, typeof(eLogState), typeof(EnumDisplayControl), true, false, false, false), LocalizableEnumTypeConverter(new string[] { "Enabled", "Disabled" }, typeof(eLogState), typeof(GenericEnumTypeConverter))]
        public virtual eLogState State
        {
            get { return _State; }
            set { _State = value; }
        }
        #endregion

        #region Name
        [LocalizableCategory("Filter criteria", 0, 37), LocalizableName("Name"), Rank(1)]
        public virtual string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        #endregion

        #region Expanded
        [Browsable(false)]
        public bool Expanded
        {
            get { return _Expanded; }
            set { _Expanded = value; }
        }
        #endregion

        #region Label
        [Browsable(false)]
        public virtual string Label
        {
            // Label reads the _Name field directly, so overrides of the virtual Name do not change
            // it.
            get { return _Name; }
        }
        #endregion
        

        public virtual string ToFilterString(bool colorize)
        {
            try
            {
                // The child conditions are joined with AND, so all of them must hold.
                return this.Items.ToFilterString("AND", colorize);
            }
            catch (Exception exc)
            {
                Logger.Instance.ShowException(exc, Logger.eLogMode.MessageBox);
            }
            return string.Empty;
        }

        public override void FromXml(XmlNode n, XmlGenerableEvent ev)
        {
            // Parent links are set after the children are read, so ToFilterString can check each
            // child's parent type.
            XmlUtils.FillObjectFromXml(this, n);
            XmlUtils.CallFromXmlFor(this.Items, n);
            if (this.Items != null)
            {
                foreach (LogFilter f in this.Items)
                {
                    if (f != null)
                        f.Parent = this;
                }
            }
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            XmlUtils.WriteAttribute(this, "Name", this.Name, w);
            // Attributes are written before Items.ToXml writes the child elements.
            XmlUtils.WriteAttribute(this, "State", this.State, w);
            XmlUtils.WriteAttribute(this, "Expanded", this.Expanded, w);
            
            this.Items.ToXml(w);
        }
        
    }
}
