using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DalsaVio.ComponentModel
{
    /// <summary>
    /// Names the class the designer creates in place of the class it marks.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ConcreteClassAttribute : Attribute
    {
        public ConcreteClassAttribute(Type concreteType)
        {
            this.ConcreteType = concreteType;
        }

        public Type ConcreteType { get; private set; }
    }

    /// <summary>
    /// Hands the designer the ConcreteClass of the marked class, so its subclasses can be edited.
    /// </summary>
    public sealed class GeneralConcreteClassProvider : TypeDescriptionProvider
    {
        public GeneralConcreteClassProvider()
            : base(TypeDescriptor.GetProvider(typeof(UserControl)))
        {
        }

        private static Type Concrete(Type objectType)
        {
            ConcreteClassAttribute attribute = (ConcreteClassAttribute)Attribute.GetCustomAttribute(objectType, typeof(ConcreteClassAttribute), false);
            return attribute == null ? objectType : attribute.ConcreteType;
        }

        public override Type GetReflectionType(Type objectType, object instance)
        {
            return base.GetReflectionType(Concrete(objectType), instance);
        }

        public override object CreateInstance(IServiceProvider provider, Type objectType, Type[] argTypes, object[] args)
        {
            return base.CreateInstance(provider, Concrete(objectType), argTypes, args);
        }
    }
}
