/*
 * Provides an action that stands in for a user-defined action chosen by guid, plus the static
 * stack-walk machinery that batches and actions use to expand references. StackWalk resolves what
 * a stackable depends on, pushes it onto the shared skStatement.BatchStack, loads its data, runs a
 * handler and pops it again. A refused push can instead show the stackable's warning. The handlers
 * do one of three things: inline the referenced statement's children into configuration XML,
 * collect dependency entries into a batch, or serialize a batch and cache it in
 * skStatement.Dependencies. In the last case the batch is cached under a version obtained from an
 * MD5 hash of its content.
 */
using System;
using System.Text;
using DalsaVio.VelraBex._Types;
using System.Xml;
using DalsaVio._Utils;
using DalsaVio._Controls;
using System.ComponentModel;
using DalsaVio.VelraBex._Utils;
using System.IO;
using System.Security.Cryptography;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.Plugins
{
    [ImageIndex((int)StaticImageList.eImages.VELRABEX_ACTION_STACK)]
    public class DummyAction : Action, IStackable
    {

        /// <summary>
        /// Signature that every walk handler implements: the stackable being walked, the statement
        /// it resolved to, the batch being built, and the writer. ToConfXml passes a null batch,
        /// and GenerateBatch passes a null writer.
        /// </summary>
        public delegate void StackHandler(IStackable stackable, Statement statement, Batch batch, XmlTextWriter writer);

        #region Constructor
        public DummyAction()
        {
        }

        public DummyAction(DummyAction action) : base(action)
        {
            ActionReferenceGuid = action.ActionReferenceGuid;
        }
        #endregion
        #region DummyAction Message
        /// <summary>
        /// Localized once, when the type is initialized. Stackables return these strings as their
        /// WarningMessage.
        /// </summary>
        public static String TestWarningMessage = Messages.GetString("Error Circular Test Reference in : ");
        public static String ActionWarningMessage = Messages.GetString("Error Circular Action Reference in : ");
        public static String BatchWarningMessage = Messages.GetString("Warning Circular Batch Reference in : ");

        #endregion
        #region DummyAction Property
        /// <summary>
        /// Guid of the referenced user-defined action. Guid.Empty means no reference, in which case
        /// ToXmlCallBack registers no dependency.
        /// </summary>
        private Guid _ActionReferenceGuid = Guid.Empty;
        [Rank(0),
        LocalizableCategory("Properties", 0, 37),
        LocalizableName("Action Reference"),
        TypeConverter(typeof(skActionTypeConverter)),
        EnumDisplayControl(new object[] { StaticImageList.eImages.VELRABEX_ACTION_STACK, StaticImageList.eImages.VELRABEX_ACTION_STACK, StaticImageList.eImages.VELRABEX_ACTION_STACK },
        typeof(eActionGuid),
        typeof(EnumDisplayControl), true, false, false, false)]
        public Guid ActionReferenceGuid
        {
            get { return _ActionReferenceGuid; }
            set { _ActionReferenceGuid = value; }
        }
        #endregion

        [Browsable(false)]
        public override skStatement.eAction Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        [Browsable(false)]
        public override string Label
        {
            get { return string.Format("{0} : {1}", Messages.GetString("__g_desc_statementaction__"), ToLabelParameters); }
        }

        [Browsable(false)]
        public override string ToLabelParameters
        {
            get
            {
                // An unresolved reference gives an empty label parameter rather than an error.
                Statement statement = DependsOn;
                if (statement == null)
                    return String.Empty;
                else
                    return Test.GetConfParameters(statement.Name);
            }
        }

        #region IStackable Members
        #region IStackable Property

        [Browsable(false)]
        public Statement DependsOn
        {
            get
            {
                try
                {
                    // Resolves the guid against the user-defined action list. A result that is not
                    // an Action, or a lookup that throws, yields null, which makes StackWalk
                    // return and leaves ToConfXml writing nothing.
                    Action action = skEntityGuidTypeConverter.GetEntity(ActionReferenceGuid, TypeCore.Instance.UserDefinedActions) as Action;
                    return action as Statement;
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
            get { return eBatchType.ACTION.ToString(); }
        }

        [Browsable(false)]
        public string WarningMessage
        {
            get { return ActionWarningMessage; }
        }

        [Browsable(false)]
        public eMessageSeverity WarningLevel
        {
            get { return eMessageSeverity.MESSAGE_ERROR; }
        }
        #endregion
        #region IStackable : StackWalk
        public static void StackWalk(IStackable stackable, Batch batch, StackHandler handler, bool pop_warning, XmlTextWriter writer)
        {
            try
            {
                // Each guard returns quietly: no stackable or handler, an unresolved dependency,
                // no shared stack, or an empty type or warning string.
                if ((null == stackable) || (null == handler))
                    return;
                Statement depend_statement = stackable.DependsOn;
                if (null == depend_statement)
                    return;
                if (null == skStatement.BatchStack)
                    return;

                string sType = stackable.sType;
                if (null == sType || 0 >= sType.Length)
                    return;
                string sWarning = stackable.WarningMessage;
                if (null == sWarning || 0 >= sWarning.Length)
                    return;
                if (null == handler)
                    return;

                // Push and Pop bracket the handler, so nested walks see the chain of statements
                // currently being expanded. Load and handler failures are caught inside, so either
                // failure still reaches Pop. When Push returns false, the handler is skipped, and
                // the stack is displayed with the stackable's message and level only if
                // pop_warning is set.
                if (true == skStatement.BatchStack.Push(depend_statement.Guid, depend_statement.Name))
                {
                    try
                    {
                        // The type string names an eBatchType member, so "ACTION" parses to
                        // eBatchType.ACTION and "BATCH" to eBatchType.BATCH. This selects what
                        // data is loaded.
                        CtxStoredProcedures.GetDataBatchs(Core.Instance.databaseConnection, depend_statement, (eBatchType)Enum.Parse(typeof(eBatchType), sType));
                    }
                    catch (Exception e)
                    {
                        Logger.Instance.ShowException(e, Logger.eLogMode.POPUP);
                    }
                    try
                    {
                        handler(stackable, depend_statement, batch, writer);
                    }
                    catch (Exception e)
                    {
                        Logger.Instance.ShowException(e, Logger.eLogMode.POPUP);
                    }
                    skStatement.BatchStack.Pop();
                }
                else if (true == pop_warning)
                    skStatement.BatchStack.DisplayStack(sWarning, stackable.WarningLevel, depend_statement.Name);
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.POPUP);
            }
        }

        /// <summary>
        /// Loads database data for what each stackable child depends on, using each child's type
        /// string. Failures are logged per child, so one bad entry does not stop the rest.
        /// </summary>
        private static void GetDataFromCollection(skStatementCollection children)
        {
            try
            {
                if (null == children)
                    return;

                foreach (Statement statement in children)
                {
                    if (statement is IStackable)
                    {
                        IStackable stackable = statement as IStackable;
                        if (null != stackable)
                        {
                            try
                            {
                                CtxStoredProcedures.GetDataBatchs(Core.Instance.databaseConnection, stackable.DependsOn, (eBatchType)Enum.Parse(typeof(eBatchType), stackable.sType));
                            }
                            catch (Exception e)
                            {
                                Logger.Instance.ShowException(e, Logger.eLogMode.POPUP);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.POPUP);
            }
        }

        /// <summary>
        /// Inlines the resolved statement's non-null children into the configuration output. The
        /// stackable and batch arguments are not used.
        /// </summary>
        public static void ToConfHandler(IStackable stackable, Statement statement, Batch batch, XmlTextWriter writer)
        {
            try
            {
                if (null == statement || null == statement.Children || null == writer)
                    return;
                foreach (Statement childs in statement.Children)
                {
                    if (null == childs)
                        continue;
                    childs.ToConfXml(writer);
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.POPUP);
            }
        }
        #region IStackable : ToDependencies
        /// <summary>
        /// A reload-batch action becomes a depends_of entry on the batch. A user-defined action has
        /// its children fed back through Batch.WriteDependencies, which can start further walks.
        /// Each of those walks goes through the BatchStack push check.
        /// </summary>
        public static void ToDependencies(IStackable stackable, Statement statement, Batch batch, XmlTextWriter writer)
        {
            try
            {
                if (null == statement || null == batch)
                    return;

                if (statement is ActionReloadBatch)
                    batch.WriteDependency(writer, "depends_of", statement as Action);
                else if (statement is UserDefinedAction)
                {
                    batch.WriteDependencies(writer, statement.Children);
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.POPUP);
            }
        }
        #endregion

        public static MemoryStream BatchToStream(Batch batch)
        {
            try
            {
                if (null == batch)
                    return null;
                // After flushing, the stream is rewound to the start so callers can read or hash
                // it from the beginning.
                MemoryStream memory_stream = new MemoryStream();
                XmlTextWriter writer = new XmlTextWriter(memory_stream, Encoding.UTF8);
                writer.Formatting = skStatement.Formating;
                batch.ToConfXml(writer);

                writer.Flush();
                memory_stream.Seek(0, SeekOrigin.Begin);

                return memory_stream;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.POPUP);
            }
            return null;
        }

        public static void ToBatch(IStackable stackable, Statement statement, Batch batch, XmlTextWriter writer)
        {
            try
            {
                if (null == stackable || null == statement)
                    return;
                // The cache key is the guid plus the extension. An existing entry in
                // skStatement.Dependencies means this batch has already been serialized, so it is
                // skipped.
                string dependency = statement.Guid + skStatement.sExt;
                if (null == dependency || 0 >= dependency.Length)
                    return;
                if (null != skStatement.Dependencies[dependency])
                    return;

                long cache = statement.UncheckedVersion;
                // The version is forced to 0 for the first serialization, so the version attribute
                // in the hashed stream is 0 and the MD5 hash depends on the content.
                statement.UncheckedVersion = 0;
                try
                {
                    bool bWarningMode = skStatement.BatchStack.WarningMode;
                    // Warning mode is switched off while the hashing stream is produced, and
                    // restored right after.
                    skStatement.BatchStack.WarningMode = false;
                    MemoryStream memory_stream = BatchToStream(statement as Batch);
                    skStatement.BatchStack.WarningMode = bWarningMode;
                    // A null stream, for example when the statement is not a Batch, restores the
                    // version and leaves no cached entry.
                    if (null == memory_stream)
                    {
                        statement.UncheckedVersion = cache;
                        return;
                    }
                    using (MD5 md5 = new MD5CryptoServiceProvider())
                    {
                        byte[] hash = md5.ComputeHash(memory_stream);
                        // The database maps the guid and content hash to a send version. A
                        // positive value means the batch is serialized again with that version and
                        // the result is cached. For example, version 7 on entry is set to 0 and
                        // hashed; if 12 comes back, the cached stream carries version 12, and the
                        // statement returns to 7 afterwards.
                        Int64 iVersion = StoredProcedures.GetConfigSendVersion(Core.Instance.databaseConnection, statement.Guid, hash, eTableType.CONFIGURATION);
                        if (0 < iVersion)
                        {
                            statement.UncheckedVersion = iVersion;
                            MemoryStream _memory_stream = BatchToStream(statement as Batch);
                            if (null != _memory_stream)
                                skStatement.Dependencies[dependency] = _memory_stream;
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.Instance.ShowException(e, Logger.eLogMode.POPUP);
                }
                // The entry version is restored here even after a caught failure, so the walk
                // leaves the statement's version as it found it.
                statement.UncheckedVersion = cache;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.POPUP);
            }
        }
        #endregion
        #endregion

        public override void ToXmlCallBack(object sender, XmlTextWriter writer)
        {
            try
            {
                XmlUtils.WriteAttribute(this, "DiffId", DiffId, writer);
                XmlUtils.WriteAttribute(this, "ActionReferenceGuid", ActionReferenceGuid, writer);

                // A non-empty reference is added to the static skStatement._dependency list, and
                // the Contains check prevents duplicate entries.
                Guid empty = Guid.Empty;
                if (!empty.Equals(ActionReferenceGuid))
                {
                    sStatementDependency dependency = new sStatementDependency(ActionReferenceGuid, eStatement.ACTION);
                    if (!skStatement._dependency.Contains(dependency))
                        skStatement._dependency.Add(dependency);
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.POPUP);
            }
        }

        public override void ToConfXml(XmlTextWriter writer)
        {
            try
            {
                // A dummy action writes no element of its own. The walk resolves the referenced
                // action, and ToConfHandler writes its children in its place, with the warning
                // shown if the push is refused. No batch is involved.
                StackWalk(this, null, ToConfHandler, true, writer);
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
