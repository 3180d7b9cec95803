using System;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DalsaVio._Controls
{
	/// <summary>
	/// A search box: a text box with a search button, an optional search menu and a clear button,
	/// and a grey default message while empty. In automatic mode TextChanged is raised as the
	/// user types; otherwise only when the search is asked for (Enter or the search button).
	/// </summary>
	[DefaultEvent("TextChanged")]
	public class TextBoxSearch : UserControl
	{
		public event EventHandler ButtonSearchClick;

		private readonly TextBox _TextBox = new TextBox();
		private readonly Button _SearchButton = new Button();
		private readonly Button _MenuButton = new Button();
		private readonly Button _ClearButton = new Button();
		private string _DefaultMessage = string.Empty;
		/// <summary>
		/// While true, the inner text box holds the grey default message rather than user text.
		/// </summary>
		private bool _ShowingDefault;
		private bool _EnableClearBox = true;

		public TextBoxSearch()
		{
			// Set here to match DefaultValue(true); an auto-property would otherwise start false.
			AutomaticMode = true;
			InitButton(_SearchButton, DockStyle.Right, DrawSearchGlyph);
			InitButton(_ClearButton, DockStyle.Right, DrawClearGlyph);
			InitButton(_MenuButton, DockStyle.Left, DrawMenuGlyph);
			_ClearButton.Visible = false;
			_TextBox.BorderStyle = BorderStyle.None;
			_TextBox.Dock = DockStyle.Fill;
			// Docking runs from the last added control back to the first. Added first, the Fill
			// text box is docked last and gets only the space the buttons leave. The search button
			// ends up at the far right, with the clear button to its left.
			Controls.Add(_TextBox);
			Controls.Add(_ClearButton);
			Controls.Add(_SearchButton);
			Controls.Add(_MenuButton);
			// Matching the text box's colour lets the borderless text box blend into the framed
			// control.
			BackColor = _TextBox.BackColor;
			BorderStyle = BorderStyle.FixedSingle;
			Size = new Size(200, 22);

			_TextBox.TextChanged += TextBox_TextChanged;
			_TextBox.KeyDown += TextBox_KeyDown;
			_TextBox.GotFocus += delegate { HideDefaultMessage(); };
			_TextBox.LostFocus += delegate { ShowDefaultMessage(); };
			_SearchButton.Click += delegate { Search(); };
			// In automatic mode, clearing the text already raises TextChanged. Otherwise Search
			// raises it, so listeners see the empty text.
			_ClearButton.Click += delegate { Text = string.Empty; if (!AutomaticMode) Search(); };
			_MenuButton.Click += delegate
			{
				if (MenuSearch != null)
					MenuSearch.Show(_MenuButton, new Point(0, _MenuButton.Height));
			};
		}

		private static void InitButton(Button button, DockStyle dock, Action<Graphics, Point> glyph)
		{
			button.FlatStyle = FlatStyle.Flat;
			button.FlatAppearance.BorderSize = 0;
			button.Width = 20;
			button.Dock = dock;
			button.TabStop = false;
			// The centre is recomputed on each paint, so the glyph stays centred when the button
			// is resized.
			button.Paint += (s, e) => glyph(e.Graphics, new Point(button.Width / 2, button.Height / 2));
		}

		private static void DrawSearchGlyph(Graphics g, Point c)
		{
			// For example, with centre (10, 11) the ring covers 5..13 by 6..14 and the handle runs
			// from (12, 13) to (15, 16).
			g.DrawEllipse(Drawing.Pens._ControlDarkDark, c.X - 5, c.Y - 5, 8, 8);
			g.DrawLine(Drawing.Pens._ControlDarkDark, c.X + 2, c.Y + 2, c.X + 5, c.Y + 5);
		}

		private static void DrawClearGlyph(Graphics g, Point c)
		{
			g.DrawLine(Drawing.Pens._ControlDarkDark, c.X - 3, c.Y - 3, c.X + 3, c.Y + 3);
			g.DrawLine(Drawing.Pens._ControlDarkDark, c.X - 3, c.Y + 3, c.X + 3, c.Y - 3);
		}

		private static void DrawMenuGlyph(Graphics g, Point c)
		{
			g.FillPolygon(Drawing.Brushes._ControlDarkDark, new[] { new Point(c.X - 4, c.Y - 2), new Point(c.X + 5, c.Y - 2), new Point(c.X, c.Y + 3) });
		}

		/// <summary>
		/// True: TextChanged follows each change of the text. False: it is raised by Enter or the
		/// search button only.
		/// </summary>
		[Category("_DalsaVio"), DefaultValue(true)]
		public bool AutomaticMode { get; set; }

		[Category("_DalsaVio"), DefaultValue("")]
		public string DefaultMessage
		{
			get { return _DefaultMessage; }
			set
			{
				// The old message is removed before the new one is stored, so it is never left in
				// the box as if it were typed text.
				HideDefaultMessage();
				_DefaultMessage = value ?? string.Empty;
				ShowDefaultMessage();
			}
		}

		[Category("_DalsaVio"), DefaultValue(true)]
		public bool EnableClearBox
		{
			get { return _EnableClearBox; }
			set { _EnableClearBox = value; UpdateClearButton(); }
		}

		[Category("_DalsaVio"), DefaultValue(true)]
		public bool ButtonSearchVisible
		{
			get { return _SearchButton.Visible; }
			set { _SearchButton.Visible = value; }
		}

		[Category("_DalsaVio"), DefaultValue(true)]
		public bool MenuSearchVisible
		{
			get { return _MenuButton.Visible; }
			set { _MenuButton.Visible = value; }
		}

		[Category("_DalsaVio"), DefaultValue(null)]
		public ContextMenu MenuSearch { get; set; }

		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override string Text
		{
			// While the message shows, callers get an empty string and never the message.
			get { return _ShowingDefault ? string.Empty : _TextBox.Text; }
			set
			{
				HideDefaultMessage();
				_TextBox.Text = value ?? string.Empty;
				// While the box has focus the message stays hidden; it appears when focus leaves.
				if (!_TextBox.Focused)
					ShowDefaultMessage();
			}
		}

		public override void ResetText()
		{
			Text = string.Empty;
		}

		public void Clear()
		{
			Text = string.Empty;
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			// Focus is passed on, so typing reaches the inner text box.
			_TextBox.Focus();
		}

		/// <summary>
		/// Asks for the search: raises ButtonSearchClick and, out of automatic mode, TextChanged.
		/// </summary>
		public void Search()
		{
			if (ButtonSearchClick != null)
				ButtonSearchClick(this, EventArgs.Empty);
			if (!AutomaticMode)
				OnTextChanged(EventArgs.Empty);
		}

		private void TextBox_TextChanged(object sender, EventArgs e)
		{
			// Showing or hiding the message also changes the box text. Show sets the flag before
			// writing and Hide clears it after erasing, so both changes are ignored here and raise
			// no search.
			if (_ShowingDefault)
				return;
			UpdateClearButton();
			if (AutomaticMode)
				OnTextChanged(EventArgs.Empty);
		}

		private void TextBox_KeyDown(object sender, KeyEventArgs e)
		{
			// Outer KeyDown handlers run first and see Enter and Escape too.
			OnKeyDown(e);
			if (e.KeyCode == Keys.Enter)
			{
				// Suppressing the key press stops the text box from handling Enter itself, for
				// example by beeping.
				e.SuppressKeyPress = true;
				Search();
			}
			else if (e.KeyCode == Keys.Escape && _EnableClearBox)
			{
				// In automatic mode this clear also raises TextChanged through
				// TextBox_TextChanged.
				Text = string.Empty;
			}
		}

		private void UpdateClearButton()
		{
			_ClearButton.Visible = _EnableClearBox && !_ShowingDefault && _TextBox.Text.Length > 0;
		}

		private void ShowDefaultMessage()
		{
			// The message is shown only when the box is empty and a message is set.
			if (_ShowingDefault || _TextBox.Text.Length > 0 || _DefaultMessage.Length == 0)
				return;
			_ShowingDefault = true;
			_TextBox.ForeColor = Drawing.Colors._Gray;
			_TextBox.Text = _DefaultMessage;
		}

		private void HideDefaultMessage()
		{
			if (!_ShowingDefault)
				return;
			_TextBox.Text = string.Empty;
			_TextBox.ForeColor = SystemColors.WindowText;
			_ShowingDefault = false;
		}
	}

	/// <summary>
	/// What a search asks for: the text, how it matches, and a caller value (often the column to
	/// search in).
	/// </summary>
	public class TextBoxSearchArgs : EventArgs
	{
		public enum eSearchOptions
		{
			/// <summary>
			/// Every name except Regexp and RegularExpression has the value 0, so all of them
			/// compare equal to None.
			/// </summary>
			None = 0,
			NONE = None,
			StringMatch = None,
			NormalText = None,
			OnlyContained = None,
			Regexp = 1,
			RegularExpression = Regexp
		}

		private Regex _Regex;

		public string Text { get; private set; }
		public eSearchOptions Options { get; private set; }
		public object Params { get; private set; }

		public TextBoxSearchArgs(string text) : this(text, eSearchOptions.None, null)
		{
		}

		public TextBoxSearchArgs(string text, eSearchOptions options, object param)
		{
			// A null search text becomes empty, and an empty search matches every value.
			Text = text ?? string.Empty;
			Options = options;
			Params = param;
		}

		public bool IsNullOrEmpty
		{
			get { return string.IsNullOrEmpty(Text); }
		}

		/// <summary>
		/// True when the value holds the text, ignoring case, or matches it as a regular
		/// expression; an empty search matches everything.
		/// </summary>
		public bool Matching(object value)
		{
			if (IsNullOrEmpty)
				return true;
			// A null value is tested as the empty string.
			string s = value == null ? string.Empty : value.ToString();
			if (Options == eSearchOptions.Regexp)
			{
				try
				{
					// The pattern is built once and kept. Text and Options cannot change after
					// construction, so the cached regex stays valid.
					if (_Regex == null)
						_Regex = new Regex(Text, RegexOptions.IgnoreCase);
				}
				catch (ArgumentException)
				{
					// An invalid pattern matches nothing. _Regex stays null, so each later call
					// tries to build it again and fails the same way.
					return false;
				}
				return _Regex.IsMatch(s);
			}
			// The match is ordinal and ignores case, so it does not depend on the current culture.
			return s.IndexOf(Text, StringComparison.OrdinalIgnoreCase) >= 0;
		}
	}
}
