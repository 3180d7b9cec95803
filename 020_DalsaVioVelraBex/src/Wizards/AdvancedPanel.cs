/*
 * A base wizard panel for advanced-mode pages. It stores the assigned policy and sets Lock from
 * it, and it holds the wizard parent. Its IRulePanel members return null or a default until a
 * subclass overrides them. Subclasses such as SettingPanel run this Policy setter first and then
 * bind their own controls.
 */
namespace DalsaVio.VelraBex.Wizards
{
    using System;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;
    using DalsaVio.VelraBex._Controls;
    using DalsaVio.VelraBex._Types;
    using _Controls = DalsaVio._Controls;
    using _Localization = DalsaVio._Localization;

    public class AdvancedPanel : WizardPanel, IRulePanel
    {
        protected IWizardParent _wParent;

        public override skPolicy Policy
        {
            get
            {
                return this._Policy;
            }
            set
            {
                this._Policy = value;
                // A null policy is stored but leaves Lock unchanged; otherwise the panel is locked
                // exactly when RulePanel.IsOutted reports false.
                if (this._Policy != null)
                {
                    this.Lock = !RulePanel.IsOutted(this._Policy);
                }
            }
        }

        public IWizardParent wParent
        {
            get
            {
                return this._wParent;
            }
            set
            {
                this._wParent = value;
            }
        }

        /// <summary>
        /// These defaults return null, or the default eVersion, and ignore assignments, so callers
        /// get null until a subclass overrides them.
        /// </summary>
        public virtual RuleGroupCollection Groups
        {
            get
            {
                return null;
            }
        }

        public virtual RuleCollection Rules
        {
            get
            {
                return null;
            }
        }

        public virtual Type RType
        {
            get
            {
                return null;
            }
        }

        public virtual eVersion FwModule
        {
            get
            {
                return default(eVersion);
            }
            set
            {
            }
        }

        public virtual int[] SelectedIndices
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        private void InitializeComponent()
        {
            this.DockPadding.All = 3;
            this.Name = "AdvancedPanel";
            this.Size = new Size(240, 176);
        }

        private void DalsavioLoadComponent()
        {
        }

        public AdvancedPanel()
        {
            this.InitializeComponent();
            this.DalsavioLoadComponent();
            // This is set after the designer and language setup, so the panel reports advanced
            // user mode once construction finishes.
            this._UserMode = eUserMode.Advanced;
        }
    }
}
