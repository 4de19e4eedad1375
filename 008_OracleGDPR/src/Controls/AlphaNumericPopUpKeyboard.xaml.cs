/*
 * Implements an on-screen keyboard control that types into whatever window has focus by sending
 * synthetic key presses through the Win32 keybd_event call. The control hosts itself in a Popup
 * that it creates the first time IsOpen turns true, and the popup-style dependency properties it
 * borrows from Popup are what tie the two together. Character and editing keys go through
 * cmdNumericButton_Click, which wraps each key in down and up events for any latched modifiers and
 * then clears Shift, Alt and Ctrl, so those act once per key while Caps Lock stays until pressed
 * again. The Toggle and Untoggle methods keep the button labels in line with the ShiftPressed,
 * AltPressed and CapsLock flags. Setting State to Hidden shrinks the control with an animation and
 * only then closes the popup.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Oracle.GDPR.Controls
{
    internal partial class AlphaNumericPopUpKeyboard : UserControl
    {
        /// <summary>
        /// AddOwner reuses Popup's own placement properties, with their defaults and metadata, so
        /// this control exposes the same API as a Popup. Popup.CreateRootPopup in HookupParentPopup
        /// binds the created popup's properties to these ones, so values set here position the real
        /// popup.
        /// </summary>
        public static readonly DependencyProperty PlacementProperty = Popup.PlacementProperty.AddOwner(typeof(AlphaNumericPopUpKeyboard));
        public static readonly DependencyProperty PlacementTargetProperty = Popup.PlacementTargetProperty.AddOwner(typeof(AlphaNumericPopUpKeyboard));
        public static readonly DependencyProperty PlacementRectangleProperty = Popup.PlacementRectangleProperty.AddOwner(typeof(AlphaNumericPopUpKeyboard));
        public static readonly DependencyProperty HorizontalOffsetProperty = Popup.HorizontalOffsetProperty.AddOwner(typeof(AlphaNumericPopUpKeyboard));
        public static readonly DependencyProperty VerticalOffsetProperty = Popup.VerticalOffsetProperty.AddOwner(typeof(AlphaNumericPopUpKeyboard));
        /// <summary>
        /// StaysOpen and the placement values only reach a popup after HookupParentPopup has bound
        /// them; before the first open they are simply stored on this control.
        /// </summary>
        public static readonly DependencyProperty StaysOpenProperty = Popup.StaysOpenProperty.AddOwner(typeof(AlphaNumericPopUpKeyboard));
        public static readonly DependencyProperty CustomPopupPlacementCallbackProperty = Popup.CustomPopupPlacementCallbackProperty.AddOwner(typeof(AlphaNumericPopUpKeyboard));
        /// <summary>
        /// IsOpen binds two-way by default, so a binding on it pushes changes back to its source
        /// without Mode=TwoWay in the markup. Its change callback creates the hosting popup the
        /// first time the value turns true.
        /// </summary>
        public static readonly DependencyProperty IsOpenProperty = Popup.IsOpenProperty.AddOwner(
                                typeof(AlphaNumericPopUpKeyboard), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(AlphaNumericPopUpKeyboard.IsOpenChanged)));
        /// <summary>
        /// Only Normal and Hidden do anything in StateChanged. Normal is the default, so it acts only
        /// when set back after Hidden.
        /// </summary>
        public static readonly DependencyProperty StateProperty = DependencyProperty.Register("State", typeof(KeyboardState), typeof(AlphaNumericPopUpKeyboard), new FrameworkPropertyMetadata(KeyboardState.Normal, new PropertyChangedCallback(AlphaNumericPopUpKeyboard.StateChanged)));
        /// <summary>
        /// NormalHeight and NormalWidth are the full size of the keyboard: HookupParentPopup copies
        /// them into Height and Width, and HideKeyboard animates from them down to 0. Both default
        /// to 0, so they have to be set before the first open or the keyboard starts with zero
        /// size.
        /// </summary>
        public static readonly DependencyProperty NormalHeightProperty = DependencyProperty.Register("NormalHeight", typeof(double), typeof(AlphaNumericPopUpKeyboard), new FrameworkPropertyMetadata(default(double)));
        public static readonly DependencyProperty NormalWidthProperty = DependencyProperty.Register("NormalWidth", typeof(double), typeof(AlphaNumericPopUpKeyboard), new FrameworkPropertyMetadata(default(double)));
        /// <summary>
        /// Nothing in this code-behind reads KeysColor; it is only stored as a bindable value with
        /// its default colour.
        /// </summary>
        public static readonly DependencyProperty KeysColorProperty = DependencyProperty.Register("KeysColor", typeof(Color), typeof(AlphaNumericPopUpKeyboard), new FrameworkPropertyMetadata(Colors.DarkGoldenrod));

        /// <summary>
        /// Stays null until IsOpen first turns true, and nothing sets it back to null.
        /// IsOpenChanged and LocationChange test it to know whether the popup exists yet.
        /// </summary>
        private Popup _parentPopup;

        /// <summary>
        /// Holds the most recent hide animation; HideKeyboard builds a new Storyboard on each call
        /// and replaces this reference with it.
        /// </summary>
        private Storyboard storyboard;
        /// <summary>
        /// Duration in milliseconds used for both the width and the height animations in
        /// HideKeyboard, so a hide takes 150 ms before the popup closes.
        /// </summary>
        private const double AnimationDelay = 150;

        /// <summary>     ///  Since I have to toggle keys multiple times I need to make toggle functions. ///  </summary>
        private bool ShiftPressed;
        /// <summary>
        /// AltPressed and CtrlPressed, like ShiftPressed, are one-shot latches that
        /// cmdNumericButton_Click clears after each key it sends. CapsLock persists until the Caps
        /// button is pressed again or StateChanged brings it back in step with the system Caps Lock
        /// state.
        /// </summary>
        private bool AltPressed, CapsLock, CtrlPressed;

        /// <summary>     ///  I use this to simulate key press and key release events.     /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, UIntPtr dwExtraInfo);
        /// <summary>     ///  "Key" is released if this setting is on.     /// </summary>
        private const uint KEYEVENTF_KEYUP = 0x2;
        /// <summary>
        /// Sent with every Alt down and up in this class. The Alt up calls add the two flags, 0x2 +
        /// 0x1 = 0x3, which equals a bitwise OR here because the two bits do not overlap.
        /// </summary>
        private const uint KEYEVENTF_EXTENDEDKEY = 0x1;

        /// <summary>     ///// 0 - 9 ///     /// </summary>
        private const byte VK_0 = 0x30;
        /// <summary>
        /// Together with VK_0, the digit codes run from 0x30 to 0x39, the same values as the ASCII
        /// characters '0' to '9'.
        /// </summary>
        private const byte VK_1 = 0x31;
        private const byte VK_2 = 0x32;
        private const byte VK_3 = 0x33;
        private const byte VK_4 = 0x34;
        private const byte VK_5 = 0x35;
        private const byte VK_6 = 0x36;
        private const byte VK_7 = 0x37;
        private const byte VK_8 = 0x38;
        private const byte VK_9 = 0x39;

        /// <summary>     ///// Backspace, Left arrow, Right arrow     /// </summary>
        private const byte VK_BACK = 0x08;
        /// <summary>
        /// The arrow codes are the only ones in cmdNumericButton_Click sent without any modifier
        /// around them.
        /// </summary>
        private const byte VK_LEFT = 0x25;
        private const byte VK_RIGHT = 0x27;

        /// <summary>
        /// CapsLock starts false, so if the system Caps Lock is already on when the control is
        /// built, ToggleCapsLock switches the letter labels to upper case and sets CapsLock to
        /// match the system.
        /// </summary>
        public AlphaNumericPopUpKeyboard()
        {
            // Must run before the Caps check, since ToggleCapsLock writes to the named buttons
            // that InitializeComponent creates.
            InitializeComponent();

            if (Keyboard.IsKeyToggled(Key.Capital))
            {
                ToggleCapsLock();
            }
        }

        #region Dependency Property Wrappers

        /// <summary>
        /// These CLR wrappers only call GetValue and SetValue; bindings, styles and animations set
        /// the dependency properties directly and skip them, so any logic belongs in the change
        /// callbacks, not in these accessors.
        /// </summary>
        public PlacementMode Placement
        {
            get { return (PlacementMode)GetValue(PlacementProperty); }
            set { SetValue(PlacementProperty, value); }
        }

        public UIElement PlacementTarget
        {
            get { return (UIElement)GetValue(PlacementTargetProperty); }
            set { SetValue(PlacementTargetProperty, value); }
        }

        public Rect PlacementRectangle
        {
            get { return (Rect)GetValue(PlacementRectangleProperty); }
            set { SetValue(PlacementRectangleProperty, value); }
        }

        public double HorizontalOffset
        {
            get { return (double)GetValue(HorizontalOffsetProperty); }
            set { SetValue(HorizontalOffsetProperty, value); }
        }

        public double VerticalOffset
        {
            get { return (double)GetValue(VerticalOffsetProperty); }
            set { SetValue(VerticalOffsetProperty, value); }
        }

        public bool StaysOpen
        {
            get { return (bool)GetValue(StaysOpenProperty); }
            set { SetValue(StaysOpenProperty, value); }
        }

        public CustomPopupPlacementCallback CustomPopupPlacementCallback
        {
            get { return (CustomPopupPlacementCallback)GetValue(CustomPopupPlacementCallbackProperty); }
            set { SetValue(CustomPopupPlacementCallbackProperty, value); }
        }

        /// <summary>
        /// Setting IsOpen runs IsOpenChanged, and once HookupParentPopup has run, the popup's own
        /// IsOpen follows this value through the CreateRootPopup binding.
        /// </summary>
        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        /// <summary>
        /// Setting State to Hidden shrinks the control before closing, while setting IsOpen to
        /// false closes at once without the HideKeyboard animation.
        /// </summary>
        public KeyboardState State
        {
            get { return (KeyboardState)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }

        public double NormalHeight
        {
            get { return (double)GetValue(NormalHeightProperty); }
            set { SetValue(NormalHeightProperty, value); }
        }

        public double NormalWidth
        {
            get { return (double)GetValue(NormalWidthProperty); }
            set { SetValue(NormalWidthProperty, value); }
        }

        public Color KeysColor
        {
            get { return (Color)GetValue(KeysColorProperty); }
            set { SetValue(KeysColorProperty, value); }
        }

        #endregion Dependency Property Wrappers

        /// <summary>
        /// Runs on every IsOpen change but acts only when the value turns true and no popup exists
        /// yet, so every later open and every close reuses the same popup. The new popup shows
        /// straight away because CreateRootPopup binds its IsOpen to this control's value, which is
        /// already true at this point.
        /// </summary>
        private static void IsOpenChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static and shared by all instances, so the instance comes from
            // element; the cast holds because this metadata is registered for this type only.
            var keyboard = (AlphaNumericPopUpKeyboard)element;

            if (((bool)e.NewValue) && keyboard._parentPopup == null)
            {
                // Hookup the parent popup (only happens once)
                keyboard.HookupParentPopup();
            }
        }

        /// <summary>
        /// Creates the single hosting popup, sizes the control to its full size and attaches it as
        /// the popup's child.
        /// </summary>
        private void HookupParentPopup()
        {
            _parentPopup = new Popup();
            // AllowsTransparency lets the popup draw only the control with no opaque backing
            // behind it, and WPF plays a PopupAnimation such as Scroll only when it is true.
            _parentPopup.AllowsTransparency = true;
            _parentPopup.PopupAnimation = PopupAnimation.Scroll;

            // Height and Width get their full values as local values here; because HideKeyboard's
            // animations use FillBehavior.Stop, the control falls back to these values after each
            // shrink, ready for the next open.
            Height = NormalHeight;
            Width = NormalWidth;

            // Makes this control the popup's child and binds the popup's placement, offset,
            // StaysOpen, CustomPopupPlacementCallback and IsOpen properties to the ones this
            // control borrowed through AddOwner.
            Popup.CreateRootPopup(_parentPopup, this);
        }

        /// <summary>
        /// Normal opens the keyboard right away. Hidden first brings the caps labels in line with
        /// the system caps state and then starts the shrink animation, and IsOpen turns false only
        /// when that animation completes.
        /// </summary>
        private static void StateChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            var keyboard = (AlphaNumericPopUpKeyboard)element;

            // e.NewValue is the value just set. Because the callback fires only on a real change,
            // setting Hidden twice in a row starts only one animation, and setting Normal while
            // already Normal reopens nothing.
            var state = (KeyboardState)e.NewValue;
            if (state == KeyboardState.Normal)
            {
                // Turning IsOpen true triggers IsOpenChanged, which creates the popup on the first
                // show and otherwise leaves the existing one to open through its binding.
                keyboard.IsOpen = true;
            }
            else if (state == KeyboardState.Hidden)
            {
                // The on-screen caps labels and the CapsLock flag are flipped only when they differ
                // from the system caps state, so they follow it; no key event is sent.
                if (keyboard.CapsLock != Keyboard.IsKeyToggled(Key.Capital))
                    keyboard.ToggleCapsLock();
                // Hiding does not close right away: HideKeyboard starts the shrink and
                // storyboard_Completed clears IsOpen afterwards, so IsOpen stays true for the 150
                // ms of shrinking.
                keyboard.HideKeyboard();
            }
        }

        /// <summary>
        /// Builds a new storyboard on each hide that shrinks Width from NormalWidth and Height from
        /// NormalHeight to 0 over AnimationDelay milliseconds, then leaves the close to
        /// storyboard_Completed.
        /// </summary>
        private void HideKeyboard()
        {
            // The storyboard finds its target by name, so this control is registered under the
            // name that both animations point to below.
            RegisterName("HidePopupKeyboard", this);
            storyboard = new Storyboard();
            // Completed is what closes the popup; the handler is attached before Begin so it is in
            // place when the run ends.
            storyboard.Completed += storyboard_Completed;

            // From uses NormalWidth rather than the current Width, so the shrink always starts at
            // the full size; for example with NormalWidth 800 the width goes 800 to 0 in 150 ms.
            var animateWidth = new DoubleAnimation
            {
                From = NormalWidth,
                To = 0,
                Duration = TimeSpan.FromMilliseconds(AnimationDelay),
                FillBehavior = FillBehavior.Stop
            };
            // Both animations use FillBehavior.Stop, which removes the animated value once they
            // finish, so Width and Height return to the local values set in HookupParentPopup
            // instead of staying at 0.
            var animateHeight = new DoubleAnimation
            {
                From = NormalHeight,
                To = 0,
                Duration = TimeSpan.FromMilliseconds(AnimationDelay),
                FillBehavior = FillBehavior.Stop
            };

            // Both animations target this control through the registered name, one on
            // FrameworkElement.WidthProperty and one on HeightProperty, so they run together under
            // one storyboard and one Completed event.
            Storyboard.SetTargetName(animateWidth, "HidePopupKeyboard");
            Storyboard.SetTargetProperty(animateWidth, new PropertyPath(FrameworkElement.WidthProperty));
            Storyboard.SetTargetName(animateHeight, "HidePopupKeyboard");
            Storyboard.SetTargetProperty(animateHeight, new PropertyPath(FrameworkElement.HeightProperty));

            storyboard.Children.Add(animateWidth);
            storyboard.Children.Add(animateHeight);

            // Passing this as the containing object makes Begin resolve the target name in this
            // control's name scope.
            storyboard.Begin(this);
        }

        /// <summary>
        /// Clearing IsOpen closes the popup through its binding. State stays Hidden, so setting it
        /// to Normal later is a real change and reopens the keyboard.
        /// </summary>
        private void storyboard_Completed(object sender, EventArgs e)
        {
            IsOpen = false;
        }

        /// <summary>
        /// When source element is changed, this function should be called to change the location
        /// of popup before opening.  Changing params like Placement will have no effect unless
        /// we reopen the popup.
        /// </summary>
        public void LocationChange()
        {
            // Does nothing before the first open, since there is no popup yet to move.
            if (_parentPopup != null)
            {
                // Closing and reopening makes the popup compute its position again from Placement,
                // PlacementTarget, PlacementRectangle and the offsets. IsOpen ends up true even if
                // the keyboard was closed when this was called.
                IsOpen = false;
                // Animation is switched off for the reopen so the keyboard appears at its new
                // place without scrolling in again, then Scroll is restored for later opens.
                _parentPopup.PopupAnimation = PopupAnimation.None;
                IsOpen = true;
                _parentPopup.PopupAnimation = PopupAnimation.Scroll;
            }
        }

        /// <summary>
        /// Dispatches on the clicked button's Name, not its label, so relabelling by Shift or Alt
        /// never changes which key code the named cases send; only the default case reads the
        /// label. Each case presses the latched modifiers, sends one key down and up, then releases
        /// the modifiers, so the target sees for example Shift plus the key as one chord.
        /// </summary>
        private void cmdNumericButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Every button wired to this handler must be a Button; any other sender makes this
                // cast throw, and the catch below ends the click without sending anything.
                var clickedLetter = (Button)sender;

                switch (clickedLetter.Name)
                {
                    // Modifier keys go down before the key and come up after it, so the receiving
                    // window reads them as held during the press. Ctrl is not sent by any named
                    // case; only the default case sends it.
                    case "btnTDL":
                        if (ShiftPressed) { keybd_event(0x10, 0, 0, UIntPtr.Zero); }  // SHIFT DOWN
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); }   // ALT DOWN
                        keybd_event(0xDC, 0, 0, UIntPtr.Zero); // KEY DOWN
                        keybd_event(0xDC, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); // KEY UP
                        if (ShiftPressed) { keybd_event(0x10, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); }  // SHIFT UP
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_KEYUP + KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); } // ALT UP
                        e.Handled = true;
                        break;
                    // The digit cases send the same digit code with or without Shift; which
                    // character Shift plus a digit produces comes from the system keyboard layout,
                    // while the label shown is set separately by ToggleShift.
                    case "btn1":
                        if (ShiftPressed) { keybd_event(0x10, 0, 0, UIntPtr.Zero); }  // SHIFT DOWN
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); }   // ALT DOWN
                        keybd_event(VK_1, 0, 0, UIntPtr.Zero); // KEY DOWN
                        keybd_event(VK_1, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); // KEY UP
                        if (ShiftPressed) { keybd_event(0x10, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); }  // SHIFT UP
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_KEYUP + KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); } // ALT UP
                        e.Handled = true;
                        break;
                    case "btn2":
                        if (ShiftPressed) { keybd_event(0x10, 0, 0, UIntPtr.Zero); }  // SHIFT DOWN
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); }   // ALT DOWN
                        keybd_event(VK_2, 0, 0, UIntPtr.Zero); // KEY DOWN
                        keybd_event(VK_2, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); // KEY UP
                        if (ShiftPressed) { keybd_event(0x10, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); }  // SHIFT UP
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_KEYUP + KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); } // ALT UP
                        e.Handled = true;
                        break;
                    case "btn3":
                        if (ShiftPressed) { keybd_event(0x10, 0, 0, UIntPtr.Zero); }  // SHIFT DOWN
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); }   // ALT DOWN
                        keybd_event(VK_3, 0, 0, UIntPtr.Zero); // KEY DOWN
                        keybd_event(VK_3, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); // KEY UP
                        if (ShiftPressed) { keybd_event(0x10, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); }  // SHIFT UP
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_KEYUP + KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); } // ALT UP
                        e.Handled = true;
                        break;
                    case "btn4":
                        if (ShiftPressed) { keybd_event(0x10, 0, 0, UIntPtr.Zero); }  // SHIFT DOWN
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); }   // ALT DOWN
                        keybd_event(VK_4, 0, 0, UIntPtr.Zero); // KEY DOWN
                        keybd_event(VK_4, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); // KEY UP
                        if (ShiftPressed) { keybd_event(0x10, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); }  // SHIFT UP
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_KEYUP + KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); } // ALT UP
                        e.Handled = true;
                        break;
                    case "btn5":
                        if (ShiftPressed) { keybd_event(0x10, 0, 0, UIntPtr.Zero); }  // SHIFT DOWN
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); }   // ALT DOWN
                        keybd_event(VK_5, 0, 0, UIntPtr.Zero); // KEY DOWN
                        keybd_event(VK_5, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); // KEY UP
                        if (ShiftPressed) { keybd_event(0x10, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); }  // SHIFT UP
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_KEYUP + KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); } // ALT UP
                        e.Handled = true;
                        break;
                    case "btn6":
                        if (ShiftPressed) { keybd_event(0x10, 0, 0, UIntPtr.Zero); }  // SHIFT DOWN
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); }   // ALT DOWN
                        keybd_event(VK_6, 0, 0, UIntPtr.Zero); // KEY DOWN
                        keybd_event(VK_6, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); // KEY UP
                        if (ShiftPressed) { keybd_event(0x10, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); }  // SHIFT UP
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_KEYUP + KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); } // ALT UP
                        e.Handled = true;
                        break;
                    case "btn7":
                        if (ShiftPressed) { keybd_event(0x10, 0, 0, UIntPtr.Zero); }  // SHIFT DOWN
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); }   // ALT DOWN
                        keybd_event(VK_7, 0, 0, UIntPtr.Zero); // KEY DOWN
                        keybd_event(VK_7, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); // KEY UP
                        if (ShiftPressed) { keybd_event(0x10, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); }  // SHIFT UP
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_KEYUP + KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); } // ALT UP
                        e.Handled = true;
                        break;
                    case "btn8":
                        if (ShiftPressed) { keybd_event(0x10, 0, 0, UIntPtr.Zero); }  // SHIFT DOWN
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); }   // ALT DOWN
                        keybd_event(VK_8, 0, 0, UIntPtr.Zero); // KEY DOWN
                        keybd_event(VK_8, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); // KEY UP
                        if (ShiftPressed) { keybd_event(0x10, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); }  // SHIFT UP
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_KEYUP + KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); } // ALT UP
                        e.Handled = true;
                        break;
                    case "btn9":
                        if (ShiftPressed) { keybd_event(0x10, 0, 0, UIntPtr.Zero); }  // SHIFT DOWN
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); }   // ALT DOWN
                        keybd_event(VK_9, 0, 0, UIntPtr.Zero); // KEY DOWN
                        keybd_event(VK_9, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); // KEY UP
                        if (ShiftPressed) { keybd_event(0x10, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); }  // SHIFT UP
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_KEYUP + KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); } // ALT UP
                        e.Handled = true;
                        break;
                    case "btn0":
                        if (ShiftPressed) { keybd_event(0x10, 0, 0, UIntPtr.Zero); }  // SHIFT DOWN
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); }   // ALT DOWN
                        keybd_event(VK_0, 0, 0, UIntPtr.Zero); // KEY DOWN
                        keybd_event(VK_0, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); // KEY UP
                        if (ShiftPressed) { keybd_event(0x10, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); }  // SHIFT UP
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_KEYUP + KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); } // ALT UP
                        e.Handled = true;
                        break;
                    // The punctuation and accented-letter cases send fixed key codes; the
                    // character each produces depends on the active system keyboard layout, not on
                    // the button's label.
                    case "bt_apostr":
                        if (ShiftPressed) { keybd_event(0x10, 0, 0, UIntPtr.Zero); }  // SHIFT DOWN
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); }   // ALT DOWN
                        keybd_event(0xDB, 0, 0, UIntPtr.Zero); // KEY DOWN
                        keybd_event(0xDB, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); // KEY UP
                        if (ShiftPressed) { keybd_event(0x10, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); }  // SHIFT UP
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_KEYUP + KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); } // ALT UP
                        e.Handled = true;
                        break;
                    case "bt_i_acc":
                        if (ShiftPressed) { keybd_event(0x10, 0, 0, UIntPtr.Zero); }  // SHIFT DOWN
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); }   // ALT DOWN
                        keybd_event(0xDD, 0, 0, UIntPtr.Zero); // KEY DOWN
                        keybd_event(0xDD, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); // KEY UP
                        if (ShiftPressed) { keybd_event(0x10, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); }  // SHIFT UP
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_KEYUP + KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); } // ALT UP
                        e.Handled = true;
                        break;
                    // Backspace still honours the Shift and Alt latches, so with Alt latched it is
                    // sent as Alt plus Backspace.
                    case "btnbkspc":
                        if (ShiftPressed) { keybd_event(0x10, 0, 0, UIntPtr.Zero); }  // SHIFT DOWN
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); }   // ALT DOWN
                        keybd_event(VK_BACK, 0, 0, UIntPtr.Zero); // KEY DOWN
                        keybd_event(VK_BACK, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); // KEY UP
                        if (ShiftPressed) { keybd_event(0x10, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); }  // SHIFT UP
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_KEYUP + KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); } // ALT UP
                        e.Handled = true;
                        break;
                    // The arrow cases send no modifiers, although the latches are still cleared
                    // after the switch like for every other key.
                    case "btnlArrL":
                        keybd_event(VK_LEFT, 0, 0, UIntPtr.Zero); // KEY DOWN
                        keybd_event(VK_LEFT, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); // KEY UP
                        e.Handled = true;
                        break;
                    case "btnlArrR":
                        keybd_event(VK_RIGHT, 0, 0, UIntPtr.Zero); // KEY DOWN
                        keybd_event(VK_RIGHT, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); // KEY UP
                        e.Handled = true;
                        break;
                    case "btdot":
                        if (ShiftPressed) { keybd_event(0x10, 0, 0, UIntPtr.Zero); }  // SHIFT DOWN
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); }   // ALT DOWN
                        keybd_event(0xBE, 0, 0, UIntPtr.Zero); // KEY DOWN
                        keybd_event(0xBE, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); // KEY UP
                        if (ShiftPressed) { keybd_event(0x10, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); }  // SHIFT UP
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_KEYUP + KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); } // ALT UP
                        e.Handled = true;
                        break;
                    // Space, Tab, comma and bt_a_acc leave e.Handled unset, so their Click keeps
                    // routing to outer handlers, while the other named key cases mark it handled.
                    case "btnlSpace":
                        if (ShiftPressed) { keybd_event(0x10, 0, 0, UIntPtr.Zero); }  // SHIFT DOWN
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); }   // ALT DOWN
                        keybd_event(0x20, 0, 0, UIntPtr.Zero); // KEY DOWN
                        keybd_event(0x20, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); // KEY UP
                        if (ShiftPressed) { keybd_event(0x10, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); }  // SHIFT UP
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_KEYUP + KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); } // ALT UP
                        break;
                    case "btnTab":
                        if (ShiftPressed) { keybd_event(0x10, 0, 0, UIntPtr.Zero); }  // SHIFT DOWN
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); }   // ALT DOWN
                        keybd_event(0x09, 0, 0, UIntPtr.Zero); // KEY DOWN
                        keybd_event(0x09, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); // KEY UP
                        if (ShiftPressed) { keybd_event(0x10, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); }  // SHIFT UP
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_KEYUP + KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); } // ALT UP
                        break;
                    // Alt goes down before Shift here and in bt_u_acc, while Shift is still
                    // released first; either order leaves both modifiers held while the key goes
                    // down and up.
                    case "btcomma":
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); }   // ALT DOWN
                        if (ShiftPressed) { keybd_event(0x10, 0, 0, UIntPtr.Zero); }  // SHIFT DOWN
                        keybd_event(0xBC, 0, 0, UIntPtr.Zero); // KEY DOWN
                        keybd_event(0xBC, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); // KEY UP
                        if (ShiftPressed) { keybd_event(0x10, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); }  // SHIFT UP
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_KEYUP + KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); } // ALT UP
                        break;
                    case "bt_minus":
                        if (ShiftPressed) { keybd_event(0x10, 0, 0, UIntPtr.Zero); }  // SHIFT DOWN
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); }   // ALT DOWN
                        keybd_event(0xBD, 0, 0, UIntPtr.Zero); // KEY DOWN
                        keybd_event(0xBD, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); // KEY UP
                        if (ShiftPressed) { keybd_event(0x10, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); }  // SHIFT UP
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_KEYUP + KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); } // ALT UP
                        e.Handled = true;
                        break;
                    case "bt_o_acc":
                        if (ShiftPressed) { keybd_event(0x10, 0, 0, UIntPtr.Zero); }  // SHIFT DOWN
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); }   // ALT DOWN
                        keybd_event(0xC0, 0, 0, UIntPtr.Zero); // KEY DOWN
                        keybd_event(0xC0, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); // KEY UP
                        if (ShiftPressed) { keybd_event(0x10, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); }  // SHIFT UP
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_KEYUP + KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); } // ALT UP
                        e.Handled = true;
                        break;
                    case "bt_e_acc":
                        if (ShiftPressed) { keybd_event(0x10, 0, 0, UIntPtr.Zero); }  // SHIFT DOWN
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); }   // ALT DOWN
                        keybd_event(0xBA, 0, 0, UIntPtr.Zero); // KEY DOWN
                        keybd_event(0xBA, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); // KEY UP
                        if (ShiftPressed) { keybd_event(0x10, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); }  // SHIFT UP
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_KEYUP + KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); } // ALT UP
                        e.Handled = true;
                        break;
                    case "bt_plus":
                        if (ShiftPressed) { keybd_event(0x10, 0, 0, UIntPtr.Zero); }  // SHIFT DOWN
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); }   // ALT DOWN
                        keybd_event(0xBB, 0, 0, UIntPtr.Zero); // KEY DOWN
                        keybd_event(0xBB, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); // KEY UP
                        if (ShiftPressed) { keybd_event(0x10, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); }  // SHIFT UP
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_KEYUP + KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); } // ALT UP
                        e.Handled = true;
                        break;
                    case "bt_u_acc":
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); }   // ALT DOWN
                        if (ShiftPressed) { keybd_event(0x10, 0, 0, UIntPtr.Zero); }  // SHIFT DOWN
                        keybd_event(0xBF, 0, 0, UIntPtr.Zero); // KEY DOWN
                        keybd_event(0xBF, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); // KEY UP
                        if (ShiftPressed) { keybd_event(0x10, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); }  // SHIFT UP
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_KEYUP + KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); } // ALT UP
                        e.Handled = true;
                        break;
                    case "bt_a_acc":
                        if (ShiftPressed) { keybd_event(0x10, 0, 0, UIntPtr.Zero); }  // SHIFT DOWN
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); }   // ALT DOWN
                        keybd_event(0xDE, 0, 0, UIntPtr.Zero); // KEY DOWN
                        keybd_event(0xDE, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); // KEY UP
                        if (ShiftPressed) { keybd_event(0x10, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); }  // SHIFT UP
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_KEYUP + KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); } // ALT UP
                        break;
                    // Enter sends no key from this handler, but the latched modifiers below are
                    // still cleared.
                    case "btEnter":
                        break;
                    default:
                        // Letter keys, and any button not named above, take the key from their
                        // label: GetKeyCode uses the first character upper-cased, so "k" or "K"
                        // both send 0x4B. If the label is empty or not a string with text, this
                        // indexing throws and the catch ends the click before the modifiers are
                        // cleared.
                        var firstChar = clickedLetter.Content.ToString().Trim().ToUpper()[0];

                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); }              // ALT DOWN
                        if (ShiftPressed) { keybd_event(0x10, 0, 0, UIntPtr.Zero); }   // SHIFT DOWN     
                        // Ctrl is pressed only in this branch, after Alt and Shift, and released
                        // first, so shortcuts such as Ctrl plus a letter reach the focused window.
                        if (CtrlPressed) { keybd_event(0x11, 0, 0, UIntPtr.Zero); }   // CTRL DOWN     

                        // GetKeyCode is called on the same label for both events, so the down and
                        // up always carry the same code; upper or lower case in the typed result
                        // comes from the Shift latch and the system Caps Lock state, not from the
                        // label.
                        keybd_event(GetKeyCode(clickedLetter.Content.ToString().Trim().ToUpper()), 0, 0, UIntPtr.Zero);                   // KEY DOWN
                        keybd_event(GetKeyCode(clickedLetter.Content.ToString().Trim().ToUpper()), 0, KEYEVENTF_KEYUP, UIntPtr.Zero);    // KEY UP

                        if (CtrlPressed) { keybd_event(0x11, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); } // CTRL UP
                        if (ShiftPressed) { keybd_event(0x10, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); }  // SHIFT UP
                        if (AltPressed) { keybd_event(0x12, 0, KEYEVENTF_KEYUP + KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero); } // ALT UP

                        break;
                }

                // Clearing all three one-shot latches after each key sent restores the unmodified
                // labels through UntoggleShift and UntoggleAlt, which runs after Shift is already
                // cleared; CapsLock is left as is. An exception earlier in the switch skips this
                // step, so the latches stay set.
                UntoggleShift(); UntoggleAlt(); UntoggleCtrl();
            }
            catch
            {  /* make sure there are no exceptions in here.... no foolproof way of knowing what key was pressed for each button*/ }
        }

        /// <summary>
        /// Maps a label to the key code sent for it. A fixed table covers certain non-ASCII labels,
        /// and every other character is cast to byte, which for 'A' to 'Z' and '0' to '9' equals
        /// the Windows virtual-key code; for example "m" becomes 'M' and gives 0x4D. An empty
        /// string throws on the indexing.
        /// </summary>
        private byte GetKeyCode(string chr)
        {
            // Trim and ToUpper repeat what the caller already did, so a raw label passed directly
            // gives the same code.
            var c = chr.Trim().ToUpper()[0];
            switch (c)
            {
                case 'Ä': return 0x51;
                case 'Å': return 0x57;
                case 'É': return 0x45;
                case '®': return 0x52;
                case 'Þ': return 0x54;
                case 'Ú': return 0x55;
                case 'Í': return 0x49;
                case 'Ó': return 0x4F;
                case 'Ö': return 0x50;
                case 'Á': return 0x41;
                case '§': return 0x53;
                case 'Ð': return 0x44;
                case 'Ø': return 0x4C;
                case 'Æ': return 0x5A;
                case '©': return 0x43;
                case 'Ñ': return 0x4E;
                case 'µ': return 0x4D;
                case 'Ü': return 0x59;
                case 'ß': return 0x53;
                // The cast keeps only the low byte of the character's code.
                default: return (byte)c;
            }
        }

        /// <summary>
        /// Shift acts as a latch: the first press relabels every key to its shifted form, with
        /// letters upper case whatever CapsLock holds, and sets ShiftPressed; a second press, or
        /// any key sent through cmdNumericButton_Click, undoes it through UntoggleShift.
        /// </summary>
        private void ToggleShift()
        {
            if (ShiftPressed == false)
            {
                ShiftPressed = true;

                btnTDL.Content = "|"; btn1.Content = "!"; btn2.Content = "\""; btn3.Content = "£"; btn4.Content = "$";
                btn5.Content = "%"; btn6.Content = "&"; btn7.Content = "/"; btn8.Content = "("; btn9.Content = ")";
                btn0.Content = "="; bt_apostr.Content = "?"; bt_i_acc.Content = "^"; btQ.Content = "Q"; btW.Content = "W";
                btE.Content = "E"; btR.Content = "R"; btT.Content = "T"; btY.Content = "Y"; btU.Content = "U";
                btI.Content = "I"; btO.Content = "O"; btP.Content = "P"; bt_e_acc.Content = "é"; bt_plus.Content = "*";
                btA.Content = "A"; btS.Content = "S"; btD.Content = "D"; btF.Content = "F"; btG.Content = "G";
                btH.Content = "H"; btJ.Content = "J"; btK.Content = "K"; btL.Content = "L"; bt_o_acc.Content = "ç";
                bt_a_acc.Content = "°"; bt_u_acc.Content = "§"; btZ.Content = "Z"; btX.Content = "X"; btC.Content = "C";
                btV.Content = "V"; btB.Content = "B"; btN.Content = "N"; btM.Content = "M"; btcomma.Content = ";";
                btdot.Content = ":"; bt_minus.Content = "_";
            }
            else
            {
                UntoggleShift();
            }
        }

        /// <summary>
        /// Puts every key back to its unshifted label and clears ShiftPressed. It does nothing when
        /// Shift is not latched, which lets cmdNumericButton_Click call it after every key without
        /// checking first.
        /// </summary>
        private void UntoggleShift()
        {
            if (ShiftPressed == true) // if it was pressed, then convert back to shift not pressed
            {
                btnTDL.Content = "\\"; btn1.Content = "1"; btn2.Content = "2"; btn3.Content = "3"; btn4.Content = "4";
                btn5.Content = "5"; btn6.Content = "6"; btn7.Content = "7"; btn8.Content = "8"; btn9.Content = "9";
                btn0.Content = "0"; bt_apostr.Content = "'"; bt_i_acc.Content = "ì"; btQ.Content = "q"; btW.Content = "w";
                btE.Content = "e"; btR.Content = "r"; btT.Content = "t"; btY.Content = "y"; btU.Content = "u"; btI.Content = "i";
                btO.Content = "o"; btP.Content = "p"; bt_e_acc.Content = "è"; bt_plus.Content = "+"; btA.Content = "a";
                btS.Content = "s"; btD.Content = "d"; btF.Content = "f"; btG.Content = "g"; btH.Content = "h";
                btJ.Content = "j"; btK.Content = "k"; btL.Content = "l"; bt_o_acc.Content = "ò"; bt_a_acc.Content = "à";
                bt_u_acc.Content = "ù"; btZ.Content = "z"; btX.Content = "x"; btC.Content = "c"; btV.Content = "v"; btB.Content = "b";
                btN.Content = "n"; btM.Content = "m"; btcomma.Content = ","; btdot.Content = "."; bt_minus.Content = "-";
                ShiftPressed = false;
            }
        }

        /// <summary>
        /// Changes only the 26 letter labels and the CapsLock flag and sends no key itself;
        /// btnCAPS_Click sends the Caps key, while the constructor and StateChanged call this just
        /// to match the labels to the system state.
        /// </summary>
        private void ToggleCapsLock()
        {
            if (CapsLock == false)
            {
                btQ.Content = "Q"; btW.Content = "W"; btE.Content = "E"; btR.Content = "R";
                btT.Content = "T"; btY.Content = "Y"; btU.Content = "U"; btI.Content = "I"; btO.Content = "O";
                btP.Content = "P"; btA.Content = "A"; btS.Content = "S"; btD.Content = "D"; btF.Content = "F";
                btG.Content = "G"; btH.Content = "H"; btJ.Content = "J"; btK.Content = "K"; btL.Content = "L";
                btZ.Content = "Z"; btX.Content = "X"; btC.Content = "C"; btV.Content = "V"; btB.Content = "B";
                btN.Content = "N"; btM.Content = "M"; CapsLock = true;
            }
            else
            {
                UnToggleCapsLock();
            }
        }

        /// <summary>
        /// Returns the 26 letters to lower case only when CapsLock is set, so a second call in a
        /// row does nothing.
        /// </summary>
        private void UnToggleCapsLock()
        {
            if (CapsLock == true)
            {
                btQ.Content = "q"; btW.Content = "w"; btE.Content = "e"; btR.Content = "r";
                btT.Content = "t"; btY.Content = "y"; btU.Content = "u"; btI.Content = "i"; btO.Content = "o";
                btP.Content = "p"; btA.Content = "a"; btS.Content = "s"; btD.Content = "d"; btF.Content = "f";
                btG.Content = "g"; btH.Content = "h"; btJ.Content = "j"; btK.Content = "k"; btL.Content = "l";
                btZ.Content = "z"; btX.Content = "x"; btC.Content = "c"; btV.Content = "v"; btB.Content = "b";
                btN.Content = "n"; btM.Content = "m"; CapsLock = false;
            }
        }

        /// <summary>
        /// Latches Alt by relabelling the keys for the Alt layer, choosing each label from
        /// ShiftPressed for digits and punctuation and from ShiftPressed or CapsLock for letters,
        /// so the labels depend on which of those were set before Alt was pressed. A second press
        /// calls UntoggleAlt.
        /// </summary>
        private void ToggleAlt()
        {
            if (AltPressed == false)
            {
                btn1.Content = (ShiftPressed == false) ? "" : ""; btn2.Content = (ShiftPressed == false) ? "" : "";
                btn3.Content = (ShiftPressed == false) ? "" : ""; btn4.Content = (ShiftPressed == false) ? "" : "";
                btn5.Content = (ShiftPressed == false) ? "€" : ""; btn6.Content = (ShiftPressed == false) ? "" : "";
                btn7.Content = (ShiftPressed == false) ? "" : ""; btn8.Content = (ShiftPressed == false) ? "" : "";
                btn9.Content = (ShiftPressed == false) ? "" : ""; btn0.Content = (ShiftPressed == false) ? "" : "";
                bt_apostr.Content = (ShiftPressed == false) ? "" : ""; bt_i_acc.Content = (ShiftPressed == false) ? "" : "";
                btQ.Content = (ShiftPressed == true || CapsLock == true) ? "" : ""; btW.Content = (ShiftPressed == true || CapsLock == true) ? "" : "";
                btE.Content = (ShiftPressed == true || CapsLock == true) ? "" : ""; btR.Content = (ShiftPressed == true || CapsLock == true) ? "" : "";
                btT.Content = (ShiftPressed == true || CapsLock == true) ? "" : ""; btY.Content = (ShiftPressed == true || CapsLock == true) ? "" : "";
                btU.Content = (ShiftPressed == true || CapsLock == true) ? "" : ""; btI.Content = (ShiftPressed == true || CapsLock == true) ? "" : "";
                btO.Content = (ShiftPressed == true || CapsLock == true) ? "" : ""; btP.Content = (ShiftPressed == true || CapsLock == true) ? "" : "";
                bt_e_acc.Content = (ShiftPressed == false) ? "[" : "{"; bt_plus.Content = (ShiftPressed == false) ? "]" : "}";
                btA.Content = (ShiftPressed == true || CapsLock == true) ? "" : ""; btS.Content = (ShiftPressed == true) ? "" : ""; if (CapsLock == true) { btS.Content = ""; }
                btD.Content = (ShiftPressed == true || CapsLock == true) ? "" : ""; btF.Content = (ShiftPressed == true || CapsLock == true) ? "" : "";
                btG.Content = (ShiftPressed == true || CapsLock == true) ? "" : ""; btH.Content = (ShiftPressed == true || CapsLock == true) ? "" : "";
                btJ.Content = (ShiftPressed == true || CapsLock == true) ? "" : ""; btK.Content = (ShiftPressed == true || CapsLock == true) ? "" : "";
                btL.Content = (ShiftPressed == true || CapsLock == true) ? "" : ""; bt_o_acc.Content = (ShiftPressed == false) ? "@" : "";
                bt_a_acc.Content = (ShiftPressed == true || CapsLock == true) ? "" : "#"; bt_u_acc.Content = (ShiftPressed == true || CapsLock == true) ? "" : "";
                btZ.Content = (ShiftPressed == true || CapsLock == true) ? "" : ""; btX.Content = (ShiftPressed == true || CapsLock == true) ? "" : "";
                btC.Content = (ShiftPressed == true || CapsLock == true) ? "" : ""; btV.Content = (ShiftPressed == true || CapsLock == true) ? "" : "";
                btB.Content = (ShiftPressed == true || CapsLock == true) ? "" : ""; btN.Content = (ShiftPressed == true || CapsLock == true) ? "" : "";
                btM.Content = (ShiftPressed == true || CapsLock == true) ? "" : ""; btcomma.Content = (ShiftPressed == false) ? "" : "";
                btdot.Content = (ShiftPressed == false) ? "" : ""; bt_minus.Content = (ShiftPressed == false) ? "" : "";
                btnTDL.Content = (ShiftPressed == false) ? "" : "";
                AltPressed = true;
            }
            else
            {
                UntoggleAlt();
            }
        }

        /// <summary>
        /// Rebuilds every label from ShiftPressed and CapsLock instead of restoring a saved copy,
        /// so it gives the labels for whatever Shift and Caps state holds now; for example with
        /// ShiftPressed false and CapsLock true, btQ reads "Q" and btn1 reads "1". Does nothing
        /// when Alt is not latched.
        /// </summary>
        private void UntoggleAlt()
        {
            if (AltPressed == true)
            {

                btn1.Content = (ShiftPressed == false) ? "1" : "!"; btn2.Content = (ShiftPressed == false) ? "2" : "\""; btn3.Content = (ShiftPressed == false) ? "3" : "£"; btn4.Content = (ShiftPressed == false) ? "4" : "$";
                btn5.Content = (ShiftPressed == false) ? "5" : "%"; btn6.Content = (ShiftPressed == false) ? "6" : "&"; btn7.Content = (ShiftPressed == false) ? "7" : "/"; btn8.Content = (ShiftPressed == false) ? "8" : "(";
                btn9.Content = (ShiftPressed == false) ? "9" : ")"; btn0.Content = (ShiftPressed == false) ? "0" : "="; bt_apostr.Content = (ShiftPressed == false) ? "'" : "?"; bt_i_acc.Content = (ShiftPressed == false) ? "ì" : "^";
                btQ.Content = (ShiftPressed == true || CapsLock == true) ? "Q" : "q"; btW.Content = (ShiftPressed == true || CapsLock == true) ? "W" : "w"; btE.Content = (ShiftPressed == true || CapsLock == true) ? "E" : "e"; btR.Content = (ShiftPressed == true || CapsLock == true) ? "R" : "r";
                btT.Content = (ShiftPressed == true || CapsLock == true) ? "T" : "t"; btY.Content = (ShiftPressed == true || CapsLock == true) ? "Y" : "y"; btU.Content = (ShiftPressed == true || CapsLock == true) ? "U" : "u"; btI.Content = (ShiftPressed == true || CapsLock == true) ? "I" : "i";
                btO.Content = (ShiftPressed == true || CapsLock == true) ? "O" : "o"; btP.Content = (ShiftPressed == true || CapsLock == true) ? "P" : "p"; bt_e_acc.Content = (ShiftPressed == false) ? "è" : "é"; bt_plus.Content = (ShiftPressed == false) ? "+" : "*";
                btA.Content = (ShiftPressed == true || CapsLock == true) ? "A" : "a"; btS.Content = (ShiftPressed == true || CapsLock == true) ? "S" : "s"; btD.Content = (ShiftPressed == true || CapsLock == true) ? "D" : "d"; btF.Content = (ShiftPressed == true || CapsLock == true) ? "F" : "f";
                btG.Content = (ShiftPressed == true || CapsLock == true) ? "G" : "g"; btH.Content = (ShiftPressed == true || CapsLock == true) ? "H" : "h"; btJ.Content = (ShiftPressed == true || CapsLock == true) ? "J" : "j"; btK.Content = (ShiftPressed == true || CapsLock == true) ? "K" : "k";
                btL.Content = (ShiftPressed == true || CapsLock == true) ? "L" : "l"; bt_o_acc.Content = (ShiftPressed == false) ? "ò" : "ç"; bt_a_acc.Content = (ShiftPressed == true || CapsLock == true) ? "°" : "à"; bt_u_acc.Content = (ShiftPressed == true || CapsLock == true) ? "§" : "ù";
                btZ.Content = (ShiftPressed == true || CapsLock == true) ? "Z" : "z"; btX.Content = (ShiftPressed == true || CapsLock == true) ? "X" : "x"; btC.Content = (ShiftPressed == true || CapsLock == true) ? "C" : "c"; btV.Content = (ShiftPressed == true || CapsLock == true) ? "V" : "v";
                btB.Content = (ShiftPressed == true || CapsLock == true) ? "B" : "b"; btN.Content = (ShiftPressed == true || CapsLock == true) ? "N" : "n"; btM.Content = (ShiftPressed == true || CapsLock == true) ? "M" : "m"; btcomma.Content = (ShiftPressed == false) ? "," : ";";
                btdot.Content = (ShiftPressed == false) ? "." : ":"; bt_minus.Content = (ShiftPressed == false) ? "-" : "_"; btnTDL.Content = (ShiftPressed == false) ? "\\" : "|";
                AltPressed = false;
            }

        }

        /// <summary>
        /// Ctrl changes no labels; it only sets the flag that the default case in
        /// cmdNumericButton_Click reads when sending a letter.
        /// </summary>
        private void ToggleCtrl()
        {
            if (CtrlPressed == false) { CtrlPressed = true; }
            else { UntoggleCtrl(); }
        }
        private void UntoggleCtrl() { if (CtrlPressed == true) { CtrlPressed = false; } }


        /// <summary>
        /// Left and right Shift share one latch, so pressing left and then right Shift cancels it.
        /// </summary>
        private void btlShift_Click(object sender, RoutedEventArgs e)
        {
            ToggleShift();
        }

        private void btrShift_Click(object sender, RoutedEventArgs e)
        {
            ToggleShift();
        }

        /// <summary>
        /// Toggling Alt only changes the labels and the flag; no Alt key event is sent until a key
        /// is clicked in cmdNumericButton_Click.
        /// </summary>
        private void btnrAlt_Click(object sender, RoutedEventArgs e)
        {
            ToggleAlt();
        }

        /// <summary>
        /// Flips the labels first and then sends a Caps Lock press and release so the system state
        /// flips as well; the constructor starts both in step, so each press keeps them matching.
        /// Setting e.Handled stops the Click from routing further.
        /// </summary>
        private void btnCAPS_Click(object sender, RoutedEventArgs e)
        {
            ToggleCapsLock();
            keybd_event(0x14, 0, 0, UIntPtr.Zero); // KEY DOWN
            keybd_event(0x14, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); // KEY UP
            e.Handled = true;
        }

        /// <summary>
        /// Ctrl is a one-shot latch like Shift and Alt, cleared after the next key sent through
        /// cmdNumericButton_Click.
        /// </summary>
        private void btnlCtrl_Click(object sender, RoutedEventArgs e)
        {
            ToggleCtrl();
        }
    }
}
