/*
 * Base view model that adds per-property validation to change notification. Derived classes
 * register rules with AddValidationFor; each rule is keyed by the member name taken from a
 * selector lambda and stored in a lazily created dictionary of rule lists. WPF reads errors
 * through IDataErrorInfo: the indexer runs the rules for the requested property in order and
 * returns the message of the first one that fails. IsValid runs every rule of every property.
 * Rules receive this instance as TVm, so the derived class should be TVm.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;

using DalsaVio._Localization;


namespace DalsaVio.VelraBex.WpfUI.Infrastructure
{
    public abstract class ViewModelBase<TVm> : NotifyPropertyBase, IDataErrorInfo
        where TVm : class
    {
        /// <summary>
        /// Ready-made predicates to pass as validationRule. For example, IsNotWhiteSpace rejects
        /// null, "" and "  ", while IsNotEmpty accepts "  ".
        /// </summary>
        protected static class Rules
        {
            public static readonly Func<String, Boolean> IsNotEmpty = x => !String.IsNullOrEmpty(x);
            public static readonly Func<String, Boolean> IsNotWhiteSpace = x => !String.IsNullOrWhiteSpace(x);
            public static readonly Func<Object, Boolean> IsNotNull = x => x != null;
        }

        /// <summary>
        /// Shared shape of a stored rule: a check on the whole view model plus its message. The two
        /// classes differ only in how the message is produced.
        /// </summary>
        private interface IValidationRule
        {
            Boolean Execute(TVm viewModel);
            String GetErrorMessage(TVm viewModel);
        }

        private class ValidationRuleConstStr : IValidationRule
        {
            public Func<TVm, Boolean> RuleFunc { get; set; }
            public String ErrorMessageId { get; set; }
            public Object[] ErrorMessageArgs { get; set; }

            public Boolean Execute(TVm viewModel)
            {
                return RuleFunc(viewModel);
            }

            public String GetErrorMessage(TVm viewModel)
            {
                // The text is looked up by id and formatted with the arguments fixed at
                // registration, so {0} in the text takes the first of ErrorMessageArgs.
                return String.Format(Messages.GetString(ErrorMessageId, true), ErrorMessageArgs);
            }
        }

        private class ValidationRuleDynamic : IValidationRule
        {
            public Func<TVm, Boolean> RuleFunc { get; set; }
            public Func<TVm, String> GetErrorMessageFunc { get; set; }

            public Boolean Execute(TVm viewModel)
            {
                return RuleFunc(viewModel);
            }

            public String GetErrorMessage(TVm viewModel)
            {
                // The message is rebuilt from the property's current value each time it is
                // requested.
                return GetErrorMessageFunc(viewModel);
            }
        }


        private Dictionary<String, List<IValidationRule>> rulesByPropertyName;


        /// <summary>
        /// Only the selector's last member name becomes the key, so vm =&gt; vm.Address.Street is
        /// keyed as Street. The selector is compiled once here and wrapped by the rule, so each
        /// check reads the current property value.
        /// </summary>
        public void AddValidationFor<TProp>(Expression<Func<TVm, TProp>> propertySelector, Func<TProp, Boolean> validationRule, String errorMessageId, params Object[] errorMessageArgs)
        {
            if (propertySelector == null)
                throw new ArgumentNullException("propertySelector");
            var body = propertySelector.Body as MemberExpression;
            if (body == null)
                throw new ArgumentException("The body must be a member expression");
            if (this.rulesByPropertyName == null)
            {
                this.rulesByPropertyName = new Dictionary<string, List<IValidationRule>>();
            }

            var propertySelectorCompiled = propertySelector.Compile();

            var propertyName = body.Member.Name;
            List<IValidationRule> list;
            // Several rules for one property are appended to the same list in registration order.
            // That order decides which message is shown first.
            if (!this.rulesByPropertyName.TryGetValue(propertyName, out list))
            {
                list = new List<IValidationRule>();
                this.rulesByPropertyName.Add(propertyName, list);
            }

            list.Add(new ValidationRuleConstStr { RuleFunc = vm => validationRule(propertySelectorCompiled(vm)), ErrorMessageId = errorMessageId, ErrorMessageArgs = errorMessageArgs });
        }


        /// <summary>
        /// Same registration as above, but the message is produced from the property value by
        /// getErrorMessage rather than from a fixed id.
        /// </summary>
        public void AddValidationFor<TProp>(Expression<Func<TVm, TProp>> propertySelector, Func<TProp, Boolean> validationRule, Func<TProp, String> getErrorMessage)
        {
            if (propertySelector == null)
                throw new ArgumentNullException("propertySelector");
            var body = propertySelector.Body as MemberExpression;
            if (body == null)
                throw new ArgumentException("The body must be a member expression");
            if (this.rulesByPropertyName == null)
            {
                this.rulesByPropertyName = new Dictionary<string, List<IValidationRule>>();
            }

            var propertySelectorCompiled = propertySelector.Compile();

            var propertyName = body.Member.Name;
            List<IValidationRule> list;
            if (!this.rulesByPropertyName.TryGetValue(propertyName, out list))
            {
                list = new List<IValidationRule>();
                this.rulesByPropertyName.Add(propertyName, list);
            }

            list.Add(new ValidationRuleDynamic { RuleFunc = vm => validationRule(propertySelectorCompiled(vm)), GetErrorMessageFunc = vm => getErrorMessage(propertySelectorCompiled(vm)) });
        }

        public Boolean IsValid
        {
            get
            {
                if (this.rulesByPropertyName == null)
                    return true;
                // True when no rules exist. Otherwise it is false as soon as any rule fails, and
                // All stops at that rule.
                return rulesByPropertyName.All(rkvp => rkvp.Value.All(r => r.Execute(this as TVm)));
            }
        }

        #region IDataErrorInfo Members

        /// <summary>
        /// There is no object-level error; only per-property messages are reported.
        /// </summary>
        String IDataErrorInfo.Error
        {
            get { return null; }
        }

        String IDataErrorInfo.this[string propertyName]
        {
            get
            {
                // A property with no rules, or a name with no entry, counts as valid and yields
                // null.
                if (this.rulesByPropertyName == null)
                    return null;
                List<IValidationRule> rule;
                if (!this.rulesByPropertyName.TryGetValue(propertyName, out rule))
                    return null;
                // Example: IsNotEmpty and then a length rule registered on Name. With Name empty,
                // the first rule fails and its message is returned without running the second.
                var validationRule = rule.FirstOrDefault(r => !r.Execute(this as TVm));
                return validationRule != null ? validationRule.GetErrorMessage(this as TVm) : null;
            }
        }

        #endregion
    }
}
