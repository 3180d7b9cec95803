/*
 * Keeps popups that opt in through the AutoMove attached property lined up with their targets when
 * the window moves, resizes or re-lays out. Setting AutoMove to true on a Popup adds it to a
 * static list and hooks its window's events once. Each such event walks every tracked popup: an
 * open one is re-placed, or hidden by zero opacity while its placement target fails a center hit
 * test. Opened popups also get their native window marked not hit-testable. The popup list and the
 * window set are static and shared by all windows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Media;


namespace DalsaVio.VelraBex.WpfUI.Controls
{
    // fix: "AdornedElement"

    // fix: "PopupFix.AutoMove"
    // bypass the problem that Popup Control don't move when the parent Window is moved.
    // http://stackoverflow.com/questions/1250446/wpf-popup-doesnt-move-when-the-window-is-moved?answertab=votes#tab-top

    // fix: "ValidationError" Popup doesn't show when the target Control is in an hided TabItem
    // https://social.msdn.microsoft.com/Forums/en-US/75f80298-0ca6-48e6-add9-c0e213c2f430/popup-in-tabitem-problem?forum=wpf
    // http://stackoverflow.com/questions/2271713/popup-does-not-show-when-is-opened-in-another-tabitem-than-the-one-currently-vi

    public class PopupFix : DependencyObject
    {
        /// <summary>
        /// Attached Boolean, default false. Only a change to true on a Popup does anything, and
        /// setting it back to false leaves the popup tracked and its window hooked.
        /// </summary>
        public static readonly DependencyProperty AutoMoveProperty = DependencyProperty.RegisterAttached(
            "AutoMove", typeof(Boolean), typeof(PopupFix), new PropertyMetadata(false, AutoMoveChanged));

        public static Boolean GetAutoMove(DependencyObject d)
        {
            return (Boolean)d.GetValue(AutoMoveProperty);
        }

        /// <summary>
        /// Takes a string so XAML text can set it. Only text that Boolean.TryParse reads as true,
        /// such as "True" or "true", stores true; null, "yes" or "1" store false.
        /// </summary>
        public static void SetAutoMove(DependencyObject d, string value)
        {
            d.SetValue(AutoMoveProperty, Boolean.TryParse(value, out var autoMove) && autoMove);
        }

        public static void AutoMoveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((Boolean)e.NewValue == false)
                return;
            var popup = d as Popup;
            if (popup == null)
                return;

            BindPopupEvents(popup);

            // A popup not yet inside a window is still tracked, but no window is hooked. Its
            // window gets hooked only on a later change of AutoMove to true.
            var window = Window.GetWindow(d);
            if (window == null)
                return;

            // The set keeps each window hooked once, however many popups in it set AutoMove, so
            // its handlers run once per event.
            if (windowsAttached.Any(w => w == window) == false)
            {
                windowsAttached.Add(window);

                window.Unloaded += Window_Unloaded;
                window.LocationChanged += Window_LocationChanged;
                window.SizeChanged += Window_SizeChanged;
                window.LayoutUpdated += Window_LayoutUpdated;
            }
        }

        /// <summary>
        /// Adds the popup to the shared list and subscribes its handlers once. The identity check
        /// stops duplicate subscriptions when both AutoMoveChanged and Popup_Loaded reach here for
        /// the same popup.
        /// </summary>
        private static void BindPopupEvents(Popup popup)
        {
            if (trackedPopups.Any(p => p == popup) == false)
            {
                trackedPopups.Add(popup);

                // Ideally we would be attached events to each popup.
                // There seems to be no way to know when a popup closes.
                // https://stackoverflow.com/questions/393819/onclose-event-for-popup-in-wpf

                popup.Loaded += Popup_Loaded;
                popup.Unloaded += Popup_Unloaded;
                popup.Opened += Popup_Opened;
            }
        }


        /// <summary>
        /// Popups re-placed on window events. Because the list is shared, an event in one window
        /// also updates popups that belong to other windows.
        /// </summary>
        private static List<Popup> trackedPopups = new List<Popup>();
        private static HashSet<Window> windowsAttached = new HashSet<Window>();


        /// <summary>
        /// Does nothing for a closed popup. For an open one, it first decides visibility from the
        /// placement target and then forces a re-placement.
        /// </summary>
        private static void UpdatePopupLocation(Popup popup)
        {
            if (popup.IsOpen)
            {
                // A popup whose target fails the visibility check stays open but becomes fully
                // transparent, and is not re-placed on that pass.
                if (popup.PlacementTarget != null && !ElementIsVisible(popup.PlacementTarget))
                {
                    popup.Child.Opacity = 0;
                    return;
                }
                else
                {
                    if (popup.Child.Opacity == 0)
                        popup.Child.Opacity = 1;
                }

                // Nudging HorizontalOffset by a tiny amount and restoring it makes the popup
                // recompute its position against its target. For example, 10 becomes 10.001 and
                // then 10 again, so the stored offset ends unchanged.
                var offset = popup.HorizontalOffset;
                popup.HorizontalOffset = offset + 0.001;
                popup.HorizontalOffset = offset;
            }
        }

        private static void UpdateAllPopupLocations()
        {
            trackedPopups.ForEach(UpdatePopupLocation);
        }

        private static void Popup_Loaded(Object sender, RoutedEventArgs e)
        {
            // Some popup like hint popup are not created the first time we hover over the target control
            // So instead of binding the events when AutoMoveChanged is called, we do it when the popup is loaded.
            BindPopupEvents((Popup)sender);
        }

        /// <summary>
        /// The cast assumes the child of an opened popup is hosted in an HwndSource. That window's
        /// extended style then gets the transparent bit through SetHitTestable(false).
        /// </summary>
        private static void Popup_Opened(Object sender, EventArgs e)
        {
            var popup = (Popup)sender;
            if (popup.Child != null)
            {
                HwndSource hwndSource = (HwndSource)PresentationSource.FromVisual(popup.Child);
                SetHitTestable(hwndSource.Handle, false);
            }
        }

        /// <summary>
        /// Detaches Opened and Unloaded and drops the popup from the list, so it is no longer
        /// re-placed. Loaded stays subscribed, so a later load adds it back through Popup_Loaded.
        /// </summary>
        private static void Popup_Unloaded(Object sender, RoutedEventArgs e)
        {
            var popup = (Popup)sender;
            popup.Opened -= Popup_Opened;
            popup.Unloaded -= Popup_Unloaded;
            trackedPopups.RemoveAll(pi => pi == popup);
        }

        /// <summary>
        /// LayoutUpdated, SizeChanged and LocationChanged all lead to the same pass over every
        /// tracked popup.
        /// </summary>
        private static void Window_LayoutUpdated(Object sender, EventArgs e)
        {
            UpdateAllPopupLocations();
        }

        private static void Window_SizeChanged(Object sender, SizeChangedEventArgs e)
        {
            UpdateAllPopupLocations();
        }

        private static void Window_LocationChanged(Object sender, EventArgs e)
        {
            UpdateAllPopupLocations();
        }

        /// <summary>
        /// Removing the window from the set lets a reloaded window be hooked again by a later
        /// AutoMove change.
        /// </summary>
        private static void Window_Unloaded(Object sender, RoutedEventArgs e)
        {
            var window = (Window)sender;
            window.Unloaded -= Window_Unloaded;
            window.LocationChanged -= Window_LocationChanged;
            window.SizeChanged -= Window_SizeChanged;
            windowsAttached.Remove((Window)sender);
        }

        /// <summary>
        /// Yields the visual parents of elem, nearest first, without elem itself. It yields nothing
        /// for null or for a root element.
        /// </summary>
        private static IEnumerable<DependencyObject> GetAncestors(DependencyObject elem)
        {
            if (elem != null)
            {
                DependencyObject parent = VisualTreeHelper.GetParent(elem);
                while (parent != null)
                {
                    yield return parent;
                    parent = VisualTreeHelper.GetParent(parent);
                }
            }
        }

        /// <summary>
        /// Returns true only when the element sits in a window, reports IsVisible, and the topmost
        /// visual hit at its center has the element among its ancestors. Anything covering that
        /// point, such as content of another tab, makes the result false.
        /// </summary>
        private static Boolean ElementIsVisible(UIElement element)
        {
            var containingWindow = Window.GetWindow(element);
            if (containingWindow == null)
                return false;

            // A validation adorner's placeholder is judged by the element it adorns, since that
            // element is the one on screen.
            if (element is AdornedElementPlaceholder)
                element = ((AdornedElementPlaceholder)element).AdornedElement;

            if (!element.IsVisible)
                return false;

            // check that the center of the element is hitTestable
            var elementCenter = element.TransformToAncestor(containingWindow)
                                       .Transform(new Point(element.RenderSize.Width / 2, element.RenderSize.Height / 2));

            // The center is mapped into window coordinates first. For example, a 200x30 element
            // whose top left lies at (10,40) in the window is tested at (100,15) plus (10,40),
            // which is (110,55).
            HitTestResult htr = VisualTreeHelper.HitTest(containingWindow, elementCenter);
            if (htr == null || htr.VisualHit == null)
                return false;
            return GetAncestors(htr.VisualHit).Any(a => a == element);
        }

        /// <summary>
        /// Reads the extended style and returns early when the WS_EX_TRANSPARENT bit already
        /// matches the request. Otherwise it clears the bit for hit-testable or sets it, then
        /// writes the style back.
        /// </summary>
        private static void SetHitTestable(IntPtr windowHandle, Boolean hitTestable)
        {
            // Source: https://learn.microsoft.com/windows/desktop/winmsg/extended-window-styles
            const Int32 WS_EX_TRANSPARENT = 32;
            const Int32 GWL_EXSTYLE = -20;

            //Get extended style
            int style = DalsaVio._Utils.Win32.GetWindowLong(windowHandle, GWL_EXSTYLE);

            //Make window hit-testable if possible
            if ((style & WS_EX_TRANSPARENT) == 0 == hitTestable)
                return; //No change needed

            // Example with hitTestable false and a style lacking the bit: the check above compares
            // true with false, so it falls through here and the bit is ORed in.
            if (hitTestable)
                style &= ~WS_EX_TRANSPARENT;
            else
                style |= WS_EX_TRANSPARENT;

            DalsaVio._Utils.Win32.SetWindowLong(windowHandle, GWL_EXSTYLE, style);
        }
    }
}
