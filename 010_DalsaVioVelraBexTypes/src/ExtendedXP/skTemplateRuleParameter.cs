/*
 * Template parameter whose payload is a serialized rule collection. The parameter type chooses the
 * collection class, and the description lists each rule's own description.
 */
using System;
using System.Text;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types.ExtendedXP
{
    public class skTemplateRuleParameter : skTemplateParameter
    {
        private RuleCollection _Rules;

        private Type RuleCollectionType
        {
            get
            {
                switch (_ParameterType)
                {
                    case ETemplateType.ApplicationRule:
                        return typeof(ApplicationRuleCollection);

                    case ETemplateType.ExtensionRule:
                        return typeof(ExtensionRuleCollection);

                    case ETemplateType.TrustedRule:
                        return typeof(TrustedRuleCollection);

                    default:
                        // Any type other than the three rule types throws here, so reading Rules
                        // or Description on such a parameter fails.
                        throw new ArgumentOutOfRangeException("TemplateType");
                }
            }
        }

        public RuleCollection Rules
        {
            get
            {
                // Builds a new collection and reloads it from Data on every read, replacing
                // _Rules, so edits to a collection returned earlier never reach Data.
                _Rules = Activator.CreateInstance(RuleCollectionType) as RuleCollection;
                XmlUtils.LoadConfiguration(_Rules, _Data);
                return _Rules;
            }
        }

        public override string Description
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                foreach (Rule rule in Rules)
                {
                    // Each rule is tab-indented and followed by a blank line.
                    builder.AppendLine("\t" + rule.Description);
                    builder.AppendLine();
                }
                return builder.ToString();
            }
        }
    }
}
