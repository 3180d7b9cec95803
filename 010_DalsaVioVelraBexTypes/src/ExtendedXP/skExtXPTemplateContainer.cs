/*
 * Groups the templates of one environment by template pack name, and creates a pack's list when
 * its first template is added. SortedTemplateKeys orders pack names by the type registered in
 * skExtXPTemplate.CUSTOM_TEMPLATE_PACKS, with unregistered packs counted as ApplicationRule, and
 * then by ordinal name within a type. GetAllTemplates flattens every pack into one new list.
 */
using System;
using System.Collections.Generic;

namespace DalsaVio.VelraBex._Types.ExtendedXP
{
    public class skExtXPTemplateContainer
    {
        private readonly skEnvironment _Environment;

        private readonly Dictionary<string, List<skExtXPTemplate>> _Templates =
            new Dictionary<string, List<skExtXPTemplate>>();

        public skExtXPTemplateContainer(skEnvironment environment)
        {
            _Environment = environment;
        }

        public skEnvironment Environmnent
        {
            get { return _Environment; }
        }

        public Dictionary<string, List<skExtXPTemplate>> Templates
        {
            get { return _Templates; }
        }

        public List<string> SortedTemplateKeys
        {
            get
            {
                // Copies and sorts the keys on every read, so callers can change the returned list
                // without touching the dictionary.
                List<string> keys = new List<string>(Templates.Keys);
                keys.Sort(new TemplateNameComparer());
                return keys;
            }
        }

        public List<skExtXPTemplate> GetAllTemplates()
        {
            List<skExtXPTemplate> templates = new List<skExtXPTemplate>();
            foreach (KeyValuePair<string, List<skExtXPTemplate>> pair in Templates)
            {
                foreach (skExtXPTemplate template in pair.Value)
                {
                    templates.Add(template);
                }
            }
            return templates;
        }

        public void AddTemplate(skExtXPTemplate template)
        {
            // A null TemplatePack makes the dictionary throw ArgumentNullException.
            if (!Templates.ContainsKey(template.TemplatePack))
                Templates.Add(template.TemplatePack, new List<skExtXPTemplate>());

            Templates[template.TemplatePack].Add(template);
        }

        private class TemplateNameComparer : IComparer<string>
        {
            public int Compare(string x, string y)
            {
                ETemplateType xType = ETemplateType.ApplicationRule;
                if (skExtXPTemplate.CUSTOM_TEMPLATE_PACKS.ContainsKey(x))
                    xType = skExtXPTemplate.CUSTOM_TEMPLATE_PACKS[x];

                ETemplateType yType = ETemplateType.ApplicationRule;
                if (skExtXPTemplate.CUSTOM_TEMPLATE_PACKS.ContainsKey(y))
                    yType = skExtXPTemplate.CUSTOM_TEMPLATE_PACKS[y];

                // Subtracting the enums orders by their underlying values, and Math.Sign keeps
                // only the sign. Example: two packs that both count as ApplicationRule fall to the
                // ordinal comparison, so "Alpha" sorts before "Beta".
                int result = Math.Sign(xType - yType);
                if (result == 0)
                    result = string.CompareOrdinal(x, y);

                return result;
            }
        }
    }
}
