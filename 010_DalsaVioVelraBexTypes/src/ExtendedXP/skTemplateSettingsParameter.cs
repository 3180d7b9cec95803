/*
 * Template parameter that holds general policy settings and contributes an empty description.
 */
using System;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types.ExtendedXP
{
    public class skTemplateSettingsParameter : skTemplateParameter
    {
        public GeneralPolicySetting Settings
        {
            get
            {
                // Each read deserializes a new settings object from Data.
                GeneralPolicySetting settings = new GeneralPolicySetting();
                XmlUtils.LoadConfiguration(settings, _Data);
                return settings;
            }
        }

        public override string Description
        {
            get { return string.Empty; }
        }

        public override void ImportTemplateData(byte[] templateData)
        {
            // Import takes a whole serialized policy and stores only its general settings,
            // serialized again, as Data. A payload that fails to load throws ArgumentException.
            skPolicy templatePolicy = new skPolicy();
            if (XmlUtils.LoadConfiguration(templatePolicy, templateData))
                Data = XmlUtils.SaveConfigurationToByteArray(templatePolicy.GeneralSetting);
            else
                throw new ArgumentException("templateData");
        }
    }
}
