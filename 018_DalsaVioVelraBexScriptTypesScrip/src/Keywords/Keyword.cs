/*
 * Models an IF AND, IF OR or IF NOT statement that holds child statements, plus a converter
 * between the keyword enum and text. Label is not stored; it is rebuilt from KeywordType through
 * KeywordConverter on each read, so it reflects whatever Messages.GetString returns at that
 * moment. Writing emits the base statement data, then the keyword, then the children. The
 * converter's XML form is the enum name, which ConvertFrom parses back.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using DalsaVio._Controls;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Enums;
using DalsaVio._Types;
using DalsaVio.VelraBex.Types;
using System.Xml;
using DalsaVio._Localization;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Keywords
{
    [ImageName("policy_script_test")]
    public sealed class Keyword : SKStatement
    {
        private EKeyword _KeywordType;
        /// <summary>
        /// Created per instance and only readable through Children, so statements are added or
        /// removed in place rather than by swapping the collection.
        /// </summary>
        private SKStatementCollection _Children = new SKStatementCollection();

        public Keyword()
        {
            // A keyword built without an argument starts as IF AND.
            KeywordType = EKeyword.IfAnd;
        }

        public Keyword(EKeyword keywordType)
        {
            KeywordType = keywordType;
        }

        [LocalizableEnumTypeConverter(new string[] { "IF AND", "IF OR", "IF NOT" }, typeof(EKeyword), typeof(GenericEnumTypeConverter))]
        [EnumDisplayControl(new string[] { "generic_action_settings", "generic_action_settings", "generic_action_settings" }, typeof(EKeyword), typeof(EnumDisplayControl), true, false, false, false)]
        [LocalizableName("__property_statement__")]
        [LocalizableCategory("Properties", 0, "generic_action_settings")]
        [Rank(0)]
        public EKeyword KeywordType
        {
            get { return _KeywordType; }
            set { _KeywordType = value; }
        }

        [Browsable(false)]
        public override string Name { get; set; }

        [Browsable(false)]
        [SkyDiffBrowsable(false)]
        public override string Label 
        {
            get { return KeywordConverter.ConvertTo(_KeywordType); }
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

        [Browsable(false)]
        [LocalizableCategory("")]
        public override SKStatementCollection Children
        {
            get { return _Children; }
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            base.ToXmlCallBack(sender, w);
            XmlUtils.WriteAttribute(this, "KeywordType", KeywordType, w);
            XmlUtils.WriteCollectionToXml(Children, w);
        }
    }

    public sealed class KeywordConverter : CustomTypeConverter
    {
        /// <summary>
        /// Returning false tells TypeConverter callers that no source type is supported, though
        /// ConvertFrom below still works when called directly.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return false;
        }

        /// <summary>
        /// Any value outside the three cases, such as an integer cast to EKeyword, yields an empty
        /// string.
        /// </summary>
        public static string ConvertTo(EKeyword type)
        {
            switch (type)
            {
                case EKeyword.IfAnd:
                    return Messages.GetString("IF AND", true);
                case EKeyword.IfOr:
                    return Messages.GetString("IF OR", true);
                case EKeyword.IfNot:
                    return Messages.GetString("IF NOT", true);
            }
            return string.Empty;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
                                         object value, Type destinationType)
        {
            // Culture and destinationType are ignored; value must be a boxed EKeyword, or the
            // unboxing cast throws.
            return ConvertTo((EKeyword)value);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            try
            {
                // Names match case-sensitively, so "IfOr" parses and "ifor" throws. A non-string
                // value becomes null through the as cast, and that ArgumentNullException is caught
                // too because it derives from ArgumentException. Each such failure is logged and
                // returns null.
                return Enum.Parse(typeof(EKeyword), value as string);
            }
            catch (ArgumentException ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.ERROR_LOG, false);
            }
            return null;
        }

        public override string ConvertToXmlString(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            // For an enum this is the member name, such as "IfNot", not the localized label.
            return value.ToString();
        }
    }
}
