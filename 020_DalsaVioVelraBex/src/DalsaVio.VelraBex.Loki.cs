/*
 * Three types for a kernel protection page. KernelInformation wraps a docked PropertyGridView, and
 * its Lock property mirrors into the grid's Locked flag. KernelSettingPanel, once handed a policy
 * through its Object setter, shows a bold localized caption and one of four localized level texts,
 * picked by the policy's Loki value. DbKernelInfo is a name and hash pair that converts implicitly
 * to a KernelRule, keeping only the file name part of the path.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;

using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex.Wizards;

using DalsaVio._Utils;
using DalsaVio._Localization;

using System.Data;
using DalsaVio._Controls;
using System.Reflection;
using System.Drawing;
using DalsaVio.VelraBex._Utils;

namespace DalsaVio.VelraBex
{
    namespace Wizards.Loki
    {
        /// <summary>
        /// Kernel hooking information control.
        /// </summary>
        public class KernelInformation : UserControl
        {
            #region member fields/properties
            /// <summary>
            /// Disposed in Dispose only when disposing is true and it is non-null; the null check
            /// covers the case where nothing was ever placed in it.
            /// </summary>
            private System.ComponentModel.IContainer components = null;
            private PropertyGridView propertyGridView1;

            /// <summary>
            /// Set wheter the ctrl is locked.
            /// </summary>
            [Browsable(false)]
            public bool Lock
            {
                // Returns the stored flag, which starts true; the field initializer does not touch
                // propertyGridView1, so the grid gets a value only once the setter runs.
                get { return _Lock; }
                set
                {
                    _Lock = value;
                    // The grid is created in InitializeComponent, so this line relies on the
                    // constructor having run.
                    propertyGridView1.Locked = value;
                }
            }
            private bool _Lock = true;
            #endregion

            #region constructors

            /// <summary>
            /// Builds the child grid; Lock depends on it existing.
            /// </summary>
            public KernelInformation()
            {
                // This call is required by the Windows Form Designer.
                InitializeComponent();
            }

            #endregion
            /// <summary> 
            /// Clean up any resources being used.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                // Only managed resources held by the container are released here, and only on an
                // explicit Dispose, not from a finalizer.
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }
            #region Windows Form Designer generated code

            /// <summary>Initialize the component.
            /// </summary>
            private void InitializeComponent()
            {
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KernelInformation));
                this.propertyGridView1 = new PropertyGridView();
                ((System.ComponentModel.ISupportInitialize)(this.propertyGridView1)).BeginInit();
                this.SuspendLayout();
                // 
                // propertyGridView1
                // 
                this.propertyGridView1.AutoScroll = true;
                this.propertyGridView1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
                this.propertyGridView1.Categories = new System.Collections.ArrayList();
                this.propertyGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
                this.propertyGridView1.Items = new System.Collections.ArrayList();
                this.propertyGridView1.Location = new System.Drawing.Point(0, 0);
                this.propertyGridView1.Module = ((long)(-1));
                this.propertyGridView1.Name = "propertyGridView1";
                this.propertyGridView1.Size = new System.Drawing.Size(359, 250);
                this.propertyGridView1.TabIndex = 0;
                // 
                // KernelInformation
                // 
                this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
                this.Controls.Add(this.propertyGridView1);
                this.Name = "KernelInformation";
                this.Size = new System.Drawing.Size(359, 250);
                ((System.ComponentModel.ISupportInitialize)(this.propertyGridView1)).EndInit();
                this.ResumeLayout(false);

            }

            #endregion
        }

        /// <summary>
        /// A setting panel displaying the Loki kernel protection level of a policy.
        /// </summary>
        public class KernelSettingPanel : UserControl
        {
            #region code

            # region Designer Code

            /// <summary>
            /// Required designer variable.
            /// </summary>
            private skPolicy _object;
            private System.ComponentModel.IContainer components = null;
            private Label labeldesc;
            private GradientPanel gradientPanel1;
            private Label _labelInfo;

            /// <summary>
            /// Set the policy and display its kernel protection level
            /// </summary>
            [Browsable(false)]
            internal skPolicy Object
            {
                // Needs both labels, which the constructor creates, and a non-null policy,
                // otherwise the GeneralSetting access throws NullReferenceException. The Loki
                // value cast to int indexes _labels, so only 0 to 3 are valid. For example, 2
                // selects the third entry, and 4 throws IndexOutOfRangeException.
                set
                {
                    _object = value;
                    // The caption is fetched again on every assignment, not just once.
                    labeldesc.Text = Messages.GetString("__g_label_protection__");
                    _labelInfo.Text = _labels[(int)_object.GeneralSetting.SystemCtrl.Loki];
                }
            }

            /// <summary>
            /// Labels used for kernel hooking policy
            /// </summary>
            static private string[] _labels = {
                Messages.GetString("__kernel_level_disabled__"),
                Messages.GetString("__kernel_level_level_1__"),
                Messages.GetString("__kernel_level_level_2__"),
                Messages.GetString("__kernel_level_level_3__")
            };

            /// <summary>
            /// Font is set after InitializeComponent; labeldesc keeps its own explicit bold font,
            /// while _labelInfo takes the ambient font from its parents.
            /// </summary>
            public KernelSettingPanel()
            {
                InitializeComponent();
                Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            }
            /// <summary>Clean up any resources being used.
            /// Clean up any resources being used.
            /// </summary>
            /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
            protected override void Dispose(bool disposing)
            {
                // The container is disposed only for an explicit Dispose, then the base class
                // releases the control itself.
                if (disposing)
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
                base.Dispose(disposing);
            }
            #endregion

            # endregion

            #region Designer generated code

            /// <summary>Initialize the component.
            /// </summary>
            private void InitializeComponent()
            {
                this.labeldesc = new System.Windows.Forms.Label();
                this.gradientPanel1 = new GradientPanel();
                this._labelInfo = new System.Windows.Forms.Label();
                this.gradientPanel1.SuspendLayout();
                this.SuspendLayout();
                // 
                // labeldesc
                // 
                this.labeldesc.AutoSize = true;
                this.labeldesc.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                this.labeldesc.Location = new System.Drawing.Point(10, 3);
                this.labeldesc.Name = "labeldesc";
                this.labeldesc.Size = new System.Drawing.Size(0, 13);
                this.labeldesc.TabIndex = 2;
                // 
                // gradientPanel1
                // 
                this.gradientPanel1.BackgroundGradientColor1 = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
                this.gradientPanel1.BackgroundGradientColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(240)))), ((int)(((byte)(215)))));
                this.gradientPanel1.BackgroundGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
                this.gradientPanel1.Border = true;
                this.gradientPanel1.Controls.Add(this._labelInfo);
                this.gradientPanel1.Controls.Add(this.labeldesc);
                this.gradientPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
                this.gradientPanel1.Location = new System.Drawing.Point(0, 3);
                this.gradientPanel1.Name = "gradientPanel1";
                this.gradientPanel1.Size = new System.Drawing.Size(685, 37);
                this.gradientPanel1.TabIndex = 3;
                // 
                // _labelInfo
                // 
                this._labelInfo.AutoSize = true;
                this._labelInfo.Location = new System.Drawing.Point(40, 20);
                this._labelInfo.Name = "_labelInfo";
                this._labelInfo.Size = new System.Drawing.Size(0, 13);
                this._labelInfo.TabIndex = 2;
                // 
                // KernelSettingPanel
                // 
                this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
                this.BackColor = System.Drawing.Color.Transparent;
                this.Controls.Add(this.gradientPanel1);
                this.Name = "KernelSettingPanel";
                this.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
                this.Size = new System.Drawing.Size(685, 40);
                this.gradientPanel1.ResumeLayout(false);
                this.gradientPanel1.PerformLayout();
                this.ResumeLayout(false);

            }

            #endregion
        }

        /// <summary>
        /// Holds a driver path or name with its hash, and turns into a KernelRule through the
        /// implicit operator below.
        /// </summary>
        class DbKernelInfo
        {
            private string m_name;
            private string m_hash;

            public string Name
            {
                get { return m_name; }
                set { m_name = value; }
            }
            public string Hash
            {
                get { return m_hash; }
                set { m_hash = value; }
            }

            /// <summary>
            /// Convert implicitly the info to a KernelRule
            /// </summary>
            public static implicit operator KernelRule(DbKernelInfo info)
            {
                // The hash is copied unchanged, and DriverName keeps only the text after the last
                // backslash. For "C:\drv\a.sys", LastIndexOf returns 6 and DriverName becomes
                // "a.sys". With no backslash, index is -1 and the whole name is kept. A name such
                // as "\a.sys" gives index 0, fails the > 0 test and is kept whole, backslash
                // included. A null Name or null info throws NullReferenceException.
                KernelRule rule = new KernelRule();
                rule.HashCode = info.Hash;
                int index = info.Name.LastIndexOf("\\");
                if (index > 0)
                    rule.DriverName = info.Name.Substring(index + 1);
                else
                    rule.DriverName = info.Name;
                return rule;
            }

            /// <summary>
            /// Private, so outside code must supply name and hash through the other constructor.
            /// </summary>
            private DbKernelInfo() { }
            /// <summary>
            /// Stores both values as given, with no checks; null or empty values pass through to
            /// the conversion.
            /// </summary>
            public DbKernelInfo(string name, string hash)
            {
                m_name = name;
                m_hash = hash;
            }
        }
    }
}
