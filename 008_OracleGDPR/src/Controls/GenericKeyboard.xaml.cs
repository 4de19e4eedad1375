/*
 * Implements an on-screen keyboard user control that builds its key grid from a country layout
 * object and shows itself in a Popup it creates the first time it opens. It takes its placement
 * properties from Popup through AddOwner rather than registering new ones. Setting
 * KeyboardCountryLayout clears the grid and has a new layout object fill it. Setting State to
 * Normal opens the control, while Hidden calls ToggleCapsLock on the current layout and shrinks
 * the control to zero size before closing it. HookupParentPopup needs NormalWidth and NormalHeight
 * to be set before the first opening.
 */
#region

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;

#endregion

namespace Oracle.GDPR.Controls
{
    /// <summary>
    ///     Interaction logic for GenericKeyboard.xaml
    /// </summary>
    internal partial class GenericKeyboard : UserControl
    {
        
        /// <summary>
        /// Taken from Popup through AddOwner, like the other placement properties below, so that
        /// Popup.CreateRootPopup in HookupParentPopup can bind the created popup's matching
        /// properties to the values set on this control.
        /// </summary>
        public static readonly DependencyProperty PlacementProperty =
            Popup.PlacementProperty.AddOwner(typeof(GenericKeyboard));

        /// <summary>
        /// The callback runs only when the value changes. Leaving the default None never builds a
        /// layout, so _kbLayout may stay unassigned until the layout is changed.
        /// </summary>
        public static readonly DependencyProperty KeyboardCountryLayoutProperty = DependencyProperty.Register(
            "KeyboardCountryLayout", typeof(KeyboardLayout), typeof(GenericKeyboard),
            new FrameworkPropertyMetadata(KeyboardLayout.None, KeyboardCountryLayoutCallback));

        public static readonly DependencyProperty PlacementTargetProperty =
            Popup.PlacementTargetProperty.AddOwner(typeof(GenericKeyboard));

        public static readonly DependencyProperty PlacementRectangleProperty =
            Popup.PlacementRectangleProperty.AddOwner(typeof(GenericKeyboard));

        public static readonly DependencyProperty HorizontalOffsetProperty =
            Popup.HorizontalOffsetProperty.AddOwner(typeof(GenericKeyboard));

        public static readonly DependencyProperty VerticalOffsetProperty =
            Popup.VerticalOffsetProperty.AddOwner(typeof(GenericKeyboard));

        public static readonly DependencyProperty StaysOpenProperty =
            Popup.StaysOpenProperty.AddOwner(typeof(GenericKeyboard));

        public static readonly DependencyProperty CustomPopupPlacementCallbackProperty =
            Popup.CustomPopupPlacementCallbackProperty.AddOwner(typeof(GenericKeyboard));

        /// <summary>
        /// Binds two-way by default, so a binding source sees the false written by
        /// storyboard_Completed; IsOpenChanged only creates the popup the first time the value
        /// turns true.
        /// </summary>
        public static readonly DependencyProperty IsOpenProperty = Popup.IsOpenProperty.AddOwner(
            typeof(GenericKeyboard),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, IsOpenChanged));

        /// <summary>
        /// Defaults to Normal, and the callback runs only on a change, so the default alone never
        /// opens the keyboard.
        /// </summary>
        public static readonly DependencyProperty StateProperty =
            DependencyProperty.Register("State", typeof(KeyboardState), typeof(GenericKeyboard),
                new FrameworkPropertyMetadata(KeyboardState.Normal, StateChanged));

        /// <summary>
        /// Copied into Height when the popup is first created and used as the start of the hide
        /// animation; left at 0, the control is sized to nothing.
        /// </summary>
        public static readonly DependencyProperty NormalHeightProperty = DependencyProperty.Register("NormalHeight",
            typeof(double), typeof(GenericKeyboard), new FrameworkPropertyMetadata(0.0));

        /// <summary>
        /// Same role as NormalHeight, for Width.
        /// </summary>
        public static readonly DependencyProperty NormalWidthProperty = DependencyProperty.Register("NormalWidth",
            typeof(double), typeof(GenericKeyboard), new FrameworkPropertyMetadata(0.0));

        public static readonly DependencyProperty KeysColorProperty = DependencyProperty.Register("KeysColor",
            typeof(Color), typeof(GenericKeyboard), new FrameworkPropertyMetadata(Colors.DarkGoldenrod));

        /// <summary>
        /// Null until the first opening, and used as the marker that the popup already exists.
        /// </summary>
        private Popup _parentPopup;
        /// <summary>
        /// Replaced by a new storyboard on each hide.
        /// </summary>
        private Storyboard storyboard;
        /// <summary>
        /// Length in milliseconds of both shrink animations.
        /// </summary>
        private const double AnimationDelay = 150;
        KeyboardLayoutBase _kbLayout; 

        public GenericKeyboard()
        {
            InitializeComponent();
          
        }


        /// <summary>
        /// Any value without its own case, including None, gets the International layout. The
        /// grid's columns, rows and children are cleared first so the new layout fills an empty
        /// grid, and Init runs only after BuildKeyboardLayout has filled it.
        /// </summary>
        private KeyboardLayoutBase GetKeyboard( KeyboardLayout layout)
        {
            KeyboardLayoutBase kb;

            switch ( layout )
            {
                case KeyboardLayout.Italy:
                    kb = new KeyboardLayout_Italy();
                    break;
                case KeyboardLayout.Poland:
                    kb = new KeyboardLayout_Poland();
                    break;
                case KeyboardLayout.Portugal:
                    kb = new KeyboardLayout_Portugal();
                    break;
                default:
                    kb = new KeyboardLayout_International(); 
                    break;
            }

            KeyboardGrid.ColumnDefinitions.Clear();
            KeyboardGrid.RowDefinitions.Clear();
            KeyboardGrid.Children.Clear();
            kb.BuildKeyboardLayout(KeyboardGrid);
            kb.Init();

            return kb; 

        }


        public PlacementMode Placement
        {
            get { return (PlacementMode) GetValue(PlacementProperty); }
            set { SetValue(PlacementProperty, value); }
        }


        /// <summary>
        /// Runs after the value is stored, so KeyboardCountryLayout already returns the new layout
        /// here.
        /// </summary>
        private static void KeyboardCountryLayoutCallback(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {

            var control = (GenericKeyboard)element;
            control. _kbLayout = control.GetKeyboard(control.KeyboardCountryLayout);
        }

        public KeyboardLayout KeyboardCountryLayout
        {
            get { return (KeyboardLayout) GetValue(KeyboardCountryLayoutProperty); }
            set { SetValue(KeyboardCountryLayoutProperty, value); }
        }

        public UIElement PlacementTarget
        {
            get { return (UIElement) GetValue(PlacementTargetProperty); }
            set { SetValue(PlacementTargetProperty, value); }
        }

        public Rect PlacementRectangle
        {
            get { return (Rect) GetValue(PlacementRectangleProperty); }
            set { SetValue(PlacementRectangleProperty, value); }
        }

        public double HorizontalOffset
        {
            get { return (double) GetValue(HorizontalOffsetProperty); }
            set { SetValue(HorizontalOffsetProperty, value); }
        }

        public double VerticalOffset
        {
            get { return (double) GetValue(VerticalOffsetProperty); }
            set { SetValue(VerticalOffsetProperty, value); }
        }

        public bool StaysOpen
        {
            get { return (bool) GetValue(StaysOpenProperty); }
            set { SetValue(StaysOpenProperty, value); }
        }

        public CustomPopupPlacementCallback CustomPopupPlacementCallback
        {
            get { return (CustomPopupPlacementCallback) GetValue(CustomPopupPlacementCallbackProperty); }
            set { SetValue(CustomPopupPlacementCallbackProperty, value); }
        }

        public bool IsOpen
        {
            get { return (bool) GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        public KeyboardState State
        {
            get { return (KeyboardState) GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }

        public double NormalHeight
        {
            get { return (double) GetValue(NormalHeightProperty); }
            set { SetValue(NormalHeightProperty, value); }
        }

        public double NormalWidth
        {
            get { return (double) GetValue(NormalWidthProperty); }
            set { SetValue(NormalWidthProperty, value); }
        }

        public Color KeysColor
        {
            get { return (Color) GetValue(KeysColorProperty); }
            set { SetValue(KeysColorProperty, value); }
        }


        /// <summary>
        /// Creates the popup only once; later openings and closings reuse it through the IsOpen
        /// binding.
        /// </summary>
        private static void IsOpenChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            var control = (GenericKeyboard) element;
            if ((bool) e.NewValue && (control._parentPopup == null))
                control.HookupParentPopup();
        }

        /// <summary>
        /// PopupAnimation only takes effect when AllowsTransparency is true, hence both are set.
        /// The size is fixed from NormalWidth and NormalHeight before the control is attached as
        /// the popup's child.
        /// </summary>
        private void HookupParentPopup()
        {
            _parentPopup = new Popup();
            _parentPopup.AllowsTransparency = true;
            _parentPopup.PopupAnimation = PopupAnimation.Scroll;
            Height = NormalHeight;
            Width = NormalWidth;
            Popup.CreateRootPopup(_parentPopup, this);
        }

        /// <summary>
        /// Values other than Normal and Hidden do nothing.
        /// </summary>
        private static void StateChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            var control = (GenericKeyboard) element;
            if ((KeyboardState) e.NewValue == KeyboardState.Normal)
            {
                control.IsOpen = true;
            }
            else if ((KeyboardState) e.NewValue == KeyboardState.Hidden)
            {
                // Skipped when no layout has been built, which happens while KeyboardCountryLayout
                // has never changed from None.
                if (control._kbLayout != null)
                    control._kbLayout.ToggleCapsLock();
                control.HideKeyboard();
            }
        }

        /// <summary>
        /// The control registers itself under a name so the animations can target it by name, with
        /// Begin(this) supplying the name scope. For example, with NormalWidth 800 and NormalHeight
        /// 300, both shrink to 0 over 150 ms. FillBehavior.Stop makes Width and Height go back to
        /// their set values once the animations end, and the Completed handler closes the popup at
        /// that point.
        /// </summary>
        private void HideKeyboard()
        {
            RegisterName("HidePopupKeyboard", this);
            storyboard = new Storyboard();
            storyboard.Completed += storyboard_Completed;
            var animationWidth = new DoubleAnimation();
            animationWidth.From = NormalWidth;
            animationWidth.To = 0;
            animationWidth.Duration = TimeSpan.FromMilliseconds(AnimationDelay);
            animationWidth.FillBehavior = FillBehavior.Stop;
            var animationHeight = new DoubleAnimation();
            animationHeight.From = NormalHeight;
            animationHeight.To = 0;
            animationHeight.Duration = TimeSpan.FromMilliseconds(AnimationDelay);
            animationHeight.FillBehavior = FillBehavior.Stop;
            Storyboard.SetTargetName(animationWidth, "HidePopupKeyboard");
            Storyboard.SetTargetProperty(animationWidth, new PropertyPath(WidthProperty));
            Storyboard.SetTargetName(animationHeight, "HidePopupKeyboard");
            Storyboard.SetTargetProperty(animationHeight, new PropertyPath(HeightProperty));
            storyboard.Children.Add(animationWidth);
            storyboard.Children.Add(animationHeight);
            storyboard.Begin(this);
        }

        /// <summary>
        /// Closes the keyboard once the shrink animation ends; the binding set up by
        /// CreateRootPopup closes the popup too.
        /// </summary>
        private void storyboard_Completed(object sender, EventArgs e)
        {
            IsOpen = false;
        }

        /// <summary>
        /// Closes and reopens the popup with animation turned off, so it takes its position again
        /// without the scroll effect, then restores Scroll for later openings. Does nothing before
        /// the popup exists.
        /// </summary>
        public void LocationChange()
        {
            if (_parentPopup != null)
            {
                IsOpen = false;
                _parentPopup.PopupAnimation = PopupAnimation.None;
                IsOpen = true;
                _parentPopup.PopupAnimation = PopupAnimation.Scroll;
            }
        }

    }
}
