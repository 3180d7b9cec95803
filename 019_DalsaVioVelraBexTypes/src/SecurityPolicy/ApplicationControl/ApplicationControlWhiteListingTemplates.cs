/*
 * Stores per-operating-system enable flags for whitelisting templates, plus two lists per target:
 * path/index pairs and temporary paths. Callers fill the lists through SetPathCertificatesIndexes
 * and SetTemporaryPaths, using EWhiteListingTarget names as keys. Output writes the seven flags as
 * attributes, then the temporary paths, then the path/index pairs. Both writers keep only targets
 * that IsTemplateEnabled accepts from the flags, and only paths that pass IsValidDalsavioPath. The
 * flags are auto-properties with no initializer, so they start at the default value of
 * EEnabledDisabledSetting.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.ComponentModel;
using DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl
{
	/// <summary>
	/// Application::Behavior::whitelisting templates
	/// </summary>
	public class ApplicationControlWhiteListingTemplates : XmlGenerable
	{
		#region properties

		/// <summary>
		/// When ApplicationControlBehavior.UpdateBrowsableAttrib is asked about this class, it
		/// shows these items only when the default rules behavior is ForbidExecution; Rank 1 to 7
		/// orders the seven flags.
		/// </summary>
		[EnumDisplayControlAttribute(new [] { "generic_notification_enabled", "generic_notification_disabled" }, typeof(EnumDisplayControl), true, false, false, false)]
		[LocalizableEnumTypeConverter(new [] { "Enabled", "Disabled" }, typeof (EEnabledDisabledSetting))]
		[LocalizableName("__g_os_windows_xp__")]
		[DynamicBrowsable(DynamicBrowsableAttribute.eItemState.ItemBrowsableDiff)]
		[Rank(1)]
		public EEnabledDisabledSetting WindowsXP { get; set; }

		[EnumDisplayControlAttribute(new [] { "generic_notification_enabled", "generic_notification_disabled" }, typeof(EnumDisplayControl), true, false, false, false)]
		[LocalizableEnumTypeConverter(new [] { "Enabled", "Disabled" }, typeof (EEnabledDisabledSetting))]
		[LocalizableName("__g_os_windows_7__")]
		[DynamicBrowsable(DynamicBrowsableAttribute.eItemState.ItemBrowsableDiff)]
		[Rank(2)]
		public EEnabledDisabledSetting Windows7 { get; set; }

		[EnumDisplayControlAttribute(new [] { "generic_notification_enabled", "generic_notification_disabled" }, typeof(EnumDisplayControl), true, false, false, false)]
		[LocalizableEnumTypeConverter(new [] { "Enabled", "Disabled" }, typeof (EEnabledDisabledSetting))]
		[LocalizableName("__g_os_windows_8__")]
		[DynamicBrowsable(DynamicBrowsableAttribute.eItemState.ItemBrowsableDiff)]
		[Rank(3)]
		public EEnabledDisabledSetting Windows8 { get; set; }

		[EnumDisplayControlAttribute(new [] { "generic_notification_enabled", "generic_notification_disabled" }, typeof(EnumDisplayControl), true, false, false, false)]
		[LocalizableEnumTypeConverter(new[] { "Enabled", "Disabled" }, typeof(EEnabledDisabledSetting))]
		[LocalizableName("__g_os_windows_10__")]
		[DynamicBrowsable(DynamicBrowsableAttribute.eItemState.ItemBrowsableDiff)]
		[Rank(4)]
		public EEnabledDisabledSetting Windows10 { get; set; }

		[EnumDisplayControlAttribute(new [] { "generic_notification_enabled", "generic_notification_disabled" }, typeof(EnumDisplayControl), true, false, false, false)]
		[LocalizableEnumTypeConverter(new [] { "Enabled", "Disabled" }, typeof (EEnabledDisabledSetting))]
		[LocalizableName("__g_os_windows_server_2k3__")]
		[DynamicBrowsable(DynamicBrowsableAttribute.eItemState.ItemBrowsableDiff)]
		[Rank(5)]
		public EEnabledDisabledSetting WindowsServer2003 { get; set; }

		[EnumDisplayControlAttribute(new [] { "generic_notification_enabled", "generic_notification_disabled" }, typeof(EnumDisplayControl), true, false, false, false)]
		[LocalizableEnumTypeConverter(new [] { "Enabled", "Disabled" }, typeof (EEnabledDisabledSetting))]
		[LocalizableName("__g_os_windows_server_2k8__")]
		[DynamicBrowsable(DynamicBrowsableAttribute.eItemState.ItemBrowsableDiff)]
		[Rank(6)]
		public EEnabledDisabledSetting WindowsServer2008 { get; set; }

		[EnumDisplayControlAttribute(new [] { "generic_notification_enabled", "generic_notification_disabled" }, typeof(EnumDisplayControl), true, false, false, false)]
		[LocalizableEnumTypeConverter(new [] { "Enabled", "Disabled" }, typeof (EEnabledDisabledSetting))]
		[LocalizableName("__g_os_windows_server_2k12__")]
		[DynamicBrowsable(DynamicBrowsableAttribute.eItemState.ItemBrowsableDiff)]
		[Rank(7)]
		public EEnabledDisabledSetting WindowsServer2012 { get; set; }

		[SuppressMessage ("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
		public void SetPathCertificatesIndexes(String template, IEnumerable<KeyValuePair<String, long>> pathAndCertificates)
		{
			// A null, empty or blank template name, or a null sequence, does nothing.
			if (String.IsNullOrWhiteSpace(template) || pathAndCertificates == null)
			{
				return;
			}
			// Only keys created in the constructor are accepted, so no new key is ever added. The
			// name must match an EWhiteListingTarget member as ToString gives it: WIN7 works,
			// while Windows7 is ignored without notice.
			if (whiteListPathCertificatesIndexes.ContainsKey(template))
			{
				// The sequence is copied into a new list that replaces the old one. An empty
				// sequence therefore clears the target, and later changes to the caller's
				// collection do not show up here.
				whiteListPathCertificatesIndexes[template] = new List<KeyValuePair<String, long>>(pathAndCertificates);
			}
		}
		/// <summary>
		/// Maps a target name to path/index pairs; each pair's key is a path, possibly blank, and
		/// its value is the index written with it.
		/// </summary>
		private Dictionary<String, List<KeyValuePair<String, long>>> whiteListPathCertificatesIndexes;

		public void SetTemporaryPaths(String template, IEnumerable<String> paths)
		{
			if (String.IsNullOrWhiteSpace(template) || paths == null)
			{
				return;
			}
			// Same rules as SetPathCertificatesIndexes: unknown names are ignored, and the stored
			// list is replaced by a copy.
			if (whiteListTemporaryPaths.ContainsKey(template))
			{
				whiteListTemporaryPaths[template] = new List<String>(paths);
			}
		}
		private Dictionary<String, List<String>> whiteListTemporaryPaths;

		#endregion properties

		#region constructor

		/// <summary>
		/// Both dictionaries get one empty list per target, including VELRABEX, so the setters can
		/// find each key and the writers never see a missing list.
		/// </summary>
		public ApplicationControlWhiteListingTemplates()
		{
			// Keys are the EWhiteListingTarget names, the same strings that IsTemplateEnabled
			// parses back.
			whiteListPathCertificatesIndexes = new Dictionary<String, List<KeyValuePair<String, long>>>();
			whiteListPathCertificatesIndexes.Add(EWhiteListingTarget.WINXP.ToString(), new List<KeyValuePair<String, long>>());
			whiteListPathCertificatesIndexes.Add(EWhiteListingTarget.WIN7.ToString(), new List<KeyValuePair<String, long>>());
			whiteListPathCertificatesIndexes.Add(EWhiteListingTarget.WIN8.ToString(), new List<KeyValuePair<String, long>>());
			whiteListPathCertificatesIndexes.Add(EWhiteListingTarget.WIN10.ToString(), new List<KeyValuePair<String, long>>());
			whiteListPathCertificatesIndexes.Add(EWhiteListingTarget.WIN2K3.ToString(), new List<KeyValuePair<String, long>>());
			whiteListPathCertificatesIndexes.Add(EWhiteListingTarget.WIN2K8.ToString(), new List<KeyValuePair<String, long>>());
			whiteListPathCertificatesIndexes.Add(EWhiteListingTarget.WIN2K12.ToString(), new List<KeyValuePair<String, long>>());
			whiteListPathCertificatesIndexes.Add(EWhiteListingTarget.VELRABEX.ToString(), new List<KeyValuePair<String, long>>());

			whiteListTemporaryPaths = new Dictionary<string, List<String>>();
			whiteListTemporaryPaths.Add(EWhiteListingTarget.WINXP.ToString(), new List<String>());
			whiteListTemporaryPaths.Add(EWhiteListingTarget.WIN7.ToString(), new List<String>());
			whiteListTemporaryPaths.Add(EWhiteListingTarget.WIN8.ToString(), new List<String>());
			whiteListTemporaryPaths.Add(EWhiteListingTarget.WIN10.ToString(), new List<String>());
			whiteListTemporaryPaths.Add(EWhiteListingTarget.WIN2K3.ToString(), new List<String>());
			whiteListTemporaryPaths.Add(EWhiteListingTarget.WIN2K8.ToString(), new List<String>());
			whiteListTemporaryPaths.Add(EWhiteListingTarget.WIN2K12.ToString(), new List<String>());
			whiteListTemporaryPaths.Add(EWhiteListingTarget.VELRABEX.ToString(), new List<String>());
		}

		#endregion constructor

		#region XmlGenerable overrides

		#region input

		#endregion input

		#region output

		/// <summary>
		/// Maps a dictionary key back to its per-OS setting. A name that does not parse yields
		/// false, and VELRABEX has no setting and is always enabled.
		/// </summary>
		private bool IsTemplateEnabled(String name)
		{
			EWhiteListingTarget target;
			// This overload of Enum.TryParse is case-sensitive, so win7 fails and yields false;
			// the constructor's keys come from ToString and always parse.
			if (!Enum.TryParse(name, out target))
			{
				return false;
			}
			// For example, key WIN10 with Windows10 set to Disabled returns false, so both writers
			// skip every WIN10 entry.
			switch (target)
			{
				case EWhiteListingTarget.WINXP:
					return WindowsXP == EEnabledDisabledSetting.Enabled;

				case EWhiteListingTarget.WIN7:
					return Windows7 == EEnabledDisabledSetting.Enabled;

				case EWhiteListingTarget.WIN8:
					return Windows8 == EEnabledDisabledSetting.Enabled;

				case EWhiteListingTarget.WIN10:
					return Windows10 == EEnabledDisabledSetting.Enabled;

				case EWhiteListingTarget.WIN2K3:
					return WindowsServer2003 == EEnabledDisabledSetting.Enabled;

				case EWhiteListingTarget.WIN2K8:
					return WindowsServer2008 == EEnabledDisabledSetting.Enabled;

				case EWhiteListingTarget.WIN2K12:
					return WindowsServer2012 == EEnabledDisabledSetting.Enabled;

				case EWhiteListingTarget.VELRABEX:
					return true;
				
				default:
					return false;
			}
		}

		/// <summary>
		/// Builds one collection across all enabled targets and writes it once. A pair whose path
		/// is null or blank skips validation and is still added with its index. A non-blank path is
		/// dropped unless IsValidDalsavioPath accepts it with the Full path type.
		/// </summary>
		private void WritePathCertsToXml(XmlTextWriter w)
		{
			// using a dedicated collection do write data with no wildcards/environment vars
			var info = new WhiteListingPathCertInformationCollection();

			// fill it
			foreach (var wl in whiteListPathCertificatesIndexes)
			{
				// if the os is not in the filter, skip
				if (IsTemplateEnabled(wl.Key))
				{
					foreach (var pc in wl.Value)
					{
						if (!String.IsNullOrWhiteSpace(pc.Key))
						{
							if (!SystemUtils.IsValidDalsavioPath(pc.Key, SystemUtils.DalsavioWildcardPathType.Full, null, true))
							{
								continue;
							}
						}

						// Each entry records the target name, the path and its index: target WIN7
						// with index 12 gives one entry carrying WIN7, the path and 12.
						info.Add(wl.Key, pc.Key, pc.Value);
					}
				}
			}

			// and write it
			XmlUtils.WriteCollectionToXml(info, w);
		}

		/// <summary>
		/// Builds one collection of target name and path over all enabled targets and writes it
		/// once. VELRABEX paths are kept whenever valid, because IsTemplateEnabled accepts that
		/// target without any flag.
		/// </summary>
		private void WriteTemporaryPathsToXml(XmlTextWriter w)
		{
			// using a dedicated collection do write data with no wildcards/environment vars
			var info = new WhiteListingTemporaryPathInformationCollection();
			foreach (var wl in whiteListTemporaryPaths)
			{
				// if the os is not in the filter, skip
				if (IsTemplateEnabled(wl.Key))
				{
					// Unlike the certificate writer, a blank temporary path is added only if
					// IsValidDalsavioPath accepts it.
					foreach (var p in wl.Value)
					{
						if (SystemUtils.IsValidDalsavioPath(p, SystemUtils.DalsavioWildcardPathType.Full, null, true))
						{
							info.Add(wl.Key, p);
						}
					}
				}
			}
			// and write it
			XmlUtils.WriteCollectionToXml(info, w);
		}

		/// <summary>
		/// The seven flag attributes are written before the two collections, since an XmlTextWriter
		/// accepts attributes on an element only before its content; temporary paths then come
		/// ahead of the path/index entries.
		/// </summary>
		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			XmlUtils.WriteAttribute(this, "WindowsXP", WindowsXP, w);
			XmlUtils.WriteAttribute(this, "Windows7", Windows7, w);
			XmlUtils.WriteAttribute(this, "Windows8", Windows8, w);
			XmlUtils.WriteAttribute(this, "Windows10", Windows10, w);
			XmlUtils.WriteAttribute(this, "WindowsServer2003", WindowsServer2003, w);
			XmlUtils.WriteAttribute(this, "WindowsServer2008", WindowsServer2008, w);
			XmlUtils.WriteAttribute(this, "WindowsServer2012", WindowsServer2012, w);

			WriteTemporaryPathsToXml(w);
			WritePathCertsToXml(w);
		}

		#endregion output

		#endregion XmlGenerable overrides
	}
}
