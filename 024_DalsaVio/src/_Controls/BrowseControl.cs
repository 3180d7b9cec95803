/*
 * Lets the user type a path into a text box or pick one with the "..." button, which opens a
 * file-open, file-save or folder dialog chosen by DialogBox. The dialog sits behind the private
 * skPathDialog wrapper, so the click handler seeds and reads the path the same way for all three
 * kinds. The text box is the only store of the path: Path reads it, PathChanged is its TextChanged
 * event, and Enter in it raises UserValidation.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace DalsaVio._Controls
{
	public class BrowseControl : SkyUserControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Ctor/dtor

		/// <summary>
		/// Ctor
		/// </summary>
		public BrowseControl()
		{
			InitializeComponent();
		}

		public enum eBrowseAccessor
		{
			openFile,
			saveFile,
			folder
		}

		/// <summary>
		/// Handlers are attached straight to the text box, so they fire for typing as well as for a
		/// path picked in the dialog, and the sender they receive is the text box.
		/// </summary>
		new public event EventHandler PathChanged
		{
			add { textBox1.TextChanged += value; }
			remove { textBox1.TextChanged -= value; }
		}

		private EventHandler _onUserValidation;

		public event EventHandler UserValidation
		{
			add { _onUserValidation += value; }
			remove { _onUserValidation -= value; }
		}

		public string Path
		{
			get { return textBox1.Text; }
		}

		/// <summary>
		/// Write-only; the previous wrapper and its dialog are disposed before the new one is
		/// built, so a path chosen earlier is not carried over, though each click reseeds the
		/// dialog from the text box.
		/// </summary>
		public eBrowseAccessor DialogBox
		{
			set
			{
				m_dialog.Dispose();

				if( value == eBrowseAccessor.folder )
					m_dialog = new skFolderBrowserDialog();
				else if( value == eBrowseAccessor.saveFile )
					m_dialog = new skSaveFileDialog();
				else
					m_dialog = new skOpenFileDialog();
			}
		}

		private skPathDialog m_dialog = new skOpenFileDialog();

		/// <summary>
		/// Each wrapper creates its own dialog in its constructor and casts the shared CommonDialog
		/// field back to that type to reach its path property.
		/// </summary>
		private sealed class skOpenFileDialog : skPathDialog
		{
			public override string PathSelected
			{
				get { return ( (OpenFileDialog)m_dialog ).FileName; }
				set { ( (OpenFileDialog)m_dialog ).FileName = value; }
			}

			public skOpenFileDialog()
			{
				m_dialog = new OpenFileDialog();
			}
		}

		private sealed class skFolderBrowserDialog : skPathDialog
		{
			public override string PathSelected
			{
				get { return ( (FolderBrowserDialog)m_dialog ).SelectedPath; }
				set { ( (FolderBrowserDialog)m_dialog ).SelectedPath = value; }
			}

			public skFolderBrowserDialog()
			{
				m_dialog = new FolderBrowserDialog();
			}
		}

		private sealed class skSaveFileDialog : skPathDialog
		{
			public override string PathSelected
			{
				get { return ( (SaveFileDialog)m_dialog ).FileName; }
				set { ( (SaveFileDialog)m_dialog ).FileName = value; }
			}

			public skSaveFileDialog()
			{
				m_dialog = new SaveFileDialog();
			}
		}

		private abstract class skPathDialog : IDisposable
		{
			protected CommonDialog m_dialog;

			public DialogResult ShowDialog( IWin32Window owner )
			{
				return m_dialog.ShowDialog( owner );
			}

			#region IDisposable Members

			public void Dispose()
			{
				Dispose( true );
				GC.SuppressFinalize( this );
			}

			protected virtual void Dispose( bool disposing )
			{
				if( disposing && m_dialog != null )
					m_dialog.Dispose();
			}

			#endregion

			#region Virtual methods

			public abstract string PathSelected
			{
				get;
				set;
			}

			#endregion
		}


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}

				if( m_dialog != null )
					m_dialog.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Events

		/// <summary>
		/// The current text seeds the dialog so it opens on it; on Cancel the text box is left
		/// unchanged, otherwise the chosen path is written to it, which raises PathChanged.
		/// </summary>
		private void buttonExBrowse_Click( object sender, EventArgs e )
		{
			m_dialog.PathSelected = textBox1.Text;

			if( m_dialog.ShowDialog( this ) == DialogResult.Cancel )
				return;

			textBox1.Text = m_dialog.PathSelected;
		}

		#endregion

		/// <summary>
		/// Enter raises UserValidation with a null sender and null event arguments, so handlers
		/// must not use either.
		/// </summary>
		private void textBox1_KeyDown( object sender, KeyEventArgs e )
		{
			if( e.KeyCode == Keys.Return && _onUserValidation != null )
			{
				_onUserValidation( null, null );
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.buttonExBrowse = new DalsaVio._Controls.ButtonEx();
			this.SuspendLayout();
			//
			// textBox1
			//
			this.textBox1.Anchor = ( (AnchorStyles)( ( AnchorStyles.Left | AnchorStyles.Right ) ) );
			this.textBox1.Location = new System.Drawing.Point( 0, 2 );
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size( 261, 23 );
			this.textBox1.TabIndex = 1;
			this.textBox1.KeyDown += new System.Windows.Forms.KeyEventHandler( this.textBox1_KeyDown );
			//
			// buttonExBrowse
			//
			this.buttonExBrowse.Anchor = ( (AnchorStyles)( ( AnchorStyles.Right ) ) );
			this.buttonExBrowse.Location = new System.Drawing.Point( 264, 1 );
			this.buttonExBrowse.Name = "buttonExBrowse";
			this.buttonExBrowse.Size = new System.Drawing.Size( 26, 25 );
			this.buttonExBrowse.TabIndex = 2;
			this.buttonExBrowse.Text = "...";
			this.buttonExBrowse.UseVisualStyleBackColor = true;
			this.buttonExBrowse.Click += new System.EventHandler( this.buttonExBrowse_Click );
			//
			// BrowseControl
			//
			this.Controls.Add( this.buttonExBrowse );
			this.Controls.Add( this.textBox1 );
			this.Margin = new System.Windows.Forms.Padding( 1 );
			this.MinimumSize = new System.Drawing.Size( 200, 27 );
			this.Name = "BrowseControl";
			this.Size = new System.Drawing.Size( 290, 27 );
			this.ResumeLayout( false );
			this.PerformLayout();

		}
		#endregion

		private DalsaVio._Controls.ButtonEx buttonExBrowse;
		private System.Windows.Forms.TextBox textBox1;
	}
}
