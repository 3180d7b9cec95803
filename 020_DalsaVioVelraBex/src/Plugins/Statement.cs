/*
 * Builds trees of statements: each statement owns a child collection that it can deep-copy, load
 * and save as XML, and number with diff ids. The static batch helpers write every network's
 * configuration into one XML batch held in a MemoryStream in the shared static _Dependencies map.
 * The path overload can then write each string-keyed stream in that map to a file. The path
 * overload sets the shared _Formating before it delegates, because the in-memory overload reads
 * it.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Text;
using System.Xml;
using System.IO;
using Windows = System.Windows.Forms;

using DalsaVio._Utils;
using DalsaVio._Controls;

using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex.Plugins
{
    public abstract class Statement : skStatement
    {
        #region Variables
        #region Private
        /// <summary>
        /// Starts as an empty StatementCollection, but the setter accepts null, which is why
        /// walkers test Children for null first.
        /// </summary>
        private skStatementCollection _Children = new StatementCollection();
        /// <summary>
        /// Zero means no diff id has been assigned yet; setFirstDiffId fills only ids that are
        /// still zero.
        /// </summary>
        private uint _diffId = 0;
        
        #endregion
        #region Properties
        [Browsable(false)]
        [EnumDisplayControl(new object[] { -1, StaticImageList.eImages.PIC210, StaticImageList.eImages.PIC32 }, typeof(skEntity.eDBState), typeof(EnumDisplayControl))]
        public override skEntity.eDBState DBState
        {
            get { return _DBState; }
            set { _DBState = value; }
        }
        [Browsable(false)]
        public skStatementCollection Children
        {
            get { return _Children; }
            set { _Children = value; }
        }

        /// <summary>
        /// Numbers this statement and its descendants depth-first, parent before children, from a
        /// counter shared by reference. The counter is incremented before use, so with id = 0 a
        /// fresh root gets 1, its first child 2 and that child's first child 3. A statement that
        /// already has an id keeps it and does not advance the counter, but its children are still
        /// visited.
        /// </summary>
        internal void setFirstDiffId(ref uint id)
        {
            if (_diffId == 0)
                _diffId = ++id;

            if (Children != null)
                foreach (Statement statement in Children)
                    if (statement != null)
                        statement.setFirstDiffId(ref id);
        }

        [Browsable(false)]
        public uint DiffId
        {
            get { return _diffId; }
            set { _diffId = value; }
        }

        #endregion
        #endregion

        #region Batch helper
        #region GenerateMainBatch(string path, NetworkCollection networks, MasterConfigurationEventArgs e, Formatting formating)
        /// <summary>
        /// Returns without doing anything for a null or empty path, or for a null or empty network
        /// collection. Each stream is disposed once its file is written, and a failing entry is
        /// logged without stopping the rest.
        /// </summary>
        public static void GenerateMainBatch(string path, NetworkCollection networks, MasterConfigurationEventArgs e, Formatting formating)
        {
            try
            {
                if (path == null || path.Length <= 0 || networks == null || networks.Count <= 0)
                    return;

                // Lets file names be appended directly: a path of out becomes out/, while one
                // ending in a backslash is kept as is.
                if (path[path.Length - 1] != '/' && path[path.Length - 1] != '\\')
                    path += '/';

                _Formating = formating;
                GenerateMainBatch(networks, e);
                foreach (DictionaryEntry dictionaryEntry in _Dependencies)
                    try
                    {
                        if (!(dictionaryEntry.Key is string) || !(dictionaryEntry.Value is MemoryStream))
                            continue;

                        string filename = dictionaryEntry.Key as string;
                        if (filename == null || filename.Length <= 0)
                            continue;
                        using (MemoryStream batch = dictionaryEntry.Value as MemoryStream)
                            XmlUtils.MemoryToFileStream(path + filename, batch);
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.ShowException(ex);
                    }
            }
            catch (Exception exc)
            {
                Logger.Instance.ShowException(exc);
            }
        }
        #endregion
        #region GenerateMainBatch(NetworkCollection networks, MasterConfigurationEventArgs e)
        public static void GenerateMainBatch(NetworkCollection networks, MasterConfigurationEventArgs e)
        {
            try
            {
                // Every call starts from empty maps and an empty stack, so an earlier batch is
                // dropped even when networks is null and the method returns here.
                _Dependencies.Clear();
                _PolicyDependencies.Clear();
                _ConfDependencies.Clear();
                _Stack.Clear();
                if (networks == null)
                    return;

                MemoryStream batch = new MemoryStream();
                XmlTextWriter writer = new XmlTextWriter(batch, System.Text.Encoding.UTF8);
                writer.Formatting = _Formating;
                // already localized (no user access)
                writer.WriteStartElement(sBatch);
                // Failures inside are logged rather than propagated, so the end element, flush and
                // storing of the stream below still run.
                try
                {
                    try
                    {
                        // A null e only loses this attribute; the date and the networks are still
                        // attempted.
                        writer.WriteAttributeString(sVersion, e.SendVersion.ToString());
                    }
                    catch (Exception exc)
                    {
                        Logger.Instance.ShowException(exc);
                    }
                    try
                    {
                        writer.WriteAttributeString(sDate, DateTime.Now.ToString("yyyyMMdd", System.Globalization.DateTimeFormatInfo.InvariantInfo));
                    }
                    catch (Exception exc)
                    {
                        Logger.Instance.ShowException(exc);
                    }
                    foreach (DalsaVio.VelraBex._Types.skNetwork net in networks)
                        if (net != null)
                            net.ToConfXml(writer, Core.Instance.databaseConnection, e);
                }
                catch (Exception exc)
                {
                    Logger.Instance.ShowException(exc);
                }
                writer.WriteEndElement();
                // Flush rather than Close, because closing an XmlTextWriter also closes the
                // MemoryStream kept below.
                writer.Flush();
                // Rewinds so a later reader, such as the path overload, starts at the beginning
                // instead of at the end of the written data.
                batch.Seek(0, SeekOrigin.Begin);
                _Dependencies["main" + _ext] = batch;
            }
            catch (Exception exc)
            {
                Logger.Instance.ShowException(exc);
            }
        }
        #endregion
        #endregion

        #region Build/Destroy
        protected Statement()
            : base()
        {
        }
        /// <summary>
        /// Copies the name and clones every child by constructing the child's own type with that
        /// child as the only argument, so each concrete statement type needs such a constructor. A
        /// child that cannot be cloned this way throws; the exception is logged and that child is
        /// left out of the copy.
        /// </summary>
        protected Statement(Statement statement)
            : this()
        {
            Name = statement.Name;
            foreach (skStatement child in statement.Children)
                try
                {
                    Statement clone = Activator.CreateInstance(child.GetType(), new object[] { child, }) as Statement;
                    clone.Parent = this;
                    Children.Add(clone);
                }
                catch (Exception exc)
                {
                    Logger.Instance.ShowException(exc);
                }
        }
        #endregion

        #region Xml generator
        /// <summary>
        /// Reads this statement's own values, then its children, and only then points each loaded
        /// child's Parent at this statement.
        /// </summary>
        public override void FromXml(XmlNode n, XmlGenerableEvent ev)
        {
            XmlUtils.FillObjectFromXml(this, n);
            XmlUtils.CallFromXmlFor(Children, n);
            if (Children != null)
                foreach (Statement set in Children)
                    if (set != null)
                        set.Parent = this;
        }
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            XmlUtils.WriteCollectionToXml(Children, w);
        }
        /// <summary>
        /// Writes nothing; a statement adds to the configuration batch only by overriding this.
        /// </summary>
        public override void ToConfXml(XmlTextWriter writer)
        {
            return;
        }
        #endregion
    }
}
