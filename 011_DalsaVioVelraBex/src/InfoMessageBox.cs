/*
 * Shows a MessageForm modally and returns its dialog result. The shorter overloads fill in no
 * owner and a zero lock time. The full overload configures the form, moves the call to the owner's
 * UI thread when needed, and disposes the form once it closes.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio.VelraBex._Controls;

namespace DalsaVio.VelraBex
{
    public sealed class InfoMessageBox
    {
        /// <summary>
        /// Signature matching ShowDialog, so that method can be passed to Control.Invoke.
        /// </summary>
        private delegate DialogResult InfoMessageBoxHandler(IWin32Window parent, MessageForm box);

        private InfoMessageBox()
        {
            // instancing forbidden
        }

        public static DialogResult ShowMessage(
            MessageFormType type,
            string message,
            string additionalMessage)
        {
            return ShowMessage(
                null,
                type,
                message,
                additionalMessage,
                0);
        }

        public static DialogResult ShowMessage(
            IWin32Window parent,
            MessageFormType type,
            string message,
            string additionalMessage)
        {
            return ShowMessage(parent, type, message, additionalMessage, 0);
        }

        private static DialogResult ShowDialog(
            IWin32Window parent,
            MessageForm box)
        {
            return box.ShowDialog(parent);
        }

        public static DialogResult ShowMessage(
            IWin32Window parent,
            MessageFormType type,
            string message,
            string additionalMessage,
            int timer)
        {
            using (MessageForm box = new MessageForm())
            {
                box.Type = type;
                box.Message = message;
                box.LockTime = timer;
                // A nonzero timer keeps the box on top and locks its OK button for that many
                // seconds. A negative value is ignored by LockTime but still sets TopMost.
                box.TopMost = timer != 0;
                if (additionalMessage != null)
                {
                    box.AdditionalMessage = additionalMessage;
                }
                // When the owner is a control created on another thread, the dialog is shown
                // through Invoke on that thread. An owner that is not a Control is used directly.
                Control c = parent as Control;
                if (c != null && c.InvokeRequired)
                {
                    return (DialogResult)c.Invoke(new InfoMessageBoxHandler(ShowDialog), new object[] { parent, box });
                }
                else
                {
                    return box.ShowDialog(parent);
                }
            }
        }
    }
}
