using System.Windows.Forms;

namespace DalsaVio._Controls
{
    public static class ErrorProviderExtensions
    {
        /// <summary>
        /// Sets the error text and draws the icon over the right edge of the control, so forms
        /// need no free space beside their fields.
        /// </summary>
        public static void SetErrorAndPadding(this ErrorProvider errorProvider, Control control, string value)
        {
            errorProvider.SetIconPadding(control, -errorProvider.Icon.Width);
            errorProvider.SetError(control, value);
        }
    }
}
