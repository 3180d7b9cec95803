/*
 * Holds the main window's bindable state: a status message, the notification list, running and
 * panel flags, check boxes for trace categories and single tools, the admin option, and the
 * session start type with its choices. Every setter stores its value through the base class's
 * SetField. The four command properties are plain settable slots, so the code that builds this
 * model has to assign them. All check boxes start checked except NetshTraceChecked and RunAsAdmin.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using Lanberia.Infrastructure;
using Lanberia.TraceManager;

namespace Lanberia.GUI
{
    public class MainVM : NotifyPropertyBase
    {
        private string _currentStateMessage;
        /// <summary>
        /// Starts null and must be set before this model becomes MainWindow's DataContext, because
        /// that window's DataContextChanged handler subscribes to the collection at once.
        /// </summary>
        private ObservableCollection<NotificationVM> _notifications;
        private bool _isRunning = false;

        private bool _isPanelOpen = false;

        public string CurrentStateMessage
        {
            get { return _currentStateMessage; }
            set
            {
                SetField(ref _currentStateMessage, value);
            }
        }

        /// <summary>
        /// MainWindow subscribes only to the collection that is present when the DataContext is
        /// set, so after a new collection is assigned, added notifications no longer show message
        /// boxes.
        /// </summary>
        public ObservableCollection<NotificationVM> Notifications
        {
            get { return _notifications; }
            set
            {
                SetField(ref _notifications, value);
            }
        }

        //Commands
        public ICommand StartCommand { get; set; }

        public ICommand StopCommand { get; set; }

        public ICommand SaveCommand { get; set; }

        public ICommand AdminCommand { get; set; }

        public bool IsRunning
        {
            get { return _isRunning; }
            set
            {
                SetField(ref _isRunning, value);
                // IsConfigurationEnabled has no field of its own and reads _isRunning, so its
                // change must be announced here by name; without this call, bindings to it would
                // keep the old value.
                OnPropertyChanged("IsConfigurationEnabled");
            }
        }

        public bool IsConfigurationEnabled
        {
            get { return !_isRunning; }
        }

        public bool IsPanelOpen
        {
            get { return _isPanelOpen; }
            set
            {
                SetField(ref _isPanelOpen, value);
            }
        }

        // Traces categories
        private bool _categoryNetworkChecked = true;
        /// <summary>
        /// The category flags are separate from the per-tool flags further down; nothing in this
        /// class links them, so turning a category off leaves its tools' flags as they are.
        /// </summary>
        public bool CategoryNetworkChecked
        {
            get { return _categoryNetworkChecked; }
            set { SetField(ref _categoryNetworkChecked, value); }
        }

        private bool _categorySystemChecked = true;
        public bool CategorySystemChecked
        {
            get { return _categorySystemChecked; }
            set { SetField(ref _categorySystemChecked, value); }
        }


        private bool _categoryEncryptionChecked = true;

        public bool CategoryEncryptionChecked
        {
            get { return _categoryEncryptionChecked; }
            set { SetField(ref _categoryEncryptionChecked, value); }
        }

        private bool _categoryDeviceChecked = true;

        public bool CategoryDeviceChecked
        {
            get { return _categoryDeviceChecked; }
            set { SetField(ref _categoryDeviceChecked, value); }
        }

        private bool _categorySesLogsChecked = true;

        public bool CategorySesLogsChecked
        {
            get { return _categorySesLogsChecked; }
            set { SetField(ref _categorySesLogsChecked, value); }
        }      

        // Network properties
        private bool _ipConfigChecked = true;

        public bool IpConfigChecked
        {
            get { return _ipConfigChecked; }
            set { SetField(ref _ipConfigChecked, value); }
        }

        private bool _msInfo32Checked = true;

        public bool MSinfo32Checked
        {
            get { return _msInfo32Checked; }
            set { SetField(ref _msInfo32Checked, value); }
        }

        private bool _routePrintChecked = true;

        public bool RoutePrintChecked
        {
            get { return _routePrintChecked; }
            set { SetField(ref _routePrintChecked, value); }
        }

        private bool _psrChecked = true;

        public bool PsrChecked
        {
            get { return _psrChecked; }
            set { SetField(ref _psrChecked, value); }
        }

        private bool _netshTraceChecked = false;

        public bool NetshTraceChecked
        {
            get { return _netshTraceChecked; }
            set
            {
                SetField(ref _netshTraceChecked, value);   
            }
        }

        private bool _cabFileChecked = true;

        public bool CabFileChecked
        {
            get { return _cabFileChecked; }
            set { SetField(ref _cabFileChecked, value); }
        }

        private bool _runAsAdmin = false;
        public bool RunAsAdmin
        {
            get { return _runAsAdmin; }
            set { SetField(ref _runAsAdmin, value); }
        }

        /// <summary>
        /// Holds the default value of SessionStartEnum until something assigns it.
        /// </summary>
        private SessionProperties.SessionStartEnum _startType;
        public SessionProperties.SessionStartEnum StartType
        {
            get { return _startType; }
            set { SetField(ref _startType, value); }
        }

        /// <summary>
        /// Starts null; SessionStartConverter can render only Now, Boot and BootAndNow and throws
        /// for any other value.
        /// </summary>
        private List<SessionProperties.SessionStartEnum> _startTypesAvailable;
        public List<SessionProperties.SessionStartEnum> StartTypesAvailable
        {
            get { return _startTypesAvailable; }
            set { SetField(ref _startTypesAvailable, value); }
        }
    }
}
