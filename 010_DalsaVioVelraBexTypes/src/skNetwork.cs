/*
 * Defines two link types built on NetworkLink, one pointing to a configuration and one to a
 * policy. Each adds one GUID to the base link and writes it as an attribute after the base
 * attributes. Each also adds a four-column line to a console list view, passing any exception to
 * the logger instead of throwing it. The configuration link also keeps an enforcement
 * configuration object that is not written to XML, and an obsolete enforcement GUID that always
 * reads as empty.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Runtime.CompilerServices;
using System.Windows.Forms.Design;
using System.Xml;

using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;


namespace DalsaVio.VelraBex._Types
{
    /// <summary>
    /// Represents a network link between an Agent and a configuration or policy in skPool context.
    /// </summary>
    public sealed class NetworkConfigurationLink : NetworkLink
    {
        /// <summary>
        /// Held only in memory: ToXmlCallBack writes configurationGuid but not this object.
        /// </summary>
        private AgentConfiguration _EnforcementConfiguration;

        private System.Guid _configurationGuid = System.Guid.Empty;
        /// <summary>
        /// The configuration GUID.
        /// </summary>
        [LocalizableName("__g_column_configuration__")]
        [TypeConverter(typeof(skConfigurationTypeConverter))]
        [EnumDisplayControl(new object[] { StaticImageList.eImages.a_configuration }, typeof(eConfigurationGuid))]
        [Rank(4)]
        public System.Guid configurationGuid
        {
            get
            {
                return _configurationGuid;
            }
            set
            {
                _configurationGuid = value;
            }
        }

#pragma warning disable 612
        /// <summary>
        /// The enforcement GUID (not used).
        /// </summary>
        [Obsolete]
        [Browsable(false)]
        public System.Guid enforcementGuid
        {
            get
            {
                // Always returns Guid.Empty, and the setter discards its value, so reading back a
                // stored GUID yields nothing.
                return System.Guid.Empty;
            }
            set
            {
            }
        }
#pragma warning restore 612

        /// <summary>
        /// Enforcement configuration.
        /// </summary>
        public AgentConfiguration EnforcementConfiguration
        {
            get { return _EnforcementConfiguration; }
            set { _EnforcementConfiguration = value; }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public NetworkConfigurationLink()
        {
        }

        #region Display
        /// <summary>
        /// Adds the link to the console links view.
        /// </summary>
        public override void AddLine(ListViewEx list)
        {
            try
            {
                // A null list is a no-op rather than an error.
                if (list == null)
                    return;
                // The line is built from an image index, the list's Lines and this link.
                ListViewLineEx line = new ListViewLineEx((int)StaticImageList.eImages.s_configuration, list.Lines, this);

                // Columns go in this fixed order; the last one names the GUID this class adds.
                line.Items.Add(new ListViewItemEx("Rank", eItemInfo.Rank));
                line.Items.Add(new ListViewItemEx("State", eItemInfo.Text));
                line.Items.Add(new ListViewItemEx("contextGuid", eItemInfo.Text));
                line.Items.Add(new ListViewItemEx("configurationGuid", eItemInfo.Text));
            }
            catch (Exception ex)
            {
                // Any failure while building the line is passed to the logger in interactive mode
                // and not rethrown, so it never reaches the caller.
                Logger.Instance.ShowException(ex, Logger.eLogMode.Interactive);
            }
        }

        #endregion

        #region IXmlGenerable Members
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // Base attributes come first, so the GUID follows them in the element.
            base.ToXmlCallBack(sender, w);
            XmlUtils.WriteAttribute(this, "configurationGuid", configurationGuid, w);
        }
        #endregion
    }

    /// <summary>
    /// Represents a network link between an Agent and a configuration or policy in skPool context.
    /// </summary>
    public sealed class NetworkPolicyLink : NetworkLink
    {
        /// <summary>
        /// Hidden from the property grid, though AddLine still lists it as a column and
        /// ToXmlCallBack writes it.
        /// </summary>
        private System.Guid _policyGuid = System.Guid.Empty;
        /// <summary>
        /// The policy GUID.
        /// </summary>
        [LocalizableName("__g_column_policy__")]
        [TypeConverter(typeof(skPolicyTypeConverter))]
        [EnumDisplayControl(new object[] { StaticImageList.eImages.a_global_policy }, typeof(ePolicyGuid))]
        [Rank(4)]
        [Browsable(false)]
        public System.Guid policyGuid
        {
            get
            {
                return _policyGuid;
            }
            set
            {
                _policyGuid = value;
            }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public NetworkPolicyLink()
        {
        }

        #region Display
        /// <summary>
        /// Adds the link to the console links view.
        /// </summary>
        public override void AddLine(ListViewEx list)
        {
            try
            {
                if (list == null)
                    return;

                // Uses the same configuration image as NetworkConfigurationLink.
                ListViewLineEx line = new ListViewLineEx((int)StaticImageList.eImages.s_configuration, list.Lines, this);
                line.Items.Add(new ListViewItemEx("Rank", eItemInfo.Rank));
                line.Items.Add(new ListViewItemEx("State", eItemInfo.Text));
                line.Items.Add(new ListViewItemEx("contextGuid", eItemInfo.Text));
                // Same layout as the configuration link, with policyGuid in the last column.
                line.Items.Add(new ListViewItemEx("policyGuid", eItemInfo.Text));
            }
            catch (Exception ex)
            {
                // As in the configuration link, errors are logged and not rethrown.
                Logger.Instance.ShowException(ex, Logger.eLogMode.Interactive);
            }
        }

        #endregion

        #region IXmlGenerable Members
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            base.ToXmlCallBack(sender, w);
            // Written after the base attributes, like configurationGuid in the other link.
            XmlUtils.WriteAttribute(this, "policyGuid", policyGuid, w);
        }
        #endregion
    }
}
