using System;
using System.Windows.Forms;

namespace DalsaVio._Controls
{
    /// <summary>
    /// Boite d'édition d'une value d'un colonne d'un PropertyListView
    /// </summary>
    public sealed class EditionListBox : ImageListExTypeEditorForm
    {
        /// <summary>
        /// Event implémenté par la classe PropertyListView
        /// </summary>
        public event EventHandler ValidateField;
        /// <summary>
        /// Event implémenté par la classe PropertyListView
        /// </summary>
        public event EventHandler CancelInput;
        /// <summary>
        /// Property dont value prend true si l'utilisateur a validé sa value, false si il a annulé
        /// </summary>
        public Boolean Cancelled { get; set; }
        /// <summary>
        /// Never read here; Return validates whatever its value.
        /// </summary>
        public Boolean DisableValidation { get; set; }


        protected override Boolean ProcessDialogKey(Keys key)
        {
            switch (key)
            {
                case Keys.Return:
                    // Cancelled doubles as "already handled": once true, Return no longer
                    // validates.
                    if (ValidateField != null && !Cancelled)
                    {
                        ValidateField(this, EventArgs.Empty);
                        Cancelled = true;
                    }
                    return (true);
                case Keys.Escape:
                    Cancelled = true;
                    if (CancelInput != null)
                        CancelInput(this, EventArgs.Empty);
                    return (true);
                default:
                    return base.ProcessDialogKey(key);
            }
        }
    }
}
