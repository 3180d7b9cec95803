/*
 * Holds one line of text for the scrolling display together with its color. When these are not
 * given, it uses the system control-text color and a two-space string.
 */
using System.Drawing;

namespace DalsaVio._Utils
{
    public class infoString
    {
        
		/// <summary>
		/// This default applies to the one-argument and parameterless constructors. AnimationString
		/// combines it with a computed alpha through Color.FromArgb.
		/// </summary>
		private Color _color = SystemColors.ControlText ; 
		private float _posY;
		private float _stringHeight ; 
		private string _info = "  ";

        public infoString(string str,Color color)
		{
			_info = str;
			_color = color;
		}

		public infoString(string str)
		{
			_info = str;
		}
		 
		public infoString()
		{
		}
		
		public Color myColor
		{
			get { return _color; }
			set { _color = value;}
		}

		public float posY
		{
			get { return _posY;}
			set { _posY=value;}
		}

		private float StringHeight
		{
			get { return _stringHeight;}
			set { _stringHeight = value;}
		}

		public string Info
		{
			get { return _info;}
			set { _info = value;}
		}
    }
}
