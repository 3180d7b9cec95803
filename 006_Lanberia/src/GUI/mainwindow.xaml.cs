/*
 * Main window that shows a message box for each notification added to its view model and asks the
 * trace controller before it closes. Once a MainVM becomes the DataContext, the window listens to
 * its Notifications collection. On an Add, the first new item's text is shown with an error or an
 * information icon. Closing is cancelled whenever OnExit returns false, and ShowConfirmWarning
 * gives callers a Yes/No question box.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Lanberia.TraceManager;
using Microsoft.Win32;
using Lanberia.Localization;

namespace Lanberia.GUI
{
    public partial class MainWindow : Window
    {
        private TraceManagerController _traceController;

        public MainWindow(TraceManagerController traceController)
        {
            _traceController = traceController;
            InitializeComponent();

            this.DataContextChanged += MainWindow_DataContextChanged;
        }

        /// <summary>
        /// Subscribes again on every DataContext change; a DataContext that is not a MainVM makes
        /// the cast throw.
        /// </summary>
        void MainWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ((MainVM)this.DataContext).Notifications.CollectionChanged += Notifications_CollectionChanged;
        }

        void Notifications_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // Only the first new item is shown, so an event that adds several items at once
                // shows one box.
                var notification = e.NewItems.Cast<NotificationVM>().First();
                MessageBox.Show(notification.Message,
                                Localization.Message.Get("windowTitle"),
                                MessageBoxButton.OK,
                                notification.Type == NotificationVM.EType.Error ? MessageBoxImage.Error : MessageBoxImage.Information);
            }
        }

        private void window_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = !_traceController.OnExit();
        }

        public bool ShowConfirmWarning(string question)
        {
            return MessageBox.Show(question,
                                         Lanberia.Localization.Message.Get("windowTitle")
                                         , System.Windows.MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes;
        }
    }
}
