/*
 * AdConnexion holds the settings for reaching a directory over LDAP: domain path, authentication
 * type, login and password. AdConnexionEditor shows such an object in a property grid inside an
 * OK/Cancel panel. The editor hands the caller's instance itself to the grid. The copy constructor
 * yields a separate instance, with its own Password object, when the original must stay untouched.
 */
namespace DalsaVio.VelraBex._Types {
  using System;
  using System.IO;
  using System.Reflection;
  using System.Collections;
  using System.ComponentModel;
  using System.Windows.Forms;
  using System.DirectoryServices;
  
  using DalsaVio._Controls;
  using DalsaVio._Localization;
  using DalsaVio._Types;
  using DalsaVio._Utils;
    
    public class AdConnexion {
        
        /// <summary>
        /// Prefix that FormattedPath joins to Path.
        /// </summary>
        private const string m_ldap = "LDAP://";
        
        private string m_path;
        
        private string m_login;
        
        private Password m_password;
        
        private AuthenticationTypes m_authTypes = AuthenticationTypes.Secure;

        [Rank(0), LocalizableCategory("Options", 1, 108), LocalizableName("Domain")]
        public string Path {
            get {
                return m_path;
            }
            set {
                m_path = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public string FormattedPath {
            get {
                return string.Format("{0}{1}", m_ldap, m_path);
            }
        }
        
        [LocalizableName("Type"), EnumDisplayControl(null, typeof(AuthenticationTypes), typeof(EnumDisplayControl)), LocalizableCategory("Options", 1, 108), Rank(1)]
        public AuthenticationTypes AuthTypes {
            get {
                return m_authTypes;
            }
            set {
                m_authTypes = value;
            }
        }
        
        [Rank(0), LocalizableCategory("__g_groupbox_login2__", 0, 59), LocalizableName("__g_label_login__")]
        public string Login {
            get {
                return m_login;
            }
            set {
                m_login = value;
            }
        }
        
        [Rank(1), LocalizableCategory("__g_groupbox_login2__", 0, 59), LocalizableName("__g_label_pasword__"), TypeConverter(typeof(PasswordNameConverter)), PasswordBoxAttribut(true)]
        public Password Password {
            get {
                return m_password;
            }
            set {
                m_password = value;
            }
        }
        
        public AdConnexion() {
            // The domain defaults to the current user's domain name, the login to empty, and the
            // authentication type stays Secure.
            this.m_path = Environment.UserDomainName;
            this.m_password = new Password();
            this.m_login = string.Empty;
        }
        
        public AdConnexion(AdConnexion from) {
            this.m_login = from.m_login;
            // A new Password is built from the source one, so the copy does not share the source's
            // Password object.
            this.m_password = new Password(from.m_password);
            this.m_path = from.m_path;
            this.m_authTypes = from.m_authTypes;
        }
    }
    
    public sealed class AdConnexionEditor : BasePanelOkCancel {
        
        private AdConnexion m_options;
        
        private System.ComponentModel.IContainer components;
        
        private DalsaVio._Controls.PropertyGridView propertyGridView1;
        
        public AdConnexionEditor(AdConnexion options) {
            // InitializeComponent runs first because it creates propertyGridView1, which the
            // constructor fills below.
            this.InitializeComponent();
            this.DalsavioLoadComponent();
            this.m_options = options;
            // With null options the grid is left without an object.
            if (m_options != null) {
                this.propertyGridView1.Object = this.m_options;
            }
        }
        
        private void DalsavioLoadComponent() {
            // Sets the panel's caption from a localized resource key.
            this.GroupBoxLabel = DalsaVio._Localization.Messages.GetString("__g_rbutton_ad__");
        }
        
        protected override void Dispose(bool disposing) {
            if (disposing && this.components != null) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Designer-style layout: a single grid, anchored to all four sides, fills the panel and is
        /// registered as its group box control.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdConnexionEditor));
            this.propertyGridView1 = new DalsaVio._Controls.PropertyGridView();
            ((System.ComponentModel.ISupportInitialize)(this.propertyGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // propertyGridView1
            // 
            this.propertyGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.propertyGridView1.AutoScroll = true;
            this.propertyGridView1.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.propertyGridView1.Categories = new System.Collections.ArrayList();
            this.propertyGridView1.Items = new System.Collections.ArrayList();
            this.propertyGridView1.Location = new System.Drawing.Point(3, 25);
            this.propertyGridView1.Module = -1L;
            this.propertyGridView1.Name = "propertyGridView1";
            this.propertyGridView1.Size = new System.Drawing.Size(325, 126);
            this.propertyGridView1.TabIndex = 2;
            // 
            // AdConnexionEditor
            // 
            this.ClientSize = new System.Drawing.Size(331, 178);
            this.GroupBoxControl = this.propertyGridView1;
            this.ImageIndex = 43;
            this.Name = "AdConnexionEditor";
            ((System.ComponentModel.ISupportInitialize)(this.propertyGridView1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
