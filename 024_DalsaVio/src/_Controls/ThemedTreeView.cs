/*
 * Tree view that draws its node text itself through the GDI text renderer, filling a selection
 * background behind the focused node. The constructor switches to owner-drawn text and hooks
 * DrawNode. DrawMode is hidden from designer serialization, so designer code does not store a
 * mode.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DalsaVio._Controls
{
    public class ThemedTreeView : TreeView
    {
        private const GDITextFormat NodeTextFormat = GDITextFormat.VerticalCenter | GDITextFormat.SingleLine | GDITextFormat.NoPrefix;

        private IContainer components;
        public ThemedTreeView()
        {
            this.InitializeComponent();
            DrawMode = TreeViewDrawMode.OwnerDrawText;
            DrawNode += new DrawTreeNodeEventHandler(OnDrawNode);
        }

        protected override void Dispose(bool disposing)
        {
            if ((disposing && (components != null))) 
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            components = new Container();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        new public TreeViewDrawMode DrawMode
        {
            get { return base.DrawMode; }
            set { base.DrawMode = value; }
        }

        private void OnDrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            if (e.Node == null) return;

            Rectangle r = e.Node.Bounds;

            Font font = e.Node.NodeFont ?? e.Node.TreeView.Font;

            if (font.Bold) 
            {
                // For bold fonts the width is measured with the same format used to draw, plus 4
                // pixels of padding, instead of taken from the node's bounds.
                r.Width = GDITextRenderer.MeasureText(e.Graphics, e.Node.Text, font, NodeTextFormat).Width + 4;
            }

            Color foreColor = e.Node.ForeColor.IsEmpty ? e.Node.TreeView.ForeColor : e.Node.ForeColor;
            // Only the Focused state gets highlighted; a selected node without focus is drawn like
            // any other.
            if ((e.State & TreeNodeStates.Focused) != 0)
            {
                e.Graphics.FillRectangle(Drawing.Brushes.ListViewSelection, r);
                foreColor = Drawing.Colors.ListView_SelectionFore;
            }

            // Shifting after the fill keeps the highlight over the whole rectangle while the text
            // starts 2 pixels in.
            r.X += 2;
            GDITextRenderer.DrawText(e.Graphics, e.Node.Text, font, foreColor, r, NodeTextFormat);
        }
    }
}
