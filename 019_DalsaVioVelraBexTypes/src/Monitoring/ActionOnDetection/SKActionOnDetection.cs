/*
 * Defines the action-on-detection policy, which pairs an ActionOnDetectionConfiguration of script
 * Guids with a version limit. It reads itself from XML by filling its own attributes and then the
 * nested scripts. It writes Version, the current date, Name, Guid and the internal form of
 * LimitVersion, followed by the scripts. ListAllDependencies turns each non-empty script Guid into
 * a Script dependency, so other code can follow what the policy refers to.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;

using DalsaVio.VelraBex.Types.CommonConfiguration;

namespace DalsaVio.VelraBex.Types.Monitoring.ActionOnDetection
{
    /// <summary>
    /// Represent an Action On Detection GPO
    /// </summary>
    [DalsaVio._Controls.ImageName("policy_script_action")]
    public class SKActionOnDetection : SKGpo, IDependenciesManagedStatement
    {
        private readonly ActionOnDetectionConfiguration _actionOnDetection = new ActionOnDetectionConfiguration();

        /// <summary>
        /// Represents the Configuration of AOD GPO
        /// </summary>
        [DalsaVio._Utils.LocalizableCategory("__g_groupbox_challenges__", 0, "generic_navigation_expand_cols")]
        [DalsaVio._Utils.Rank(0)]
        public ActionOnDetectionConfiguration Actions
        {
            get { return _actionOnDetection; }
        }

        /// <summary>
        /// The version limit at which the GPO is applicated
        /// </summary>
        [DalsaVio._Utils.LocalizableCategory("__g_groupbox_update__", 1, "generic_action_refresh")]
        [TypeConverter(typeof(AgentVersionConverter))]
        [DalsaVio._Utils.Rank(1)]
        [DalsaVio._Utils.LocalizableName("__g_agent_label_patch_limit__")]
        public string LimitVersion
        {
            get
            {
                return _limitVersion;
            }

            set
            {
                // Values are normalised to the public form on the way in; ToXmlCallBack converts
                // them back with PublicToInternal. Reading and writing therefore round-trip
                // through the two forms.
                _limitVersion = VersionConverter.InternalToPublicSafe(value);
            }
        }

        /// <summary>
        /// The initial value is stored without passing through the setter's conversion.
        /// </summary>
        private string _limitVersion = "0";

        /// <summary>
        /// Get the type of the GPO
        /// </summary>
        public override GpoType GpoType
        {
            get
            {
                return GpoType.ActionOnDetection;
            }
        }

        /// <summary>
        /// Returns a fresh default instance carrying the predefined Guid, not a copy of this one.
        /// </summary>
        public override SKGpo CreateGpoFromDatabaseInformation()
        {
            return new SKActionOnDetection();
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public SKActionOnDetection()
        {
            // Each new instance starts with the same name, version 0 and the fixed predefined
            // Guid, and is marked as already loaded from the database.
            Name = "ActionOnDetectionPolicy";
            IsGpoAlreadyLoadedFromDatabase = true;
            Version = 0x0;
            Guid = SKDefinedGuids.DefaultActionOnDetectionGpo;
        }

        public override void FromXml(System.Xml.XmlNode node, DalsaVio._Utils.XmlGenerableEvent ev)
        {
            // Attributes are filled first and then the nested script list; the list is cleared in
            // its own FromXml.
            DalsaVio._Utils.XmlUtils.FillObjectFromXml(this, node);
            DalsaVio._Utils.XmlUtils.CallFromXmlFor(Actions, node);
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            DalsaVio._Utils.XmlUtils.WriteAttribute(this, "Version", Version.ToString(DateTimeFormatInfo.InvariantInfo), w);
            // Writes today's date in yyyyMMdd, not any stored date, so each save stamps the day it
            // was written.
            DalsaVio._Utils.XmlUtils.WriteAttribute(this, "Date", DateTime.Now.ToString("yyyyMMdd", DateTimeFormatInfo.InvariantInfo), w);
            DalsaVio._Utils.XmlUtils.WriteAttribute(this, "Name", Name, w);
            DalsaVio._Utils.XmlUtils.WriteAttribute(this, "Guid", Guid.ToString(), w);
            DalsaVio._Utils.XmlUtils.WriteAttribute(this, "LimitVersion", VersionConverter.PublicToInternal(LimitVersion), w);

            Actions.ToXml(w);
        }

        /// <summary>
        /// Lists the different functionalities of a GPO
        /// </summary>
        /// <seealso cref="IDependenciesManagedStatement.ListAllDependencies()"/>
        public ICollection<StatementDependency> ListAllDependencies()
        {
            List<StatementDependency> result = new List<StatementDependency>();

            // Duplicates are kept, so a script listed twice gives two dependencies.
            foreach (ScriptGuid item in Actions.ScriptCollection)
            {
                // Uses ScriptGuid.Equals(Guid), which compares by Value, so placeholder entries of
                // Guid.Empty are skipped.
                if (item.Equals(Guid.Empty))
                    continue;

                StatementDependency dep = new StatementDependency(item.Value, GpoType.Script);
                result.Add(dep);
            }

            return result;
        }
    }
}
