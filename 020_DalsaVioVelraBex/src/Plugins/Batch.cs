/*
 * Models a batch statement that owns a keyword child plus a true branch and a false branch, and
 * serializes it both to editor XML and to configuration XML. ToConfXml writes header attributes,
 * then a deduplicated list of dependencies gathered from the branches' actions, then the child,
 * true and false content. Dependency gathering recurses through referenced actions via
 * DummyAction.StackWalk, which pushes each expanded statement onto the shared
 * skStatement.BatchStack. Configuration and policy references are also recorded in static maps on
 * skStatement. Most steps log exceptions through the logger popup and carry on rather than stop
 * the output.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Text;
using System.Xml;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Utils;
using System.IO;
using System.Security.Cryptography;

namespace DalsaVio.VelraBex.Plugins
{
    [ImageIndex((int)StaticImageList.eImages.BATCH)]
    public class Batch : Statement, IStackable, IParentStatement
    {
        #region Strings

		private string _Mode = String.Empty;

		private ResultTrue _True = new ResultTrue();
        private ResultFalse _False = new ResultFalse();

        /// <summary>
        /// Reload counts, in cycles, written as the reload attributes of the configuration element.
        /// Any int is accepted, with no range check.
        /// </summary>
        private int _ReloadTrue;
        private int _ReloadFalse;

        /// <summary>
        /// Modification date shown in Label. It starts at construction time and is kept in step
        /// with UpdateDate by that property's setter.
        /// </summary>
        private LearningDate _Date = new LearningDate(DateTime.Now);

        #endregion

		public Batch ()
		{
			// Each new batch starts with a keyword statement as its child, which ToConfXml later
			// writes before the branch contents.
			Children.Add(new KeyWord());
		}

        public override void FromXml(XmlNode n, XmlGenerableEvent ev)
        {
            // The counter is reset so that diff ids of a reloaded batch are numbered from zero
            // rather than continuing from an earlier value.
            _lastDiffId = 0;
            base.FromXml(n, ev);
            XmlUtils.CallFromXmlFor(True, n);
            XmlUtils.CallFromXmlFor(False, n);
            // Ids are handed out in the order batch, true branch, false branch. The shared ref
            // counter makes each one continue numbering where the previous one stopped.
            setFirstDiffId(ref _lastDiffId);
            True.setFirstDiffId(ref _lastDiffId);
            False.setFirstDiffId(ref _lastDiffId);
        }
		#region Accessor

		[RankAttribute(0),
		LocalizableCategory("Properties",0,37),
		LocalizableName("Name")]
		public override string Name
		{
			get { return _Name;	}
			set { _Name = value; }
		}

        [RankAttribute(2),
		LocalizableCategory("Properties", 0, 37),
		LocalizableName("Reload True (nb of cycles)")]
        public int ReloadTrue
        {
            get	{ return _ReloadTrue;}
            set	{ _ReloadTrue = value;}
        }

        [RankAttribute(2),
        LocalizableCategory("Properties", 0, 37),
        LocalizableName("Reload False (nb of cycles)")]
        public int ReloadFalse
        {
            get { return _ReloadFalse; }
            set { _ReloadFalse = value; }
        }

        [Browsable(false)]
		public string Mode
		{
			get{ return _Mode; }
			set { _Mode = value; }
		}

        [LocalizableCategory("Result True",0,203),
        Browsable(false),
		LocalizableName("Result True")]
		public ResultTrue True
		{ 
			get	{ return _True;	}
		}

        [Browsable(false),
		LocalizableCategory("Result False",0,13),
		LocalizableName("Result False")]
		public ResultFalse False
		{ 
            get { return _False; }
		}

        [Browsable(false)]
		public override DateTime UpdateDate
		{
			get { return base.UpdateDate; }			
			set
			{
				// Updates the label date as well as the base value, so Label shows the new
				// modification time.
				_Date.Time = value;
				base.UpdateDate = value;
			}
		}
		#endregion
		#region Read Only

        [Browsable(false),
        SkyDiffBrowsable(false)]
		public override string Label
		{
            get { return string.Format("{0} : {1}, {2} : {3}", Messages.GetString("__g_desc_statementbatch__"), Name, Messages.GetString("Modified On"), _Date.ToString()); }
		}

        [Browsable(false),
        SkyDiffBrowsable(false)]
        public override string DBType
		{
            get { return "B"; }
		}

        [Browsable(false),
        SkyDiffBrowsable(false)]
        public override eBatchType enumType
        {
            get { return eBatchType.BATCH;}
        }

        [Browsable(false)]
        public uint LastDiffId
        {
            // Exposes the running diff id counter so that ToXmlCallBack can save it as the
            // LastDiffId attribute.
            get { return _lastDiffId; }
            set { _lastDiffId = value; }
        }

        protected uint _lastDiffId = 0;
		#endregion

		#region Variables

		/// <summary>
		/// Dependency paths already written in the current pass, used as a set in which key and
		/// value are the same string. It is cleared at the start of each pass.
		/// </summary>
		private Hashtable _DependsOn	= new Hashtable();

		#endregion

        #region IStackable Property

        [Browsable(false)]
        public Statement DependsOn
        {
            get
            {
                try
                {
                    // A batch is its own dependency target, so a stack walk started on a batch
                    // pushes the batch itself onto BatchStack.
                    return this;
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
            get { return eBatchType.BATCH.ToString(); }
        }

        [Browsable(false)]
        public string WarningMessage
        {
            get { return DummyAction.BatchWarningMessage; }
        }

        [Browsable(false)]
        public eMessageSeverity WarningLevel
        {
            // Batch loops are reported at warning level, while actions report theirs at error
            // level.
            get { return eMessageSeverity.MESSAGE_WARNING; }
        }
        #endregion

		#region Methode XML
		public override void ToXmlCallBack (object sender, XmlTextWriter w)
		{
			// Attributes go out first, followed by the child collection and then the true and
			// false branch subtrees.
			XmlUtils.WriteAttribute(this, "Name", Name, w);
			XmlUtils.WriteAttribute(this, "Guid", Guid, w);
            XmlUtils.WriteAttribute(this, "ReloadTrue", ReloadTrue, w);
            XmlUtils.WriteAttribute(this, "ReloadFalse", ReloadFalse, w);
			XmlUtils.WriteAttribute(this, "Mode", Mode, w);
            XmlUtils.WriteAttribute(this, "LastDiffId", LastDiffId, w);
			Children.ToXml(w);
			True.ToXml(w);
			False.ToXml(w);
		}
		#endregion
        #region CreateBatch

        public override void GenerateBatch()
        {
            try
            {
                // The batch is both the stackable and the target. Because DependsOn returns this,
                // the walk pushes this batch, loads its data and hands it to ToBatch, with the
                // stack warning shown if the push is refused.
                DummyAction.StackWalk(this, this, DummyAction.ToBatch, true, null);
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.POPUP);
            }
        }

        #region Reload Dependency
        /// <summary>
        /// Writes one dependency entry per statement in the collection. Null entries are skipped,
        /// and statements that are not actions reach the private overload as null and are ignored
        /// there.
        /// </summary>
        public void WriteDependencies(XmlTextWriter writer, skStatementCollection collection)
        {
            try
            {
                if (null == writer || null == collection)
                    return;
                foreach (Statement statement in collection)
                {
                    if (null == statement)
                        continue;
                    WriteDependency(writer, statement as Action);
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.POPUP);
            }
        }

        private void WriteDependencies(XmlTextWriter writer)
        {
            try
            {
                if (null == writer)
                    return;
                // Clearing the set here makes deduplication span both branches within one pass,
                // but not separate ToConfXml calls.
                _DependsOn.Clear();
                if (null != True)
                    WriteDependencies(writer, True.Children);
                if (null != False)
                    WriteDependencies(writer, False.Children);
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.POPUP);
            }
        }

        public void WriteDependency(XmlTextWriter writer, string element, Action action)
        {
            try
            {
                if (null == writer || null == action)
                    return;
                if (null == element || 0 >= element.Length)
                    return;
                // Only ActionGuid instances produce a value. For any other action the value stays
                // empty and nothing is written.
                string value = string.Empty;
                if (action is ActionGuid)
                {
                    ActionGuid action_guid = action as ActionGuid;
                    if (null != action_guid)
                    {
                        // The path, the referenced guid and the statement extension are
                        // concatenated. This string serves as both the XML value and the
                        // deduplication key.
                        value = action_guid.Path + action_guid.ReferenceGuid.ToString() + skStatement.sExt;
                        // Policy and configuration references are also stored in static
                        // skStatement maps keyed by the same path. Failures there are ignored, so
                        // the XML entry is still written.
                        try
                        {
                            if (action_guid is ActionPolicy)
                                skStatement.PolicyDependencies[value] = action_guid.ReferenceGuid;
                            else if (action_guid is ActionConfiguration)
                                skStatement.ConfDependencies[value] = action_guid.ReferenceGuid;
                        }
                        catch
                        {
                        }
                    }
                }

                // The hashtable yields null for an unseen key, so each distinct path produces one
                // element per pass. For example, two actions referencing the same configuration
                // write a single entry.
                if (null != value && 0 < value.Length && null == _DependsOn[value])
                {
                    _DependsOn[value] = value;
                    writer.WriteStartElement(element);
                    // A failed attribute write is logged, and the element is still closed below,
                    // so the writer's nesting stays balanced.
                    try
                    {
                        writer.WriteAttributeString("value", value);
                    }
                    catch (Exception e)
                    {
                       Logger.Instance.ShowException(e, Logger.eLogMode.POPUP);
                    }
                    writer.WriteEndElement();
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.POPUP);
            }
        }

        private void WriteDependency(XmlTextWriter writer, skStatement statement)
        {
            try
            {
                if (null == writer || null == statement)
                    return;

                // Configuration and policy actions produce a direct dependency element. A
                // reload-batch action produces a depends_of element and then walks into what it
                // references. Stackable dummy actions are walked so that the referenced action's
                // dependencies are collected. These walks pass pop_warning as false, so a refused
                // push is skipped without a popup.
                if (statement is ActionConfiguration || statement is ActionPolicy)
                    WriteDependency(writer, skStatement.sConfigurationDependsOn, statement as Action);
                else if (statement is ActionReloadBatch)
                {
                    WriteDependency(writer, "depends_of", statement as Action);
                    DummyAction.StackWalk(statement as IStackable, this, DummyAction.ToDependencies, false, writer);
                }
                else if ((statement is DummyAction) && (statement is IStackable))
                    DummyAction.StackWalk(statement as IStackable, this, DummyAction.ToDependencies, false, writer);
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.POPUP);
            }
        }
        #endregion

        public override void ToConfXml(XmlTextWriter writer)
        {
            // The version is captured before the data reload below, so the version attribute is
            // the value held on entry. ToBatch relies on this by setting UncheckedVersion just
            // before it serializes.
            long cache = UncheckedVersion;
            try
            {
                // Data is fetched from the database unless the batch is in the REFRESH state.
                if (DBState != skEntity.eDBState.REFRESH)
                    CtxStoredProcedures.GetDataBatchs(Core.Instance.databaseConnection, this, eBatchType.BATCH);
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.POPUP);
            }
            try
            {
                // Each attribute write sits in its own try, so a failure in one is logged and the
                // remaining attributes and content are still written.
                writer.WriteStartElement(skStatement.sBatch);
                try
                {
                    writer.WriteAttributeString(skStatement.sVersion, cache.ToString());
                }
                catch (Exception e)
                {
                    Logger.Instance.ShowException(e, Logger.eLogMode.POPUP);
                }
                try
                {
                    // The update date is written as an eight-digit year-month-day string with
                    // invariant formatting, so the output does not depend on the machine culture.
                    writer.WriteAttributeString(skStatement.sDate, UpdateDate.ToString("yyyyMMdd", System.Globalization.DateTimeFormatInfo.InvariantInfo));
                }
                catch (Exception e)
                {
                    Logger.Instance.ShowException(e, Logger.eLogMode.POPUP);
                }
                try
                {
                    writer.WriteAttributeString(skStatement.sReloadTrue, ReloadTrue.ToString());
                }
                catch (Exception e)
                {
                    Logger.Instance.ShowException(e, Logger.eLogMode.POPUP);
                }
                try
                {
                    writer.WriteAttributeString(skStatement.sReloadFalse, ReloadFalse.ToString());
                }
                catch (Exception e)
                {
                    Logger.Instance.ShowException(e, Logger.eLogMode.POPUP);
                }
                try
                {
                    writer.WriteAttributeString("mode", "in:out");
                }
                catch (Exception e)
                {
                    Logger.Instance.ShowException(e, Logger.eLogMode.POPUP);
                }
                try
                {
                    // Dependency entries are written inside the batch element, before the keyword
                    // child and the branch contents.
                    WriteDependencies(writer);
                }
                catch (Exception e)
                {
                    Logger.Instance.ShowException(e, Logger.eLogMode.POPUP);
                }
                try
                {
                    if (null != Children)
                        Children.ToConfXml(writer);
                    if (null != True)
                        True.ToConfXml(writer);
                    if (null != False)
                        False.ToConfXml(writer);

                }
                catch (Exception e)
                {
                    Logger.Instance.ShowException(e, Logger.eLogMode.POPUP);
                }
                // Closes the batch element even when content writing failed, since those failures
                // are caught above.
                writer.WriteEndElement();
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.POPUP);
            }
        }
        #endregion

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
