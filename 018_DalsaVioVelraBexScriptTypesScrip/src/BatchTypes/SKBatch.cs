/*
 * Models a script batch as a statement tree. The default constructor seeds the children with an
 * IfAnd keyword, then a true result, then a false result, and the batch adds two reload cycle
 * counts shown in the property grid. FromXml lets the base class read the common fields and then
 * hands the child nodes to the child collection. ToXmlCallBack writes the batch attributes and
 * then the children. A database copy is built by cloning into an empty batch and loading its
 * stored data. Dependency listing walks the children and drops references to the batch itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;

using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;

using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ResultTypes;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Keywords;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Enums;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.BatchTypes
{
    [ImageName("policy_script_script")]
    public class SKBatch : SKGpo, IStackable, IGuidIdentifiable, IDependenciesManagedStatement
    {
        /// <summary>
        /// Constant value written as the Mode attribute on every save.
        /// </summary>
        private const string sBatchMode = "in:out";

        //  Name
        [LocalizableCategory("Properties", 0, "generic_action_settings")]
        [LocalizableName("Name")]
        [Rank(1)]
        [Browsable(false)]
        public override string Name { get; set; }

        /// <summary>
        /// Cycle count for the true branch, saved as the ReloadTrue attribute; no range check is
        /// applied here, so zero or negative values are saved as given.
        /// </summary>
        [LocalizableCategory("Properties", 0, "generic_action_settings")]
        [LocalizableName("Reload True (nb of cycles)")]
        [Rank(2)]
        public int ReloadTrue { get; set; }

        [LocalizableCategory("Properties", 0, "generic_action_settings")]
        [LocalizableName("Reload False (nb of cycles)")]
        [Rank(3)]
        public int ReloadFalse { get; set; }

        /// <summary>
        /// Ordered statement list assigned only by the constructor, so callers change its contents
        /// rather than replacing it.
        /// </summary>
        [Browsable(false)]
        [LocalizableCategory("")]
        public SKStatementCollection Children { get; private set; }

        /// <summary>
        /// Created by every constructor, but placed in Children only when initialize is true.
        /// </summary>
        [Browsable(false)]
        public ResultTrue True { get; private set; }

        [Browsable(false)]
        public ResultFalse False { get; private set; }

        [Browsable(false)]
        [SkyDiffBrowsable(false)]
        public string Label
        {
            get
            {
                // The outer format is invariant, but UpdateDate is converted to local time and
                // formatted with the console time format under the current culture, so the label
                // varies with the user's locale and time zone.
                return string.Format(CultureInfo.InvariantCulture,
                                     "{0} : {1}, {2} : {3}",
                                     Messages.GetString("__g_desc_statementbatch__", true),
                                     Name,
                                     Messages.GetString("Modified On", true), UpdateDate.ToLocalTime().ToString(DalsaVio.VelraBex._Types.ConsoleConfiguration.sTimeFormat, CultureInfo.CurrentCulture));
            }
        }

        [Browsable(false)]
        public IStackable Parent { get; set; }

        [Browsable(false)]
        public IStackable DependsOn { get; set; }

        public override GpoType GpoType
        {
            get { return GpoType.Script; }
        }
        #region CONSTRUCTORS
        public SKBatch()
            : this(true)
        {
        }

        public SKBatch(bool initialize)
        {
            False = new ResultFalse();
            True = new ResultTrue();

            Children = new SKStatementCollection();

            // Passing false leaves Children empty, so a loader can fill it without the three
            // default entries already present.
            if (initialize)
            {
                Children.Add(new Keyword(EKeyword.IfAnd));
                Children.Add(True);
                Children.Add(False);
            }
        }

        #endregion

        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            base.FromXml(node, ev);

            // Base fields are read first, then the node is handed to the child collection to
            // rebuild the statements.
            XmlUtils.CallFromXmlFor(Children, node);
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // All attributes are written before the child collection, since an XmlTextWriter
            // cannot add attributes to an element once its content has started.
            XmlUtils.WriteAttribute(this, "ReloadTrue", ReloadTrue, w);
            XmlUtils.WriteAttribute(this, "ReloadFalse", ReloadFalse, w);

            XmlUtils.WriteAttribute(this, "Guid", Guid, w);
            XmlUtils.WriteAttribute(this, "Name", Name, w);
            XmlUtils.WriteAttribute(this, "Mode", sBatchMode, w);
            XmlUtils.WriteAttribute(this, "Version", this.Version, w);
            // Stamps the day of saving, not UpdateDate, as eight digits year-month-day in
            // invariant form.
            XmlUtils.WriteAttribute(this, "Date", DateTime.Now.ToString("yyyyMMdd", DateTimeFormatInfo.InvariantInfo), w);

            XmlUtils.WriteCollectionToXml(Children, w);
        }

        public override SKGpo CreateGpoFromDatabaseInformation()
        {
            // Starts from an empty child list, copies this batch, overlays the stored database
            // data, then recomputes the MD5 so it matches the loaded content.
            SKBatch action = new SKBatch(false);

            action.Clone(this);
            XmlUtils.LoadConfiguration(action, GetDatabaseData());
            action.UpdateMD5();

            return action;
        }      

        public ICollection<StatementDependency> ListAllDependencies()
        {
            List<StatementDependency> localCollection = new List<StatementDependency>();

            SKStatement.ListStatementChildDependencies(this, localCollection);

            // Drops entries that point at this batch's own Guid; if the children reference batch A
            // and this batch, only A remains.
            localCollection.RemoveAll(delegate(StatementDependency dep)
                                      {
                                          return dep.Dependency == Guid;
                                      });

            return localCollection;
        }

        public override bool HasSomeAntivirusReferences()
        {
            // Checks Children only; ReloadTrue and ReloadFalse play no part.
            return SKStatement.HasSomeAntivirusReferences(Children);
        }
    }
}
