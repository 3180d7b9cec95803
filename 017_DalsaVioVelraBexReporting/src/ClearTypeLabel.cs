/*
 * A Windows Forms label that draws its text with ClearType grid-fitted rendering instead of the
 * graphics default. It changes only painting: the hint is set on the supplied Graphics just before
 * the base label draws, and the designer container is released on dispose.
 */
namespace DalsaVio.VelraBex.Reporting
{
        public class ClearTypeLabel : System.Windows.Forms.Label
        {
                private System.ComponentModel.IContainer components;

                public ClearTypeLabel()
                {
                        InitializeComponent();
                }

                protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
                {
                        // This must come before base.OnPaint, because the base label draws the
                        // text with whatever hint the Graphics carries at that moment.
                        e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

                        base.OnPaint(e);
                }

                protected override void Dispose(bool disposing)
                {
                        if (disposing)
                        {
                                if (components != null)
                                {
                                        components.Dispose();
                                }
                        }

                        base.Dispose(disposing);
                }

                #region Component Designer generated code

                /// <summary>
                /// Required method for Designer support - do not modify
                /// the contents of this method with the code editor.
                /// </summary>
                private void InitializeComponent()
                {
                        this.components = new System.ComponentModel.Container();
                }

                #endregion
        }
}
