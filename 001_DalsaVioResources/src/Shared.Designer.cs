namespace DalsaVio._Resources {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Shared {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Shared() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("testrestleg.Shared", typeof(Shared).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static System.Drawing.Bitmap device_control {
            get {
                return Resources.GetBitmap("device_control");
            }
        }
        
        public static System.Drawing.Bitmap device_device {
            get {
                return Resources.GetBitmap("device_device");
            }
        }
        
        public static System.Drawing.Bitmap device_enrolment {
            get {
                return Resources.GetBitmap("device_enrolment");
            }
        }
        
        public static System.Drawing.Bitmap environment_agent {
            get {
                return Resources.GetBitmap("environment_agent");
            }
        }
        
        public static System.Drawing.Bitmap environment_agent_group {
            get {
                return Resources.GetBitmap("environment_agent_group");
            }
        }
        
        public static System.Drawing.Bitmap environment_computer_agent {
            get {
                return Resources.GetBitmap("environment_computer_agent");
            }
        }
        
        public static System.Drawing.Bitmap environment_deploy {
            get {
                return Resources.GetBitmap("environment_deploy");
            }
        }
        
        public static System.Drawing.Bitmap environment_deploy_highlight {
            get {
                return Resources.GetBitmap("environment_deploy_highlight");
            }
        }
        
        public static System.Drawing.Bitmap environment_environment {
            get {
                return Resources.GetBitmap("environment_environment");
            }
        }
        
        public static System.Drawing.Bitmap environment_environment_server {
            get {
                return Resources.GetBitmap("environment_environment_server");
            }
        }
        
        public static System.Drawing.Bitmap environment_log_manager {
            get {
                return Resources.GetBitmap("environment_log_manager");
            }
        }
        
        public static System.Drawing.Bitmap environment_server {
            get {
                return Resources.GetBitmap("environment_server");
            }
        }
        
        public static System.Drawing.Bitmap environment_server_settings {
            get {
                return Resources.GetBitmap("environment_server_settings");
            }
        }
        
        public static System.Drawing.Bitmap environment_ses_servers {
            get {
                return Resources.GetBitmap("environment_ses_servers");
            }
        }
        
        public static System.Drawing.Bitmap generic_action_add {
            get {
                return Resources.GetBitmap("generic_action_add");
            }
        }
        
        public static System.Drawing.Bitmap generic_action_add_into {
            get {
                return Resources.GetBitmap("generic_action_add_into");
            }
        }
        
        public static System.Drawing.Bitmap generic_action_configuration {
            get {
                return Resources.GetBitmap("generic_action_configuration");
            }
        }
        
        public static System.Drawing.Bitmap generic_action_delete {
            get {
                return Resources.GetBitmap("generic_action_delete");
            }
        }
        
        public static System.Drawing.Bitmap generic_action_duplicate {
            get {
                return Resources.GetBitmap("generic_action_duplicate");
            }
        }
        
        public static System.Drawing.Bitmap generic_action_edit {
            get {
                return Resources.GetBitmap("generic_action_edit");
            }
        }
        
        public static System.Drawing.Bitmap generic_action_edit_ok {
            get {
                return Resources.GetBitmap("generic_action_edit_ok");
            }
        }
        
        public static System.Drawing.Bitmap generic_action_export {
            get {
                return Resources.GetBitmap("generic_action_export");
            }
        }
        
        public static System.Drawing.Bitmap generic_action_filter {
            get {
                return Resources.GetBitmap("generic_action_filter");
            }
        }
        
        public static System.Drawing.Bitmap generic_action_import {
            get {
                return Resources.GetBitmap("generic_action_import");
            }
        }
        
        public static System.Drawing.Bitmap generic_action_log_in {
            get {
                return Resources.GetBitmap("generic_action_log_in");
            }
        }
        
        public static System.Drawing.Bitmap generic_action_print {
            get {
                return Resources.GetBitmap("generic_action_print");
            }
        }
        
        public static System.Drawing.Bitmap generic_action_refresh {
            get {
                return Resources.GetBitmap("generic_action_refresh");
            }
        }
        
        public static System.Drawing.Bitmap generic_action_refresh_auto {
            get {
                return Resources.GetBitmap("generic_action_refresh_auto");
            }
        }
        
        public static System.Drawing.Bitmap generic_action_refresh_auto2 {
            get {
                return Resources.GetBitmap("generic_action_refresh_auto2");
            }
        }
        
        public static System.Drawing.Bitmap generic_action_rename {
            get {
                return Resources.GetBitmap("generic_action_rename");
            }
        }
        
        public static System.Drawing.Bitmap generic_action_review {
            get {
                return Resources.GetBitmap("generic_action_review");
            }
        }
        
        public static System.Drawing.Bitmap generic_action_save {
            get {
                return Resources.GetBitmap("generic_action_save");
            }
        }
        
        public static System.Drawing.Bitmap generic_action_search {
            get {
                return Resources.GetBitmap("generic_action_search");
            }
        }
        
        public static System.Drawing.Bitmap generic_action_search_menu {
            get {
                return Resources.GetBitmap("generic_action_search_menu");
            }
        }
        
        public static System.Drawing.Bitmap generic_action_settings {
            get {
                return Resources.GetBitmap("generic_action_settings");
            }
        }
        
        public static System.Drawing.Bitmap generic_action_system_settings {
            get {
                return Resources.GetBitmap("generic_action_system_settings");
            }
        }
        
        public static System.Drawing.Bitmap generic_action_undo {
            get {
                return Resources.GetBitmap("generic_action_undo");
            }
        }
        
        public static System.Drawing.Bitmap generic_data_database {
            get {
                return Resources.GetBitmap("generic_data_database");
            }
        }
        
        public static System.Drawing.Bitmap generic_data_database_syslog {
            get {
                return Resources.GetBitmap("generic_data_database_syslog");
            }
        }
        
        public static System.Drawing.Bitmap generic_data_file {
            get {
                return Resources.GetBitmap("generic_data_file");
            }
        }
        
        public static System.Drawing.Bitmap generic_data_file_log {
            get {
                return Resources.GetBitmap("generic_data_file_log");
            }
        }
        
        public static System.Drawing.Bitmap generic_data_folder {
            get {
                return Resources.GetBitmap("generic_data_folder");
            }
        }
        
        public static System.Drawing.Bitmap generic_navigation_arrow_beginning {
            get {
                return Resources.GetBitmap("generic_navigation_arrow_beginning");
            }
        }
        
        public static System.Drawing.Bitmap generic_navigation_arrow_down {
            get {
                return Resources.GetBitmap("generic_navigation_arrow_down");
            }
        }
        
        public static System.Drawing.Bitmap generic_navigation_arrow_end {
            get {
                return Resources.GetBitmap("generic_navigation_arrow_end");
            }
        }
        
        public static System.Drawing.Bitmap generic_navigation_arrow_left {
            get {
                return Resources.GetBitmap("generic_navigation_arrow_left");
            }
        }
        
        public static System.Drawing.Bitmap generic_navigation_arrow_right {
            get {
                return Resources.GetBitmap("generic_navigation_arrow_right");
            }
        }
        
        public static System.Drawing.Bitmap generic_navigation_arrow_up {
            get {
                return Resources.GetBitmap("generic_navigation_arrow_up");
            }
        }
        
        public static System.Drawing.Bitmap generic_navigation_collapse_cols {
            get {
                return Resources.GetBitmap("generic_navigation_collapse_cols");
            }
        }
        
        public static System.Drawing.Bitmap generic_navigation_date_range {
            get {
                return Resources.GetBitmap("generic_navigation_date_range");
            }
        }
        
        public static System.Drawing.Bitmap generic_navigation_empty_box {
            get {
                return Resources.GetBitmap("generic_navigation_empty_box");
            }
        }
        
        public static System.Drawing.Bitmap generic_navigation_expand_cols {
            get {
                return Resources.GetBitmap("generic_navigation_expand_cols");
            }
        }
        
        public static System.Drawing.Bitmap generic_navigation_help {
            get {
                return Resources.GetBitmap("generic_navigation_help");
            }
        }
        
        public static System.Drawing.Bitmap generic_navigation_loading {
            get {
                return Resources.GetBitmap("generic_navigation_loading");
            }
        }
        
        public static System.Drawing.Bitmap generic_navigation_more {
            get {
                return Resources.GetBitmap("generic_navigation_more");
            }
        }
        
        public static System.Drawing.Bitmap generic_navigation_sort_ascend {
            get {
                return Resources.GetBitmap("generic_navigation_sort_ascend");
            }
        }
        
        public static System.Drawing.Bitmap generic_navigation_sort_descend {
            get {
                return Resources.GetBitmap("generic_navigation_sort_descend");
            }
        }
        
        public static System.Drawing.Bitmap generic_navigation_spinner {
            get {
                return Resources.GetBitmap("generic_navigation_spinner");
            }
        }
        
        public static System.Drawing.Bitmap generic_navigation_tree_fold {
            get {
                return Resources.GetBitmap("generic_navigation_tree_fold");
            }
        }
        
        public static System.Drawing.Bitmap generic_navigation_tree_minus_o {
            get {
                return Resources.GetBitmap("generic_navigation_tree_minus_o");
            }
        }
        
        public static System.Drawing.Bitmap generic_navigation_tree_plus_o {
            get {
                return Resources.GetBitmap("generic_navigation_tree_plus_o");
            }
        }
        
        public static System.Drawing.Bitmap generic_navigation_tree_unfold {
            get {
                return Resources.GetBitmap("generic_navigation_tree_unfold");
            }
        }
        
        public static System.Drawing.Bitmap generic_navigation_triangle_down {
            get {
                return Resources.GetBitmap("generic_navigation_triangle_down");
            }
        }
        
        public static System.Drawing.Bitmap generic_navigation_triangle_left {
            get {
                return Resources.GetBitmap("generic_navigation_triangle_left");
            }
        }
        
        public static System.Drawing.Bitmap generic_navigation_triangle_right {
            get {
                return Resources.GetBitmap("generic_navigation_triangle_right");
            }
        }
        
        public static System.Drawing.Bitmap generic_navigation_triangle_up {
            get {
                return Resources.GetBitmap("generic_navigation_triangle_up");
            }
        }
        
        public static System.Drawing.Bitmap generic_navigation_window_float {
            get {
                return Resources.GetBitmap("generic_navigation_window_float");
            }
        }
        
        public static System.Drawing.Bitmap generic_navigation_window_maximize {
            get {
                return Resources.GetBitmap("generic_navigation_window_maximize");
            }
        }
        
        public static System.Drawing.Bitmap generic_network_ad {
            get {
                return Resources.GetBitmap("generic_network_ad");
            }
        }
        
        public static System.Drawing.Bitmap generic_network_address_IP {
            get {
                return Resources.GetBitmap("generic_network_address_IP");
            }
        }
        
        public static System.Drawing.Bitmap generic_network_address_MAC {
            get {
                return Resources.GetBitmap("generic_network_address_MAC");
            }
        }
        
        public static System.Drawing.Bitmap generic_network_admin {
            get {
                return Resources.GetBitmap("generic_network_admin");
            }
        }
        
        public static System.Drawing.Bitmap generic_network_ad_computer {
            get {
                return Resources.GetBitmap("generic_network_ad_computer");
            }
        }
        
        public static System.Drawing.Bitmap generic_network_ad_computer_group {
            get {
                return Resources.GetBitmap("generic_network_ad_computer_group");
            }
        }
        
        public static System.Drawing.Bitmap generic_network_ad_container {
            get {
                return Resources.GetBitmap("generic_network_ad_container");
            }
        }
        
        public static System.Drawing.Bitmap generic_network_ad_domain {
            get {
                return Resources.GetBitmap("generic_network_ad_domain");
            }
        }
        
        public static System.Drawing.Bitmap generic_network_ad_group {
            get {
                return Resources.GetBitmap("generic_network_ad_group");
            }
        }
        
        public static System.Drawing.Bitmap generic_network_ad_ou {
            get {
                return Resources.GetBitmap("generic_network_ad_ou");
            }
        }
        
        public static System.Drawing.Bitmap generic_network_ad_user {
            get {
                return Resources.GetBitmap("generic_network_ad_user");
            }
        }
        
        public static System.Drawing.Bitmap generic_network_file_web {
            get {
                return Resources.GetBitmap("generic_network_file_web");
            }
        }
        
        public static System.Drawing.Bitmap generic_network_firewall {
            get {
                return Resources.GetBitmap("generic_network_firewall");
            }
        }
        
        public static System.Drawing.Bitmap generic_network_flow_direction {
            get {
                return Resources.GetBitmap("generic_network_flow_direction");
            }
        }
        
        public static System.Drawing.Bitmap generic_network_folder_ftp {
            get {
                return Resources.GetBitmap("generic_network_folder_ftp");
            }
        }
        
        public static System.Drawing.Bitmap generic_network_ldap {
            get {
                return Resources.GetBitmap("generic_network_ldap");
            }
        }
        
        public static System.Drawing.Bitmap generic_network_mail {
            get {
                return Resources.GetBitmap("generic_network_mail");
            }
        }
        
        public static System.Drawing.Bitmap generic_network_network {
            get {
                return Resources.GetBitmap("generic_network_network");
            }
        }
        
        public static System.Drawing.Bitmap generic_network_network_large {
            get {
                return Resources.GetBitmap("generic_network_network_large");
            }
        }
        
        public static System.Drawing.Bitmap generic_network_network_small {
            get {
                return Resources.GetBitmap("generic_network_network_small");
            }
        }
        
        public static System.Drawing.Bitmap generic_network_port {
            get {
                return Resources.GetBitmap("generic_network_port");
            }
        }
        
        public static System.Drawing.Bitmap generic_network_wifi_access_point {
            get {
                return Resources.GetBitmap("generic_network_wifi_access_point");
            }
        }
        
        public static System.Drawing.Bitmap generic_network_wifi_secured {
            get {
                return Resources.GetBitmap("generic_network_wifi_secured");
            }
        }
        
        public static System.Drawing.Bitmap generic_notification_action {
            get {
                return Resources.GetBitmap("generic_notification_action");
            }
        }
        
        public static System.Drawing.Bitmap generic_notification_allowed {
            get {
                return Resources.GetBitmap("generic_notification_allowed");
            }
        }
        
        public static System.Drawing.Bitmap generic_notification_block {
            get {
                return Resources.GetBitmap("generic_notification_block");
            }
        }
        
        public static System.Drawing.Bitmap generic_notification_chart_pie {
            get {
                return Resources.GetBitmap("generic_notification_chart_pie");
            }
        }
        
        public static System.Drawing.Bitmap generic_notification_circled_information {
            get {
                return Resources.GetBitmap("generic_notification_circled_information");
            }
        }
        
        public static System.Drawing.Bitmap generic_notification_comment {
            get {
                return Resources.GetBitmap("generic_notification_comment");
            }
        }
        
        public static System.Drawing.Bitmap generic_notification_denied {
            get {
                return Resources.GetBitmap("generic_notification_denied");
            }
        }
        
        public static System.Drawing.Bitmap generic_notification_disabled {
            get {
                return Resources.GetBitmap("generic_notification_disabled");
            }
        }
        
        public static System.Drawing.Bitmap generic_notification_edited {
            get {
                return Resources.GetBitmap("generic_notification_edited");
            }
        }
        
        public static System.Drawing.Bitmap generic_notification_enabled {
            get {
                return Resources.GetBitmap("generic_notification_enabled");
            }
        }
        
        public static System.Drawing.Bitmap generic_notification_information {
            get {
                return Resources.GetBitmap("generic_notification_information");
            }
        }
        
        public static System.Drawing.Bitmap generic_notification_level_advanced {
            get {
                return Resources.GetBitmap("generic_notification_level_advanced");
            }
        }
        
        public static System.Drawing.Bitmap generic_notification_level_critical {
            get {
                return Resources.GetBitmap("generic_notification_level_critical");
            }
        }
        
        public static System.Drawing.Bitmap generic_notification_level_high {
            get {
                return Resources.GetBitmap("generic_notification_level_high");
            }
        }
        
        public static System.Drawing.Bitmap generic_notification_level_low {
            get {
                return Resources.GetBitmap("generic_notification_level_low");
            }
        }
        
        public static System.Drawing.Bitmap generic_notification_locked {
            get {
                return Resources.GetBitmap("generic_notification_locked");
            }
        }
        
        public static System.Drawing.Bitmap generic_notification_log_messages {
            get {
                return Resources.GetBitmap("generic_notification_log_messages");
            }
        }
        
        public static System.Drawing.Bitmap generic_notification_none {
            get {
                return Resources.GetBitmap("generic_notification_none");
            }
        }
        
        public static System.Drawing.Bitmap generic_notification_notification {
            get {
                return Resources.GetBitmap("generic_notification_notification");
            }
        }
        
        public static System.Drawing.Bitmap generic_notification_notification_content {
            get {
                return Resources.GetBitmap("generic_notification_notification_content");
            }
        }
        
        public static System.Drawing.Bitmap generic_notification_pass {
            get {
                return Resources.GetBitmap("generic_notification_pass");
            }
        }
        
        public static System.Drawing.Bitmap generic_notification_pop_up {
            get {
                return Resources.GetBitmap("generic_notification_pop_up");
            }
        }
        
        public static System.Drawing.Bitmap generic_notification_question {
            get {
                return Resources.GetBitmap("generic_notification_question");
            }
        }
        
        public static System.Drawing.Bitmap generic_notification_status_off {
            get {
                return Resources.GetBitmap("generic_notification_status_off");
            }
        }
        
        public static System.Drawing.Bitmap generic_notification_time {
            get {
                return Resources.GetBitmap("generic_notification_time");
            }
        }
        
        public static System.Drawing.Bitmap generic_notification_warning {
            get {
                return Resources.GetBitmap("generic_notification_warning");
            }
        }
        
        public static System.Drawing.Bitmap generic_notification_warning_orange {
            get {
                return Resources.GetBitmap("generic_notification_warning_orange");
            }
        }
        
        public static System.Drawing.Bitmap monitoring_agent_monitor {
            get {
                return Resources.GetBitmap("monitoring_agent_monitor");
            }
        }
        
        public static System.Drawing.Bitmap monitoring_dashboard {
            get {
                return Resources.GetBitmap("monitoring_dashboard");
            }
        }
        
        public static System.Drawing.Bitmap monitoring_devices_log {
            get {
                return Resources.GetBitmap("monitoring_devices_log");
            }
        }
        
        public static System.Drawing.Bitmap monitoring_event_viewer {
            get {
                return Resources.GetBitmap("monitoring_event_viewer");
            }
        }
        
        public static System.Drawing.Bitmap monitoring_network_log {
            get {
                return Resources.GetBitmap("monitoring_network_log");
            }
        }
        
        public static System.Drawing.Bitmap monitoring_reporting {
            get {
                return Resources.GetBitmap("monitoring_reporting");
            }
        }
        
        public static System.Drawing.Bitmap monitoring_software_log {
            get {
                return Resources.GetBitmap("monitoring_software_log");
            }
        }
        
        public static System.Drawing.Bitmap monitoring_system_log {
            get {
                return Resources.GetBitmap("monitoring_system_log");
            }
        }
        
        public static System.Drawing.Bitmap policy_application_app_control {
            get {
                return Resources.GetBitmap("policy_application_app_control");
            }
        }
        
        public static System.Drawing.Bitmap policy_application_app_id {
            get {
                return Resources.GetBitmap("policy_application_app_id");
            }
        }
        
        public static System.Drawing.Bitmap policy_application_app_identifiers {
            get {
                return Resources.GetBitmap("policy_application_app_identifiers");
            }
        }
        
        public static System.Drawing.Bitmap policy_application_app_rules {
            get {
                return Resources.GetBitmap("policy_application_app_rules");
            }
        }
        
        public static System.Drawing.Bitmap policy_application_certificate {
            get {
                return Resources.GetBitmap("policy_application_certificate");
            }
        }
        
        public static System.Drawing.Bitmap policy_application_extension {
            get {
                return Resources.GetBitmap("policy_application_extension");
            }
        }
        
        public static System.Drawing.Bitmap policy_application_identifier {
            get {
                return Resources.GetBitmap("policy_application_identifier");
            }
        }
        
        public static System.Drawing.Bitmap policy_application_path {
            get {
                return Resources.GetBitmap("policy_application_path");
            }
        }
        
        public static System.Drawing.Bitmap policy_application_trusted_rules {
            get {
                return Resources.GetBitmap("policy_application_trusted_rules");
            }
        }
        
        public static System.Drawing.Bitmap policy_control_log_token {
            get {
                return Resources.GetBitmap("policy_control_log_token");
            }
        }
        
        public static System.Drawing.Bitmap policy_control_rank {
            get {
                return Resources.GetBitmap("policy_control_rank");
            }
        }
        
        public static System.Drawing.Bitmap policy_control_registry {
            get {
                return Resources.GetBitmap("policy_control_registry");
            }
        }
        
        public static System.Drawing.Bitmap policy_control_system_control {
            get {
                return Resources.GetBitmap("policy_control_system_control");
            }
        }
        
        public static System.Drawing.Bitmap policy_control_test {
            get {
                return Resources.GetBitmap("policy_control_test");
            }
        }
        
        public static System.Drawing.Bitmap policy_script_action {
            get {
                return Resources.GetBitmap("policy_script_action");
            }
        }
        
        public static System.Drawing.Bitmap policy_script_resource {
            get {
                return Resources.GetBitmap("policy_script_resource");
            }
        }
        
        public static System.Drawing.Bitmap policy_script_script {
            get {
                return Resources.GetBitmap("policy_script_script");
            }
        }
        
        public static System.Drawing.Bitmap policy_script_settings {
            get {
                return Resources.GetBitmap("policy_script_settings");
            }
        }
        
        public static System.Drawing.Bitmap policy_script_test {
            get {
                return Resources.GetBitmap("policy_script_test");
            }
        }
        
        public static System.Drawing.Bitmap policy_settings_dynamic_policy {
            get {
                return Resources.GetBitmap("policy_settings_dynamic_policy");
            }
        }
        
        public static System.Drawing.Bitmap policy_settings_dynamic_settings {
            get {
                return Resources.GetBitmap("policy_settings_dynamic_settings");
            }
        }
        
        public static System.Drawing.Bitmap policy_settings_encryption_policy {
            get {
                return Resources.GetBitmap("policy_settings_encryption_policy");
            }
        }
        
        public static System.Drawing.Bitmap policy_settings_encryption_settings {
            get {
                return Resources.GetBitmap("policy_settings_encryption_settings");
            }
        }
        
        public static System.Drawing.Bitmap policy_settings_file_deployment {
            get {
                return Resources.GetBitmap("policy_settings_file_deployment");
            }
        }
        
        public static System.Drawing.Bitmap policy_settings_kernel {
            get {
                return Resources.GetBitmap("policy_settings_kernel");
            }
        }
        
        public static System.Drawing.Bitmap policy_settings_policies {
            get {
                return Resources.GetBitmap("policy_settings_policies");
            }
        }
        
        public static System.Drawing.Bitmap policy_settings_security_policy {
            get {
                return Resources.GetBitmap("policy_settings_security_policy");
            }
        }
        
        public static System.Drawing.Bitmap policy_settings_security_settings {
            get {
                return Resources.GetBitmap("policy_settings_security_settings");
            }
        }
        
        public static System.Drawing.Bitmap policy_settings_static_policy {
            get {
                return Resources.GetBitmap("policy_settings_static_policy");
            }
        }
        
        public static System.Drawing.Bitmap policy_settings_static_settings {
            get {
                return Resources.GetBitmap("policy_settings_static_settings");
            }
        }
        
        public static System.Drawing.Bitmap policy_settings_update {
            get {
                return Resources.GetBitmap("policy_settings_update");
            }
        }
        
        public static System.Drawing.Bitmap rights_administrators {
            get {
                return Resources.GetBitmap("rights_administrators");
            }
        }
        
        public static System.Drawing.Bitmap rights_key {
            get {
                return Resources.GetBitmap("rights_key");
            }
        }
        
        public static System.Drawing.Bitmap rights_read_only {
            get {
                return Resources.GetBitmap("rights_read_only");
            }
        }
        
        public static System.Drawing.Bitmap rights_rights {
            get {
                return Resources.GetBitmap("rights_rights");
            }
        }
        
        public static System.Drawing.Bitmap rights_role_manager {
            get {
                return Resources.GetBitmap("rights_role_manager");
            }
        }
        
        public static System.Drawing.Bitmap skin_banner {
            get {
                return Resources.GetBitmap("skin_banner");
            }
        }
        
        public static System.Drawing.Bitmap skin_bar_graph {
            get {
                return Resources.GetBitmap("skin_bar_graph");
            }
        }
        
        public static System.Drawing.Bitmap skin_bar_graph_err {
            get {
                return Resources.GetBitmap("skin_bar_graph_err");
            }
        }
        
        public static System.Drawing.Bitmap skin_bg_logo {
            get {
                return Resources.GetBitmap("skin_bg_logo");
            }
        }
        
        public static System.Drawing.Bitmap skin_console_icon {
            get {
                return Resources.GetBitmap("skin_console_icon");
            }
        }
        
        public static System.Drawing.Bitmap skin_dimmed_logo {
            get {
                return Resources.GetBitmap("skin_dimmed_logo");
            }
        }
        
        public static System.Drawing.Bitmap skin_splash_screen {
            get {
                return Resources.GetBitmap("skin_splash_screen");
            }
        }
        
        public static System.Drawing.Bitmap wizards_dbinstall_add {
            get {
                return Resources.GetBitmap("wizards_dbinstall_add");
            }
        }
        
        public static System.Drawing.Bitmap wizards_dbinstall_conf {
            get {
                return Resources.GetBitmap("wizards_dbinstall_conf");
            }
        }
        
        public static System.Drawing.Bitmap wizards_dbinstall_encrypt {
            get {
                return Resources.GetBitmap("wizards_dbinstall_encrypt");
            }
        }
        
        public static System.Drawing.Bitmap wizards_dbinstall_log {
            get {
                return Resources.GetBitmap("wizards_dbinstall_log");
            }
        }
        
        public static System.Drawing.Bitmap wizards_dbinstall_remo {
            get {
                return Resources.GetBitmap("wizards_dbinstall_remo");
            }
        }
        
        public static System.Drawing.Bitmap wizards_dbinstall_udp {
            get {
                return Resources.GetBitmap("wizards_dbinstall_udp");
            }
        }
        
        public static System.Drawing.Color skin_info_panel_color {
            get {
                return Resources.GetColor("skin_info_panel_color");
            }
        }
        
        public static System.Drawing.Bitmap skin_aboutbg {
            get {
                return Resources.GetBitmap("skin_aboutbg");
            }
        }
        
        public static string text_console_title {
            get {
                return Resources.GetString("text_console_title");
            }
        }
        
        public static string text_db_installer_title {
            get {
                return Resources.GetString("text_db_installer_title");
            }
        }
        
        public static string text_setup_title {
            get {
                return Resources.GetString("text_setup_title");
            }
        }
    }
}
