using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio.ComponentModel;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;
using static DalsaVio._Controls.Drawing;
using DalsaVio.VelraBex.WpfUI;
using DalsaVio.VelraBex.Services;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.GPOManager
{
    /// <summary>
    /// Type de panneau pour gérer l'interface graphique d'affichage d'une GPO
    /// </summary>
    public class GpoTypePanel : SkyUserControl
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Liste des types de GPO possibles pour une plage sélectionnée.
        /// </summary>
        private ListView listViewGpo;

        /// <summary>
        /// Constructeur par défaut de la classe GpoTypePanel
        /// </summary>
        public GpoTypePanel()
        {
            InitializeComponent();
            DalsavioLoadComponent();
        }

        /// <summary>
        /// Ajoute l'écouteur erventHandler à la layout
        /// </summary>
        /// <param name="listener"></param>
        public void AddSelectionListener(EventHandler listener)
        {
            // A null listener is ignored rather than subscribed.
            if (listener != null)
            {
                listViewGpo.SelectedIndexChanged += listener;
            }
        }

        /// <summary>
        /// Vérifie si une seule ligne est sélectionnée dans la liste des GPOs dans un tableau
        /// </summary>
        /// <returns></returns>
        public bool CheckSelected()
        {
            // MultiSelect is off, so this is false only when nothing is selected.
            return ((this.listViewGpo.SelectedItems.Count == 1) ? true : false);
        }

        /// <summary>
        /// Retourne le type de la GPO sélectionnée dans le tableau de la liste.
        /// </summary>
        [Browsable(false)]
        public GpoType SelectedGpoType
        {
            get
            {
                if (this.listViewGpo.SelectedItems.Count > 0)
                {
                    // The item list is built only from enum values, so every Tag holds a GpoType
                    // and this cast cannot meet another type.
                    return (GpoType)this.listViewGpo.SelectedItems[0].Tag;
                }
                // With nothing selected the getter reports SecurityPolicy, so callers cannot tell an
                // empty selection from a real SecurityPolicy choice; check CheckSelected first.
                return GpoType.SecurityPolicy;
            }
            set
            {
                // Every item is cleared before the match is sought, so a value absent from the
                // list (filtered out or unpermitted) leaves nothing selected.
                foreach (ListViewItem item in this.listViewGpo.Items)
                {
                    item.Selected = false;
                }
                foreach (ListViewItem item in this.listViewGpo.Items)
                {
                    if ((GpoType)item.Tag == value)
                    {
                        item.Selected = true;
                        return;
                    }
                }
            }
        }

        private void DalsavioLoadComponent()
        {
            // The 16 pixels kept aside leave room so the single column does not trigger a
            // horizontal scrollbar.
            this.listViewGpo.Columns.Add(DalsaVio._Localization.Messages.GetString("__g_new_gpo_type__", true), this.listViewGpo.Width - 16, HorizontalAlignment.Left);
            ListViewItem selectedItem = null;
            this.listViewGpo.SmallImageList = GPOController.GetImageList();
            // on calcule la liste des items qu'on ajoutera après, triés par ordre d'apparition
            List<KeyValuePair<string, GpoType>> sortedGpoTypes = new List<KeyValuePair<string, GpoType>>();
            foreach (GpoType gpoType in Enum.GetValues(typeof(GpoType)))
            {
                sortedGpoTypes.Add(new KeyValuePair<string, GpoType>(GpoName.GetLocalized(gpoType), gpoType));
            }
            // on trie la liste des items pour l'affichage dans le menu contextuel
            sortedGpoTypes.Sort(delegate(KeyValuePair<string, GpoType> x, KeyValuePair<string, GpoType> y)
            {
                // Types missing from GpoTypeRanks sort after ranked ones. When both are missing
                // they keep the order of their enum values.
                int xRank;
                if (!GPOContainerController.GpoTypeRanks.TryGetValue(x.Value, out xRank))
                {
                    return GPOContainerController.GpoTypeRanks.ContainsKey(y.Value) ? 1 : x.Value.CompareTo(y.Value);
                }

                int yRank;
                // With both ranked, the lower rank comes first, e.g. ranks 2 and 5 give -1 and the
                // rank-2 type is listed above.
                return GPOContainerController.GpoTypeRanks.TryGetValue(y.Value, out yRank) ? xRank.CompareTo(yRank) : -1;
            });
            foreach (KeyValuePair<string, GpoType> sortedGpoType in sortedGpoTypes)
            {
                // on retire les GPOs qu'il ne faut pas afficher dans ce tableau car elles sont affichées dans un sous-tableau
                // et on retire les objets pour lesquels on n'a pas les permissions
                if (Core.Instance.Permissions.IsPermitted(Gpo.GpoTypeToPermission(sortedGpoType.Value)))
                {
                    ListViewItem item = new ListViewItem(sortedGpoType.Key)
                    {
                        ImageIndex = GPOController.GetGpoImageIndex(sortedGpoType.Value)
                    };
                    // The first item that passes the filter is preselected, so the panel starts
                    // with a valid choice whenever the user has any permitted type.
                    if (selectedItem == null)
                    {
                        selectedItem = item;
                        selectedItem.Selected = true;
                    }
                    item.Tag = sortedGpoType.Value;
                    this.listViewGpo.Items.Add(item);
                }
            }
        }

        #region Component Designer generated code
        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.listViewGpo = new ListView();
            this.SuspendLayout();
            // 
            // listViewGpo
            // 
            this.listViewGpo.Dock = DockStyle.Fill;
            this.listViewGpo.FullRowSelect = true;
            this.listViewGpo.GridLines = true;
            this.listViewGpo.HideSelection = false;
            this.listViewGpo.Location = new System.Drawing.Point(0, 0);
            this.listViewGpo.MultiSelect = false;
            this.listViewGpo.Name = "listViewGpo";
            this.listViewGpo.Size = new System.Drawing.Size(530, 204);
            this.listViewGpo.TabIndex = 2;
            this.listViewGpo.UseCompatibleStateImageBehavior = false;
            this.listViewGpo.View = View.Details;
            // 
            // GPOTypePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.Controls.Add(this.listViewGpo);
            this.Name = "GpoTypePanel";
            this.Size = new System.Drawing.Size(530, 204);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
