/*
 * Base for bindable objects. SetField stores a new value and raises PropertyChanged only when the
 * default equality comparer finds it different, and returns whether it changed. The property name
 * comes either from the calling member's name or from a lambda such as () => Name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;


namespace DalsaVio.VelraBex.WpfUI.Infrastructure
{
    public abstract class NotifyPropertyBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(String propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected Boolean SetField<T>(ref T field, T value, Expression<Func<T>> selectorExpression)
        {
            // Equal values, including two nulls, return false and raise no event.
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(selectorExpression);
            return true;
        }

        /// <summary>
        /// When called from a property setter without a name, properyName is filled with that
        /// property's name.
        /// </summary>
        protected Boolean SetField<T>(ref T field, T value, [CallerMemberName] String properyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(properyName);
            return true;
        }

        /// <summary>
        /// Takes the member name from the lambda body: () =&gt; Count gives "Count", while () =&gt;
        /// Count + 1 is not a member access and throws ArgumentException.
        /// </summary>
        protected void OnPropertyChanged<T>(Expression<Func<T>> selectorExpression)
        {
            if (selectorExpression == null)
                throw new ArgumentNullException(nameof(selectorExpression));
            var body = selectorExpression.Body as MemberExpression;
            if (body == null)
                throw new ArgumentException("The body must be a member expression");
            OnPropertyChanged(body.Member.Name);
        }
    }
}
