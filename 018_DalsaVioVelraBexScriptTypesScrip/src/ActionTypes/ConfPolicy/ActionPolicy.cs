/*
 * Script action that points at a security policy by Guid and takes part in statement referencing
 * through IReferencedStatement. ReferenceGuid picks the policy, and the property grid fills it
 * through SKSecurityPolicyGuidTypeConverter. DependsOn only accepts a statement whose Guid equals
 * that ReferenceGuid. The label is the converter's text for the Guid, and the XML callback adds
 * PoliciesPath after the base attributes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.StatementGuidTypeConverters;
using System.ComponentModel;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes.ConfPolicy
{
    public class ActionPolicy : ActionGuid, IReferencedStatement
    {
        #region props : interface impl

        #region IReferencedStatement

        [Browsable(false)]
        private IStackable _DependsOn;

        /// <summary>
        /// Starts true, so a new or copied action counts as valid until something sets it false.
        /// </summary>
        private bool _isReferencedStatementValid = true;

        [Browsable(false)]
        public bool IsReferencedStatementValid
        {
            get { return _isReferencedStatementValid; }
            set { _isReferencedStatementValid = value; }
        }

        /// <summary>
        /// The converter and display attributes let the property grid offer security policies for
        /// this Guid instead of raw text.
        /// </summary>
        [TypeConverter(typeof(SKSecurityPolicyGuidTypeConverter))]
        [EnumDisplayControl(null, typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)]
        [LocalizableCategory("Properties", 0, "generic_action_settings")]
        [LocalizableName("Name")]
        [Rank(1)]
        public override Guid ReferenceGuid
        {
            get { return _ReferenceGuid; }
            set { _ReferenceGuid = value; }
        }

        [Browsable(false)]
        [SkyDiffBrowsable(false)]
        public GpoType DependencyType
        {
            get
            {
                // Always SecurityPolicy: this action only ever depends on security policies.
                return GpoType.SecurityPolicy;
            }
        }

        public IStackable DependsOn
        {
            get
            {
                return _DependsOn;
            }
            // Null or non-matching values are dropped without any error, so setting null cannot
            // clear a stored dependency. For the same reason, ReferenceGuid must be set before
            // DependsOn. Changing ReferenceGuid later does not clear a DependsOn set for the old
            // Guid.
            set
            {
                if (value != null && value.Guid == this.ReferenceGuid)
                {
                    _DependsOn = value;
                }
            }
        }

        #endregion

        #endregion

        public ActionPolicy()
        {

        }

        /// <summary>
        /// Only base(action) runs here, so the copy's DependsOn starts null and
        /// IsReferencedStatementValid starts true, whatever the source held.
        /// </summary>
        public ActionPolicy(ActionPolicy action)
            :base(action)
        {

        }


        [Browsable(false)]
        public override string Path
        {
            // A fixed path, the same for every instance.
            get { return "gpo/Agent"; }
        }

        [Browsable(false)]
        public override string ToLabelParameters
        {
            get
            {
                string result = SKSecurityPolicyGuidTypeConverter.ConvertTo(this._ReferenceGuid);
                // A Guid that the converter cannot turn into text gives null, which becomes an
                // empty label here.
                return result == null ? "" : result;
            }
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            base.ToXmlCallBack(sender, w);
            // PoliciesPath is inherited; it is written after the base attributes.
            XmlUtils.WriteAttribute(this, "PoliciesPath", PoliciesPath, w);
        }

    }
}
