/*
 * A small modal dialog asks the user for one line of text under a prompt given by the caller,
 * optionally masked like a password. After OK or Cancel closes the dialog, the text is read
 * through ResultString. A second class turns a master's three-state IsAVServer setting into two
 * on/off properties for a property grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using GroupBox = DalsaVio._Controls.GroupBox;

namespace DalsaVio.VelraBex.Types.ServerConfiguration
{
	public class UrlEditDialog : SkyForm
	{
		private GroupBoxContainer	groupBoxContainer1;
		private GroupBox			groupBox1;
		private ButtonEx			buttonExOk;
		private ButtonEx			buttonExCancel;
		private Label				_InfoLabel;
		private TextBox				_userText;
		private Container			components;

		/// <summary>
		/// Null or empty text both come back as an empty string.
		/// </summary>
		public string ResultString { get { return string.IsNullOrEmpty(this._userText.Text) ? string.Empty : this._userText.Text; } }

		/// <summary>
		/// Shared by both constructors. The controls must exist before the header, prompt and focus
		/// are set, and the group header takes the form's current Text.
		/// </summary>
		private void init(string infoLabel)
		{
			this.InitializeComponent();
			this.groupBox1.Label = Text;
			this._InfoLabel.Text = infoLabel;
			this._userText.Select();
		}

		/// <summary>
		/// Replaces the button captions with localized strings once the base loading has run.
		/// </summary>
		protected override void DalsavioLoadComponent(object sender, EventArgs e)
		{
			base.DalsavioLoadComponent(sender, e);

			this.buttonExOk.Text = Messages.GetString("__g_button_ok__", true);
			this.buttonExCancel.Text = Messages.GetString("__g_button_cancel__", true);
		}

		public UrlEditDialog(string infoLabel)
		{
			init(infoLabel);
		}

		public UrlEditDialog(string infoLabel, bool isPasswordString)
		{
			init(infoLabel);
			if (isPasswordString)
			{
				// Only masks what is typed on screen; ResultString still returns the plain text.
				this._userText.PasswordChar = '*';
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			groupBoxContainer1 = new GroupBoxContainer();
			buttonExCancel = new ButtonEx();
			buttonExOk = new ButtonEx();
			_userText = new TextBox();
			_InfoLabel = new Label();
			groupBox1 = new GroupBox();
			groupBoxContainer1.SuspendLayout();
			SuspendLayout();
			groupBoxContainer1.Controls.Add(buttonExCancel);
			groupBoxContainer1.Controls.Add(buttonExOk);
			groupBoxContainer1.Controls.Add(_userText);
			groupBoxContainer1.Controls.Add(_InfoLabel);
			groupBoxContainer1.Controls.Add(groupBox1);
			groupBoxContainer1.Dock = DockStyle.Fill;
			groupBoxContainer1.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			groupBoxContainer1.GroupBoxes.AddRange(new GroupBox[] { groupBox1 });
			groupBoxContainer1.Location = new Point(0, 0);
			groupBoxContainer1.Name = "groupBoxContainer1";
			groupBoxContainer1.Size = new Size(282, 113);
			groupBoxContainer1.TabIndex = 0;
			buttonExCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			buttonExCancel.DialogResult = DialogResult.Cancel;
			buttonExCancel.Location = new Point(200, 84);
			buttonExCancel.Name = "buttonExCancel";
			buttonExCancel.Size = new Size(75, 23);
			buttonExCancel.TabIndex = 2;
			buttonExOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			buttonExOk.DialogResult = DialogResult.OK;
			buttonExOk.Location = new Point(120, 84);
			buttonExOk.Name = "buttonExOk";
			buttonExOk.Size = new Size(75, 23);
			buttonExOk.TabIndex = 1;
			_userText.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			_userText.Location = new Point(8, 56);
			_userText.Name = "_userText";
			_userText.Size = new Size(267, 20);
			_userText.TabIndex = 0;
			_InfoLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			_InfoLabel.Location = new Point(16, 32);
			_InfoLabel.Name = "_InfoLabel";
			_InfoLabel.Size = new Size(242, 16);
			_InfoLabel.TabIndex = 0;
			groupBox1.HeaderHeight = 20;
			groupBox1.ImageId = StaticImageList.eImages.ImageList_12;
			groupBox1.Location = new Point(0, 0);
			groupBox1.Name = "groupBox1";
			groupBox1.Size = new Size(282, 113);
			groupBox1.TabIndex = 0;
			groupBox1.TabStop = false;
			AcceptButton = buttonExOk;
			AutoScaleBaseSize = new Size(5, 13);
			BackColor = SystemColors.ControlLight;
			CancelButton = buttonExCancel;
			ClientSize = new Size(282, 113);
			Controls.Add(groupBoxContainer1);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "UrlEditDialog";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			groupBoxContainer1.ResumeLayout(false);
			groupBoxContainer1.PerformLayout();
			ResumeLayout(false);
		}
	}

#region Configuration

	/// <summary>
	/// Maps IsAVServer's three states onto two switches. Off gives AV Off and product On, Only
	/// gives AV On and product Off, and On gives both On. Setting either switch On stores On, while
	/// setting one Off stores that switch's own state, so turning AV Off while the state is Only
	/// turns the product back On.
	/// </summary>
	public class MasterInterfaceMode : XmlGenerable
	{
		private SKMaster master;

		[LocalizableName("__master_av_state__")]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.ImageList_2, StaticImageList.eImages.ImageList_0 }, typeof(EOnOff), typeof(EnumDisplayControl), true, false, true, false)]
		[LocalizableEnumTypeConverter(new string[] { "__enum_trust_enabled__", "__enum_trust_disabled__" }, typeof(EOnOff), typeof(GenericEnumTypeConverter))]
		[Rank(1)]
		public EOnOff MasterAVStatus
		{
			get { return master.AntivirusConfiguration.IsAVServer == EOnOffOnly.Off ? EOnOff.Off : EOnOff.On; }
			set
			{
				if (value == EOnOff.Off)
				{
					// Writes go through the IsAVServer setter, so its change notification fires.
					master.AntivirusConfiguration.IsAVServer = EOnOffOnly.Off;
				}
				else
				{
					master.AntivirusConfiguration.IsAVServer = EOnOffOnly.On;
				}
			}
		}

		[LocalizableName("__master_prod_state__")]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.ImageList_2, StaticImageList.eImages.ImageList_0 }, typeof(EOnOff), typeof(EnumDisplayControl), true, false, true, false)]
		[LocalizableEnumTypeConverter(new string[] { "__enum_trust_enabled__", "__enum_trust_disabled__" }, typeof(EOnOff), typeof(GenericEnumTypeConverter))]
		[Rank(0)]
		public EOnOff MasterProductStatus
		{
			get { return master.AntivirusConfiguration.IsAVServer == EOnOffOnly.Only ? EOnOff.Off : EOnOff.On; }
			set
			{
				if (value == EOnOff.Off)
				{
					master.AntivirusConfiguration.IsAVServer = EOnOffOnly.Only;
				}
				else
				{
					master.AntivirusConfiguration.IsAVServer = EOnOffOnly.On;
				}
			}
		}

		/// <summary>
		/// Keeps the master reference itself, so both properties read and write the master's live
		/// antivirus configuration.
		/// </summary>
		public MasterInterfaceMode(SKMaster master)
		{
			this.master = master;
		}
	}

#endregion // Configuration
}
