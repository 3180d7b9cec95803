/*
 * Loads a domain's agent collections into the left list editor and rebuilds the process-wide agent
 * collection list that `TypeCore.Instance` holds. Selecting an entry in the list editor raises
 * `RefreshBatch`, which passes the selected statement to the right-hand assigner panel.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Utils;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Wizards;

namespace DalsaVio.VelraBex.Plugins.AgentManager
{
    public partial class AgentCollectionPanel : UserControl
    {
        #region Constructor/Destructor

        public AgentCollectionPanel()
        {
            InitializeComponent();

            // Makes the list editor work with `skAgents` items.
            this.panel1.type = typeof( skAgents );
        }

        #endregion

        #region Methods

        public void ParentDomain( skDomain domain, skPool pool )
        {
            try
            {
                // The domain is stored before the update, even when it is null.
                _ParentDomain = domain;
                UpdateCollections( _ParentDomain, pool );
            }
            catch ( Exception ex )
            {
                Logger.Instance.ShowException( ex, DalsaVio._Utils.Logger.eLogMode.Default );

            }
        }

        private void UpdateCollections( skDomain domain, skPool pool )
        {

            try
            {

                // A null domain leaves the editor and the shared list as they were.
                if( domain == null )
                    return;

                this.panel1.CurrentCollection = domain.AgentMngt.AgentGestions;
                this.panel1.ParentDomain = domain;

                // Fills the shared list from the domain's own collections before any pool
                // collections are added.
                TypeCore.Instance.AgentCollections.CloneFrom( domain.AgentMngt.AgentGestions );

                // Pool collections are added only for environments that have a pool.
                if( domain is skEnvironment &&  pool != null  )
                    TypeCore.Instance.AgentCollections.Concat( ( (skDomain)pool ).AgentMngt.AgentGestions );

                // Sorts after the merge, so the merged entries are ordered too.
                TypeCore.Instance.AgentCollections.Sort();

            }
            catch ( Exception ex )
            {
                Logger.Instance.ShowException( ex,  DalsaVio._Utils.Logger.eLogMode.Default );
            }


        }

        #endregion

        #region Private Methods

        private void panel1_RefreshBatch( skStatementCollection collection, skStatement currentStatement, Control editor, ContextMenu menu, object sender )
        {
            this.networkEditorMainPanel1.UpdateNetworks( currentStatement );
        }

        #endregion
    }
}
