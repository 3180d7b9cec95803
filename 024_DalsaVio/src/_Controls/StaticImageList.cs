/*
 * Keeps one process-wide set of bitmaps and animations that every StaticImageList instance
 * exposes. The first instance loads each image by its resource name into a static collection, at
 * the slot equal to its eImages value, and loads two animations into a static table. Later
 * instances skip loading and only point Images at the shared collection. Both enums carry many
 * alias names that share one value, so any alias reaches the same slot or entry.
 * ImageIndexAttribute tags members with an eImages value, and SettingWindowStateEventArgs carries
 * an up/down state.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using DalsaVio._Controls;
using DalsaVio._Types;
using DalsaVio._Utils;


namespace DalsaVio._Controls
{

	/// <summary>
	/// Shows the standard ImageList icon for this component in the designer toolbox.
	/// </summary>
	[ToolboxBitmap(typeof(ImageList))]
	public sealed class StaticImageList : ImageListEx
	{
		//-----------------------------------------------------------------------------------------------------
		public static bool _init = false;
		/// <summary>
		/// Set by designer code of the editors; the images are the shared ones whatever the values.
		/// </summary>
		public int ImageIndex { get; set; }
		public Size ImageSize { get; set; }
		/// <summary>
		/// Static, so every instance sees the same bitmaps; an image's slot is its integer enum
		/// value, for example check_grey_4 at 0 and setting_level_high at 16.
		/// </summary>
		public static BitmapExCollection _Images = new BitmapExCollection();
		/// <summary>
		/// Keyed by boxed eAnimations values. Because Rotate equals Connect, a lookup with
		/// eAnimations.Rotate finds the Connect entry. Hashtable gives null for a key never stored.
		/// </summary>
		public static System.Collections.Hashtable _Animations = new System.Collections.Hashtable();
		//-----------------------------------------------------------------------------------------------------
		public enum eAnimations 
		{
			/// <summary>
			/// Connect is 0 and FromInternet is 1; every alias below resolves to one of these two
			/// values.
			/// </summary>
			Connect,
			FromInternet,
			// the names callers use; only the two animations above are loaded
			John_Travolta = Connect, LOAD = Connect, loading = Connect, THREECYCLE = Connect, BLUECUBES = Connect,
			Rotate = Connect, ePoints = Connect, Search = FromInternet
		}
		//-----------------------------------------------------------------------------------------------------
		public enum eImages
		{
			/// <summary>
			/// -1 is outside any slot index; nothing loads it, and Empty is an alias of it.
			/// </summary>
			None = -1,
			check_grey_4,
			check_red_0,
			check_green_1,
			warning_1,
			arrow_right_blue_1,
			arrow_left_blue_1,
			network_and_system_0,
			system_0,
			network_0,
			normalrule,
			negaterule,
			negaterule_and_normalrule,
			Information_1,
			Error_0,
			setting_level_low,
			/// <summary>
			/// The explicit 16 leaves 15 with no name, and setting_level_critical continues at 17.
			/// </summary>
			setting_level_high = 16,
			setting_level_critical,
			/// <summary>
			/// Setting 19 leaves 18 unnamed; later members count up from here, rank_0 being 20 and
			/// toolbar_add 21.
			/// </summary>
			network_card = 19,
			rank_0,
			toolbar_add,
			toolbar_remove,
			toolbar_check,
			toolbar_save,
			toolbar_up,
			toolbar_down,
			group_1,
			group_2,
			computer,
			laptop,
			time,
			lock_gold,
			database,
			syslog,
			database_connected,
			database_disconnected,
			settings,
			toolbar_graph,
			DalsaVio,
			toolbar_createDB,
			toolbar_resetDB,
			toolbar_uninstallDB,
			toolbar_connectDB,
			toolbar_disconnectDB,
			plus_0,
			plus_1,
			plus_2,
			minus_0,
			minus_1,
			minus_2,
			unknown,
			toolbar_new_service,
			protocol,
			checkbox,
			checkbox_checked,
			checkbox_hover,
			checkbox_hoverchecked,
			switchimage,
			comunity,
			group_4,
			group_4_big,
			computer_big,
			computer_big_1,
			laptop_big,
			configuration_big_hover,
			acrobat,
			activesync,
			apache,
			cmd,
			excel,
			explorer,
			explorer2,
			firefox,
			flashfxp,
			flashget,
			frontpg,
			hh,
			iexplore,
			infopath,
			lotus,
			mozilla,
			msaccess,
			msimn,
			msn,
			mspub,
			nero,
			notepad,
			onenote,
			outlook,
			palm,
			powerpnt,
			powerpoint,
			publisher,
			quicktime,
			sunbird,
			thunderbird,
			visio,
			wab,
			winhelp,
			winproj,
			winrar,
			winword,
			wordpad,
			unknown_application,
			installation,
			removable_media,
			camembert_1,
			active_directory,
			service,
			refresh,
			stickbutton_on,
			stickbutton_off,
			graph,
			stats,
			firewall,
			firewall_network,
			firewall_system,
			ini,
			binnary,
			register,
			message,
			Shadow_Horizontal,
			Shadow,
			RightArrow,
			LeftArrow,
			process,
			brushedmetal,
			bmetal,
			bmetal1,
			debug,
			debug1,
			perms,
			crown,
			runtime,
			ftp,
			http,
			master,
			slave,
			france,
			us,
			ru,
			england,
			p2p,
			mail,
			trusted_application,
			dll,
			keylogging,
			arrow_both_blue_1,
			environment_1,
			u_environment,
			a_environment,
			shield16,
			adhoc,
			allow_removable_media,
			allow_software,
			com_autoswitch,
			com_wpa2,
			com_wpapsk,
			com_open,
			com_shared,
			com_unknow,
			com_wpa,
			com_wpa2psk,
			com_wpaone,
			cpu_control,
			drop_fragmented_header,
			elevation_privilege,
			ethernet,
			icmp,
			ipv4,
			key_logger,
			reboot_protection,
			silent_on_scan,
			stateful,
			tcp,
			udp,
			wifi,
			overflow,
			extension,
			babel,
			unassignednetworks,
			assignednetworks,
			network2,
			check,
			close,
			import,
			undo,
			policies,
			policies2,
			expand,
			shrink,
			agents,
			working,
			appcode,
			barcode,
			config2,
			fullscreen,
			groupup,
			task,
			protectdoc,
			protectreg,
			device,
			accept,
			name,
			register2,
			protectreg2,
			sort,
			order,
			events,
			outted,
			pc_config,
			app_dos,
			file_script3,
			file_structure,
			db,
			checkbox_disabled,
			db_outted,
			db_locked,
			db_none,
			fillup,
			filldown,
			agent_on,
			agent_off,
			env_and_lock,
			hotspot,
			pc_cipher,
			extension_cipher,
			folder_cipher,
			option_ok,
			option_ko,
			config,
			audit0,
			audit1,
			audit2,
			audit3,
			pc_protect,
			user_protect,
			antivirus,
			forbidden_ext,
			burn,
			atom,
			setting_level_advanced,
			certificate,
			ask,
			arrow_down,
			arrow_up,
			realtime,
			ssmon,
			gpo,
			plugin_bloom,
			plugin_tradeshield,
			check_blue,
			toggle_show,
			toggle_hide,
			identifier,
			toolbar_right,
			setting_level_disabled,
			audit4,
			// the names callers use, onto the images above
			Allowed = check_green_1, Denied = check_red_0, LIST_NOTCHECKED = checkbox, LIST_CHECKED = checkbox_checked, Enabled = option_ok, Disabled = option_ko,
			ImgListRedCross = check_red_0, ImgListGreenCheck = check_green_1, DRMUnprotected = option_ko, DRMProtected = protectdoc, Shield_right_Component = shield16,
			Shield_Wrong_Component = check_red_0, OnOff = switchimage, Off = option_ko, Deny = check_red_0, Ok = check_green_1, UNCHECKEDCHECKBOX = checkbox, RedCircle = check_red_0,
			OrangeCircle = warning_1, NOk = check_red_0, CHECKEDCHECKBOX = checkbox_checked, BlackCircle = check_grey_4, valid = check_green_1, invalid = check_red_0,
			StatusInformation = Information_1, Low = setting_level_low, High = setting_level_high, GreenCircle = check_green_1, GrayCircle = check_grey_4,
			Critical = setting_level_critical, ActionBtnNo = check_red_0, iePCUnselected = computer, ieMethodRemove = toolbar_remove, ieAutomatic = refresh, Tick = check_green_1,
			ENABLED = option_ok, DISABLED = option_ko, ActionBtnYes = check_green_1, checkmark_allcolors_24_inactive = check_grey_4, checkmark_16x16_32 = check_green_1,
			ImageList_2 = check_green_1, ImageList_0 = check_grey_4, ForbiddenSymbolRed = forbidden_ext, radio_18 = checkbox_checked, radio_06 = checkbox, action_lock = lock_gold,
			/// <summary>
			/// Empty takes None's value -1, so it marks no image.
			/// </summary>
			SRX = DalsaVio, MASTER = master, EnabledButton = option_ok, Empty = None, DisabledButton = option_ko, DeviceMonitoringDeactivated = option_ko,
			DeviceMonitoringConnection = device, tokey = certificate, rule_drop = check_red_0, redcross = check_red_0, lock11 = lock_gold, list_bullets = order,
			img_SkyrecratelogogreySmall = check_grey_4, img_SkyrecratelogoSmall = DalsaVio, img_G_SkymasterListe = master, image_inactive = option_ko, image_active = option_ok,
			group = group_1, greenvalidation = check_green_1, correctIndex = check_green_1, checkbox_on = checkbox_checked, checkbox_off = checkbox,
			arrow_right = arrow_right_blue_1, arrow_left = arrow_left_blue_1, a_global_policy = policies, a_configuration = config, UserBlue1 = user_protect, USER_GROUP = group_2,
			ThirdPartyForbidden = check_red_0, ThirdPartyAllowed = check_green_1, Test = check_blue, Stateless = udp, Stateful = stateful, Settings_Menu = settings,
			ServerImageIndex = master, SOFTWARE_GROUP = group_4, RULE_OUT = outted, RULE_ENABLED_ALLOW = check_green_1, RULE_DISABLED_ALLOW = check_grey_4,
			KernelTrusted = check_green_1, KernelBlocked = check_red_0, ImgListVelraBex = DalsaVio, Except = negaterule, Error = Error_0, ENCRYPTION_UC_USER = user_protect,
			ENCRYPTION_UC_COMPUTER = pc_cipher, DirectionOut = arrow_right_blue_1, DirectionIn = arrow_left_blue_1, DeviceMonitoringWrite = toolbar_save,
			DeviceMonitoringRead = import, Computer2 = computer, Block = check_red_0, Batch = file_script3, Ask = ask, Administration = perms, ActionBtnBlock = check_red_0,
			AV = antivirus, ADDRESS_GROUP = network_0,
			ieObjectOthers = option_ok, ieObjectDisabled = option_ko, OK_sm = check_green_1, KO_sm = check_red_0, dot = order, Proxy = http, s_configuration = config,
			Enable = option_ok, Disable = option_ko, LocalConnection = network_card, ServerNetwork = network2, ADD = toolbar_add, REMOVE = toolbar_remove, FILE_OBJECT = file_structure,
			ImageList_31 = time, ImageList_12 = http,
			ACTION = task, ACTIVE = agent_on, INACTIVE = agent_off, ANTIVIRUS = antivirus, AuthenticationGateway = certificate, BATCH = file_script3,
			CONFIGURATION = config, Clouds_24 = network2, Computer = computer, FILE = file_structure, Function = appcode, Hostname = computer, INTERFACE = network_card,
			Key16x16 = certificate, Keyword = name, LOCK = lock_gold, List_Display_Type = order, MESSAGE = message, ModifAgent16x16 = agents, Network = network_0,
			PIC210 = unknown, PIC32 = unknown, POLICY = policies, PROCESS = process, SERVICE = service, SLEEP = time, StartProcess = runtime, TableIcon = db,
			TaskList24X24 = task, VELRABEX_ACTION_STACK = events, statusDown = arrow_down, statusUp = arrow_up,
			Export = toolbar_save, g_shared_copy = certificate,
			Action_Ok_24 = check_green_1, Action_Decline_24 = check_red_0,
			ICON_ADD = toolbar_add, ICON_REMOVE = toolbar_remove, ICON_FOLDER = active_directory, ICON_FOLDER_OPEN = active_directory, ICON_USER_SECONDARY = user_protect
		}
		//-----------------------------------------------------------------------------------------------------
		
		//-----------------------------------------------------------------------------------------------------
		/// <summary>
		/// The resource name of an image is the first name declared for its value; the aliases
		/// that follow share the value, so ToString could give any of them.
		/// </summary>
		private static string ResourceName(eImages file)
		{
			// Walks every public static field of the enum and returns the name of the first one
			// whose value matches. For Allowed, value 2, the walk stops at the first field holding
			// 2, check_green_1 when fields come in declaration order.
			foreach (System.Reflection.FieldInfo field in typeof(eImages).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
				if ((eImages)field.GetValue(null) == file)
					return field.Name;
			// Reached only for a value no field declares, for example (eImages)15, which gives
			// "15".
			return file.ToString();
		}

		private static void LoadBitmap(eImages file)
		{
			// An empty prefix means the bare resource name is used.
			LoadBitmap(string.Empty, file);
		}
		//-----------------------------------------------------------------------------------------------------
		private static void LoadBitmap(string pathdir, eImages file)
		{
			// The prefix and the resolved name go to Drawing.LoadBitmap as separate arguments.
			BitmapEx bmp = Drawing.LoadBitmap(pathdir, ResourceName(file));
			// When the lookup finds nothing, the slot is left untouched and no error is raised.
			if (bmp == null) return;
			// Slot index is the enum value, so warning_1 lands in slot 3 and network_card in slot
			// 19.
			_Images[(int)file] = bmp;
		}
		//-----------------------------------------------------------------------------------------------------
		public StaticImageList()
		{
			// Loading happens once per process; every later construction skips straight to the
			// Images assignment.
			if (_init == false)
			{
				#region Init Images
				
				// The flag is set before any load runs, so if one of the loads below throws, later
				// instances still skip loading.
				_init = true;
			
				// nameof yields the literal member name, so the animation lookups use "Connect"
				// and "FromInternet".
				_Animations[eAnimations.Connect] = Drawing.LoadAnimation(nameof(eAnimations.Connect));
				_Animations[eAnimations.FromInternet] = Drawing.LoadAnimation(nameof(eAnimations.FromInternet));
				
			
				

				// These images are looked up with the "applications." prefix, unlike most of the
				// rest.
				LoadBitmap("applications.", eImages.acrobat);
				LoadBitmap("applications.", eImages.activesync);
				LoadBitmap("applications.", eImages.apache);
				LoadBitmap("applications.", eImages.cmd);
				LoadBitmap("applications.", eImages.excel);
				LoadBitmap("applications.", eImages.explorer);
				LoadBitmap("applications.", eImages.explorer2);
				LoadBitmap("applications.", eImages.firefox);
				LoadBitmap("applications.", eImages.flashfxp);
				LoadBitmap("applications.", eImages.flashget);
				LoadBitmap("applications.", eImages.frontpg);
				LoadBitmap("applications.", eImages.hh);
				LoadBitmap("applications.", eImages.iexplore);
				LoadBitmap("applications.", eImages.infopath);
				LoadBitmap("applications.", eImages.lotus);
				LoadBitmap("applications.", eImages.mozilla);
				LoadBitmap("applications.", eImages.msaccess);
				LoadBitmap("applications.", eImages.msimn);
				LoadBitmap("applications.", eImages.msn);
				LoadBitmap("applications.", eImages.mspub);
				LoadBitmap("applications.", eImages.nero);
				LoadBitmap("applications.", eImages.notepad);
				LoadBitmap("applications.", eImages.onenote);
				LoadBitmap("applications.", eImages.outlook);
				LoadBitmap("applications.", eImages.palm);
				LoadBitmap("applications.", eImages.powerpnt);
				LoadBitmap("applications.", eImages.powerpoint);
				LoadBitmap("applications.", eImages.publisher);
				LoadBitmap("applications.", eImages.quicktime);
				LoadBitmap("applications.", eImages.sunbird);
				LoadBitmap("applications.", eImages.thunderbird);
				LoadBitmap("applications.", eImages.visio);
				LoadBitmap("applications.", eImages.wab);
				LoadBitmap("applications.", eImages.winhelp);
				LoadBitmap("applications.", eImages.winproj);
				LoadBitmap("applications.", eImages.winrar);
				LoadBitmap("applications.", eImages.winword);
				LoadBitmap("applications.", eImages.wordpad);
				
				// The tab control images use their own prefix.
				LoadBitmap("TabControl.", eImages.Shadow_Horizontal);
				LoadBitmap("TabControl.", eImages.Shadow);
				LoadBitmap("TabControl.", eImages.RightArrow);
				LoadBitmap("TabControl.", eImages.LeftArrow);
				
				
				
				
				
				
				// Each call writes only its own slot, so reordering these lines changes nothing,
				// except for a value loaded twice.
				LoadBitmap(eImages.check_grey_4);
				LoadBitmap(eImages.check_red_0);
				LoadBitmap(eImages.check_green_1);
				LoadBitmap(eImages.warning_1);
				LoadBitmap(eImages.check_blue);
				LoadBitmap(eImages.toggle_show);
				LoadBitmap(eImages.toggle_hide);
				LoadBitmap(eImages.identifier);
				LoadBitmap(eImages.arrow_right_blue_1);
				LoadBitmap(eImages.arrow_left_blue_1);
				LoadBitmap(eImages.network_and_system_0);
				LoadBitmap(eImages.system_0);
				LoadBitmap(eImages.network_0);
				LoadBitmap(eImages.normalrule);
				LoadBitmap(eImages.negaterule);
				LoadBitmap(eImages.negaterule_and_normalrule);
				LoadBitmap(eImages.Information_1);
				LoadBitmap(eImages.Error_0);
				LoadBitmap(eImages.network_card);
				LoadBitmap(eImages.rank_0);
				LoadBitmap(eImages.toolbar_add);
				LoadBitmap(eImages.toolbar_remove);
				LoadBitmap(eImages.toolbar_check);
				LoadBitmap(eImages.toolbar_save);
				LoadBitmap(eImages.toolbar_up);
				LoadBitmap(eImages.toolbar_down);
				LoadBitmap(eImages.toolbar_right);
				LoadBitmap(eImages.group_1);
				LoadBitmap(eImages.group_2);
				LoadBitmap(eImages.computer);
				LoadBitmap(eImages.laptop);
				LoadBitmap(eImages.time);
				LoadBitmap(eImages.lock_gold);
				// notepad was already loaded with the "applications." prefix. This unprefixed load
				// replaces it only when the unprefixed lookup returns a bitmap.
				LoadBitmap(eImages.notepad);
				LoadBitmap(eImages.database);
				LoadBitmap(eImages.syslog);
				LoadBitmap(eImages.database_connected);
				LoadBitmap(eImages.database_disconnected);
				LoadBitmap(eImages.settings);
				LoadBitmap(eImages.toolbar_graph);
				// ResourceName gives "DalsaVio" here, since the aliases SRX and ImgListVelraBex
				// share this value.
				LoadBitmap(eImages.DalsaVio);
				LoadBitmap(eImages.toolbar_createDB);
				LoadBitmap(eImages.toolbar_resetDB);
				LoadBitmap(eImages.toolbar_uninstallDB);
				LoadBitmap(eImages.toolbar_connectDB);
				LoadBitmap(eImages.toolbar_disconnectDB);
				LoadBitmap(eImages.plus_0);
				LoadBitmap(eImages.plus_1);
				LoadBitmap(eImages.plus_2);
				LoadBitmap(eImages.minus_0);
				LoadBitmap(eImages.minus_1);
				LoadBitmap(eImages.minus_2);
				LoadBitmap(eImages.unknown);
				LoadBitmap(eImages.toolbar_new_service);
				LoadBitmap(eImages.protocol);
				LoadBitmap(eImages.checkbox);
				LoadBitmap(eImages.checkbox_checked);
				LoadBitmap(eImages.checkbox_hover);
				LoadBitmap(eImages.checkbox_hoverchecked);
				LoadBitmap(eImages.switchimage);
				LoadBitmap(eImages.comunity);
				LoadBitmap(eImages.group_4);
				LoadBitmap(eImages.group_4_big);
				LoadBitmap(eImages.computer_big);
				LoadBitmap(eImages.computer_big_1);
				LoadBitmap(eImages.laptop_big);
				LoadBitmap(eImages.configuration_big_hover);
				
				LoadBitmap(eImages.unknown_application);
				LoadBitmap(eImages.installation);
				LoadBitmap(eImages.removable_media);
				LoadBitmap(eImages.camembert_1);
				LoadBitmap(eImages.active_directory);
				LoadBitmap(eImages.service);
				
				LoadBitmap(eImages.refresh);
				LoadBitmap(eImages.stickbutton_on);
				LoadBitmap(eImages.stickbutton_off);
				LoadBitmap(eImages.graph);
				LoadBitmap(eImages.stats);
				LoadBitmap(eImages.firewall);
				LoadBitmap(eImages.firewall_network);
				LoadBitmap(eImages.firewall_system);
				
				LoadBitmap(eImages.ini);
				LoadBitmap(eImages.binnary);
				LoadBitmap(eImages.register);
				
				LoadBitmap(eImages.message);
				LoadBitmap(eImages.process);
				
				LoadBitmap(eImages.brushedmetal);
				LoadBitmap(eImages.bmetal);
				LoadBitmap(eImages.bmetal1);
				
				LoadBitmap(eImages.debug);
				LoadBitmap(eImages.debug1);
				LoadBitmap(eImages.perms);
				LoadBitmap(eImages.crown);
				LoadBitmap(eImages.runtime);
				LoadBitmap(eImages.ftp);
				LoadBitmap(eImages.http);
				LoadBitmap(eImages.master);
				LoadBitmap(eImages.slave);
				
				LoadBitmap(eImages.france);
				LoadBitmap(eImages.us);
				LoadBitmap(eImages.ru);
				LoadBitmap(eImages.england);
				LoadBitmap(eImages.p2p);
				LoadBitmap(eImages.mail);
				LoadBitmap(eImages.trusted_application);
				LoadBitmap(eImages.dll);
				LoadBitmap(eImages.keylogging);
				LoadBitmap(eImages.arrow_both_blue_1);
				
				LoadBitmap(eImages.environment_1);
				LoadBitmap(eImages.u_environment);
				LoadBitmap(eImages.a_environment);
				LoadBitmap(eImages.shield16);
				LoadBitmap(eImages.adhoc);
				LoadBitmap(eImages.allow_removable_media);
				LoadBitmap(eImages.allow_software);
				LoadBitmap(eImages.com_autoswitch);
				LoadBitmap(eImages.com_wpa2);
				LoadBitmap(eImages.com_wpapsk);
				LoadBitmap(eImages.com_open);
				LoadBitmap(eImages.com_shared);
				LoadBitmap(eImages.com_unknow);
				LoadBitmap(eImages.com_wpa);
				LoadBitmap(eImages.com_wpa2psk);
				LoadBitmap(eImages.com_wpaone);
				LoadBitmap(eImages.cpu_control);
				LoadBitmap(eImages.drop_fragmented_header);
				LoadBitmap(eImages.elevation_privilege);
				LoadBitmap(eImages.ethernet);
				LoadBitmap(eImages.icmp);
				LoadBitmap(eImages.ipv4);
				LoadBitmap(eImages.key_logger);
				LoadBitmap(eImages.reboot_protection);
				LoadBitmap(eImages.silent_on_scan);
				LoadBitmap(eImages.stateful);
				LoadBitmap(eImages.tcp);
				LoadBitmap(eImages.udp);
				LoadBitmap(eImages.wifi);
				LoadBitmap(eImages.overflow);
				LoadBitmap(eImages.extension);
				LoadBitmap(eImages.babel);
				LoadBitmap(eImages.unassignednetworks);
				LoadBitmap(eImages.assignednetworks);
				LoadBitmap(eImages.network2);
				LoadBitmap(eImages.check);
				LoadBitmap(eImages.close);
				LoadBitmap(eImages.import);
				LoadBitmap(eImages.undo);
				LoadBitmap(eImages.policies);
				LoadBitmap(eImages.policies2);
				LoadBitmap(eImages.expand);
				LoadBitmap(eImages.shrink);
				LoadBitmap(eImages.agents);
				LoadBitmap(eImages.working);
				LoadBitmap(eImages.appcode);
				LoadBitmap(eImages.barcode);
				LoadBitmap(eImages.config2);
				LoadBitmap(eImages.fullscreen);
				LoadBitmap(eImages.groupup);
				LoadBitmap(eImages.task);
				LoadBitmap(eImages.protectdoc);
				LoadBitmap(eImages.protectreg);
				LoadBitmap(eImages.device);
				LoadBitmap(eImages.accept);
				LoadBitmap(eImages.name);
				LoadBitmap(eImages.register2);
				LoadBitmap(eImages.protectreg2);
				LoadBitmap(eImages.sort);
				LoadBitmap(eImages.fillup);
				LoadBitmap(eImages.events);
				LoadBitmap(eImages.outted);
				LoadBitmap(eImages.pc_config);
				LoadBitmap(eImages.app_dos);
				LoadBitmap(eImages.file_script3);
				LoadBitmap(eImages.file_structure);
				LoadBitmap(eImages.db);
				LoadBitmap(eImages.checkbox_disabled);
				LoadBitmap(eImages.db_locked);
				LoadBitmap(eImages.db_none);
				LoadBitmap(eImages.filldown);
				LoadBitmap(eImages.order);
				LoadBitmap(eImages.db_outted);
				LoadBitmap(eImages.agent_on);
				LoadBitmap(eImages.agent_off);
				LoadBitmap(eImages.env_and_lock);
				LoadBitmap(eImages.hotspot);
				LoadBitmap(eImages.pc_cipher);
				LoadBitmap(eImages.extension_cipher);
				LoadBitmap(eImages.folder_cipher);
				LoadBitmap(eImages.option_ok);
				LoadBitmap(eImages.option_ko);
				LoadBitmap(eImages.config);
				LoadBitmap(eImages.audit0);
				LoadBitmap(eImages.audit1);
				LoadBitmap(eImages.audit2);
				LoadBitmap(eImages.audit3);
				// audit4 is declared after setting_level_disabled, but loading it here is harmless
				// because its slot comes from its value, not from the call order.
				LoadBitmap(eImages.audit4);
				LoadBitmap(eImages.pc_protect);
				LoadBitmap(eImages.user_protect);
				LoadBitmap(eImages.antivirus);
				LoadBitmap(eImages.forbidden_ext);
				LoadBitmap(eImages.burn);
				LoadBitmap(eImages.atom);
				LoadBitmap(eImages.certificate);
				LoadBitmap(eImages.ask);
				LoadBitmap(eImages.arrow_down);
				LoadBitmap(eImages.arrow_up);
				LoadBitmap(eImages.realtime);
				LoadBitmap(eImages.ssmon);
				LoadBitmap(eImages.gpo);
				LoadBitmap(eImages.plugin_bloom);
				LoadBitmap(eImages.plugin_tradeshield);
				LoadBitmap(eImages.setting_level_disabled);
				// setting_level_low sits at 14 and high at 16; slot 15 has no name and stays
				// empty.
				LoadBitmap(eImages.setting_level_low);
				LoadBitmap(eImages.setting_level_high);
				// Critical is 17; slot 18 has no name, and network_card at 19 comes next.
				LoadBitmap(eImages.setting_level_critical);
				LoadBitmap(eImages.setting_level_advanced);
				

				#endregion 
			}
			// Runs for every instance, so each list exposes the single shared static collection.
			this.Images = _Images;
		}
		//-----------------------------------------------------------------------------------------------------
	}



	/// <summary>
	/// Carries an up/down state to event handlers.
	/// </summary>
	public sealed class SettingWindowStateEventArgs : EventArgs
	{
		/// <summary>
		/// The public field and the State property read and write the same value.
		/// </summary>
		public _Utils.eUpDown _State;
		public _Utils.eUpDown State { get { return _State; } set { _State = value; } }
		/// <summary>
		/// The state passed in is stored as given.
		/// </summary>
		public SettingWindowStateEventArgs(_Utils.eUpDown state) { _State = state; }
	}

	/// <summary>
	/// Attaches an eImages value to a member so code reading attributes can pick its image.
	/// </summary>
	public sealed class ImageIndexAttribute : Attribute
	{
		/// <summary>
		/// Set only by the constructors, so it cannot change after the attribute is built.
		/// </summary>
		public StaticImageList.eImages ImageIndex { get; private set; }
		public ImageIndexAttribute(StaticImageList.eImages imageIndex)
			: base()
		{
			this.ImageIndex = imageIndex;
		}
		/// <summary>
		/// The integer is cast without a check; a value with no declared name, such as 15, is kept
		/// as the raw number.
		/// </summary>
		public ImageIndexAttribute(int imageIndex) : this((StaticImageList.eImages)imageIndex) { }
	}
}
