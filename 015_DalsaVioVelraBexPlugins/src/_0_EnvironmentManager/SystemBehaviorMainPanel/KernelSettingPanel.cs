/*
 * Shows a bordered info strip with a protection caption and the name of the kernel protection
 * level of a system behavior object. Assigning Object stores it, sets the caption, and picks the
 * level text from a fixed table of four localized strings. The table is indexed by the numeric
 * value of SystemBehaviorControl.Loki.
 */
namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.SystemBehaviorMainPanel
{
    using DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration;
    using DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration.KernelComponents;
    using DalsaVio._Controls;
    using static DalsaVio._Controls.Drawing;
    using DalsaVio._Localization;
    using System;
    using System.ComponentModel;
    using DalsaVio._Utils;

    /// <summary>
    ///     Summary description for KernelSettingPanel.
    /// </summary>
    public class KernelSettingPanel : SkyUserControl
    {
        /// <summary>
        /// </summary>
        private SKSystemBehavior _object;

        /// <summary>
        ///     Required designer variable.
        /// </summary>
        private IContainer components;

        private System.Windows.Forms.Label labeldesc;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label _labelInfo;
        private DalsaVio._Controls.SKControlBorder skControlBorder1;

        /// <summary>
        /// The table is built once, when the type is first used, so the texts stay in the language
        /// in effect at that moment. Index 0 is the disabled text and 1 to 3 are the numbered
        /// levels.
        /// </summary>
        private static readonly string[] _labels =
        {
            Messages.GetString("__kernel_level_disabled__", true),
            Messages.GetString("__kernel_level_level_1__", true),
            Messages.GetString("__kernel_level_level_2__", true),
            Messages.GetString("__kernel_level_level_3__", true)
        };

        /// <summary>
        /// </summary>
        /// <value></value>
        [Browsable(false)]
        internal SKSystemBehavior Object
        {
            set
            {
                this._object = value;
                this.labeldesc.Text = Messages.GetString("__g_label_protection__", true);
                // The level is cast to an index into the four-entry table, so only values 0 to 3
                // work. Level 2 shows the third entry, while 4 throws IndexOutOfRangeException,
                // and a null object also throws here.
                this._labelInfo.Text = _labels[(int) this._object.SystemBehaviorControl.Loki];
            }
        }

        /// <summary>
        /// </summary>
        public KernelSettingPanel()
        {
            this.InitializeComponent();
            // These run after InitializeComponent, so they override the font and color the
            // designer set.
            this.labeldesc.Font = Fonts.MediumBold;
            this.panel1.BackColor = Colors.Info;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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

        #region Designer Implementation

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            labeldesc = new System.Windows.Forms.Label();
            panel1 = new System.Windows.Forms.Panel();
            _labelInfo = new System.Windows.Forms.Label();
            skControlBorder1 = new DalsaVio._Controls.SKControlBorder();
            panel1.SuspendLayout();
            skControlBorder1.SuspendLayout();
            SuspendLayout();
            //
            // labeldesc
            //
            labeldesc.AutoSize = true;
            labeldesc.Location = new System.Drawing.Point(10, 3);
            labeldesc.Name = "labeldesc";
            labeldesc.Size = new System.Drawing.Size(0, 15);
            labeldesc.TabIndex = 2;
            //
            // panel1
            //
            panel1.BackColor = DalsaVio._Controls.Drawing.Colors.Info;
            panel1.Controls.Add(_labelInfo);
            panel1.Controls.Add(labeldesc);
            panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            panel1.Location = new System.Drawing.Point(1, 0);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(683, 39);
            panel1.TabIndex = 3;
            //
            // _labelInfo
            //
            _labelInfo.AutoSize = true;
            _labelInfo.Location = new System.Drawing.Point(40, 20);
            _labelInfo.Name = "_labelInfo";
            _labelInfo.Size = new System.Drawing.Size(0, 15);
            _labelInfo.TabIndex = 2;
            //
            // skControlBorder1
            //
            skControlBorder1.Controls.Add(panel1);
            skControlBorder1.Dock = System.Windows.Forms.DockStyle.Fill;
            skControlBorder1.Location = new System.Drawing.Point(0, 0);
            skControlBorder1.Name = "skControlBorder1";
            skControlBorder1.Padding = new System.Windows.Forms.Padding(1, 0, 1, 1);
            skControlBorder1.Size = new System.Drawing.Size(685, 40);
            skControlBorder1.TabIndex = 3;
            //
            // KernelSettingPanel
            //
            BackColor = System.Drawing.Color.Transparent;
            Controls.Add(skControlBorder1);
            Name = "KernelSettingPanel";
            Size = new System.Drawing.Size(685, 40);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            skControlBorder1.ResumeLayout(false);
            ResumeLayout(false);

        }

        #endregion
    }
}
