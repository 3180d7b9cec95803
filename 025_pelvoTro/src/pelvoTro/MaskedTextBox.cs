using System.Windows.Forms;

namespace pelvoTro
{
    public enum Mask
    {
        None,
        Decimal,
    }

    /// <summary>
    /// A text box that takes only the characters its mask allows.
    /// </summary>
    public class MaskedTextBox : TextBox
    {
        public Mask Masked { get; set; }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (this.Masked == Mask.Decimal && !char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
            {
                e.Handled = true;
            }
            base.OnKeyPress(e);
        }
    }
}
