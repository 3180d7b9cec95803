/*
 * Shows a placeholder panel with a bordered, toolbar-coloured surface, a gray prompt at the top
 * left asking the user to select a policy, and a logo anchored to the bottom-right corner. The
 * constructor builds the designer layout first and then overrides the colours and the prompt text
 * with theme and localized values.
 */
#region Using Directives

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;
using DalsaVio._Utils;

#endregion

namespace DalsaVio.VelraBex.Plugins
{
    /// <summary>
    /// Summary description for EmptyVelraBexPanel.
    /// </summary>
    public sealed class EmptyVelraBexPanel : SkyUserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private Container components = null;
        private PictureBox pictureBox1;
        private SKControlBorder skControlBorder1;
        private Label label1;
        /// <summary>
        /// Only stored and returned through the property below; nothing in this class reads it.
        /// </summary>
        private DalsaVioCollectionBase _EntityCollection;

        public DalsaVioCollectionBase EntityCollection
        {
            get
            {
                return _EntityCollection;
            }
            set
            {
                _EntityCollection = value;
            }
        }

        public EmptyVelraBexPanel()
        {
            // Required for Windows.Forms Class Composition Designer support
            InitializeComponent();

            // Set after InitializeComponent so that the parent shows through around the bordered
            // child, which fills the panel.
            BackColor = Color.Transparent;

            this.skControlBorder1.BackColor = Colors.ToolbarBackground;

            label1.ForeColor = Colors.GrayText;

            // Replaces the designer's English text with the localized string, so the prompt
            // follows the current language.
            label1.Text = Messages.GetString("__please_select_a_policy__");
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>		
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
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
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.skControlBorder1 = new DalsaVio._Controls.SKControlBorder();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.skControlBorder1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.Image = global::DalsaVio._Resources.Shared.skin_bg_logo;
            this.pictureBox1.Location = new System.Drawing.Point(332, 360);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(600, 200);
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // skControlBorder1
            // 
            this.skControlBorder1.Controls.Add(this.label1);
            this.skControlBorder1.Controls.Add(this.pictureBox1);
            this.skControlBorder1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.skControlBorder1.DrawBackground = true;
            this.skControlBorder1.Location = new System.Drawing.Point(0, 0);
            this.skControlBorder1.Name = "skControlBorder1";
            this.skControlBorder1.Padding = new System.Windows.Forms.Padding(1);
            this.skControlBorder1.Size = new System.Drawing.Size(933, 561);
            this.skControlBorder1.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.SystemColors.GrayText;
            this.label1.Location = new System.Drawing.Point(13, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(120, 15);
            this.label1.TabIndex = 2;
            this.label1.Text = "Please select a policy.";
            // 
            // EmptyVelraBexPanel
            // 
            this.Controls.Add(this.skControlBorder1);
            this.Name = "EmptyVelraBexPanel";
            this.Size = new System.Drawing.Size(933, 561);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.skControlBorder1.ResumeLayout(false);
            this.skControlBorder1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

    }
}
