/*
 * Builds the device enrollment plugin. Create reads LDAP and filter settings from the console
 * database and obtains a DirectoryDao in one of three ways: by reusing the console's shared
 * directory connection, by locating the current domain's controller, or by opening one to a
 * configured server. It then wires that DAO with the detection, enrollment and file DAOs into a
 * DeviceEnrollmentSrv, which backs the main panel. Any failure leaves MainPanel null.
 */
using System;
using System.Data;
using System.DirectoryServices.ActiveDirectory;
using System.IO;
using System.Net;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DalsaVio.VelraBex.Directory.Data;
using DalsaVio.VelraBex.Interfaces;
using DalsaVio.VelraBex.Plugins._9_DeviceEnrollment;
using DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Data.Impl;
using DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Services.Impl;
using DalsaVio.VelraBex.Types.AgentConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex._Utils;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio._Utils;
using System.DirectoryServices.Protocols;

namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	/// Defines the device enrollment command panel of VelraBex Console
	/// </summary>
	public sealed class DeviceEnrollmentCommandPanel : VelraBexPlugin
	{
		/// <summary>
		/// Holds either Core.Instance.DirectoryConnection or a DAO this plugin opened; Destroy
		/// tells the two apart by reference.
		/// </summary>
		private DirectoryDao _directoryUserDao;
		
		/// <summary>
		/// Constructor
		/// Initializes the plugin
		/// </summary>
		public DeviceEnrollmentCommandPanel()
		{
			InitializeComponent();
		}

		///<summary>
		/// Initializes the plugin description, image, rank and category
		/// </summary>
		void InitializeComponent()
		{
			ResourceManager resources = new ResourceManager(typeof(DeviceEnrollmentCommandPanel));
			this.PluginDescription = Messages.GetString("Device Enrollment");
			this.Image = Shared.device_enrolment;
			this.LoadingRank = 16;
			this.PluginCategory = Messages.GetString("device");
		}

		/// <summary>
		/// create the main panel of the plugin
		/// </summary>
		public override void Create ()
		{
			try
			{
				DeviceEnrollmentDao deviceEnrollmentDao = new DeviceEnrollmentDao {DatabaseClient = Core.Instance.DatabaseConnection};
				// Cleared so that each Create starts without a directory DAO from an earlier call.
				_directoryUserDao = null;
				
				try
				{
					string guidAttribute = GetConfigurationProperty("enrollment-ldapGuidAttribute") ?? "objectguid";
					string baseDN = GetConfigurationProperty("enrollment-ldapBaseDN");
					
					string server = GetConfigurationProperty("enrollment-ldapServer");
					// With no configured server, the console's shared connection is reused if it
					// is a DirectoryDao. Otherwise the server and base DN are derived from the
					// current domain.
					if (String.IsNullOrEmpty(server))
					{
                        _directoryUserDao = Core.Instance.DirectoryConnection as DirectoryDao;
                        if (_directoryUserDao == null)
                        {
                            string ldapPath = Domain.GetCurrentDomain().FindDomainController().GetDirectorySearcher().FindOne().Path;
                            int index = ldapPath.IndexOf('/', "LDAP://".Length + 1);
                            if (index < 0)
                            {
                                server = ldapPath.Substring("LDAP://".Length);
                            }
                            else
                            {
                                server = ldapPath.Substring("LDAP://".Length, index - "LDAP://".Length);
                            }
                            if (String.IsNullOrEmpty(baseDN))
                            {
                                // A path with no slash after the host yields an empty base DN.
                                baseDN = index < 0 ? "" : ldapPath.Substring(index + 1);
                            }
                        }
					}
					// A DAO is opened here only when no shared connection was taken. The auth type
					// defaults to Negotiate.
					if (_directoryUserDao == null)
					{
						string authTypeString = GetConfigurationProperty("enrollment-ldapAuthType") ?? "Negotiate";
						string username = GetConfigurationProperty("enrollment-ldapUser");
						string password = GetConfigurationProperty("enrollment-ldapPwd");

						// Enum.Parse throws on a name that is not an AuthType member, and that
						// exception goes through the catch below.
						AuthType authType = (AuthType)Enum.Parse(typeof(AuthType), authTypeString);
						// Without a configured user, no credential object is passed.
						NetworkCredential networkCredential = String.IsNullOrEmpty(username) ? null : new NetworkCredential(username, password);
						_directoryUserDao = new DirectoryDao(server, networkCredential, authType);
						// The base DN is null only when a server is configured and no base DN is;
						// in that case SetFirstBaseDN is skipped.
						if (baseDN != null)
						{
							_directoryUserDao.SetFirstBaseDN(baseDN);
						}
					}

					// The filters and GUID attribute are set on whichever DAO was chosen,
					// including the shared console connection. Each falls back to its literal
					// default when the lookup returns null.
					_directoryUserDao.UserFilter = GetConfigurationProperty("enrollment-ldapUserFilter") ?? "(&(!(useraccountcontrol:1.2.840.113556.1.4.803:=2))(objectcategory=person))";
					_directoryUserDao.AutoCompleteFilter = GetConfigurationProperty("enrollment-ldapAutoCompleteFilter") ?? "(cn={0}*)";
					_directoryUserDao.SearchUserFilter = GetConfigurationProperty("enrollment-ldapSearchUserFilter") ?? "(|(cn={0})(displayname={0})(mail={0})(dNSHostName={0})(SAmAccountName={0}))";
					_directoryUserDao.SearchDepartmentFilter = GetConfigurationProperty("enrollment-ldapSearchDepartmentFilter") ?? "(|(ou={0})(department={0})(l={0}))";
					_directoryUserDao.GuidAttribute = guidAttribute;
				}
				catch (Exception ex)
				{
					// The error is reported to the user and rethrown. The outer catch then logs it
					// again and sets MainPanel to null without building the service.
					Logger.Instance.LogUserMessage(Messages.GetString("__g_msg_enroll_initialisationerror") + Messages.GetString(ex.Message),  eMessageSeverity.Error);
					throw;
				}
				DeviceDetectionDao deviceDetectionDao = new DeviceDetectionDao();
				EnrollmentFileDao enrollmentFileDao = new EnrollmentFileDao
				                                      {
					                                      DeviceDetectionDao = deviceDetectionDao,
					                                      OrganizationGuid = SKAgent.OrganizationGuid
				                                      };

				// The same DeviceDetectionDao instance is shared by the file DAO and the service.
				DeviceEnrollmentSrv deviceEnrollService = new DeviceEnrollmentSrv(deviceDetectionDao, _directoryUserDao, deviceEnrollmentDao, enrollmentFileDao);
				
                this.MainPanel = new DeviceEnrollmentMainPanel(deviceEnrollService);
				
				base.Create ();
			}
			catch (Exception ex)
			{
				this.MainPanel = null;
				Logger.Instance.ShowException(ex, Logger.eLogMode.Both);
			}
		}

		public override void Destroy()
		{
			if(_directoryUserDao != null && !ReferenceEquals(_directoryUserDao, Core.Instance.DirectoryConnection))
			{
				// The DAO can be the console's shared directory connection, which is left open
				// here.
				_directoryUserDao.Dispose();
			}
			base.Destroy();
		}
		
		string GetConfigurationProperty(string propertyName)
		{
			// Every enrollment setting is read through this helper from the console database
			// connection.
			return StoredProcedures.GetProperty(Core.Instance.DatabaseConnection, propertyName);
		}
		
		/// <summary>
		/// Defines the permission required to access this plugins
		/// </summary>
		public override EPermission[] PermissionRequired
		{
			get { return new[] { EPermission.DeviceEnrollment }; }
		}
	}

}
