using System.Windows;
using System.Windows.Controls;


namespace DalsaVio.VelraBex.WpfUI.Infrastructure
{
    /// <summary>
    /// Useful class to history with passwordbox attached properties.
    /// <para>How to use:</para>
    /// <para>You can use data bind for the Password property or setting it in the MVVM, using </para>
    /// <para>You can detect when the password is changed with Attach property</para>
    /// <para>Set True to control the enabled state.</para>
    /// </summary>
    public static class PasswordBoxAttachedProperties
    {
        /// <summary>
        /// Bindable mirror of PasswordBox.Password, which cannot be bound directly. It starts as an
        /// empty string.
        /// </summary>
        public static readonly DependencyProperty PasswordProperty = DependencyProperty.RegisterAttached(
            "Password",
            typeof(string),
            typeof(PasswordBoxAttachedProperties),
            new FrameworkPropertyMetadata(string.Empty, OnPasswordPropertyChanged)
        );

        /// <summary>
        /// When true, typing in the box is pushed back into the Password attached property.
        /// </summary>
        public static readonly DependencyProperty AttachProperty = DependencyProperty.RegisterAttached(
            "Attach",
            typeof(bool),
            typeof(PasswordBoxAttachedProperties),
            new PropertyMetadata(default(bool), Attach)
        );

        /// <summary>
        /// Guard flag that is set while the box itself writes Password. It stops that write from
        /// being copied straight back into the box.
        /// </summary>
        private static readonly DependencyProperty IsUpdatingProperty =
           DependencyProperty.RegisterAttached(
               "IsUpdating",
               typeof(bool),
               typeof(PasswordBoxAttachedProperties)
           );

        /// <summary>
        /// Set this attached property to manage the password update in a bind application.
        /// Passing True value you enable the Password Attached Property to update password in the MVVM.
        /// </summary>
        public static void SetAttach(DependencyObject dp, bool value)
        {
            dp.SetValue(AttachProperty, value);
        }

        /// <summary>
        /// Get the attached property that updates password in the PasswordAttachedProperty
        /// </summary>
        /// <param name="dp"></param>
        /// <returns></returns>
        public static bool GetAttach(DependencyObject dp)
        {
            return (bool)dp.GetValue(AttachProperty);
        }

        /// <summary>
        /// Get the Password value
        /// </summary>
        /// <param name="dp"></param>
        /// <returns></returns>
        public static string GetPassword(DependencyObject dp)
        {
            return (string)dp.GetValue(PasswordProperty);
        }

        /// <summary>
        /// Set Password property
        /// </summary>
        /// <param name="dp"></param>
        /// <param name="value"></param>
        public static void SetPassword(DependencyObject dp, string value)
        {
            dp.SetValue(PasswordProperty, value);
        }

        private static bool GetIsUpdating(DependencyObject dp)
        {
            return (bool)dp.GetValue(IsUpdatingProperty);
        }

        private static void SetIsUpdating(DependencyObject dp, bool value)
        {
            dp.SetValue(IsUpdatingProperty, value);
        }

        private static void OnPasswordPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Assumes the target is a PasswordBox. On any other element the cast gives null and
            // the next line throws.
            PasswordBox passwordBox = sender as PasswordBox;
            // The handler is detached while the box's text is set. Otherwise the set would raise
            // PasswordChanged and write the value back into this property.
            passwordBox.PasswordChanged -= PasswordChanged;

            // Skipped when the change came from the user typing. Resetting the text then would
            // move the caret.
            if (!GetIsUpdating(passwordBox))
            {
                passwordBox.Password = (string)e.NewValue;
            }
            // Re-subscribing happens on every change even if Attach is false. So a bound Password
            // alone is enough to enable updates from the box.
            passwordBox.PasswordChanged += PasswordChanged;
        }

        private static void Attach(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(sender is PasswordBox passwordBox))
                return;

            // The old subscription is dropped before the new one is added, so toggling Attach
            // never leaves a second handler.
            if ((bool)e.OldValue)
            {
                passwordBox.PasswordChanged -= PasswordChanged;
            }

            if ((bool)e.NewValue)
            {
                passwordBox.PasswordChanged += PasswordChanged;
            }
        }

        private static void PasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordBox passwordBox = sender as PasswordBox;
            // The flag stays set only for the duration of SetPassword, which is what the
            // property-changed callback checks.
            SetIsUpdating(passwordBox, true);
            SetPassword(passwordBox, passwordBox.Password);
            SetIsUpdating(passwordBox, false);
        }
    }
}
