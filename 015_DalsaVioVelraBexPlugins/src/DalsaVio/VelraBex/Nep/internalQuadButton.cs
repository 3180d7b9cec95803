using System;
using System.Drawing;
using System.Windows.Forms;
using DalsaVio._Controls;

namespace DalsaVio.VelraBex.Nep
{
	/// <summary>
	/// Four buttons stacked in a column (the move buttons between two host lists), each with its
	/// own text and Click event.
	/// </summary>
	internal class internalQuadButton : UserControl
	{
		public ButtonEx Button1 { get; private set; }
		public ButtonEx Button2 { get; private set; }
		public ButtonEx Button3 { get; private set; }
		public ButtonEx Button4 { get; private set; }

		public event EventHandler Click1;
		public event EventHandler Click2;
		public event EventHandler Click3;
		public event EventHandler Click4;

		public string Button1Text { get { return Button1.Text; } set { Button1.Text = value; } }
		public string Button2Text { get { return Button2.Text; } set { Button2.Text = value; } }
		public string Button3Text { get { return Button3.Text; } set { Button3.Text = value; } }
		public string Button4Text { get { return Button4.Text; } set { Button4.Text = value; } }

		public internalQuadButton()
		{
			Button1 = AddButton((s, e) => Click1?.Invoke(this, e));
			Button2 = AddButton((s, e) => Click2?.Invoke(this, e));
			Button3 = AddButton((s, e) => Click3?.Invoke(this, e));
			Button4 = AddButton((s, e) => Click4?.Invoke(this, e));
		}

		private ButtonEx AddButton(EventHandler onClick)
		{
			var button = new ButtonEx();
			button.Click += onClick;
			Controls.Add(button);
			return button;
		}

		/// <summary>
		/// The buttons share the height equally, centred one above the other.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			int height = Math.Min(23, Height / 4);
			int top = (Height - 4 * height) / 2;
			for (int i = 0; i < Controls.Count; i++)
			{
				Controls[i].Bounds = new Rectangle(0, top + i * height, Width, height);
			}
		}
	}
}
