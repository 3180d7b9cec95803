/*
 * Base of the true and false branch results: a statement with its own child list, reported as a
 * Test batch type, whose label is simply its Name. Serialization writes the base attributes, then
 * Label, then the children.
 */
using System.ComponentModel;
using System.Xml;

using DalsaVio._Utils;
using DalsaVio._Controls;

using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Enums;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ResultTypes
{
    public class Result : SKStatement
    {        
        /// <summary>
        /// Created once per instance and never replaced, so the Children override always returns
        /// the same collection.
        /// </summary>
        private readonly SKStatementCollection _Children = new SKStatementCollection();
        
        public Result()
        {
        }

        [Browsable(false)]
        [LocalizableCategory("")]
        public override SKStatementCollection Children
        {
            get { return _Children; }
        }

        [Browsable(false)]
        [SkyDiffBrowsable(false)]
        public override string Label
        {
            get
            {
                return Name;
            }
        }

        [Browsable(false)]
        [SkyDiffBrowsable(false)]
        public override EBatchType EnumType
        {
            get { return EBatchType.Test; }
        }

        [Browsable(false)]
        [SkyDiffBrowsable(false)]
        public override string DBType
        {
            get { return string.Empty; }
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // Base attributes and Label must come before the children, because attributes cannot
            // follow written element content.
            base.ToXmlCallBack(sender, w);

            XmlUtils.WriteAttribute(sender, "Label", Label, w);

            XmlUtils.WriteCollectionToXml(Children, w);
        }
    }
}
