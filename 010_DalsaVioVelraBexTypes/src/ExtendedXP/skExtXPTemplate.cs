/*
 * Describes a named, versioned template that belongs to a template pack and holds a list of
 * template parameters whose descriptions are joined into one text. Static members give the
 * localized display name used when no template is set, and map two pack names to the parameter
 * types that identify them. CompleteName falls back to that disabled name whenever Version is zero
 * or less.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex._Types.ExtendedXP
{
    public class skExtXPTemplate
    {
        public const string LAST_RULE_TEMPLATE_NAME = "Microsoft Windows";
        public static readonly string TEMPLATE_NONE_NAME = Messages.GetString("__template_disabled_name__");
        /// <summary>
        /// Filled once by the static constructor. skExtXPTemplateContainer sorts any pack not
        /// listed here as an ApplicationRule pack.
        /// </summary>
        public static readonly Dictionary<string, ETemplateType> CUSTOM_TEMPLATE_PACKS = new Dictionary<string,ETemplateType>();

        static skExtXPTemplate()
        {
            CUSTOM_TEMPLATE_PACKS.Add("General Settings", ETemplateType.GeneralSettings);
            CUSTOM_TEMPLATE_PACKS.Add("Application Exceptions", ETemplateType.TrustedRule);
        }

        public Guid Guid { get; set; }

        public string TemplatePack { get; set; }

        public string Name { get; set; }

        public int Version { get; set; }

        public DateTime Date { get; set; }

        private readonly List<skTemplateParameter> _parameters =
            new List<skTemplateParameter>();

        public List<skTemplateParameter> Parameters
        {
            get { return _parameters; }
        }

        public bool IsGeneralSettingsTemplate
        {
            get
            {
                // True only for exactly one parameter of GeneralSettings type; an empty list or
                // any extra parameter gives false.
                return _parameters.Count == 1 && _parameters[0].ParameterType == ETemplateType.GeneralSettings;
            }
        }

        public string GetDescription()
        {
            StringBuilder builder = new StringBuilder();
            foreach (skTemplateParameter parameter in Parameters)
            {
                // Turns literal backslash-n pairs in each description into real newlines, and each
                // parameter's text then ends with a line break.
                builder.AppendLine(parameter.Description.Replace("\\n", "\n"));
            }
            return builder.ToString();
        }

        public static bool IsTemplateNameValid(string name)
        {
            if (string.IsNullOrEmpty(name))
                return false;

            string trimmed = name.Trim();
            // Ordinal comparison with the trimmed copy rejects any leading or trailing whitespace,
            // so " Rules" fails while "My Rules" passes.
            if (string.CompareOrdinal(name, trimmed) != 0)
                return false;

            return true;
        }

        public string CompleteName
        {
            get
            {
                if (Version > 0)
                    return Name + " - " + Date.ToString("d");
                return TEMPLATE_NONE_NAME;
            }
        }

        public override string ToString()
        {
            return CompleteName;
        }
    }
}
