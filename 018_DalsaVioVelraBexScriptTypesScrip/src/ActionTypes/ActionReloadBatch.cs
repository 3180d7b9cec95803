using System;
using System.Globalization;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Enums;
using DalsaVio._Localization;
using DalsaVio._Controls;
using DalsaVio._Utils;
using System.Xml;
using System.ComponentModel;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.StatementGuidTypeConverters;
using System.Windows.Forms;
using DalsaVio.VelraBex.Types;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes
{
    /// <summary>
    /// Runs another batch, chosen by ReferenceGuid, after waiting Wait seconds.
    /// </summary>
    public class ActionReloadBatch : ActionGuid,
                                     IReferencedStatement
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ActionReloadBatch"/> class.
        /// </summary>
        public ActionReloadBatch() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionReloadBatch"/> class.
        /// </summary>
        /// <param name="action">The <see cref="ActionReloadBatch"/> object to copy.</param>
        public ActionReloadBatch(ActionReloadBatch action) : base(action)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }
            Wait = action.Wait;
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Used to get the XmlPath for
        /// XmlUtils.ConvertXmlPathAndGuidToNameInvariant
        /// and XmlUtils.ConverNameRefToXmlPathAndGuidInvariant.
        /// </summary>
        [Browsable(false)]
        public override string Path
        {
            // Fixed XML path used when turning ReferenceGuid into a name and back.
            get { return BatchPath; }
        }

        [Browsable(false)]
        private IStackable _DependsOn;

        private bool _isReferencedStatementValid = true;

        /// <summary>
        /// Gets Whether or not this SKBatch is valid. Might be
        /// undefined if outside a controler context (<see cref="SKBatchController"/>).
        /// </summary>
        [Browsable(false)]
        public bool IsReferencedStatementValid
        {
            get { return _isReferencedStatementValid; }
            set { _isReferencedStatementValid = value; }
        }

        /// <summary>
        /// Gets or sets the dependency identifier guid.
        /// </summary>
        /// <value>Default value is <see cref="Guid.Empty"/>.</value>
        [TypeConverter(typeof(SKBatchGuidTypeConverter))]
        [EnumDisplayControl]
        [LocalizableCategory("Properties", 0, "generic_action_settings")]
        [LocalizableName("Name")]
        [Rank(1)]
        public override Guid ReferenceGuid
        {
            get { return _ReferenceGuid; }
            set { _ReferenceGuid = value; }
        }

        /// <summary>
        /// Used to determine whether or not the ReferenceGuid is a Sk Batch or an Sk Variable
        /// or a Sk Collection.
        /// </summary>
        [Browsable(false)]
        [VelraBex.Types.SkyDiffBrowsable(false)]
        public GpoType DependencyType
        {
            get { return GpoType.Script; }
        }


        /// <summary>
        /// Gets or sets the depends on.
        /// </summary>
        /// <value>Object.</value>
        public IStackable DependsOn
        {
            get { return _DependsOn; }
            // Only a statement whose Guid equals ReferenceGuid is accepted; any other value, or
            // null, leaves the current dependency unchanged.
            set
            {
                // Select the Parameter's Value
                if (value != null && value.Guid == ReferenceGuid)
                {
                    _DependsOn = value;
                }
            }
        }

        /// <summary>
        /// Unsigned, so a negative wait cannot be stored; zero means no wait.
        /// </summary>
        private uint _Wait;
        /// <summary>
        /// Gets or sets the wait time.
        /// </summary>
        [LocalizableCategory("Properties", 0, "generic_action_settings")]
        [LocalizableName("Wait (seconds)")]
        [Rank(2)]
        public uint Wait
        {
            get { return _Wait; }
            set { _Wait = value; }
        }

        /// <summary>
        /// Gets the label parameters (Ex: "label param")
        /// </summary>
        [Browsable(false)]
        public override string ToLabelParameters
        {
            get 
            {
                string refGuid = SKBatchGuidTypeConverter.ConvertTo(_ReferenceGuid);

                // An unresolved Guid gives an empty string, and Label then shows the action name
                // alone.
                if (string.IsNullOrEmpty(refGuid))
                {
                    return "";
                }
                else
                {
                    // Example: a batch resolved to "Startup" with Wait 30 gives "Startup:30".
                    return string.Format(
                        CultureInfo.InvariantCulture,
                        "{0}:{1}",
                        refGuid,
                        _Wait);
                }
            }
        }

        /// <summary>
        /// Saves the
        /// <see cref="ActionReloadBatch"/> object to disk.
        /// </summary>
        /// <param name="sender">Sender Object.</param>
        /// <param name="w"><see cref="XmlTextWriter">XmlTextWriter</see> object where data has to be written into.</param>
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // call base class code
            base.ToXmlCallBack(sender, w);

            // Now write whatever you need
            XmlUtils.WriteAttribute(this, "Wait", Wait, w);
            // Writes the shared constant "batch/", not a value taken from this instance.
            XmlUtils.WriteAttribute(this, "BatchPath", BatchPath, w);
        }
        #endregion
    }
}
