/*
 * XAML markup extension that supplies localized text for a message id. In the designer it returns
 * the raw id. At run time it calls Message.Get, which also falls back to the id.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Markup;

namespace Lanberia.Localization
{
    [MarkupExtensionReturnType(typeof(string))]
    public class LocalizeExtension : MarkupExtension
    {
        private string messageId;

        public LocalizeExtension(string messageId)
        {
            this.messageId = messageId;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                return messageId;
            }

            return Message.Get(messageId);
        }
    }
}
