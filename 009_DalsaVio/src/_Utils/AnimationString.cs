/*
 * Scrolls a block of colored text lines upward inside a picture box, fading each line by its
 * distance from the vertical middle. A Windows Forms timer moves m_curY up by m_move every m_speed
 * milliseconds and then invalidates the control. OnPaint draws every line from m_curY downward,
 * then draws the whole list a second time directly below, so the text reads as one continuous
 * loop. Once the first pass has scrolled above the top, m_curY jumps to where the second copy
 * begins, which wraps the scroll without a visible break. Position updates and painting both take
 * a lock on the instance.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Timers;
using System.Windows.Forms;

namespace DalsaVio._Utils
{
	public sealed class AnimationString: PictureBox
	{
		/// <summary>
		/// Lines are drawn top to bottom. Entries built without text keep infoString's default
		/// two-space text and act as blank spacer lines.
		/// </summary>
		private infoString[] m_infoarray = 
		{
		   new infoString("Engineering Management:",Color.DarkOrange),
		   new infoString("   Paul Marin                     Hugo Bernier"),
		   new infoString("   Marc-Antoine Delorme           Henri Vasseur"),
		   new infoString("   Pierre-Louis Morand            Luc Perrin"),
		   new infoString(),
		   new infoString("Engineering:",Color.DarkOrange),
		   new infoString("   Samir Fadel                    Paul Marin"),
		   new infoString("   Hugo Bernier                   Olivier Lambert"),
		   new infoString("   Thomas Reinhardt               Julien Carre"),
		   new infoString("   Damien Roche                   Henri Vasseur"),
		   new infoString("   Pierre-Louis Morand            Antoine Mercier"),
		   new infoString("   Luc Perrin                     Remi Fontaine"),
		   new infoString("   Gilles Brunet"),
		   new infoString(),
		   new infoString("Quality Engineering:",Color.DarkOrange),
		   new infoString("   Eric Lemaire                   Marc-Antoine Delorme"),
		   new infoString("   Clara Martel-Duval             Fabien Carvalho"),
		   new infoString("   Karim Haddad"),
		   new infoString(),
		   new infoString(),
		   new infoString("   Copyright © 2004-2010 - DalsaVio Systems - All Rights Reserved"),
		   new infoString(),
		   new infoString() 
		};		
		
		private float m_startY;
		/// <summary>
		/// Timer interval in milliseconds. With m_move at 1, the text climbs about 1000 / 30 ≈ 33
		/// pixels per second.
		/// </summary>
		private int m_speed=30;
		private float m_move = 1;
		private float m_curY=49;
		private Color m_curColor=Color.FromArgb(255,255,255);

		public infoString[] InfoArray 
		{ 
			get {return m_infoarray;} 
			set { m_infoarray = value;}
		}
		public Color ForeColor2 
		{
			get {return this.ForeColor;} 
			set {this.ForeColor = value;} 
		}

		// -- store the system timer
		System.Windows.Forms.Timer m_timer1 ;
		// -- font for artistic rendering
		System.Drawing.Font m_Font;
		// -- string format for artistic rendering
		System.Drawing.StringFormat m_sfmt;

		public AnimationString() 
		{
			m_Font = new System.Drawing.Font("Lucida Console" , 8);
			m_timer1 = new System.Windows.Forms.Timer();
			m_sfmt = new System.Drawing.StringFormat();
		
			// -- timer1, trig the timer1_Tick each m_speed
			m_timer1.Interval = m_speed;
			m_timer1.Tick += new System.EventHandler(this.timer1_Tick);

			// -- set up the string format for a string aligned
			// -- on the top left
			m_sfmt.Alignment = StringAlignment.Near;
			m_sfmt.LineAlignment = StringAlignment.Near;

		}

		private void timer1_Tick(object sender, EventArgs e)
		{

			lock(this)
			{
				m_curY -= m_move;
			}

			//Invalidate to redraw canvas
			Invalidate();
		}

		/// <summary>
		/// Starts the timer on any change of the parent's visibility. Only when the timer was
		/// stopped does it reset m_curY to half the height, using integer division, so a height of
		/// 201 starts the text at 100.
		/// </summary>
		protected override void OnParentVisibleChanged(EventArgs e)
		{
			if ( m_timer1.Enabled == false )
			{
				m_startY = Bounds.Height;
				m_curY = Bounds.Height / 2;
			}
			m_timer1.Start();
			base.OnParentVisibleChanged(e);
		}
		
		private void DrawingString(Graphics g,infoString info,float max,float stringpos,Rectangle drawingRect)
		{
			
			// Alpha comes from the distance between the line's vertical center and max, the middle
			// of the control: no distance is opaque and a distance of max is fully transparent.
			// For example, with max 100, a line top of 60 and a height of 12, |100-66|/100*255 =
			// 86.7, drawn at alpha 255-86 = 169. Lines farther than max from the middle are not
			// drawn.
			float curalpha = (float)Math.Abs((max-(stringpos+g.MeasureString(info.Info,m_Font,drawingRect.Width,m_sfmt).Height/2)))/max*255;
			
			if (curalpha<= 255)
			{
				m_curColor = Color.FromArgb(255 - (int)curalpha,info.myColor);
				using( SolidBrush b = new SolidBrush( m_curColor ) )
				{
					g.DrawString( info.Info , m_Font ,b , 
						new Rectangle(drawingRect.X,(int)stringpos,drawingRect.Width,drawingRect.Height), m_sfmt );
				}
				
			}
		}

		private bool CompleteAnim(Graphics g,float max,ref float stringpos,Rectangle drawingRect)
		{
			foreach(infoString info in m_infoarray)
			{
				DrawingString(g,info,max,stringpos,drawingRect);
				// Advances by the measured wrapped height, so entries that wrap onto several lines
				// keep their spacing.
				stringpos += g.MeasureString(info.Info,m_Font,drawingRect.Width,m_sfmt).Height;
			}
			return true;
		}

        private bool initpos;
		protected override void OnPaint(PaintEventArgs e)
		{
			lock(this)
			{
				Graphics g = e.Graphics;

				Rectangle drawingRect = new Rectangle(0, 0,Size.Width,Size.Height );

				// -- ClearTypeGridFit mode for best purposes on text
				g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
				g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;

				// max is half the height taken with integer division, for example 50 for a height
				// of 101.
				float curY = m_curY,max = drawingRect.Height/2; 
				
				foreach(infoString info in m_infoarray)
				{
					DrawingString(g,info,max,curY,drawingRect);
					// Only the last line's test survives the loop. So the wrap fires once the
					// first pass's last line has moved more than its own height above the top.
					initpos = (curY * -1)  > g.MeasureString(info.Info,m_Font,drawingRect.Width,m_sfmt).Height ;
					curY += g.MeasureString(info.Info,m_Font,drawingRect.Width,m_sfmt).Height;
				}
				if (initpos)
				{
					// curY now points just past the first pass, which is exactly where the second
					// copy starts, so the jump shows the same picture.
					m_curY = curY;
				}
      
				// Draws the second copy from the end of the first, filling the space left as the
				// first scrolls away.
				CompleteAnim(g,max,ref curY,drawingRect);
			}
		}
		
		protected override void Dispose (bool disposing)
		{
			if (disposing)
			{
				if (m_Font != null)
				{
					m_Font.Dispose ();
				}
				if (m_timer1  != null)
				{
					m_timer1.Dispose ();
				}
				if (m_sfmt != null)
				{
					m_sfmt.Dispose ();
				}
			}
			base.Dispose(disposing);
		}
	}
}
