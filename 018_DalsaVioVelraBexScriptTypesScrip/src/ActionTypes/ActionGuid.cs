using System;
using System.Globalization;
using System.ComponentModel;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Enums;
using DalsaVio._Localization;
using DalsaVio._Controls;
using DalsaVio._Utils;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.Windows.Forms.Design;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.StatementGuidTypeConverters;
using System.Windows.Forms;
using DalsaVio.VelraBex.Types;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes
{
    /// <summary>
    /// Base for actions that refer to another statement by Guid; subclasses supply the Path used to
    /// resolve that Guid.
    /// </summary>
    public abstract class ActionGuid : Action
    {
        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
        protected Guid _ReferenceGuid = Guid.Empty;

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="ActionGuid"/> class.
        /// </summary>
        protected ActionGuid()
        {
        }

        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="ActionGuid"/> class.
        /// </summary>
        /// <param name="action">Object to copy.</param>
        protected ActionGuid(ActionGuid action): base(action)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }
            // Only the Guid is copied here; any resolved reference objects are not carried over by
            // this constructor.
            _ReferenceGuid = action._ReferenceGuid;
        }
        #endregion

        #region Public Propeties
        [Browsable(false)]
        public abstract string Path { get; }

        /// <summary>
        /// Gets or sets the dependency identifier guid.
        /// </summary>
        /// <value>Default value is <see cref="Guid.Empty"/>.</value>
        [Browsable(false)]
        public virtual Guid ReferenceGuid
        {
            get { return _ReferenceGuid; }
            set { _ReferenceGuid = value; }
        }

        /// <summary>
        /// Gets The Action type.
        /// </summary>
        /// <value>Default value is <see cref="EActionType.Temporary"/>.</value>
        [Browsable(false)]
        [VelraBex.Types.SkyDiffBrowsable(false)]
        public static EActionType ConfigurationType
        {
            // Always Temporary. It is static, so no instance can change what is written to XML.
            get { return EActionType.Temporary; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Saves the
        /// <see cref="ActionGuid"/> object to disk.
        /// </summary>
        /// <param name="sender">Sender Object.</param>
        /// <param name="w"><see cref="XmlTextWriter">XmlTextWriter</see> object where data has to be written into.</param>
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // call base class code
            base.ToXmlCallBack(sender, w);

            // Now write whatever you need
            XmlUtils.WriteAttribute(this, "ReferenceGuid", ReferenceGuid, w);
            // Written both as the enum name and, below, as its invariant integer, so readers can
            // use either form.
            XmlUtils.WriteAttribute(this, "ConfigurationType", ConfigurationType, w);
            XmlUtils.WriteAttribute(this, "ConfigurationTypeInt", ((int)ConfigurationType).ToString(CultureInfo.InvariantCulture), w);
        }
        #endregion
    }
}
