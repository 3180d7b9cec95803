/*
 * Base for template parameters that carry a raw byte payload and a template type. The factory
 * builds the settings subclass for GeneralSettings and the rule subclass for every other type,
 * then sets the type, which has no public setter.
 */
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types.ExtendedXP
{
    public abstract class skTemplateParameter
    {
        protected ETemplateType _ParameterType;
        protected byte[] _Data;

        public abstract string Description { get; }

        public ETemplateType ParameterType
        {
            get { return _ParameterType; }
        }

        public byte[] Data
        {
            get { return _Data; }
            set { _Data = value; }
        }

        /// <summary>
        /// Stores the bytes unchanged; subclasses can override this to convert them first.
        /// </summary>
        public virtual void ImportTemplateData(byte[] templateData)
        {
            Data = templateData;
        }

        public static skTemplateParameter CreateParameter(ETemplateType templateType)
        {
            skTemplateParameter parameter;
            if (templateType == ETemplateType.GeneralSettings)
                parameter = new skTemplateSettingsParameter();
            else
                parameter = new skTemplateRuleParameter();

            parameter._ParameterType = templateType;
            return parameter;
        }
    }
}
