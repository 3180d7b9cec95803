/*
 * XAML markup extension that returns the localized string for a message id, or a readable
 * placeholder while running in the designer.
 */
using System.Windows;
using System.Windows.Markup;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.WpfUI.MarkupExtensions
{
    [MarkupExtensionReturnType(typeof(string))]
    public class LocalizeExtension : MarkupExtension
    {
        private string messageId;

        public LocalizeExtension(string messageId)
        {
            this.messageId = messageId;
        }

        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            // Don't return locale string in designer
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                // Example: "_text_ok_" loses its outer underscores and has the rest turned into
                // spaces, giving "<text ok>".
                return "<" + messageId.Trim('_').Replace("_", " ") + ">";
            }

            return Messages.GetString(messageId, true);
        }
    }
}
