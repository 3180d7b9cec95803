/*
 * Drives the environment node of a WinForms tree console. It builds the environment node and its
 * directory children, shows the details panel, manages the context menu, and runs the
 * synchronization that pushes computed configurations to servers. Synchronize runs a chain of
 * checks: license expiry against database time, pre-send checks on the GUI thread, console key,
 * server links, connectivity, index generation and the file container. Each failed check is turned
 * into an OperationCanceledException. A background task then fills a bounded BlockingCollection
 * while Parallel.ForEach sends its items. Almost every member reads _currentEnvironment, which the
 * Current setter also publishes to Core.Instance for the static index builders.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using LicenseManager = DalsaVio.VelraBex.Types.License.LicenseManager;
using System.Data;
using System.DirectoryServices.Protocols;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.DirectoryInterface;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;
using DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Data;
using DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Data.Impl;
using DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Services.Impl;
using DalsaVio.VelraBex.Services;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.ActiveDirectory;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.Environment;
using DalsaVio.VelraBex.Types.Files;
using DalsaVio.VelraBex.Types.GpoIndexConfiguration;
using DalsaVio.VelraBex.Types.InternalDirectory;
using DalsaVio.VelraBex.Types.License;
using DalsaVio.VelraBex.Types.ServersObjects;
using DalsaVio.VelraBex.Types.UserManagement.Permissions;
using DalsaVio.Utils;
using DalsaVio.Utils.Caching;
using DalsaVio.Utils.Log;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel
{
	/// <summary>
	/// One object serves as tree controller for environment nodes, as IComparer for ordering
	/// directory children, and as link-target controller for GPO and server links; members that
	/// read _currentEnvironment need Current set first.
	/// </summary>
	public class EnvironmentController : DalsaVio._Controls.SkyUserControl, IController, IEditable, IComparer, IGpoLinksTargetController, IServerLinksTargetController
	{
		#region Class Attributes
		
		/// <summary>
		/// Created on the first DisplayDetails call and reused for every later node shown.
		/// </summary>
		private EnvironmentPanel _panel;
		
		/// <summary>
		/// Copied from Core.Instance.Permissions when Current is set or a node is created;
		/// Menu_Popup reads it, so it is null until one of those has run.
		/// </summary>
		private PermissionCollection _permissions;
		
		/// <summary>
		/// Image position filled in by SetupImages and used by Create; it stays 0 until SetupImages
		/// runs.
		/// </summary>
		private int _environmentImageIndex;
		
		private SKEnvironment _currentEnvironment;
		
		/// <summary>
		/// Capacity of the queue in Synchronize: once ten generated configurations wait unsent, the
		/// generator blocks in Add until a sender takes one.
		/// </summary>
		private const int maxPreGeneratedConfigurations = 10;
		
		/// <summary>
		/// MaxDegreeOfParallelism for the send loop, so at most ten servers receive a configuration
		/// at the same time.
		/// </summary>
		private const int maxConcurrentSends = 10;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MenuItem menuItemUpdateLicense;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItemRemoveEnvironment;
		private System.Windows.Forms.MenuItem menuItemRenameEnvironment;
		/// <summary>
		/// Handed to every node built by Create, so all environment nodes share one context menu
		/// and one Popup handler.
		/// </summary>
		internal System.Windows.Forms.ContextMenu Menu;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItemRefresh;
		private System.Windows.Forms.MenuItem menuItem_AddDirectory;
		
		#endregion Class Attributes

		public EnvironmentPanel Panel
		{
			get { return _panel; }
			set { _panel = value; }
		}
		
		#region Constructor
		
		/// <summary>
		/// InitializeComponent must run before DalsavioLoadComponent, because the latter writes
		/// into menu items the former creates.
		/// </summary>
		public EnvironmentController()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			// Equivalent to DalsaVioConstructor
			DalsavioLoadComponent();
		}

		/// <summary>
		/// Registers the control with the given container, then builds the designer items and
		/// localizes them as the parameterless constructor does.
		/// </summary>
		public EnvironmentController(System.ComponentModel.IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
			
			InitializeComponent();
			
			// Equivalent to DalsaVioConstructor
			DalsavioLoadComponent();
		}

		#endregion Constructor
		#region Methods

		/// <summary>
		/// Replaces the designer placeholder texts with localized strings; the two separator items
		/// keep their "-" text.
		/// </summary>
		private void DalsavioLoadComponent()
		{
			menuItemUpdateLicense.Text = Messages.GetString("__g_m_updatelic__");
			menuItemRemoveEnvironment.Text = Messages.GetString("__g_m_remove__");
			menuItemRenameEnvironment.Text = Messages.GetString("__g_m_rename__");
			menuItemRefresh.Text = Messages.GetString("__g_m_refresh__");
			menuItem_AddDirectory.Text = Messages.GetString("__g_add_internal_directory__");
		}


		#region Controller Command

		/// <summary>
		/// Opens the license dialog modally for the current environment, then refreshes all nodes
		/// and the GPO container nodes so the tree reflects any new expiry; the ?. skips the GPO
		/// refresh if the factory returns null, and any exception is shown through the logger.
		/// </summary>
		private void MenuItemUpdateLicense_Click(object sender, EventArgs e)
		{
			try
			{
				using (LicenseInfoBox licenceInfoBox = new LicenseInfoBox(_currentEnvironment.Guid))
				{
					licenceInfoBox.ShowDialog(this);
					NodeAccessor.RefreshAll();
                    ControllerFactory.GetInstance<GPOContainerController>()?.RefreshAllNodes();
				}
			}
			catch(Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		#endregion Controller Command
		#region IController interface

		/// <summary>
		/// A null assignment is ignored and the previous environment stays; a non-null value that
		/// is not an SKEnvironment throws InvalidCastException.
		/// </summary>
		public object Current
		{
			get { return _currentEnvironment; }
			set
			{
				if (null != value)
				{
					_currentEnvironment = (SKEnvironment)value;

					// Static code later in this class (ResolveDependencies, GetIndexToSync,
					// GenerateConfigurations) reads the environment from Core.Instance rather than
					// from this field, so both must agree.
					Core.Instance.CurrentEnvironment = _currentEnvironment;
					_permissions = Core.Instance.Permissions;
				}
			}
		}

		#region Properties

		public INodeAccessor NodeAccessor { get; set; }

		#endregion Properties
		#region methods

		/// <summary>
		/// Keys the node by the environment Guid string, attaches this controller, the environment
		/// and the shared Menu, and marks the children Dirty before expanding it.
		/// </summary>
		public TreeNodeBase Create(object obj)
		{
			SKEnvironment environment = (SKEnvironment)obj;
			
			TreeNodeBase node;

			_permissions = Core.Instance.Permissions;

			node = NodeAccessor.CreateNode(
			                   environment.Name,
					     		   environment.Guid.ToString(),
					     		   _environmentImageIndex,
			                   this,
			                   environment,
			                   Menu,
			                   FilterState.NotFiltered,
			                   true
			                  );
			node.ChildrenState = TreeNodeBase.EChildrenState.Dirty;
			node.Expand();
			return node;

		}

		/// <summary>
		/// Rebuilds the children from scratch: an expired license leaves the node empty with only a
		/// minor user message; otherwise the Active Directory node comes first, then one node per
		/// internal directory.
		/// </summary>
		public void RequestNodes(TreeNodeBase parentNode)
		{
			parentNode.Nodes.Clear();

			// Expiry is compared with the database clock, not the workstation clock.
			DateTime dbTime = StoredProcedures.GetDatabaseTime(Core.Instance.DatabaseConnection);

			// Display error and return if expired
			if (LicenseManager.Instance.GetExpired(_currentEnvironment.Guid) < dbTime)
			{
				// Here expiry equal to the database time still counts as valid (strict <), whereas
				// Menu_Popup treats equal as expired (<=).
				var message = $"{_currentEnvironment.Name} : {Messages.GetString("__g_desc_licence_old__")}";
				Logger.Instance.LogUserMessage(message, eMessageSeverity.severityMinor);
				return;
			}

			#region Create Active Directory node
			// The Active Directory node is added only when a directory connection exists, built
			// from its default group.
			if (Core.Instance.DirectoryConnection != null)
			{
				TreeNodeBase node = ControllerFactory.GetInstance<ActiveDirectoryController>().Create(Core.Instance.DirectoryConnection.DefaultGroup);
				parentNode.Nodes.Add(node);
			}
			#endregion

			#region Create Internal Directories node

			// If loading the internal directories returns false, no internal directory nodes are
			// added and the Active Directory node, if any, stays alone.
			if (InternalDirectory.LoadInternalDirectoriesFromDatabase(_currentEnvironment))
			{
				IController iController = ControllerFactory.GetInstance<InternalDirectoryController>();
				// Ensures that only the first internal directory node is expanded; the rest stay
				// collapsed.
				bool expandFirstNode = false;

				foreach (var internalDir in InternalDirectory.GetInternalDirectoryList(_currentEnvironment))
				{
					TreeNodeBase node = iController.Create(internalDir);
					if (!expandFirstNode)
					{
						node.Expand();
						expandFirstNode = true;
					}

					parentNode.Nodes.Add(node);
				}
			}

			#endregion
		}

		/// <summary>
		/// Builds a fresh snapshot on each call; ExpiresOn comes from the license manager, not from
		/// the environment object.
		/// </summary>
		public Properties GetProperties()
		{
			return new Properties
			       {
			       	Created = _currentEnvironment.CreateDate,
			       	Updated = _currentEnvironment.UpdateDate,
			       	Version = _currentEnvironment.Version.ToString(),
			       	Owner = _currentEnvironment.Owner,
			       	Name = _currentEnvironment.Name,
			       	ExpiresOn = LicenseManager.Instance.GetExpired(_currentEnvironment.Guid)
			       };
		}


		/// <summary>
		/// Reuses one panel, pushes the current environment into it and swaps the container's
		/// control only when it differs, then sets the image and a title built as the localized
		/// label in upper case plus " / " and the name, e.g. "ENV / Lab".
		/// </summary>
		public void DisplayDetails(TreeNodeBase currentNode,
		                           DalsaVio._Controls.GroupBox parentContainer)
		{
			// Create panel if not instanciated
			if (_panel == null)
			{
				_panel = new EnvironmentPanel();
				_panel.Controller = this;
			}

			// A failure to read the directory priority is only logged with the last error text and
			// severity; the panel is still shown.
			if (!VelrabexEnvironment.GetEnvironmentDirectoryPriority(_currentEnvironment))
			{
				Logger.Instance.LogUserMessage(VelrabexEnvironment.LastErrorMessage, VelrabexEnvironment.LastErrorSeverity);
			}

			// Update data
			_panel.CurrentEnvironment = _currentEnvironment;

			if (parentContainer != null && parentContainer.Control != _panel)
			{
				parentContainer.Control = _panel;
			}

			if (parentContainer != null)
			{
				// Set image
				parentContainer.Image = Shared.environment_environment;

				// Set title
				string title = Messages.GetString("__g_desc_environmentmanager__");
				title = title.ToUpper();
				title += " / " + _currentEnvironment.Name;

				parentContainer.Label = title;
			}
		}

		public void SetupImages(ImageList imageList)
		{
			// Must run before Create, which puts this index on every node it builds.
			_environmentImageIndex = Utils.AddResourceImage(imageList, "environment_environment");
		}

		private void MenuItemRefresh_Click(object sender, EventArgs e)
		{
			NodeAccessor.Refresh();
		}

		#region Properties
		/// <summary>
		/// Reads _currentEnvironment without a null check, so Current must be set before this is
		/// used.
		/// </summary>
		public EDBState State
		{
			get
			{
				return _currentEnvironment.DBState;
			}
		}

		public string DisplayName
		{
			get
			{
				// Null environment gives an empty string; a Locked environment shows LockedName,
				// any other state shows Name.
				return _currentEnvironment == null ? string.Empty : (_currentEnvironment.DBState == EDBState.Locked) ? _currentEnvironment.LockedName : _currentEnvironment.Name;
			}
		}

		#endregion Properties

		/// <summary>
		/// Left empty; environment nodes have no state to recompute here.
		/// </summary>
		public void UpdateState() { }

		/// <summary>
		/// Runs off the GUI thread: every GUI-bound step goes through guiSyncContext.Send, every
		/// failed check throws OperationCanceledException, and cancelToken is checked between
		/// stages. Each stage is timed into a trace file in the log directory.
		/// </summary>
		public void Synchronize(IWin32Window parent, IProgress<string> mainProgress, IProgress<string> subProgress, SynchronizationContext guiSyncContext, CancellationToken cancelToken)
		{
			using (var trace = new FileTracer(Path.Combine(StormConfiguration.LogDirectory, "LastSynchronizationTrace.txt")))
			{
				trace.Report("Synchronize enter");

				try
				{
					// Master links, the enrollment Guid and the internal directories (inactive
					// ones included) are reloaded first, because the later link checks and index
					// builders read them.
					trace.TimeOperation(nameof(MasterLink.LoadMasterLinksFromDatabase), () => MasterLink.LoadMasterLinksFromDatabase());

					trace.TimeOperation(nameof(Gpo.UpdateEnrollmentGuid), () => Gpo.UpdateEnrollmentGuid());

					trace.TimeOperation(nameof(InternalDirectory.LoadInternalDirectoriesFromDatabase), () => InternalDirectory.LoadInternalDirectoriesFromDatabase(Core.Instance.CurrentEnvironment, loadInactive: true));

					#region Check environment licence state

					// Same expiry test as RequestNodes, but here it aborts the whole run with an
					// emergency-level message.
					DateTime dbTime = StoredProcedures.GetDatabaseTime(Core.Instance.DatabaseConnection);

					// Display error and return if expired
					if (LicenseManager.Instance.GetExpired(_currentEnvironment.Guid) < dbTime)
					{
						//Show Alert licence expired
						Logger.Instance.LogUserMessage(Messages.GetString("__g_desc_licence_old__"), eMessageSeverity.severityEmergency);
						throw new OperationCanceledException();
					}

					#endregion

					mainProgress?.Report(Messages.GetString("__synchronization_progress_checkingUpdates"));

					// Send runs the delegate synchronously on the GUI context; a false result
					// throws there and ends the run before any server is contacted.
					trace.TimeOperation(nameof(Master.CheckingBeforeSendConfig), () =>
						guiSyncContext.Send(
						                   (_) =>
						                   {
							                   if (!Master.CheckingBeforeSendConfig())
							                   {
								                   throw new OperationCanceledException();
							                   }
						                   }, 
						                   null
						                  )
					);

					#region Check consoleKey
					// A missing or empty console key aborts with an emergency message before any
					// server is loaded.
					if (string.IsNullOrEmpty(_Types.TypeCore.Instance.ConsoleKey))
					{
						Logger.Instance.LogUserMessage(Messages.GetString("__g_error_console_certificate__"), eMessageSeverity.severityEmergency);
						throw new OperationCanceledException();
					}

					#endregion Check consoleKey

					cancelToken.ThrowIfCancellationRequested();

					// Materialized once so the same server objects are checked for links,
					// connected, indexed and finally inspected for RootCertRenewed.
					List<SyncServerObject> serversToSync = trace.TimeOperation(nameof(Server.LoadServersWithGpoFromDatabase),
						() => Server.LoadServersWithGpoFromDatabase(_currentEnvironment).ToList());

					cancelToken.ThrowIfCancellationRequested();

					// Logs every unlinked server before aborting, so one run reports all of them;
					// e.g. with three servers and two unlinked, two messages appear and then the
					// run stops.
					trace.TimeOperation(nameof(MasterLink.GetMasterLinkListFromServerGuid),
					                    () =>
					                    {
						                    var notLinkedServer = false;
						                    foreach (var server in serversToSync)
						                    {
							                    if (MasterLink.GetMasterLinkListFromServerGuid(server.Guid).Any())
							                    {
								                    continue;
							                    }

							                    Logger.Instance.LogUserMessage(Messages.FormatString("__g_error_server_not_linked__", server.FullName), eMessageSeverity.severityMinor);
							                    notLinkedServer = true;
						                    }

						                    if (notLinkedServer)
						                    {
							                    throw new OperationCanceledException();
						                    }
					                    });

					mainProgress?.Report(Messages.GetString("__synchronization_progress_checkingServerConnection"));

					// The remaining lifetime of the root CA decides two later warnings.
					var rootCa = new X509Certificate2(Core.Instance.Configuration.CertificateConfiguration.CertificateCaBuffer, "CA_CERTIFICATE_PASSWORD", X509KeyStorageFlags.UserKeySet);
					var caRemaingTime = rootCa.NotAfter - DateTime.UtcNow;

					// TimeSpan.Days is the whole-day part: 200 days left sets neither flag, 100
					// days sets only CheckRootRenewal, 20 days sets both.
					bool CheckRootRenewal = caRemaingTime.Days < 182;
					bool arbaNeeded = caRemaingTime.Days < 30;

					// CheckRootRenewal is passed in here; after sending, each server's
					// RootCertRenewed value is read when this flag is set.
					trace.TimeOperation(nameof(Master.CheckConnection), () => Master.CheckConnection(serversToSync, subProgress, trace, cancelToken, CheckRootRenewal));

					// With no servers there is nothing to send; the run ends without a user
					// message.
					if (serversToSync.Count == 0)
					{
						throw new OperationCanceledException();
					}

					mainProgress?.Report(Messages.GetString("__synchronization_progress_generatingIndexes"));

					IList<IGlobalIndex> indexes = null;
					try
					{
						// LDAP failures while building indexes become an emergency message and a
						// cancellation; other exceptions propagate unchanged.
						indexes = trace.TimeOperation(nameof(GetIndexesToSync), () => GetIndexesToSync(_currentEnvironment, serversToSync, trace, this));
					}
					catch (DirectoryException dirExc)
					{
						Logger.Instance.LogUserMessage(Messages.FormatString("__g_ldap_errLog__", dirExc.Message), eMessageSeverity.severityEmergency);
						throw new OperationCanceledException();
					}

					// A null or empty index list means no server can receive a configuration, so
					// the run stops.
					if (indexes == null || indexes.Count == 0)
					{
						Logger.Instance.LogUserMessage(Messages.GetString("__g_index_generation_failed__"), eMessageSeverity.severityEmergency);
						throw new OperationCanceledException();
					}

					cancelToken.ThrowIfCancellationRequested();

					var fileContainerController = ControllerFactory.GetInstance<FileContainerController>();

					bool modificationsDetected = false;
					// Runs on the GUI thread; a true result aborts the run.
					guiSyncContext.Send(
					                   (_) => modificationsDetected = fileContainerController.CheckDatabaseForModifications(),
					                   null
					                  );
					if (modificationsDetected)
					{
						throw new OperationCanceledException();
					}

					trace?.Report("FileContainerInformation refresh...");
					// this enables the auto recompute of associated gpo versions

					var gpoController = ControllerFactory.GetInstance<GPOContainerController>();

					// When the controller's Current is not FileContainerInformation, the file
					// checks are skipped and null is attached to each index by
					// GenerateConfigurations.
					var fileContainerInfo = fileContainerController.Current as FileContainerInformation;
					if (fileContainerInfo != null)
					{
						if (fileContainerInfo.AllowedLengthExceeded)
						{
							MessageBox.Show(Messages.GetString("__g_files_length_exceeded__"));
							throw new OperationCanceledException();
						}

						// Each file is refreshed before validation; the first invalid file aborts
						// the run with its name in the message.
						foreach (var file in fileContainerInfo.Files)
						{
							file.Refresh();

							if (file.IsInvalid)
							{
								Logger.Instance.LogUserMessage(String.Format(Messages.GetString("__g_gpo_send_invalid_file_failed__"), file.Name), eMessageSeverity.severityEmergency);
								throw new OperationCanceledException();
							}
						}

					}

					cancelToken.ThrowIfCancellationRequested();

					byte [] enrollmentData = null;
					byte [] revokedData = null;

					// The pre-enrollment and revoked agent files are generated once here and the
					// same byte arrays go into every server's configuration.
					IDeviceEnrollmentDao deviceEnrollDao = new DeviceEnrollmentDao {DatabaseClient = Core.Instance.DatabaseConnection};
					var deviceEnrollmentSrv = new DeviceEnrollmentSrv(null, null, deviceEnrollDao,
					                          null);

					trace.TimeOperation(nameof(deviceEnrollmentSrv.GeneratePreEnrollmentAgentFile), () =>
					{
						using (var ms = new MemoryStream())
						{
							deviceEnrollmentSrv.GeneratePreEnrollmentAgentFile(ms);
							enrollmentData = ms.ToArray();
						}
					});

					cancelToken.ThrowIfCancellationRequested();

					trace.TimeOperation(nameof(deviceEnrollmentSrv.GenerateRevokedAgentFile), () =>
					                    {
						                    using (var ms = new MemoryStream())
						                    {
							                    deviceEnrollmentSrv.GenerateRevokedAgentFile(ms);
							                    revokedData = ms.ToArray();
						                    }
					                    });

					cancelToken.ThrowIfCancellationRequested();

					mainProgress?.Report(Messages.GetString("__synchronization_progress_sendingPolicies"));

					// pre-generate up to maxPreGeneratedConfigurations configuration bodies
					using (var configurationsToSendQueue = new BlockingCollection<ConfigurationComputedData>(maxPreGeneratedConfigurations))
					{
						// The generator runs on its own task and is waited for after sending; the
						// consumer loop ends when the generator task completes adding or when
						// cancelToken fires.
						var generationTask = Task.Run(() =>
						         {
						         	try
						         	{
						         		GenerateConfigurations(indexes, fileContainerInfo,
						                        	 	  enrollmentData, revokedData,
						                        	 	  configurationsToSendQueue, subProgress,
						                        	 	  trace, cancelToken);
						         	}
						         	finally
						         	{
						         		// Marks the queue complete even if generation throws, so
						         		// the consuming loop below can finish instead of waiting
						         		// for items that never come.
						         		configurationsToSendQueue.CompleteAdding();
						         	}
						         });

						try
						{
							// Both the consuming enumerable and the ParallelOptions take
							// cancelToken, so cancellation stops waiting for new items as well as
							// starting new sends.
							Parallel.ForEach(
							                configurationsToSendQueue.GetConsumingEnumerable(cancelToken),
							                new ParallelOptions {CancellationToken = cancelToken, MaxDegreeOfParallelism = maxConcurrentSends},
							                (sendInfos) =>
							                {
								                try
								                {
									                // A failure for one server is logged and the other
									                // sends go on; only cancellation is rethrown to stop
									                // the loop.
									                trace.TimeOperation($"SendConfiguration {sendInfos.Server.FullName}", () => Master.SendConfiguration(sendInfos.Server, sendInfos.ConfigurationData, sendInfos.ConfigurationMd5, trace, cancelToken));
								                }
								                catch (OperationCanceledException)
								                {
									                throw;
								                }
								                catch (Exception ex)
								                {
									                // The exception message is used as a localization
									                // key and the server's sync address is appended.
									                Logger.Instance.LogUserMessage($"{Messages.GetString(ex.Message)} : {sendInfos.Server.ConsoleIPSync}.", eMessageSeverity.severityEmergency);
								                }
							                }
							                );
							// Waiting after the loop surfaces any exception from the generator,
							// wrapped in AggregateException.
							generationTask.Wait();
						}
						catch (AggregateException ae)
						{
							// When every inner exception is a cancellation they collapse into one
							// OperationCanceledException, matching every other abort path; any mix
							// with real errors is rethrown as the AggregateException.
							if (ae.InnerExceptions.All(iexc => iexc is OperationCanceledException))
							{
								throw new OperationCanceledException();
							}

							throw;
						}
					}

					// Servers whose renewal state is NotSet each get a minor message; if at least
					// one reports True, a single warning with the CA expiry date is shown.
					if (CheckRootRenewal)
					{
						bool certificatesPostponed = false;

						foreach (var server in serversToSync)
						{
							if (server.RootCertRenewed == ERootCertRenewed.NotSet)
							{
								Logger.Instance.LogUserMessage(Messages.FormatString("__g_root_check_not_performed__", server.ConsoleIPSync), eMessageSeverity.severityMinor);
							}
							else if (server.RootCertRenewed == ERootCertRenewed.True)
							{
								certificatesPostponed = true;
							}
						}

						if (certificatesPostponed)
						{
							MessageBoxes.ShowWarningOK(parent, Messages.FormatString("__g_cert_renewal_needed__", rootCa.NotAfter.ToLongDateString()));
						}
					}

					// Shown independently of the renewal check whenever fewer than 30 whole days
					// remain.
					if (arbaNeeded)
					{
						MessageBoxes.ShowWarningOK(parent, Messages.FormatString("__g_cert_switch_available__", rootCa.NotAfter.ToLongDateString()));
					}
				}
				catch (OperationCanceledException)
				{
					trace.Report("Got OperationCanceledException");
					throw;
				}
				finally
				{
					trace.Report("Synchronize exit");
				}
			}
		}

		/// <summary>
		/// Producer for the send queue: for each index whose master connected, attaches the file
		/// container, checks hash limits, then generates and enqueues the configuration with its
		/// MD5. Add blocks while the queue is full and throws on cancellation.
		/// </summary>
		private static void GenerateConfigurations(IEnumerable<IGlobalIndex> indexes, FileContainerInformation fileContainerInfo, byte[] preEnrollmentData, byte[] revokedData, BlockingCollection<ConfigurationComputedData> generatedConfigurations, IProgress<string> progress, FileTracer trace, CancellationToken cancelToken)
		{
			foreach (var index in indexes.Where(i => i.Master.ConnectionSucceeded))
			{
				index.FileContainer = fileContainerInfo;
				// Combined indexes count as Active Directory ones for the hash-limit check,
				// together with their internal directory id.
				bool isActiveDirDirectory = index.IndexType == EIndexType.ActiveDirectory || index.IndexType == EIndexType.ActiveAndInternalDirectory;
				List<string> hashLimitExceededDirectories;
				// A failed check logs the last error and skips this server; a successful check
				// that names directories logs one emergency message per directory and also skips
				// it.
				if (!ApplicationIdentifier.CheckHashLimitExceedForDirectories(
					Core.Instance.CurrentEnvironment,
					isActiveDirDirectory,
					index.InternalDirectoryId,
					out hashLimitExceededDirectories))
				{
					Logger.Instance.LogUserMessage(ApplicationIdentifier.LastErrorMessage, ApplicationIdentifier.LastErrorSeverity);
				}
				else
				{
					if (hashLimitExceededDirectories.Count > 0)
					{
						foreach (var directoryName in hashLimitExceededDirectories)
						{
							Logger.Instance.LogUserMessage(Messages.FormatString("__app_identifier_directory_hash_count_exceeded__", directoryName, ApplicationIdentifier.HashCountLimitPerIndex), eMessageSeverity.severityEmergency);
						}
					}
					else
					{
						progress?.Report(index.Master.FullName);

						// The MD5 is computed from the index before generation and travels with
						// the data to SendConfiguration.
						var configurationMd5 = index.GenerateMD5();
						var configurationData = trace.TimeOperation($"GenerateConfiguration {index.Master.FullName}", ()=> Master.GenerateConfiguration(index, preEnrollmentData, revokedData, trace, cancelToken));

						// A null configuration means this server gets nothing, without a message
						// here.
						if (configurationData != null)
						{
							generatedConfigurations.Add(
							                           new ConfigurationComputedData
							                           {
							                           	Server = index.Master,
							                           	ConfigurationData = configurationData,
							                           	ConfigurationMd5 = configurationMd5
							                           },
							                           cancelToken);
							cancelToken.ThrowIfCancellationRequested();
						}
					}
				}
			}

			// Marks the end on normal completion; the caller's finally covers the exit by
			// exception.
			generatedConfigurations.CompleteAdding();
		}

		/// <summary>
		/// Hand-off record between the generator task and the send loop: the target server, its
		/// configuration bytes and their MD5.
		/// </summary>
		private class ConfigurationComputedData
		{
			public SyncServerObject Server { get; set; }
			public byte[] ConfigurationData { get; set; }
			public Byte[] ConfigurationMd5 { get; set; }
		}

		/// <summary>
		/// For each server the link flags pick the index type, an internal directory id is looked
		/// up when needed, and GetIndexToSync builds the index; servers with Unknown type or a null
		/// index are left out of the result.
		/// </summary>
		public static IList<IGlobalIndex> GetIndexesToSync(SKEnvironment environment, List<SyncServerObject> serversToSync, IProgress<string> trace = null, IWin32Window parentWindow = null)
		{
			var indexes = new List<IGlobalIndex>();

			// The full-index builders are wrapped by Caching.Memoize and handed to GetIndexToSync
			// for every server, which calls these functions rather than GpoLink directly.
			Func<Dictionary<Guid, List<GpoIndexDatabaseInfo>>> generateActiveDirectoryFullIndex =
				Caching.Memoize(() =>
				{
					return GpoLink.GenerateActiveDirectoryFullIndex(parentWindow);
				});

			Func<int, Dictionary<Guid, List<GpoIndexDatabaseInfo>>> generateInternalDirectoryFullIndex =
				Caching.Memoize((int dirId) =>
				{
					return GpoLink.GenerateInternalDirectoryFullIndex(dirId);
				});

			foreach (var master in serversToSync)
			{
				trace?.Report($"GetIndexesToSync {master.FullName}...");

				// Checked in order, so a server linked to both kinds of directory is
				// ActiveAndInternalDirectory; one with no links is Unknown and skipped.
				var indexType = master.IsLinkedToActiveAndInternalDirectory ?
				                EIndexType.ActiveAndInternalDirectory :
				                master.IsLinkedOnlyToActiveDirectory ?
				                EIndexType.ActiveDirectory :
				                master.IsLinkedOnlyToInternalDirectory ?
				                EIndexType.InternalDirectory :
				                EIndexType.Unknown;

				if (indexType == EIndexType.Unknown)
				{
					continue;
				}

				// -1 stands for no internal directory and is also passed to the hash lookups in
				// GetIndexToSync.
				var internalDirectoryId = (
				                          (indexType == EIndexType.InternalDirectory) ||
				                          (indexType == EIndexType.ActiveAndInternalDirectory)
				                          ) ?
				                          InternalDirectory.GetInternalDirectoryId(master.InternalDirectoryGuid) : -1;

				trace?.Report($"GetIndexesToSync {master.FullName}, indexType = {indexType}, internalDirectoryId = {internalDirectoryId}...");

				// The whole server list is passed in, not just this master; the index's Master is
				// set only afterwards.
				var index = GetIndexToSync(serversToSync, indexType, internalDirectoryId, generateActiveDirectoryFullIndex, generateInternalDirectoryFullIndex, environment.DirectoryPriority);
				if (index != null)
				{
					index.Master = master;
					indexes.Add(index);
				}

				trace?.Report($"GetIndexesToSync {master.FullName} done");
			}
			return indexes;
		}

		/// <summary>
		/// Adds the default action-on-detection GPO at version 0 when that policy has actions, then
		/// merges the child dependencies of both the GPO list and the link list into
		/// GpoGuidCollection, adding each missing entry once as judged by Contains.
		/// </summary>
		private static void ResolveDependencies(IGpoIndexContainer index)
		{
			ICollection<SKGpoGuidVersionDatabaseInfo> guidList = null;
			ICollection<SKGpoGuidVersionDatabaseInfo> linkGuidList = null;

			if (Core.Instance.CurrentEnvironment.ActionOnDetectionPolicy.Actions.Count != 0)
			{
				var tmp = new SKGpoGuidVersionDatabaseInfo(SKDefinedGuids.DefaultActionOnDetectionGpo, 0);
				if (!index.GpoGuidCollection.Contains(tmp))
				{
					index.GpoGuidCollection.Add(tmp);
				}
			}

			// guidList starts as the dependencies of the direct GPOs and then gains the link GUIDs
			// themselves; linkGuidList holds the dependencies of the links.
			Gpo.FillAllChildDependencies(index.GpoGuidCollection, out guidList);
			foreach (SKGpoGuidVersionDatabaseInfo skGuid in index.LinkGuidCollection)
			{
				if (!guidList.Contains(skGuid))
				{
					guidList.Add(skGuid);
				}
			}
			Gpo.FillAllChildDependencies(index.LinkGuidCollection, out linkGuidList);
			foreach (SKGpoGuidVersionDatabaseInfo skGuid in guidList.Concat(linkGuidList).ToList())
			{
				if (!index.GpoGuidCollection.Contains(skGuid))
				{
					index.GpoGuidCollection.Add(skGuid);
				}
			}
		}

		/// <summary>
		/// Picks the servers that receive this index type, builds the Active Directory and/or
		/// internal directory parts, wraps them in one global index and attaches the application
		/// hashes; any null or empty part, or a failed hash load, returns null.
		/// </summary>
		internal static IGlobalIndex GetIndexToSync(IList<SyncServerObject> masters, EIndexType indexType, int internalDirectoryId,
			Func<Dictionary<Guid, List<GpoIndexDatabaseInfo>>> generateActiveDirectoryFullIndex,
			Func<int, Dictionary<Guid, List<GpoIndexDatabaseInfo>>> generateInternalDirectoryFullIndex,
			EDirectoryPriority dirPriority)
		{
			IList<SyncServerObject> serversToSendTo;
			switch (indexType)
			{
				case EIndexType.InternalDirectory:
					// Internal directory indexes exclude servers linked only to Active Directory,
					// and Active Directory indexes exclude those linked only to internal
					// directories; combined indexes take all, Unknown takes none.
					serversToSendTo = masters.Where(master => !master.IsLinkedOnlyToActiveDirectory).ToList();
					break;

				case EIndexType.ActiveDirectory:
					serversToSendTo = masters.Where(s => !s.IsLinkedOnlyToInternalDirectory).ToList();
					break;

				case EIndexType.ActiveAndInternalDirectory:
					serversToSendTo = masters;
					break;

				default:
					serversToSendTo = Enumerable.Empty<SyncServerObject>().ToList();
					break;
			}


			IGpoIndexContainer adIndex = null;
			IGpoIndexContainer idIndex = null;
			IGlobalIndex index = null;

			IList<OrganizationalUnit> ouSList = null;

			IList<AgentGroupContainer> groupContainerList = null;
			IList<AgentGroupIndexInfo> agentGroupIndexInfo = null;

			if (indexType == EIndexType.ActiveDirectory || indexType == EIndexType.ActiveAndInternalDirectory)
			{
				Dictionary<Guid, List<GpoIndexDatabaseInfo>> gpoCollection = generateActiveDirectoryFullIndex();

				if (gpoCollection == null)
				{
					return null;
				}

				adIndex = new GpoIndexContainer<ActiveDirectoryGpoTarget>(gpoCollection);
				ResolveDependencies(adIndex);

				// Generation of server list index who are linked explicitly to the current directory
				ouSList = MasterLink.GenerateActiveDirectoryIndex(serversToSendTo);
				// With no organizational unit linked to any selected server there is nothing to
				// target, so no index is built.
				if (ouSList == null || ouSList.Count == 0)
				{
					return null;
				}
			}

			if (indexType == EIndexType.InternalDirectory || indexType == EIndexType.ActiveAndInternalDirectory)
			{
				Dictionary<Guid, List<GpoIndexDatabaseInfo>> gpoCollection = generateInternalDirectoryFullIndex(internalDirectoryId);

				if (gpoCollection == null)
				{
					return null;
				}

				// Generation of policies and servers that are linked toward current directory
				idIndex = new GpoIndexContainer<InternalDirectoryGpoTarget>(gpoCollection);
				ResolveDependencies(idIndex);

				// Generation of server list index wich are explicitly linked to the current directory
				groupContainerList = MasterLink.GenerateInternalDirectoryIndex(serversToSendTo, internalDirectoryId, true);
				if (groupContainerList == null || groupContainerList.Count == 0)
				{
					return null;
				}

				// Generation of group list index wich are inherited from a global directory
				agentGroupIndexInfo = InternalDirectory.GenerateIndexForDirectory(
					Core.Instance.CurrentEnvironment,
					internalDirectoryId,
					GlobalIndexFactory.GpoPath,
					GlobalIndexFactory.GpoExt);

				if (agentGroupIndexInfo == null || agentGroupIndexInfo.Count == 0)
				{
					return null;
				}
			}

			// Create only one index (depend on the index parameter)
			if (indexType == EIndexType.ActiveDirectory)
			{
				// -1 is the directory id for an Active Directory index, matching the value
				// GetIndexesToSync uses.
				index = GlobalIndexFactory.CreateActiveDirectoryIndex(-1,
				                                                      adIndex as GpoIndexContainer<ActiveDirectoryGpoTarget>,
				                                                      new VelraBexServerList<OrganizationalUnit>(ouSList),
				                                                      GroupService.GenerateIndex(Core.Instance.CurrentEnvironment)
				                                                     );
			}


			if (indexType == EIndexType.InternalDirectory)
			{
				index = GlobalIndexFactory.CreateInternalDirectoryIndex(internalDirectoryId,
				                                                        idIndex as GpoIndexContainer<InternalDirectoryGpoTarget>,
				                                                        new VelraBexServerList<AgentGroupContainer>(groupContainerList),
				                                                        new VelraBexGroupList<AgentGroupIndexInfo>(agentGroupIndexInfo)
				                                                       );
			}

			if (indexType == EIndexType.ActiveAndInternalDirectory)
			{
				index = GlobalIndexFactory.CreateActiveAndInternalDirectoryIndex(-1,
				                                                                 adIndex as GpoIndexContainer<ActiveDirectoryGpoTarget>,
				                                                                 new VelraBexServerList<OrganizationalUnit>(ouSList),
				                                                                 GroupService.GenerateIndex(Core.Instance.CurrentEnvironment),
				                                                                 internalDirectoryId,
				                                                                 idIndex as GpoIndexContainer<InternalDirectoryGpoTarget>,
				                                                                 new VelraBexServerList<AgentGroupContainer>(groupContainerList),
				                                                                 new VelraBexGroupList<AgentGroupIndexInfo>(agentGroupIndexInfo),
				                                                                 dirPriority
				                                                                );
			}
			// Same Active Directory rule as in GenerateConfigurations, so the hash set read here
			// matches the one limit-checked there.
			var isActiveDirDirectory = indexType == EIndexType.ActiveDirectory || indexType == EIndexType.ActiveAndInternalDirectory;

			Dictionary<string, Types.ApplicationIdentifierConfiguration.EHashType> apphash;

			if (!ApplicationIdentifier.GetHashValuesFromDatabase(
				Core.Instance.CurrentEnvironment,
				isActiveDirDirectory,
				internalDirectoryId,
				out apphash))
			{
				return null;
			}

			// GetIndexesToSync skips Unknown before calling, so one of the three branches above
			// has set index by this point.
			index.ApplicationIdentifiersHash = apphash;

			return index;
		}

		/// <summary>
		/// Add directory is hidden once expiry is at or before database time and is enabled only
		/// with both the add-directory and create-policy permissions; Update license needs either
		/// of its two permissions. Requires _permissions to be set.
		/// </summary>
		private void Menu_Popup(object sender, EventArgs e)
		{
			var dbTime = StoredProcedures.GetDatabaseTime(Core.Instance.DatabaseConnection);

			var expired = LicenseManager.Instance.GetExpired(_currentEnvironment.Guid) <= dbTime;
			menuItem_AddDirectory.Visible = !expired;
			menuItem_AddDirectory.Enabled = _permissions.IsPermitted(EPermission.AddInternalDirectory) && _permissions.IsPermitted(EPermission.CreatePolicy);
			menuItemUpdateLicense.Enabled = _permissions.IsPermitted(EPermission.ViewAndChangeLicence)|| _permissions.IsPermitted(EPermission.AddInternalDirectory);

		}
		#endregion methods

		#endregion IController interface

		#region IController Members

		/// <summary>
		/// The previous visible node is read before removal, because it is selected once the node
		/// is gone; a null node throws NullReferenceException.
		/// </summary>
		public void RemoveNode(TreeNode node)
		{
			if (null == node) throw new NullReferenceException("node");

			TreeNodeBase prevVisibleNode = node.PrevVisibleNode as TreeNodeBase;
			node.Parent.Nodes.Remove(node);
			NodeAccessor.SelectedNode = prevVisibleNode;
		}

		#endregion

		#region IComparer Members

		/// <summary>
		/// Resulting order: ServerObjectsInformation entries, then objects of none of the checked
		/// types, then internal directories by ascending Id, then Active Directory entries by
		/// culture-aware name. E.g. internal Ids 3 and 7 give -4, so 3 sorts first.
		/// </summary>
		public int Compare(object x, object y)
		{
			// Sort on directory type

			var directoryNodeX = x as ServerObjectsInformation;;
			var directoryNodeY = y as ServerObjectsInformation;;

			// Two ServerObjectsInformation entries fall through to the type checks below.
			if ((directoryNodeX != null) && (directoryNodeY == null))
			{
				return -1;
			}

			if ((directoryNodeX == null) && (directoryNodeY != null))
			{
				return 1;
			}

			// Sort by alphabetical order

			SKActiveDirectoryEntry activeDirectoryX = x as SKActiveDirectoryEntry;
			SKActiveDirectoryEntry activeDirectoryY = y as SKActiveDirectoryEntry;

			if ((activeDirectoryX == null) && (activeDirectoryY != null))
			{
				return -1;
			}

			if ((activeDirectoryY == null) && (activeDirectoryX != null))
			{
				return 1;
			}

			if ((activeDirectoryX != null) && (activeDirectoryY != null))
			{
				return Application.CurrentCulture.CompareInfo.Compare(activeDirectoryX.Name, activeDirectoryY.Name);
			}

			// Sort by Id
			SKInternalDirectory internalDirectoryX = x as SKInternalDirectory;
			SKInternalDirectory internalDirectoryY = y as SKInternalDirectory;

			if ((internalDirectoryX == null) && (internalDirectoryY != null))
			{
				return -1;
			}

			if ((internalDirectoryY == null) && (internalDirectoryX != null))
			{
				return 1;
			}

			if ((internalDirectoryX != null) && (internalDirectoryY != null))
			{
				// The difference gives the sign: a negative value puts X first.
				return internalDirectoryX.Id - internalDirectoryY.Id;
			}

			return 0;
		}

		#endregion
		#region Private

		/// <summary>
		/// Creates an internal directory for the current environment, then refreshes so the new
		/// node appears under the environment.
		/// </summary>
		private void menuItem_AddDirectory_Click(object sender, EventArgs e)
		{
			InternalDirectory.Create(_currentEnvironment, null);
			NodeAccessor.Refresh();
		}

		#endregion

		#region Controller inheritance

		public ICollection<IServerLinksTarget> ListInheritedServersTargets(IServerLinksTarget current)
		{
			// Environments inherit no server targets; a new empty collection is returned on each
			// call.
			return new System.Collections.ObjectModel.Collection<IServerLinksTarget>();
		}

		public IServerLinksTarget ResolveServerTargetFromGuid(Guid value)
		{
			// Only the current environment's own Guid resolves; any other Guid gives null.
			return value == _currentEnvironment.Guid ? _currentEnvironment : null;
		}

		#endregion Controller inheritance

		#region IGpoLinksTargetController Members

		public Guid CurrentDirectoryGuid
		{
 			get
 			{
 				// A fixed predefined Guid, the same for every environment.
 				return SKDefinedGuids.EnvironmentFakeDirectory;
 			}
		}

		public ICollection<IGpoLinksTarget> GetInheritedLinksTargets(IGpoLinksTarget current)
		{
			// Environments inherit no GPO link targets; a new empty collection is returned on each
			// call.
			return new System.Collections.ObjectModel.Collection<IGpoLinksTarget>();
		}

		#endregion

		#endregion Methods

		#region Component Designer generated code

		protected override void Dispose(bool disposing)
		{
			// Only the designer container is disposed here; the menu items and the panel are not.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Update license, Remove and Rename start disabled; only Update license is re-enabled, by
		/// Menu_Popup, and Refresh is also reachable with F5.
		/// </summary>
		private void InitializeComponent()
		{
			this.Menu = new System.Windows.Forms.ContextMenu();
			this.menuItemUpdateLicense = new System.Windows.Forms.MenuItem();
			this.menuItem_AddDirectory = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItemRemoveEnvironment = new System.Windows.Forms.MenuItem();
			this.menuItemRenameEnvironment = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItemRefresh = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// Menu
			// 
			this.Menu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuItemUpdateLicense,
				this.menuItem_AddDirectory,
				this.menuItem5,
				this.menuItemRemoveEnvironment,
				this.menuItemRenameEnvironment,
				this.menuItem1,
				this.menuItemRefresh});
			this.Menu.Popup += new System.EventHandler(this.Menu_Popup);
			// 
			// menuItemUpdateLicense
			// 
			this.menuItemUpdateLicense.Enabled = false;
			this.menuItemUpdateLicense.Index = 0;
			this.menuItemUpdateLicense.Text = "Update - License...";
			this.menuItemUpdateLicense.Click += new System.EventHandler(this.MenuItemUpdateLicense_Click);
			// 
			// menuItem_AddDirectory
			// 
			this.menuItem_AddDirectory.Index = 1;
			this.menuItem_AddDirectory.Text = "#Add new directory";
			this.menuItem_AddDirectory.Click += new System.EventHandler(this.menuItem_AddDirectory_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 2;
			this.menuItem5.Text = "-";
			// 
			// menuItemRemoveEnvironment
			// 
			this.menuItemRemoveEnvironment.Enabled = false;
			this.menuItemRemoveEnvironment.Index = 3;
			this.menuItemRemoveEnvironment.Text = "Remove";
			// 
			// menuItemRenameEnvironment
			// 
			this.menuItemRenameEnvironment.Enabled = false;
			this.menuItemRenameEnvironment.Index = 4;
			this.menuItemRenameEnvironment.Text = "Rename";
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 5;
			this.menuItem1.Text = "-";
			// 
			// menuItemRefresh
			// 
			this.menuItemRefresh.Index = 6;
			this.menuItemRefresh.Shortcut = System.Windows.Forms.Shortcut.F5;
			this.menuItemRefresh.Text = "Refresh";
			this.menuItemRefresh.Click += new System.EventHandler(this.MenuItemRefresh_Click);
			// 
			// EnvironmentController
			// 
			this.Name = "EnvironmentController";
			this.Size = new System.Drawing.Size(150, 210);
			this.ResumeLayout(false);
		}

		#endregion Component Designer generated code
	}
}
