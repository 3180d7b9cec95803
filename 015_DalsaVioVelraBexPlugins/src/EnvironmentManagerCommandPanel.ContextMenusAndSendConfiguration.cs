/*
 * Drives the tree view's right-click menus and pushes configuration to a master server and its
 * slaves. Each popup handler first disables its items, then enables each one whose check
 * (CanCheckOut, CanCheckIn, CanRemove, CanAdd and the like) passes for the selected node, and
 * stops early when the licence check fails. SendConfiguration reads the database time, opens a TLS
 * connection to the master, packs batch, policy, agent, cipher, antivirus and log files into a
 * ModSynchro with the generated conf/conf.srx, and then calls SendSlavesConfig for the slaves. The
 * static _masterConfigEvt and _configurationSent hold state across these calls, so
 * SendConfiguration must run first to reset them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Data.Common;
using System.Text;

using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio.VelraBex;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Utils;
using EPermission = DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EPermission;

namespace DalsaVio.VelraBex.Plugins
{
    public sealed partial class EnvironmentManagerCommandPanel : VelraBexPanel
    {
        /// <summary>
        /// Runs on every opening of the policy menu, so the enabled state always reflects the
        /// currently selected node rather than the previous popup.
        /// </summary>
        private void contextMenuPolicy_Popup(object sender, System.EventArgs e)
        {
            try
            {
                // Everything starts disabled, so an early return or an exception leaves no stale
                // item enabled.
                this.menuItemPolicyCheckOut.Enabled = false;
                this.menuItemPolicyCheckIn.Enabled = false;
                this.menuItemPolicyUndoCheckout.Enabled = false;
                this.menuItemRemovePolicy.Enabled = false;
                this.menuItemRenamePolicy.Enabled = false;
                
                // Without the licence, every policy item stays disabled.
                if (!TypeCore.Instance.isPermitLicenceAccess(eVersion.Value))
                {
                    return;
                }
                
                // Rename is enabled by either the check-out or the check-in test, so a node that
                // passes either one can be renamed.
                if (CanCheckOut(this.treeView1.SelectedNode))
                {
                    this.menuItemPolicyCheckOut.Enabled = true;
                    this.menuItemRenamePolicy.Enabled = true;
                }
                if (CanCheckIn(this.treeView1.SelectedNode))
                {
                    this.menuItemPolicyCheckIn.Enabled = true;
                    this.menuItemRenamePolicy.Enabled = true;
                }
                if (CanUndoCheckOut(this.treeView1.SelectedNode))
                {
                    this.menuItemPolicyUndoCheckout.Enabled = true;

                }
                if (this.CanRemove(this.treeView1.SelectedNode))
                {
                    this.menuItemRemovePolicy.Enabled = true;

                }
                // Runs only when the licence check passes and no earlier step has thrown.
                this.SetPolicyLevel(this.treeView1.SelectedNode);

            }
            catch (Exception exc)
            {
                Logger.Instance.ShowException(exc, Logger.eLogMode.UserErrorMessage);
            }
        }
        
        /// <summary>
        /// Same disable-then-enable pattern as the policy menu, plus save and send items. The three
        /// Visible = false items are never made visible again in this handler.
        /// </summary>
        private void contextMenuMaster_Popup(object sender, System.EventArgs e)
        {
            try
            {
                this.menuItemMasterCheckOut.Enabled = false;
                this.menuItemMasterCheckIn.Enabled = false;
                this.menuItemMasterUndoCheckout.Enabled = false;
                this.menuItemRemoveMaster.Enabled = false;
                this.menuItemMasterSave.Enabled = false;
                this.menuItemRemoveAllNetworksInMaster.Visible = false;
                this.menuItemRemoveAllSlavesInMaster.Visible = false;
                this.menuItemNewSlaveInMaster.Visible = false;
                this.menuItemSendConf.Enabled = false;
                this.menuItemSendFiles.Enabled = false;
                this.menuItemRenameMaster.Enabled = false;
                
                if (!TypeCore.Instance.isPermitLicenceAccess(eVersion.Value))
                {
                    return;
                }
                
                // Save is enabled for any selected node that carries a Tag, even when no check-out
                // test passes.
                if ((this.treeView1.SelectedNode != null) && (this.treeView1.SelectedNode.Tag != null))
                {
                    this.menuItemMasterSave.Enabled = true;
                }
                
                if (CanCheckOut(this.treeView1.SelectedNode))
                {
                    this.menuItemMasterCheckOut.Enabled = true;
                    this.menuItemRenameMaster.Enabled = true;
                    this.menuItemMasterSave.Enabled = true;
                }
                if (CanCheckIn(this.treeView1.SelectedNode))
                {
                    this.menuItemMasterCheckIn.Enabled = true;
                    this.menuItemRenameMaster.Enabled = true;
                }
                if (CanUndoCheckOut(this.treeView1.SelectedNode))
                {
                    this.menuItemMasterUndoCheckout.Enabled = true;

                }
                if (this.CanRemove(this.treeView1.SelectedNode))
                {
                    this.menuItemRemoveMaster.Enabled = true;

                }
                // Either server or agent configuration update permission is enough to enable both
                // send items.
                if (Core.Instance.Permissions.IsPermitted(EPermission.ServerConfigurationUpdate) || Core.Instance.Permissions.IsPermitted(EPermission.AgentConfigurationUpdate))
                {
                    this.menuItemSendConf.Enabled = true;
                    this.menuItemSendFiles.Enabled = true;
                }
            }
            catch (Exception exc)
            {
                Logger.Instance.ShowException(exc, Logger.eLogMode.UserErrorMessage);
            }
        }
        
        /// <summary>
        /// Unlike the other menus, the check-out, check-in, undo and remove tests run before the
        /// licence check, so those items can be enabled even without the licence.
        /// </summary>
        private void contextMenuEnvironment_Popup(object sender, System.EventArgs e)
        {
            try
            {
                this.menuItemEnvironmentCheckOut.Enabled = false;
                this.menuItemEnvironmentCheckIn.Enabled = false;
                this.menuItemEnvironmentUndoCheckout.Enabled = false;
                this.menuItemRemoveEnvironment.Enabled = false;
                this.menuItemRemoveAllPoliciesInEnvironment.Enabled = false;
                this.menuItemRemoveAllMasters.Enabled = false;
                this.menuItemNewMaster.Enabled = false;
                this.menuItemNewNetworkInEnvironment.Enabled = false;
                this.menuItemNewPolicyInEnvironment.Enabled = false;
                this.menuItemRenameEnvironment.Enabled = false;
                this.menuItemSendAllConfs.Enabled = false;
                this.menuItemAdvancedAgentsMode.Enabled = false;
                
                if (CanCheckOut(this.treeView1.SelectedNode))
                {
                    this.menuItemEnvironmentCheckOut.Enabled = true;
                    this.menuItemRenameEnvironment.Enabled = true;
                }
                if (CanCheckIn(this.treeView1.SelectedNode))
                {
                    this.menuItemEnvironmentCheckIn.Enabled = true;
                    this.menuItemRenameEnvironment.Enabled = true;
                }
                if (CanUndoCheckOut(this.treeView1.SelectedNode))
                {
                    this.menuItemEnvironmentUndoCheckout.Enabled = true;

                }
                if (this.CanRemove(this.treeView1.SelectedNode))
                {
                    this.menuItemRemoveEnvironment.Enabled = true;

                }
                // Remove-all-policies is judged on the PolicyCollection child of the selected
                // environment, not on the environment node itself.
                if (this.CanRemoveAll(GetChildNodeFromType(this.treeView1.SelectedNode, typeof(PolicyCollection))))
                {
                    this.menuItemRemoveAllPoliciesInEnvironment.Enabled = true;

                }
                if (this.CanRemoveAll(this.treeView1.SelectedNode))
                {
                    this.menuItemRemoveAllMasters.Enabled = true;
                }
                
                // Only the add, new-policy and send items below need the licence.
                if (!TypeCore.Instance.isPermitLicenceAccess(eVersion.Value))
                {
                    return;
                }
                
                if (CanAdd(this.treeView1.SelectedNode))
                {
                    this.menuItemNewMaster.Enabled = true;
                    this.menuItemNewNetworkInEnvironment.Enabled = true;
                }
                if (CanAddPolicy(this.treeView1.SelectedNode))
                {
                    this.menuItemNewPolicyInEnvironment.Enabled = true;
                }
                if (Core.Instance.Permissions.IsPermitted(EPermission.ServerConfigurationUpdate) || Core.Instance.Permissions.IsPermitted(EPermission.AgentConfigurationUpdate))
                {
                    this.menuItemSendAllConfs.Enabled = true;
                    this.menuItemAdvancedAgentsMode.Enabled = true;
                    // The check mark mirrors the environment's AdvancedAgentCollection flag. The
                    // cast expects the selected node's Tag to be an skEnvironment; any exception
                    // here is caught and shown below.
                    this.menuItemAdvancedAgentsMode.Checked = ((skEnvironment)this.treeView1.SelectedNode.Tag).AdvancedAgentCollection;
                }
            }
            catch (Exception exc)
            {
                Logger.Instance.ShowException(exc, Logger.eLogMode.UserErrorMessage);
            }
        }
        
        /// <summary>
        /// The paste item is enabled only when CanPaste accepts the selected node and the licence
        /// check passes.
        /// </summary>
        private void contextMenuPolicies_Popup(object sender, System.EventArgs e)
        {
            try
            {
                this.menuItemRemoveAllPolicies.Enabled = false;
                this.menuItemNewPolicy.Enabled = false;
                this.menuItemPaste.Enabled = false;
                
                if (!TypeCore.Instance.isPermitLicenceAccess(eVersion.Value))
                {
                    return;
                }
                
                if (this.CanRemoveAll(this.treeView1.SelectedNode))
                {
                    this.menuItemRemoveAllPolicies.Enabled = true;
                }
                if (CanAddPolicy(this.treeView1.SelectedNode))
                {
                    this.menuItemNewPolicy.Enabled = true;
                }
                if (CanPaste(this.treeView1.SelectedNode))
                {
                    this.menuItemPaste.Enabled = true;
                }
            }
            catch (Exception exc)
            {
                Logger.Instance.ShowException(exc, Logger.eLogMode.UserErrorMessage);
            }
        }
        
        /// <summary>
        /// The networks menu has only two items, remove-all and new, both gated by the licence.
        /// </summary>
        private void contextMenuNetworks_Popup(object sender, System.EventArgs e)
        {
            try
            {
                this.menuItemRemoveAllNetwork.Enabled = false;
                this.menuItemNewNetwork.Enabled = false;
                
                if (!TypeCore.Instance.isPermitLicenceAccess(eVersion.Value))
                {
                    return;
                }
                
                if (this.CanRemoveAll(this.treeView1.SelectedNode))
                {
                    this.menuItemRemoveAllNetwork.Enabled = true;
                }
                if (CanAdd(this.treeView1.SelectedNode))
                {
                    this.menuItemNewNetwork.Enabled = true;
                }
            }
            catch (Exception exc)
            {
                Logger.Instance.ShowException(exc, Logger.eLogMode.UserErrorMessage);
            }
        }
        
		/// <summary>
		/// The slaves menu follows the same pattern as the networks menu, with remove-all and
		/// new-slave items.
		/// </summary>
		private void contextMenuSlaves_Popup(object sender, System.EventArgs e)
		{
			try
			{
			    this.menuItemRemoveAllSlaves.Enabled = false;
			    this.menuItemNewSlave.Enabled = false;
			    
			    if (!TypeCore.Instance.isPermitLicenceAccess(eVersion.Value))
			    {
			        return;
			    }
			    
			    if (this.CanRemoveAll(this.treeView1.SelectedNode))
			    {
			        this.menuItemRemoveAllSlaves.Enabled = true;
			    }
			    if (CanAdd(this.treeView1.SelectedNode))
			    {
			        this.menuItemNewSlave.Enabled = true;
			    }
			}
			catch (Exception exc)
			{
			    Logger.Instance.ShowException(exc, Logger.eLogMode.UserErrorMessage);
			}
		}
		
		/// <summary>
		/// Remove-all and new-environment are decided before the licence check. Only
		/// new-policy-in-pool depends on it.
		/// </summary>
		private void contextMenuPool_Popup(object sender, System.EventArgs e)
		{
			try
			{
			    this.menuItemRemoveAllPoliciesInPool.Enabled = false;
			    this.menuItemRemoveAllEnvironments.Enabled = false;
			    this.menuItemNewEnvironment.Enabled = false;
			    this.menuItemNewPolicyInPool.Enabled = false;
			    
			    // As in the environment menu, remove-all-policies tests the PolicyCollection child
			    // of the pool node.
			    if (this.CanRemoveAll(GetChildNodeFromType(this.treeView1.SelectedNode, typeof(PolicyCollection))))
			    {
			        this.menuItemRemoveAllPoliciesInPool.Enabled = true;
			    }
			    if (this.CanRemoveAll(this.treeView1.SelectedNode))
			    {
			        this.menuItemRemoveAllEnvironments.Enabled = true;
			    }
			    if (CanAdd(this.treeView1.SelectedNode))
			    {
			        this.menuItemNewEnvironment.Enabled = true;
			    }
			    
			    // Returning here leaves the three items above as they were set.
			    if (!TypeCore.Instance.isPermitLicenceAccess(eVersion.Value))
			    {
			        return;
			    }
			    
			    if (CanAddPolicy(this.treeView1.SelectedNode))
			    {
			        this.menuItemNewPolicyInPool.Enabled = true;
			    }
			}
			catch (Exception exc)
			{
			    Logger.Instance.ShowException(exc, Logger.eLogMode.UserErrorMessage);
			}
		}
		
		/// <summary>
		/// Nothing is undone unless the user answers Yes. Any other answer leaves the checked-out
		/// node untouched.
		/// </summary>
		public void menuItemUndoCheckout_Click(object sender, System.EventArgs e)
		{
			try
			{
			    if (MessageBoxes.ShowQuestionYesNo(this, Messages.GetString("Are you sure you want undo check out and loose all your changes ?")) == DialogResult.Yes)
			    {
			        this.UndoCheckOutAction(this.treeView1.SelectedNode);
			    }
			}
			catch (Exception exc)
			{
			    Logger.Instance.ShowException(exc, Logger.eLogMode.UserErrorMessage);
			}
		}
		
		/// <summary>
		/// Any exception from the save is shown to the user rather than propagated to the menu.
		/// </summary>
		public void menuItemServerSave_Click(object sender, System.EventArgs e)
		{
			try
			{
			    this.SaveServerAction(this.treeView1.SelectedNode);
			}
			catch (Exception exc)
			{
			    Logger.Instance.ShowException(exc, Logger.eLogMode.UserErrorMessage);
			}
		}
		
		/// <summary>
		/// Sends the master's configuration to each slave in master.Slaves. confsendToMaster says
		/// whether the resource files have already been delivered. When it is false, the first
		/// slave that connects also gets the resources, and the flag is then set so later slaves
		/// get only conf/conf.srx.
		/// </summary>
		private static void SendSlavesConfig(skMaster master, System.String masterip, System.Boolean confsendToMaster, DateTime dbTime)
		{
		    System.String slaveIP = String.Empty;
		    NetworkConnection connection = null;
		    
		    foreach (skSlave slave in master.Slaves)
		    {
		        try
		        {
		            // A slave whose WAN address equals the master's address is skipped, because
		            // that host was already handled by SendConfiguration.
		            slaveIP = slave.WanServerNetworkConfiguration.IPAddress.ToStringWithoutType();
		            if (masterip == slaveIP)
		                continue;
		                
		            // A new TLS connection is created for each slave, and each one is closed on
		            // every path below.
		            connection = new NetworkConnection(eSecureProtocol.SecureTLS);
		            
		            if (connection.CreateConnection(slaveIP, Services.Master.ServerPort, Core.Instance.Configuration.CertificateConfiguration))
		            {
			                System.String serverinfo = connection.GetModCertInfo();
			                
			                if (System.String.IsNullOrEmpty(serverinfo))
			                    throw new DalsaVioException(Messages.GetString("Unable to update info"));
			                
			                // The server info must split on NUL into exactly four parts. For
			                // "A\0B\0C\0D", A, B and C are stored on the master and D is not used;
			                // three or five parts throw.
			                System.String[] inf = serverinfo.Split('\0');
			                if (inf.Length != 4)
			                    throw new DalsaVioException(Messages.GetString("Unable to update info"));
			                
			                // These master fields are overwritten by each slave reached, so after
			                // the loop they hold the last slave's values.
			                master.modcertserverIP = inf[0];
			                master.modcertport = inf[1];
			                master.modcertsoftId = inf[2];
			                
			                using (ModSynchro modsynchro = new ModSynchro(dbTime))
			                {
			                    
			                    // Resources go to a slave only while no earlier target has
			                    // received them.
			                    if (!confsendToMaster)
			                        GenerateRessources(master, modsynchro);
			                    
			                    MemoryStream configurationfile = GenerateMasterConfiguration(master, dbTime);
			                    modsynchro.AddFileToSend("conf/conf.srx", configurationfile);
			                    connection.UpdateConfigurationFileV4(modsynchro);
			                }
			                
			                // Set after a successful send, so the following slaves skip
			                // GenerateRessources.
			                confsendToMaster = true;
			                
			                connection.Close();
			                
			                Logger.Instance.LogUserMessage(String.Format(Messages.GetString("__info_synchro_slave__"), slaveIP), eMessageSeverity.Info);
			            }
			            else
			            {
			                connection.Close();
			                
			                Logger.Instance.LogUserMessage(String.Format(Messages.GetString("__error_synchro_slave__"), slaveIP), eMessageSeverity.Error);

		                // An invalid certificate stops the whole loop, so no further slaves are
		                // tried. Other connection failures only skip this slave.
		                if (connection.InvalidCertificate)
		                {
		                    break;
		                }
		            }
		        }
		        catch (Exception e)
		        {
		            // A failure for one slave is logged and shown, and the loop goes on to the
		            // next slave.
		            Logger.Instance.LogUserMessage(String.Format(Messages.GetString("__error_synchro_slave__"), slaveIP), eMessageSeverity.Error);
		            Logger.Instance.ShowException(e, Logger.eLogMode.UserErrorMessage);
		            connection.Close();
		        }
		    }
		}
		
		/// <summary>
		/// Returns true only when at least one network has an identifier with a non-empty IPAddress
		/// collection. A null master, null or empty Networks, and null entries at any level all
		/// count as having no usable network.
		/// </summary>
		private static System.Boolean ContainsNetworks(skMaster master)
		{
		    if (master == null || master.Networks == null || master.Networks.Count <= 0)
		        return false;
		    
		    foreach (skNetwork n in master.Networks)
		    {
		        if (n != null && n.WanWiviserConfiguration != null && n.WanWiviserConfiguration.Identifier != null && n.WanWiviserConfiguration.Identifier.Count > 0)
		        {
		            foreach (NetworkIdentifier ni in n.WanWiviserConfiguration.Identifier)
		            {
		                if (ni != null && ni.IPAddress != null && ni.IPAddress.Count > 0)
		                {
		                    return true;
		                }
		            }
		        }
		    }
		    
		    return false;
		}
		
		/// <summary>
		/// Sends the configuration to the master and then to its slaves. Failures are logged as
		/// warnings rather than thrown, and _configurationSent ends true only when the master
		/// accepted the files.
		/// </summary>
		public static void SendConfiguration(IWin32Window sender, skMaster master)
		{
		    try
		    {
		        // Reset before any work, so a failure at any later point leaves it false.
		        _configurationSent = false;
		        System.Boolean confsendToMaster = false;
		        System.String wmasterip = String.Empty;
		        
		        // _masterConfigEvt is static and shared with GenerateRessources and
		        // GenerateAntivirusConfiguration, so it is reset here before the lists are
		        // refilled.
		        _masterConfigEvt.Reset();
		        DateTime dbTime = DateTime.MinValue;
		        
		        // DateTime.MinValue means the database time could not be read. The throw is caught
		        // by the outer handler, which logs a warning, so nothing is sent.
		        dbTime = StoredProcedures.GetDatabaseTime(Core.Instance.databaseConnection); 
		        if (dbTime == DateTime.MinValue)
		        {
		            throw new Exception(Messages.GetString("Unable to get info from the database"));
		        }
		        _masterConfigEvt.DbTime = dbTime;
		        
		        // If no current stop-agent entry can be read, one is generated and then read
		        // again. A failed generation is not treated as an error.
		        if (!StopAgentMethods.StopAgentGetCurrent(Core.Instance.databaseConnection))
		        {
		            if (StopAgentMethods.StopAgentGenerate(Core.Instance.databaseConnection))
		                StopAgentMethods.StopAgentGetCurrent(Core.Instance.databaseConnection);
		        }
		        
		        // Kept in wmasterip for the log messages and for SendSlavesConfig, which uses it
		        // to skip the master's own address.
		        wmasterip = master.WanServerNetworkConfiguration.IPAddress.ToStringWithoutType();
		        NetworkConnection connection = new NetworkConnection(eSecureProtocol.SecureTLS);
		        
		        try
		        {
			            // This return exits the whole method, so without a usable network neither
			            // the master nor any slave is sent anything.
			            if (!ContainsNetworks(master))
			            {
							if (null != master)
							{
								Logger.Instance.LogUserMessage(String.Format("\"{0}\" {1}.", master.Name, Messages.GetString("contain invalid networks")), eMessageSeverity.Warning);
							}
							return;
						}
		                try
		                {
		                    // A throw from CreateConnection is treated the same as a refused
		                    // connection.
		                    confsendToMaster = connection.CreateConnection(wmasterip, Services.Master.ServerPort, Core.Instance.Configuration.CertificateConfiguration);
		                }
		                catch(Exception)
		                {
		                    confsendToMaster = false;
		                }
			                // The master always receives the resources together with
			                // conf/conf.srx. The split rule matches SendSlavesConfig: exactly four
			                // NUL-separated parts, of which the first three are kept.
			                if (confsendToMaster)
			                {
			                    System.String serverinfo = connection.GetModCertInfo();
			                    
			                    if (System.String.IsNullOrEmpty(serverinfo))
			                        throw new DalsaVioException(Messages.GetString("Unable to update info"));
			                    System.String[] inf = serverinfo.Split('\0');
			                    if (inf.Length != 4)
			                        throw new DalsaVioException(Messages.GetString("Unable to update info"));
			                    master.modcertserverIP = inf[0];
			                    master.modcertport = inf[1];
			                    master.modcertsoftId = inf[2];
			                    
			                    using (ModSynchro modsynchro = new ModSynchro(dbTime))
			                    {
			                        GenerateRessources(master, modsynchro);
			                        
			                        MemoryStream configurationfile = GenerateMasterConfiguration(master, dbTime);
			                        modsynchro.AddFileToSend("conf/conf.srx", configurationfile);
			                        connection.UpdateConfigurationFileV4(modsynchro);
			                        
			                        connection.Close();
			                        
			                        Logger.Instance.LogUserMessage(String.Format(Messages.GetString("__info_synchro_master__"), wmasterip), eMessageSeverity.Info);
			                    }
			                    
			                    // Reached only after the send returned and the connection closed,
			                    // so it marks a completed delivery to the master.
			                    _configurationSent = true;
			                }
			                else
			                {
			                    // The thrown message is itself a localization key, because the
			                    // catch below passes exc.Message through Messages.GetString.
			                    throw new DalsaVioException(Messages.GetString("Unable to connect"));
			                }
		        }
		        catch(Exception exc)
		        {
		            // Cleared so that SendSlavesConfig sends the resources to the first slave that
		            // connects.
		            confsendToMaster = false;
		            connection.Close();
		            Logger.Instance.LogUserMessage(String.Format("{0} : {1}.", Messages.GetString(exc.Message), wmasterip), eMessageSeverity.Warning);
		            // An invalid certificate on the master also stops all slave sends. Any other
		            // failure still continues to the slaves.
		            if (connection.InvalidCertificate)
		            {
		                return;
		            }
		        }
		        // Reached after a successful master send or after any master failure other than an
		        // invalid certificate.
		        SendSlavesConfig(master, wmasterip, confsendToMaster, dbTime);
		    }
		    catch(Exception exc)
		    {
		        // Catches the database-time failure and any throw from the setup steps. Slaves are
		        // not contacted on this path.
		        Logger.Instance.LogUserMessage(String.Format("{0}", Messages.GetString(exc.Message)), eMessageSeverity.Warning);
		        _configurationSent = false;
		    }
		}
		
		/// <summary>
		/// Adds one file per log category and language under res/. For language "en" and a category
		/// with FileName "x", the path is res/en-x.sro.
		/// </summary>
		private static void GenerateLogRessources(ModSynchro modsynchro)
		{
		    try
		    { 
		        if (Core.Instance.CategoriesLog.LogType.Count < 1)
		            return;
		        
		        // Only the first element's type is tested before the foreach casts each element to
		        // LogCategory.
		        if (Core.Instance.CategoriesLog.LogType[0] is LogCategory)
		        {
		            foreach (LogCategory log in Core.Instance.CategoriesLog.LogType)
		            {
		                try 
		                {
		                    // Each category gets five FilterDump objects, one per language code.
		                    // GenerateDump is expected to fill each one's Mstream, which is then
		                    // sent under that language's path.
		                    List<FilterDump> MapFileLaunch = new List<FilterDump>(5);//I know there are 5 configured alert output language
		                    MapFileLaunch.Add(new FilterDump("fr"));
		                    MapFileLaunch.Add(new FilterDump("en"));
		                    MapFileLaunch.Add(new FilterDump("de"));
		                    MapFileLaunch.Add(new FilterDump("es"));
		                    MapFileLaunch.Add(new FilterDump("pt-BR"));
		                    
		                    log.GenerateDump(MapFileLaunch);
		                    // Each per-category failure is caught below, so one failing category
		                    // does not stop the rest.
		                    MapFileLaunch.ForEach( it => modsynchro.AddFileToSend("res/" + it.Loc + "-" + log.FileName + ".sro", it.Mstream ) );
		                    
		                    // A collection is forced after each category, which lowers peak memory
		                    // while many dump streams are built.
		                    GC.Collect();
			                GC.WaitForPendingFinalizers();
		                }
		                catch(Exception exc)
		                {
				            Logger.Instance.ShowException(exc, Logger.eLogMode.UserErrorMessage);
				        }
		            }
		        }
		    }
		    catch (Exception exc)
		    {
		        Logger.Instance.ShowException(exc, Logger.eLogMode.UserErrorMessage);
		    }
		}
		
		/// <summary>
		/// Builds every file the master needs except conf/conf.srx. The main batch is generated
		/// first, then the static skStatement tables filled during that step are read. The order
		/// matters because the dependency loops read the results of GenerateMainBatch.
		/// </summary>
		private static void GenerateRessources(skMaster master, ModSynchro modsynchro)
		{
		    
		    // Warnings from a previous run are cleared so they do not carry over.
		    skStatement.BatchStack.WarningMessage.Clear();
		    _masterConfigEvt.LimitVersion = master.WanMasterUpdateConfiguration.LimitVersion;
		    _masterConfigEvt.SendVersion = master.sendversion;
		    
		    // The version limits are stored on _masterConfigEvt just before this call, so batch
		    // generation sees this master's values.
		    Statement.GenerateMainBatch(master.Networks, _masterConfigEvt);
		    
		    // Batch files go under the batch/ prefix. Entries whose key is not a non-empty string
		    // or whose value is not a MemoryStream are skipped.
		    foreach (DictionaryEntry entry in skStatement.Dependencies)
		    {
		        try
		        {
			            if (!(entry.Key is System.String) || !(entry.Value is MemoryStream))
			                continue;
				        
			            string keystr = entry.Key as System.String;
			            if (keystr == null || keystr.Length <= 0)
			                continue;
			            
			            MemoryStream mstream = entry.Value as MemoryStream;
			            modsynchro.AddFileToSend("batch/" + keystr, mstream);
		        }
		        catch (Exception exc)
		        {
		            Logger.Instance.ShowException(exc, Logger.eLogMode.UserErrorMessage);
		        }
		    }
		    
		    GC.Collect();
			GC.WaitForPendingFinalizers();
		    
		    // Policy entries map a target path to a policy Guid. Unlike batch files, the key is
		    // used as the path with no prefix, and a Guid with no matching skPolicy adds nothing.
		    foreach (DictionaryEntry entry in skStatement.PolicyDependencies)
		    {
		        try
		        {
			            if (!(entry.Key is System.String) || !(entry.Value is System.Guid))
			                continue;
				        
			            string keystr = entry.Key as System.String;
			            if (keystr == null || keystr.Length <= 0)
			                continue;
			            
			            // The lookup goes through TypeCore.Instance.Policies. A missing or
			            // non-skPolicy entry gives null and is skipped below.
			            skPolicy skp = TypeCore.Instance.Policies[(System.Guid)entry.Value] as skPolicy;
			            
			            if (skp != null)
			            {
			                 modsynchro.AddFileToSend(keystr, skp.ToConfXml());
			            }
		        }
		        catch (Exception exc)
		        {
		            Logger.Instance.ShowException(exc, Logger.eLogMode.UserErrorMessage);
		        }
		    }
		    
		    // Agent configuration entries follow the same rules as policies, except that each file
		    // also carries a send version.
		    foreach (DictionaryEntry entry in skStatement.ConfDependencies)
		    {
		        try
		        {
			            if (!(entry.Key is System.String) || !(entry.Value is System.Guid))
			                continue;
				        
			            string keystr = entry.Key as System.String;
			            if (keystr == null || keystr.Length <= 0)
			                continue;
			            
			            AgentConfiguration skac = TypeCore.Instance.Configurations[(System.Guid)entry.Value] as AgentConfiguration;
			            
			            if (skac != null)
			            {
				                Int64 cfgversion = 0;
				                // The MD5 is computed over the XML for this master and passed to
				                // the database to look up the configuration's send version.
				                System.Byte[] computedmd5 = skac.GetMD5ForToConfXml(master);
				                
				                // A negative version from the database is clamped to 0. For
				                // example, -1 is sent as 0.
				                if ((cfgversion = StoredProcedures.GetConfigSendVersion(Core.Instance.databaseConnection, skac.Guid, computedmd5, eTableType.AGENT)) < 0)
				                    cfgversion = 0;
			                    
			                 modsynchro.AddFileToSend(keystr, skac.ToConfXml(master, cfgversion));
			            }
		        }
		        catch (Exception exc)
		        {
		            Logger.Instance.ShowException(exc, Logger.eLogMode.UserErrorMessage);
		        }
		    }
		    
		    // With the cipher licence, a fixed console cipher file named after Guid.Empty is
		    // always sent.
		    if (TypeCore.Instance.isPermitLicenceAccess(eVersion.CIPHER))
		    {
		        System.String cipherpublickey = "cipher/" + System.Guid.Empty.ToString() + skStatement.sExt;
		        MemoryStream consolecipherfile = new MemoryStream(System.Text.Encoding.UTF8.GetBytes("<srx version=\"0\" date=\"0\" name=\"\" ><conf agent=\"modauth\" ><settings force_authentication = \"1\" disabled=\"1\" /><nep_install_type value=\"0\" /><deactivate value=\"0\" /></conf></srx>"));
		        modsynchro.AddFileToSend(cipherpublickey, consolecipherfile);
		        // The file is also recorded in the shared CipherList with the value 0x1.
		        _masterConfigEvt.CipherList[cipherpublickey] = 0x1;
		    }
		    
		    // With the antivirus licence, an empty antivirus configuration named after Guid.Empty
		    // is sent and added to AntivirusList.
		    if (TypeCore.Instance.isPermitLicenceAccess(eVersion.ANTIVIRUS))
		    {
		        System.String consoleavconf = "av/" + System.Guid.Empty.ToString() + skStatement.sExt;
		        modsynchro.AddFileToSend(consoleavconf, AntiVirusConfiguration.ToConfXmlEmpty());
		        _masterConfigEvt.AntivirusList.Add(consoleavconf);
		    }
		    
		    // Per-network cipher and antivirus files are added only when the network's Guid is not
		    // Guid.Empty and the matching licence is present.
		    foreach (skNetwork net in master.Networks)
		    {
		        if (TypeCore.Instance.isPermitLicenceAccess(eVersion.CIPHER))
		        {
		            System.Guid uuid = net.CipherConfiguration.CipherPolicyGuid;
		            
		            if (uuid != System.Guid.Empty)
		                GenerateCipherConfiguration(net.CipherConfiguration.CipherPolicyGuid, modsynchro);
		        }
		        
		        if (TypeCore.Instance.isPermitLicenceAccess(eVersion.ANTIVIRUS))
		        {
		            System.Guid uuid = net.AntivirusConfiguration.AntivirusGuid;
		            
		            if (uuid != System.Guid.Empty)
		                GenerateAntivirusConfiguration(net.AntivirusConfiguration.AntivirusGuid, modsynchro, master.modcertsoftId);
		        }
		    }
		    
		    // Log resources are added last, after all batch, policy, agent, cipher and antivirus
		    // files.
		    GenerateLogRessources(modsynchro);
		}
		
		/// <summary>
		/// Adds one antivirus configuration at av/{guid}{sExt} unless that path is already in
		/// AntivirusList. Networks that share a configuration therefore send it once per master.
		/// </summary>
		private static void GenerateAntivirusConfiguration(System.Guid guid, ModSynchro modsynchro, System.String softid)
		{
		    try
		    {
		        AntiVirusConfiguration skav = TypeCore.Instance.AvConfigurations[guid] as AntiVirusConfiguration;
		        
		        if (skav == null)
		            return;
		        
		        // The master's soft id is written into the configuration before the duplicate
		        // check, so it is updated even when the file is not sent again.
		        skav.PasswordSettings.ModCertSoftid = softid;
		        
		        System.String uuid = "av/" + skav.Guid.ToString() + skStatement.sExt;
		        
		        // AntivirusList is reset at the start of each SendConfiguration, so this check
		        // only removes duplicates within one master's send.
		        if (_masterConfigEvt.AntivirusList.Contains(uuid))
		            return;
		        
		        if (skav != null)
		        {
		            modsynchro.AddFileToSend(uuid, skav.ToConfXml());
		            _masterConfigEvt.AntivirusList.Add(uuid);
		        }
		    }
		    catch(Exception exc)
		    {
		        Logger.Instance.ShowException(exc, Logger.eLogMode.UserErrorMessage);
		    }
		}
	}
}
