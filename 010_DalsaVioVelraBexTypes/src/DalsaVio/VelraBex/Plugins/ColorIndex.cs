/*
 * Stores a color as a ColorIndex object, lets the user edit it with a ColorDialog from a property
 * grid, and draws it as a small outlined swatch in a ListViewEx cell. ColorTypeEditor writes the
 * picked color back into the ColorIndex it was given. ColorDisplayControl reads that ColorIndex
 * from the row's bound object and fills the swatch with a brush cached by ARGB value.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Utils;
using DalsaVio._Types;

namespace DalsaVio.VelraBex.Plugins {
	public class ColorIndex {
		public Color C = Colors._AlertLevel_6;

		public ColorIndex() {
		}

		public ColorIndex(Color color) {
			C = color;
		}

		public ColorIndex(ColorIndex color) {
			C=color.C;
		}
	}
	
	public sealed class ColorTypeEditor : UITypeEditor {
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
			try {
				if (context == null || context.Instance == null || provider == null)
					return value;
				if (!(value is ColorIndex))
					return value;
				
				ColorIndex col = value as ColorIndex;
				if (col==null)
					return value;

				// The dialog opens on the current color. On OK the same ColorIndex is updated in
				// place and returned. Cancel, or any caught exception, falls through to return the
				// original value.
				ColorDialog cd = new ColorDialog();
				try {
					cd.Color=col.C;
					if (cd.ShowDialog()==DialogResult.OK) {
						col.C = cd.Color;
						return col;
					}
				} finally {
					if (cd!=null) 
						cd.Dispose();
				}
			} catch (Exception e) {
				Logger.Instance.ShowException(e);
			}
			return value;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
				if (context != null && context.Instance != null)
					return UITypeEditorEditStyle.DropDown;	// Custom GUI Editor
				return base.GetEditStyle (context);
			}
	}
	
	[ToolboxItem(false)]
	public class ColorDisplayControl: Component, IDisplayControl {
		#region Component
		private System.ComponentModel.IContainer components;

		public ColorDisplayControl() {
			InitializeComponent();
		}

		protected override void Dispose( bool disposing ) {
			if (disposing) {
				if (components != null) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			components = new System.ComponentModel.Container();
		}
		#endregion

		#region Implement
		/// <summary>
		/// Walks from the item to its line, then to the list view and the column. It returns
		/// without drawing if any link is missing, if the column index is out of range or if the
		/// column is hidden. Otherwise it reads the cell's value from the line's Tag through the
		/// item's PropertyHandler.
		/// </summary>
		public void PaintValue(object ite, Graphics g, Rectangle Rect) {
			ListViewItemEx item=ite as ListViewItemEx;
			if (item==null || item.ParentLine==null)
				return;
			ListViewEx lv=item.ParentLine.ListViewEx;
			if (lv==null)
				return;
			ListViewColumnEx col=null;
			if (lv.Columns.Count>0 && item.ColumnIndex<lv.Columns.Count && item.ColumnIndex>=0)
				col=lv.Columns[item.ColumnIndex] as ListViewColumnEx;
			if (col==null)
				return;
			if (!col.Visible)
				return;
			object o=item.PropertyHandler.info.GetValue(item.ParentLine.Tag, null);
			if (!(o is ColorIndex))
				return;
			ColorIndex c = o as ColorIndex;
			if (c==null)
				return;
			// Brushes are shared across cells and keyed by ToArgb. Each distinct color creates one
			// SolidBrush on its first paint and reuses it after that.
			SolidBrush sb = LogFilterColor.Brushes[c.C.ToArgb()] as SolidBrush;
			if (sb==null) {
				sb = new SolidBrush(Color.FromArgb(c.C.ToArgb()));
				LogFilterColor.Brushes[c.C.ToArgb()]=sb;
			}
			if (sb==null)
				return;
			// The swatch is inset 7 px from the left and 2 px at top and bottom, and is at most 35
			// px wide. A cell at (100, 20) sized 80x18 gives a rectangle at (107, 22) sized 35x14.
			Rectangle r = new Rectangle(Rect.X + 7, Rect.Y + 2, Math.Min(Rect.Width, 35), Rect.Height-4);
			g.FillRectangle(sb, r);
			g.DrawRectangle(DalsaVio._Controls.Drawing.Pens._Black, r);
		}
		#endregion
	}
}
