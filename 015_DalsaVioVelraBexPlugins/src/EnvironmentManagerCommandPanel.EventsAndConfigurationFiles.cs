/*
 * Handles the environment manager panel's tree-view and menu events, and writes a master's
 * configuration set to disk. Policy nodes switch between draft and production learning mode
 * through a stored procedure. The check, menu and node colour change only when that procedure
 * succeeds. To write the configuration, DebugAtlS resets the shared static _masterConfigEvt and
 * rebuilds the master's network list. It then writes batches, policies, agent configurations and
 * log resources, and after that the cipher and antivirus files for each network. conf.srx is
 * written last, because master.ToConfXml reads the same _masterConfigEvt that the earlier steps
 * filled. Other handlers cover check-out on double-click, collapse and expand suppression, opening
 * a file manager on the master or a reachable slave, renaming, and switching the agents mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using DalsaVio.VelraBex;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Plugins;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Types.SharingConfigurations;
using DalsaVio.VelraBex._Types.Network;
using DalsaVio.VelraBex._Types.Policy;
using System.Drawing;
using System.IO;
using System.Xml;
using DalsaVio._Localization;
using DalsaVio.VelraBex._Types.Cipher;
using DalsaVio._Utils;
using ELegacyDBState = DalsaVio.VelraBex.Types.CommonConfiguration.Enums.ELegacyDBState;


namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	/// CommandPanel for Environments Manager Plugin.
	/// </summary>
	public sealed partial class EnvironmentManagerCommandPanel : VelraBexPanel
	{
		/// <summary>
		/// Static, so one value is shared by every instance of the panel.
		/// </summary>
		private static bool _configurationSent = false;

		/// <summary>
		/// Static and shared by every generation call. It carries the limit and send versions and
		/// the lists of cipher and antivirus files already written in the current run. DebugAtlS
		/// resets it at the start of each run.
		/// </summary>
		private static MasterConfigurationEventArgs _masterConfigEvt = new MasterConfigurationEventArgs();

    private delegate DalsaVioCollectionBase LoadCollectionDelegate(System.Windows.Forms.TreeNodeCollection nodeCollection, skEntity parent, Type innerType);

    private delegate void OnSendDelegate(System.Windows.Forms.TreeNode node, bool YesNoCancel, System.ComponentModel.CancelEventArgs ev);

    /// <summary>
    /// Values are explicit and not consecutive, so each entry must keep its own number.
    /// </summary>
    private enum imageindex : int
    {
      pool = 0,
      environment = 1,
      master = 4,
      policies = 7,
      policy = 9,
      networks = 12,
      network = 13,
      slaves = 16,
      slave = 17,
      config = 22,
      batchs = 25,
      scripts = 28,
      cipher = 31,
      agentmanage = 34,
      agentcollection = 35,
    }

		#region Events ***********************************************************

		/// <summary>
		/// The public menu item is disabled first, so every early return leaves it off. Production
		/// learning mode checks it and draft mode unchecks it. Any other status leaves the check
		/// mark as it was. The item is re-enabled only when CanDraft allows it.
		/// </summary>
		private void SetPolicyLevel(TreeNode node)
		{
		  menuItemPublic.Enabled = false;

			if (node == null || node.Tag == null)
				return;

			skPolicy currentPolicy = node.Tag as skPolicy;


			if (currentPolicy.Status == eStatus.InProductionLearningMode)
			{
			  menuItemPublic.Checked = true;
			}
			else if (currentPolicy.Status == eStatus.InDraftMode)
			{
			  menuItemPublic.Checked = false;
			}

			if (CanDraft(node) == true)
			{
			  menuItemPublic.Enabled = true;
			}
		}

		/// <summary>
		/// Toggles the selected policy between production learning mode and draft mode. A policy in
		/// any other status is left alone.
		/// </summary>
		private void menuItemPublic_Click(object sender, System.EventArgs e)
		{
			try
			{
				TreeNode node = treeView1.SelectedNode;
				if (node != null)
				{
					skPolicy policy = node.Tag as skPolicy;
					if (policy.Status == eStatus.InProductionLearningMode)
					{
						// The local status and node colour change only when the procedure returns
						// 0, so the tree never shows a status the database refused. Black marks
						// draft and OrangeRed marks production learning mode.
						if (StoredProcedures.SetPolicyStatus(Core.Instance.databaseConnection, policy, (int)eStatus.InDraftMode) == 0)
						{
							policy.Status = eStatus.InDraftMode;
							node.ForeColor = Color.Black;
						}
					}
					else if (policy.Status == eStatus.InDraftMode)
					{
						if (StoredProcedures.SetPolicyStatus(Core.Instance.databaseConnection, policy, (int)eStatus.InProductionLearningMode) == 0)
						{
							policy.Status = eStatus.InProductionLearningMode;
							node.ForeColor = Color.OrangeRed;
						}
					}
				}
			}
			catch (Exception E)
			{
				Logger.Instance.ShowException(E);
			}
		}

    /// <summary>
    /// Exposes the flag that the collapse and expand handlers use to cancel tree toggling.
    /// </summary>
    public bool IsDoubleClick
    {
      get
      {
        return _DoubleClick;
      }
    }


    /// <summary>
    /// Domain nodes are always checked out on double-click. Other entities are checked out only
    /// under the SpecificCustomer licence.
    /// </summary>
    private void treeView1_DoubleClick(object sender, System.EventArgs e)
    {
      try
      {
        if (treeView1.SelectedNode.Tag != null &&
          treeView1.SelectedNode.Tag is skDomain)
        {
          this.menuItemCheckOut_Click(null, null);
        }
        else if (treeView1.SelectedNode.Tag != null && treeView1.SelectedNode.Tag is skEntity &&
          TypeCore.Instance.isPermitLicenceAccess(eVersion.SpecificCustomer)
          )
        {
          this.menuItemCheckOut_Click(null, null);
        }
      }
      catch (Exception E)
      {
        Logger.Instance.ShowException(E);
      }
    }

    /// <summary>
    /// A collapse is cancelled while _DoubleClick is set or when _IsExpanding is set. _IsExpanding
    /// is cleared after each attempt, so it suppresses only the next collapse.
    /// </summary>
    private void treeView1_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
    {
      try
      {
        e.Cancel = _DoubleClick;
        if (_IsExpanding)
          e.Cancel = true;
        _IsExpanding = false;
      }
      catch (Exception E)
      {
        Logger.Instance.ShowException(E);
      }
    }

    private void treeView1_BeforeExpand(object sender, TreeViewCancelEventArgs e)
    {
      try
      {
        // While _DoubleClick is set, the node does not expand.
        e.Cancel = _DoubleClick;
      }
      catch (Exception E)
      {
        Logger.Instance.ShowException(E);
      }
    }

    /// <summary>
    /// The panel is cleared and disabled first, and it stays disabled when the statement is null or
    /// no properties come back.
    /// </summary>
    private void UpdateOnBatchEditorEvent(skStatement statement)
    {
      try
      {
        EnablePropertyPanel = false;
        ClearPropertyPanel();

        if (statement != null)
        {
          EntityProperties properties = CtxStoredProcedures.GetBatchProperties(Core.Instance.databaseConnection,
                      statement.Guid, statement.enumType);
          if (properties == null)
            return;

          EnablePropertyPanel = true;

          textBoxCreated.Text = properties.Created;
          // Updated is formatted with the console time format, while Created is shown as the
          // string it arrived as.
          textBoxUpdated.Text = properties.Updated.ToString(ConsoleConfiguration.sTimeFormat);
          textBoxVersion.Text = string.Empty;
          textBoxOwner.Text = properties.Owner;


          // The sent fields and their labels are disabled for statements, and the version box is
          // left blank.
          textBoxSent.Enabled = false;
          textBoxNbSent.Enabled = false;

          label5.Enabled = false;
          label6.Enabled = false;
        }
      }
      catch (Exception E)
      {
        Logger.Instance.ShowException(E);
      }
    }

    /// <summary>
    /// Writes conf.srx into the chosen folder. The root srx element carries the send version,
    /// today's local date as four-digit year, month and day in invariant format, and the master
    /// name. Call it only after the cipher and antivirus steps, because ToConfXml reads
    /// _masterConfigEvt.
    /// </summary>
    private void GenerateMasterConfiguration(skMaster master, string path)
    {
      path = path + "/";

      using (MemoryStream stream = new MemoryStream())
      {
        using (XmlTextWriter backupContextFile = new XmlTextWriter(stream, System.Text.Encoding.UTF8))
        {
          backupContextFile.Formatting = Formatting.Indented;

          backupContextFile.WriteStartElement("srx");
          backupContextFile.WriteAttributeString("version", master.sendversion.ToString());
          backupContextFile.WriteAttributeString("date", DateTime.Now.ToString("yyyyMMdd", System.Globalization.DateTimeFormatInfo.InvariantInfo));
          backupContextFile.WriteAttributeString("name", master.Name);

          master.ToConfXml(backupContextFile, _masterConfigEvt);

          backupContextFile.WriteEndElement(); // srx
          backupContextFile.Flush();

          // Written inside both using blocks, so the stream is still open when it is copied to the
          // file.
          XmlUtils.MemoryToFileStream(path + "conf.srx", stream);
        }
      }
    }

    /// <summary>
    /// Builds the same document as the folder overload, but takes its date from dbTime and returns
    /// the stream instead of writing a file. The writer is not disposed, so the stream stays open
    /// for the caller, with its position at the end of the written data.
    /// </summary>
    private static MemoryStream GenerateMasterConfiguration(skMaster master, DateTime dbTime)
    {
      MemoryStream stream = new MemoryStream();
      XmlTextWriter backupContextFile = new XmlTextWriter(stream, System.Text.Encoding.UTF8);
      backupContextFile.Formatting = Formatting.Indented;

      backupContextFile.WriteStartElement("srx");
      backupContextFile.WriteAttributeString("version", master.sendversion.ToString());
      backupContextFile.WriteAttributeString("date", dbTime.ToString("yyyyMMdd", System.Globalization.DateTimeFormatInfo.InvariantInfo));
      backupContextFile.WriteAttributeString("name", master.Name);

      master.ToConfXml(backupContextFile, _masterConfigEvt);

      backupContextFile.WriteEndElement(); // srx
      backupContextFile.Flush();

      return stream;
    }

    private static void GenerateLogRessources(string path)
    {

      // Categories are reloaded from the database only when they are not checked out, so local
      // edits are kept. The database state and lock owner are copied back after the reload.
      if (!Core.Instance.CategoriesLog.IsCheckedOut)
      {
        ArrayList result = Core.Instance.CategoriesLog.LogType;
        ELegacyDBState state = ELegacyDBState.None;
        string lockOwner = string.Empty;
        // result is passed by ref starting from the current list, so the procedure may fill it or
        // replace it.
        CtxStoredProcedures.GetLogsCategories(Core.Instance.databaseConnection, ref result, ref state, ref lockOwner);
        Core.Instance.CategoriesLog.DBState = state;
        Core.Instance.CategoriesLog.LockOwner = lockOwner;
      }
      if (Core.Instance.CategoriesLog.LogType.Count < 1)
        return;

      // Only the first element's type is checked; the foreach then casts every element to
      // LogCategory.
      if (Core.Instance.CategoriesLog.LogType[0] is LogCategory)
      {
        try
        {
          path += "/";
          foreach (LogCategory log in Core.Instance.CategoriesLog.LogType)
          {
            try
            {
              // Each category gets one dump for each of five locales. The file name is the locale,
              // a dash, the category file name and .sro, for example "en-" + FileName + ".sro".
              List<FilterDump> branchs = new List<FilterDump>(5);
              branchs.Add(new FilterDump("fr"));
              branchs.Add(new FilterDump("en"));
              branchs.Add(new FilterDump("de"));
              branchs.Add(new FilterDump("es"));
              branchs.Add(new FilterDump("pt-BR"));

              log.GenerateDump(branchs);

              branchs.ForEach(it =>
                                {
                                  it.Mstream.Flush();
                                  XmlUtils.MemoryToFileStream(path + it.Loc + "-" + log.FileName + ".sro", it.Mstream);
                                  it.Dispose();
                                }
                  );
            }
            catch (Exception E)
            {
              // A failing category is logged and the loop moves on to the next one.
              Logger.Instance.ShowException(E);
            }

            // A collection is forced after each category, so its dump streams are released before
            // the next category is generated.
            GC.Collect();
            GC.WaitForPendingFinalizers();
          }
        }
        catch (Exception E)
        {
          Logger.Instance.ShowException(E);
        }
      }
    }

    /// <summary>
    /// generates ressources: policies, configurations and batches , generate config for all networks of the master
    /// </summary>
    private static void GenerateRessources(skMaster master, string path)
    {
      // Warnings from earlier runs are cleared. The limit and send versions are stored before
      // GenerateMainBatch so batch generation sees them. Each dictionary entry is written in its
      // own try, so one bad entry does not stop the others.
      skStatement.BatchStack.WarningMessage.Clear();
      path = path + "/";

      _masterConfigEvt.LimitVersion = master.WanMasterUpdateConfiguration.LimitVersion;
      _masterConfigEvt.SendVersion = master.sendversion;

      Statement.GenerateMainBatch(master.Networks, _masterConfigEvt);

      //generate base batch configurations
      foreach (DictionaryEntry de in skStatement.Dependencies)
      {
        try
        {
          // Entries with an unexpected key or value type are skipped, as are empty names.
          if (!(de.Key is string) || !(de.Value is MemoryStream))
            continue;

          string s = de.Key as string;
          if (s == null || s.Length <= 0)
            continue;

          // The stream is disposed once it has been written to the file.
          using (MemoryStream ms = de.Value as MemoryStream)
          {
            XmlUtils.MemoryToFileStream(path + s, ms);
          }
        }
        catch (Exception E)
        {
          Logger.Instance.ShowException(E);
        }
      }

      // Dictionary keys are joined to the root path, not to path1; this step only makes sure the
      // folder exists.
      string path1 = path + "policies/";
      if (!System.IO.Directory.Exists(path1))
        System.IO.Directory.CreateDirectory(path1);

      foreach (DictionaryEntry de in skStatement.PolicyDependencies)
      {
        try
        {
          if (!(de.Key is string) || !(de.Value is Guid))
            continue;

          string s = de.Key as string;
          if (s == null || s.Length <= 0)
            continue;

          // A GUID with no matching policy is skipped without a message.
          skPolicy policy = TypeCore.Instance.Policies[(Guid) de.Value] as skPolicy;
          if (policy != null)
          {
            using (MemoryStream ms = policy.ToConfXml())
            {
              XmlUtils.MemoryToFileStream(path + s, ms);
            }
          }
        }
        catch (Exception E)
        {
          Logger.Instance.ShowException(E);
        }
      }

      path1 = path + "conf/";
      if (!System.IO.Directory.Exists(path1))
        System.IO.Directory.CreateDirectory(path1);

      foreach (DictionaryEntry de in skStatement.ConfDependencies)
      {
        try
        {
          if (!(de.Key is string) || !(de.Value is Guid))
            continue;

          string s = de.Key as string;
          if (s == null || s.Length <= 0)
            continue;

          AgentConfiguration cfg = TypeCore.Instance.Configurations[(Guid) de.Value] as AgentConfiguration;
          if (cfg != null)
          {

            // The MD5 of this master's rendering of the configuration selects its send version. A
            // negative result such as -1 is turned into 0.
            byte[] md5 = cfg.GetMD5ForToConfXml(master);
            long sendversion = 0;
            if ((sendversion = StoredProcedures.GetConfigSendVersion(Core.Instance.databaseConnection, cfg.Guid, md5,
              eTableType.Agent_Configuration)) < 0)
              sendversion = 0;

            using (MemoryStream ms = cfg.ToConfXml(master, sendversion))
            {
              XmlUtils.MemoryToFileStream(path + s, ms);
            }
          }
        }
        catch (Exception E)
        {
          Logger.Instance.ShowException(E);
        }
      }


    }

    /// <summary>
    /// The relative name is "av/" plus the GUID plus sExt. A name already in AntivirusList is
    /// skipped, so several networks sharing one configuration produce a single file. The name is
    /// added only after a successful write.
    /// </summary>
    private void GenerateAntivirusConfiguration(Guid guid, string path)
    {
      try
      {
        path = path + "/";

        skEntity antiVirus = TypeCore.Instance.AvConfigurations[guid] as AntiVirusConfiguration;
        string s = "av/" + antiVirus.Guid.ToString() + skStatement.sExt;
        if (_masterConfigEvt.AntivirusList.Contains(s))
          return;

        using (MemoryStream ms = ((AntiVirusConfiguration) antiVirus).ToConfXml())
        {
          XmlUtils.MemoryToFileStream(path + s, ms);
        }

        _masterConfigEvt.AntivirusList.Add(s);
      }
      catch (Exception E)
      {
        Logger.Instance.ShowException(E);
      }
    }

    /// <summary>
    /// Written only under the Major licence. CipherList maps each written file name to the policy's
    /// SecondaryAuth value, and a name already present is skipped, so each policy is written once
    /// per run.
    /// </summary>
    private void GenerateCipherConfiguration(Guid cipherguid, string path)
    {
      try
      {
        path = path + "/";

        CipherPolicyBase cipher = TypeCore.Instance.CipherPolicies[cipherguid] as CipherPolicyBase;
        string s = "cipher/" + cipher.Guid.ToString() + skStatement.sExt;
        if (_masterConfigEvt.CipherList.ContainsKey(s))
          return;

        if (cipher != null && TypeCore.Instance.isPermitLicenceAccess(eVersion.Major))
        {
          using (MemoryStream ms = cipher.ToConfXml())
          {
            XmlUtils.MemoryToFileStream(path + s, ms);
          }
          _masterConfigEvt.CipherList[s] = (int)cipher.SecondaryAuth;
        }
      }
      catch (Exception E)
      {
        Logger.Instance.ShowException(E);
      }
    }

    /// <summary>
    /// Same de-duplication as the folder overload, through the shared _masterConfigEvt, but the
    /// stream is handed to modsynchro.AddFileToSend instead of being written to disk.
    /// </summary>
    private static void GenerateCipherConfiguration(Guid cipherguid, ModSynchro modsynchro)
    {
      try
      {
        CipherPolicyBase cipher = TypeCore.Instance.CipherPolicies[cipherguid] as CipherPolicyBase;
        string s = "cipher/" + cipher.Guid.ToString() + skStatement.sExt;
        if (_masterConfigEvt.CipherList.ContainsKey(s))
          return;

        if (cipher != null && TypeCore.Instance.isPermitLicenceAccess(eVersion.Major))
        {
          modsynchro.AddFileToSend(s, cipher.ToConfXml());
          _masterConfigEvt.CipherList[s] = (int)cipher.SecondaryAuth;
        }
      }
      catch (Exception E)
      {
        Logger.Instance.ShowException(E);
      }
    }

    private void DebugAtlS(object sender, System.EventArgs e)
    {
      try
      {
        if (this.treeView1 == null || this.treeView1.Nodes == null || this.treeView1.Nodes.Count <= 0)
          return;

        TreeNode node = this.treeView1.SelectedNode;
        if (node == null || (!(node.Tag is skMaster)))
          return;

        skMaster master = node.Tag as skMaster;
        if (master == null || master.Networks == null)
          return;

        // Reset before anything is written, so lists from a previous run cannot suppress files in
        // this one.
        _masterConfigEvt.Reset();

        TreeNode envnode = GetParentNodeFromType(node, typeof(skEnvironment));
        if (envnode == null || envnode.Tag == null)
          return;

        skEnvironment env = envnode.Tag as skEnvironment;
        if (env == null)
          return;

        // master.Networks is rebuilt from the environment's network objects whose GUID appears in
        // the database networks of the master's agents collection. For example, if the database
        // returns A and B and the environment holds B and C, only B is kept. With no agents
        // collection the list stays empty.
        skAgents agents = TypeCore.Instance.AgentCollections[master.WanServerNetworkConfiguration.AgentsCollection] as skAgents;
        master.Networks.Clear();
        NetworkCollection netcol;
        if (agents != null)
        {
          NetworkStoredProcedures.GetNetworks(Core.Instance.databaseConnection,
            agents, true, out netcol);

          foreach (skNetwork nd in netcol)
          {
            foreach (skNetwork n in env.AgentMngt.Networks)
            {
              if (nd.Guid == n.Guid)
                master.Networks.Add(n);
            }
          }
        }

        var diagfolder = new FolderBrowserDialog();

        using (diagfolder)
        {
          if (diagfolder.ShowDialog(this) != DialogResult.OK)
            return;

          // Loaded before generation because GenerateRessources copies master.sendversion into
          // _masterConfigEvt.
          StoredProcedures.GetMasterSendVersion(Core.Instance.databaseConnection, master);

          GenerateRessources(master, diagfolder.SelectedPath);

          GenerateLogRessources(diagfolder.SelectedPath);

          bool canCipher = TypeCore.Instance.isPermitLicenceAccess(eVersion.Major);
          bool canAntiVirus = TypeCore.Instance.isPermitLicenceAccess(eVersion.Antivirus);

					// Both folders are created whatever the licence, because the file names
					// written later start with cipher/ or av/.
					var path = (diagfolder.SelectedPath + "/cipher");
					if (!System.IO.Directory.Exists(path))
						System.IO.Directory.CreateDirectory(path);

					path = (diagfolder.SelectedPath + "/av");
					if (!System.IO.Directory.Exists(path))
						System.IO.Directory.CreateDirectory(path);
						
          foreach (skNetwork net in master.Networks)
          {
            if (canCipher && net.CipherConfiguration.CipherPolicyGuid != Guid.Empty)
            {
              GenerateCipherConfiguration(net.CipherConfiguration.CipherPolicyGuid, diagfolder.SelectedPath);
            }

            if (canAntiVirus && net.AntivirusConfiguration.AntivirusGuid != Guid.Empty)
            {
              GenerateAntivirusConfiguration(net.AntivirusConfiguration.AntivirusGuid, diagfolder.SelectedPath);
            }
          }

          // Written last, after the cipher and antivirus lists in _masterConfigEvt are filled.
          GenerateMasterConfiguration(master, diagfolder.SelectedPath);
        }
      }
      catch (Exception E)
      {
        Logger.Instance.ShowException(E);
      }
    }

    private void EnvironmentManagerCommandPanel_Load(object sender, System.EventArgs e)
    {
      MyInitComponent();

    }


    #endregion
    /// <summary>
    /// The slaves are added to the tree first. The master address is tried, then each slave in
    /// order, and the first successful connection is used. An empty ipaddress means no server
    /// answered.
    /// </summary>
    private void menuItemSendFiles_Click(object sender, System.EventArgs e)
    {
      try
      {
        skMaster master = this.treeView1.SelectedNode.Tag as skMaster;
        AddEntities(master.Slaves, GetChildNodeFromType(this.treeView1.SelectedNode, typeof(SlaveCollection)));
        NetworkConnection connection = new NetworkConnection(eSecureProtocol.Cryptoki_DontUse_Agent);
        string ipaddress = master.WanServerNetworkConfiguration.IPAddress.ToStringWithoutType();
        if (!connection.CreateConnection(ipaddress, Services.Master.ServerPort, Core.Instance.Configuration.CertificateConfiguration))
        {
          ipaddress = String.Empty;

          foreach (skServer server in master.Slaves)
          {
            ipaddress = server.WanServerNetworkConfiguration.IPAddress.ToStringWithoutType();
            if (connection.CreateConnection(ipaddress, Services.Master.ServerPort, Core.Instance.Configuration.CertificateConfiguration))
              break;
            else
              ipaddress = String.Empty;
          }

        }
        if (!String.IsNullOrEmpty(ipaddress))
        {
          using (var serverfm = new ServerFileManagerForm(connection, master))
          {
            try
            {
              serverfm.ShowDialog(this);
            }
            catch (Exception E)
            {
              Logger.Instance.LogUserMessage(E.Message, eMessageSeverity.error);
              Logger.Instance.ShowException(E);
            }
            // Exceptions from the dialog are caught above, so the connection is closed after the
            // dialog in either case.
            connection.Close();
          }
        }
        else
        {
          Logger.Instance.LogUserMessage(Messages.GetString("No servers available."), eMessageSeverity.error);
        }
      }
      catch (Exception E)
      {
        Logger.Instance.ShowException(E);
      }
    }
    private void menuItemRenameNode_Click(object sender, System.EventArgs e)
    {
      try
      {
        // Set before the checks, so it changes even when no edit starts.
        _Count = 2;
        TreeNode selectedNode = this.treeView1.SelectedNode;
        // Only entities that are not pools can be renamed.
        if (selectedNode == null || selectedNode.Tag == null || !(selectedNode.Tag is skEntity) ||
          selectedNode.Tag is skPool || selectedNode.Nodes == null)
          return;

        selectedNode.BeginEdit();
      }
      catch (Exception E)
      {
        Logger.Instance.ShowException(E);
      }
    }





    /// <summary>
    /// Before switching modes while the item is checked, masters still checked out are checked in.
    /// The question is asked once and the answer is reused for every master. Cancel aborts the
    /// switch. Yes and No choose the flag passed to CheckInskEntity, and a failed check-in
    /// refreshes the panel and aborts.
    /// </summary>
    private void menuItemAdvancedAgentsMode_Click(object sender, System.EventArgs e)
    {
      TreeNode node = this.treeView1.SelectedNode;
      skEnvironment env = node.Tag as skEnvironment;

      if (menuItemAdvancedAgentsMode.Checked)
      {
        DialogResult matchingups = DialogResult.None;
        foreach (skMaster master in env.Masters)
        {
          if (master.DBState == skEntity.eDBState.CheckedOut)
          {
            if (matchingups == DialogResult.None)
            {
              matchingups = MessageBoxes.ShowQuestionYesNoCancel(this,
                Messages.GetString("some elements are still in checked out. do you want to check them in and proceed ?"));
            }

            if (matchingups == DialogResult.Cancel)
            {
              return;
            }


            if (CheckInskEntity(master, env, matchingups == DialogResult.Yes) == false)
            {
              Refresh();
              return;
            }

          }
        }
      }
      // The local flag flips only when the procedure returns 0. The panel is refreshed either way.
      if (CtxStoredProcedures.switchAgentsMode(Core.Instance.databaseConnection, env.Guid, !env.AdvancedAgentCollection) == 0)
        env.AdvancedAgentCollection = !env.AdvancedAgentCollection;

      Refresh();
    }
	}
}
