/*
 * Defines a named user action whose children are its steps. It is its own stack target, so walking
 * it pushes the action itself onto the batch stack. During dependency collection its children are
 * scanned for further references. Loading and saving keep a running diff id counter, which is
 * renumbered from zero on load and refreshed before each save.
 */
using System;
using System.ComponentModel;
using System.Xml;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex.Plugins
{
    public class UserDefinedAction : Action, IStackable
    {
        #region Constructor
        public UserDefinedAction()
        {
        }

        public UserDefinedAction(UserDefinedAction action) : base(action)
        {
        }

        #endregion
        #region UserDefinedAction Property

        [LocalizableCategory("Properties", 0, 37),
        Rank(0),
        LocalizableName("Name")]
        public override string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        #endregion
        #region UserDefinedAction ReadOnly Property

        [Browsable(false)]
        public override skStatement.eAction Type
        {
            set { base.Type = value; }
            get { return base.Type; }
        }

        [Browsable(false)]
        public override string Label
        {
            get { return string.Format("{0} : {1}", Messages.GetString("__g_desc_statementaction__"), Name); }
        }
        #endregion
        #region IStackable Member

        #region IStackable Property

        [Browsable(false)]
        public Statement DependsOn
        {
            get
            {
                try
                {
                    // Returns itself, so a stack walk on this action pushes the action's own guid
                    // and name onto BatchStack.
                    return this as Statement;
                }
                catch (Exception e)
                {
                    Logger.Instance.ShowException(e, Logger.eLogMode.POPUP);
                }
                return null;
            }
        }

        [Browsable(false)]
        public string sType
        {
            // This is the same type string DummyAction uses, so StackWalk loads this action's data
            // as eBatchType.ACTION.
            get { return eBatchType.ACTION.ToString(); }
        }

        [Browsable(false)]
        public string WarningMessage
        {
            get { return DummyAction.ActionWarningMessage; }
        }

        [Browsable(false)]
        public eMessageSeverity WarningLevel
        {
            get { return eMessageSeverity.MESSAGE_ERROR; }
        }
        #endregion

        [Browsable(false)]
        public uint LastDiffId
        {
            get { return _lastDiffId; }
            set { _lastDiffId = value; }
        }

        protected uint _lastDiffId = 0;
        #endregion

        public override void FromXml(XmlNode n, XmlGenerableEvent ev)
        {
            // The counter restarts at zero so that diff ids of a reloaded action are assigned
            // afresh by setFirstDiffId after the base load.
            _lastDiffId = 0;
            base.FromXml(n, ev);
            setFirstDiffId(ref _lastDiffId);
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            try
            {
                // Diff ids are refreshed before writing, so the LastDiffId attribute matches the
                // numbering being saved.
                setFirstDiffId(ref _lastDiffId);
                XmlUtils.WriteAttribute(this, "Name", Name, w);
                XmlUtils.WriteAttribute(this, "Guid", Guid, w);
                XmlUtils.WriteAttribute(this, "LastDiffId", LastDiffId, w);
                XmlUtils.WriteAttribute(this, "DiffId", DiffId, w);
                // Children are written after the attributes. A failure anywhere in this method is
                // logged, and the remaining writes are skipped.
                XmlUtils.WriteCollectionToXml(Children, w);
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.POPUP);
            }
        }

        #region Explicite
        // Explicit member setter because IStackable & Action use the same Guid name
        Guid IStackable.Guid
        {
            get
            {
                return base.Guid;
            }
            set
            {
                base.Guid = value;
            }
        }
        #endregion
    }
}
