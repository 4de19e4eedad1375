/*
 * Turns clicks on on-screen key buttons into simulated keystrokes for the window that has keyboard
 * focus. Control keys go through keybd_event, and ordinary characters go through SendInput as
 * Unicode events. A derived layout builds its buttons with BuildGridLayout and AddButton, which
 * registers each button by name in _buttonDict and wires a handler chosen by EButtonClick.
 * Character clicks pass through cmdNumericButton_Click, which tries function keys, then special
 * keys, then types the caption. Modifier and accent state live in shared fields; changing Shift,
 * Alt or Caps refreshes every caption, and Shift, Alt and Ctrl are released after each click
 * routed through cmdNumericButton_Click.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Oracle.GDPR.Controls
{
    /// <summary>
    /// Base for on-screen keyboard layouts: a subclass supplies BuildKeyboardLayout, and Init and
    /// the highlight helpers depend on the buttons that call has already registered.
    /// </summary>
    public abstract class KeyboardLayoutBase
    {
        /// <summary>
        /// Chooses which handler AddButton attaches to a button's Click; CMD_NUM_CLICK covers every
        /// character, function and special key, while the other values are modifier toggles.
        /// </summary>
        public enum EButtonClick
        {
            CMD_NUM_CLICK = 0,
            LEFT_SHIFT_CLICK,
            RIGHT_SHIFT_CLICK,
            LEFT_CTRL_CLICK,
            RIGHT_ALT_CLICK,
            CAPS_CLICK
        };

        /// <summary>
        /// Value cast into INPUT.Type; SendUnicodeInput only uses INPUT_KEYBOARD, which is 1.
        /// </summary>
        protected enum EInputType
        {
            INPUT_MOUSE = 0,
            INPUT_KEYBOARD,
            INPUT_HARDWARE
        };

        /// <summary>
        /// Pending accent, set by a special-key case in FunctionButton_Click and held until
        /// UntoggleSpecial resets it to NONE after a later character click.
        /// </summary>
        public enum ESpecialPressType
        {
            NONE = 0,
            GRAVE_ACCENT,
            ACCUTE_ACCENT,
            TILDE,
            CIRCUMFLEX_ACCENT,
            DIAERESIS
        };

        //Flags for the dwFlags parameter
        protected const uint KEYEVENTF_KEYUP = 0x02;
        protected const uint KEYEVENTF_EXTENDEDKEY = 0x01;
        /// <summary>
        /// Makes SendInput treat the Scan field as a UTF-16 code unit instead of a hardware scan
        /// code, which is how SendUnicodeInput types characters.
        /// </summary>
        protected const uint KEYEVENTF_UNICODE = 0x0004;

        //virtual keycodes
        protected const byte VK_BACK = 0x08;    //BACKSPACE key 
        protected const byte VK_LEFT = 0x25;    //LEFT key 
        protected const byte VK_RIGHT = 0x27;   //RIGHT key

        protected const byte VK_0 = 48;
        protected const byte VK_1 = 49;
        protected const byte VK_2 = 50;
        protected const byte VK_3 = 51;
        protected const byte VK_4 = 52;
        protected const byte VK_5 = 53;
        protected const byte VK_6 = 54;
        protected const byte VK_7 = 55;
        protected const byte VK_8 = 56;
        protected const byte VK_9 = 57;
        protected const byte VK_EQUAL = 0xBB;       //=,+ key
        protected const byte VK_SEMICOLON = 0xBA;   //;,: key
        protected const byte VK_COMMA = 0xBC;       //,,< key
        protected const byte VK_HYPHEN = 0xBD;      //-,_ key
        protected const byte VK_PERIOD = 0xBE;      //.,> key
        protected const byte VK_SLASH = 0xBF;       ///,? key
        protected const byte VK_BACKQUOTE = 0xC0;   //`,~ key
        protected const byte VK_L_BRACKET = 0xDB;   //[,{ key
        protected const byte VK_BACKSLASH = 0xDA;   //\, | key
        protected const byte VK_R_BRACKET = 0xDD;   //],} key
        protected const byte VK_APOSTROPHE = 0xDC;  //',",` key
        protected const byte VK_CAPSLOCK = 0x16;
        protected const byte VK_GRAVE = 0x29;

        //HID Keyboard codes: http://download.microsoft.com/download/1/6/1/161ba512-40e2-4cc9-843a-923143f3456c/scancode.doc

        public bool ShiftPressed;
        public bool AltPressed;
        /// <summary>
        /// Unlike Shift, Alt and Ctrl, Caps Lock is latched: Untoggle never clears it, only another
        /// Caps click does, and ToggleCapsLock keeps it in step with the system Caps Lock state.
        /// </summary>
        public bool CapsLock;
        public bool CtrlPressed;
        /// <summary>
        /// Set only by the special-key cases in FunctionButton_Click; it survives the Untoggle that
        /// follows those clicks, so the next key click can still see it.
        /// </summary>
        public ESpecialPressType SpecialPressed = ESpecialPressType.NONE;

        /// <summary>
        /// Names excluded from the letter test in AddButton, so these buttons are never marked
        /// IsLetter; the keys themselves are dispatched by name in FunctionButton_Click, not
        /// through this list.
        /// </summary>
        private List<string> _FunctionButtonList = new List<string>(new string[]{
            "btnbkspc", "btnlArrL", "btnlArrR", "btnlArrR", "btnlSpace", "btnTab", "btn_special_pol_1",
            "btn_special_pta_1", "btn_special_pta_2", "btEnter"
        });

        /// <summary>
        /// Name-to-button registry filled by AddButton; FindButton, the highlight helpers and
        /// SetContentForAllButtons all read it, so a button put on the grid by other means is never
        /// relabelled or highlighted.
        /// </summary>
        protected Dictionary<string, KeyBoardButton> _buttonDict = new Dictionary<string, KeyBoardButton>();

        //Simulates a key press
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        protected static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, UIntPtr dwExtraInfo);

        /// <summary>
        /// Returns the number of events inserted, and SendUnicodeInput treats 0 as failure; cbSize
        /// must be the marshalled size of INPUT.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern uint SendInput(uint nInputs, INPUT[] pInputs, int cbSize);

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Subclasses create the grid rows, columns and every button here, normally through
        /// BuildGridLayout and AddButton.
        /// </summary>
        public abstract void BuildKeyboardLayout(Grid grid);

        /// <summary>
        /// If the system Caps Lock is already on when the keyboard starts, ToggleCapsLock sets
        /// CapsLock, refreshes the captions and highlights btnCAPS. Because the system key is
        /// already toggled, it sends no extra Caps press. With Caps off, nothing changes.
        /// </summary>
        public virtual void Init()
        {
            if (Keyboard.IsKeyToggled(Key.Capital))
            {
                ToggleCapsLock();
            }
        }

        /// <summary>
        /// Find Key button by name specified on Layout init
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        protected KeyBoardButton FindButton(string name)
        {
            // Unknown names give null rather than throwing, which lets the highlight helpers ask
            // for keys such as btnrCtrl or btnlAlt that a layout may not define.
            if(_buttonDict.ContainsKey(name))
            {
                return _buttonDict[name];
            }
            return null;
        }

        /// <summary>
        /// Send Unicode character to the keyboard focused field
        /// </summary>
        /// <param name="inputString"></param>
        /// <returns></returns>
        protected bool SendUnicodeInput(string inputString)
        {
            // Builds one keyboard event per UTF-16 code unit, so "ab" becomes two events and a
            // character outside the basic plane becomes two events, one per surrogate. Vk is 0 and
            // Flags is KEYEVENTF_UNICODE, so each event carries the character itself rather than a
            // key code.
            INPUT[] input = new INPUT[inputString.Length];
            for (int i = 0; i < inputString.Length; i++)
            {
                ushort scan = inputString[i];
                input[i] = new INPUT();
                input[i].Type = (uint)EInputType.INPUT_KEYBOARD;
                input[i].Data.Keyboard.Vk = 0;
                input[i].Data.Keyboard.Scan = scan;
                input[i].Data.Keyboard.Time = 0;
                input[i].Data.Keyboard.Flags = KEYEVENTF_UNICODE;
                input[i].Data.Keyboard.ExtraInfo = IntPtr.Zero;
            }
            // A zero result means no event was inserted. An empty string also ends here, since a
            // zero-length array inserts nothing. StandardButton_Click ignores this result.
            if (SendInput((uint)input.Length, input, Marshal.SizeOf(typeof(INPUT))) == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Handle click on NUM keys on keyboard e.x. 0-9, etc.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void cmdNumericButton_Click(object sender, RoutedEventArgs e)
        {
            //NOTE: order is important - Special buttons should be tested last
            if (FunctionButton_Click(sender, e))
            {
                // A function key was handled, so the one-shot Shift, Alt and Ctrl are released.
                // SpecialPressed is left as is, so an accent armed by a special key waits for the
                // next click.
                Untoggle();
            }
            else if(SpecialButton_Click(sender, e))
            {
                // Reached only when FunctionButton_Click left e.Handled false. The base
                // SpecialButton_Click always returns false, so this branch runs only with an
                // override.
                UntoggleSpecial();
                Untoggle();
            }
            else
            {
                // Fallback: types whatever Content the button holds after the last SetContent
                // refresh, then clears the pending accent and the one-shot modifiers.
                StandardButton_Click(sender, e);
                UntoggleSpecial();
                Untoggle();
            }
        }

        /// <summary>
        /// Handing clicks on special buttons like CTRL, SHIFT, BACKSPACE
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected bool FunctionButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A sender that is not a KeyBoardButton throws here; the empty catch swallows the
                // exception and the method returns the unchanged e.Handled.
                KeyBoardButton btn = (KeyBoardButton)sender;
                switch (btn.Name)
                {
                    // Modifier key-downs are sent before the key and key-ups after it, so the
                    // target sees Shift and/or Alt held around Backspace, as with a physical
                    // chord.
                    case "btnbkspc":
                        if(ShiftPressed)
                        {
                            keybd_event(0x10, 0, 0, UIntPtr.Zero);                                  //e.x. SHIFT KEY down 
                        }
                        if (AltPressed)
                        {
                            keybd_event(0x12, 0, KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero);              //e.x. ALT key down
                        }
                        keybd_event(VK_BACK, 0, 0, UIntPtr.Zero);                                   //Spetial KEY down 
                        keybd_event(VK_BACK, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
                        if (ShiftPressed)
                        {
                            keybd_event(0x10, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
                        }
                        if (AltPressed)
                        {
                            // 0x2 is KEYEVENTF_KEYUP, so this releases the extended key pressed
                            // above.
                            keybd_event(0x12, 0, 0x2 | KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero);
                        }
                        e.Handled = true;
                        break;
                    case "btnlArrL":
                        keybd_event(VK_LEFT, 0, 0, UIntPtr.Zero);
                        keybd_event(VK_LEFT, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
                        e.Handled = true;
                        break;
                    case "btnlArrR":
                        keybd_event(VK_RIGHT, 0, 0, UIntPtr.Zero);
                        keybd_event(VK_RIGHT, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
                        e.Handled = true;
                        break;
                    case "btnlSpace":
                        if (ShiftPressed)
                        {
                            keybd_event(0x10, 0, 0, UIntPtr.Zero);//shift - left
                        }
                        if (AltPressed)
                        {
                            keybd_event(0x12, 0, KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero);//alt - right
                        }
                        keybd_event(0x20, 0, 0, UIntPtr.Zero);
                        keybd_event(0x20, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);//space
                        if (ShiftPressed || CapsLock)
                        {
                            keybd_event(0x10, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
                        }
                        if (AltPressed)
                        {
                            keybd_event(0x12, 0, 0x2 | KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero);
                        }
                        e.Handled = true;
                        break;
                    case "btnTab":
                        if (ShiftPressed)
                        {
                            keybd_event(0x10, 0, 0, UIntPtr.Zero);
                        }
                        if (AltPressed)
                        {
                            keybd_event(0x12, 0, KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero);
                        }
                        keybd_event(0x09, 0, 0, UIntPtr.Zero);                         //tab
                        keybd_event(0x09, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
                        if (ShiftPressed)
                        {
                            keybd_event(0x10, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
                        }
                        if (AltPressed)
                        {
                            keybd_event(0x12, 0, 0x2 | KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero);
                        }
                        e.Handled = true;
                        break;
                    // Only Shift without Alt arms an accent here. Any other combination leaves
                    // e.Handled false, so the click falls through to SpecialButton_Click and then
                    // to typing the caption.
                    case "btn_special_pol_1":
                        if (ShiftPressed && !AltPressed)
                        {
                            SpecialPressed = ESpecialPressType.TILDE;
                            ChangeButtonState(btn, KeyBoardButton.EButtonState.PRESSED);
                            e.Handled = true;
                        }
                        break;
                    // Without Alt, Shift picks GRAVE_ACCENT and no Shift picks ACCUTE_ACCENT. With
                    // Alt the key is not handled here and falls through, as in the case above.
                    case "btn_special_pta_1":
                        if (!AltPressed)
                        {
                            if (ShiftPressed)
                            {
                                SpecialPressed = ESpecialPressType.GRAVE_ACCENT;
                            }
                            else
                            {
                                SpecialPressed = ESpecialPressType.ACCUTE_ACCENT;
                            }
                            ChangeButtonState(btn, KeyBoardButton.EButtonState.PRESSED);
                            e.Handled = true;
                        }
                        break;
                    case "btn_special_pta_2":
                        if (!AltPressed)
                        {
                            if (ShiftPressed)
                            {
                                SpecialPressed = ESpecialPressType.CIRCUMFLEX_ACCENT;
                            }
                            else
                            {
                                SpecialPressed = ESpecialPressType.TILDE;
                            }
                            ChangeButtonState(btn, KeyBoardButton.EButtonState.PRESSED);
                            e.Handled = true;
                        }
                        break;
                    // Armed only with Alt and no Shift. ChangeButtonState highlights the clicked
                    // key; UntoggleSpecial later resets all four special keys together.
                    case "btn_special_pta_3":
                        if (!ShiftPressed && AltPressed)
                        {
                            SpecialPressed = ESpecialPressType.DIAERESIS;
                            ChangeButtonState(btn, KeyBoardButton.EButtonState.PRESSED);
                            e.Handled = true;
                        }
                        break;
                    // Marks the click handled without sending any key, so no caption is typed and
                    // only the modifier reset in cmdNumericButton_Click follows.
                    case "btEnter":
                        e.Handled = true;
                        break;
                }

            }
            catch
            {
            }
            // cmdNumericButton_Click branches on this value; names not in the switch leave it
            // false.
            return e.Handled;
        }
        /// <summary>
        /// Handle Standard click on keyboard - characters are actually transfered
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected bool StandardButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                KeyBoardButton btn = (KeyBoardButton)sender;
                // Convert.ToString turns a null Content into an empty string; the check below then
                // skips sending, but the click still counts as handled.
                string buttonContent = Convert.ToString(btn.Content);
                if(!string.IsNullOrEmpty(buttonContent))
                {
                    SendUnicodeInput(buttonContent);
                }
                e.Handled = true;
            }
            catch
            {
            }
            return e.Handled;
        }
        /// <summary>
        /// Handling clicks on Special keys - typically with different language special characters
        /// e.x. for Polish put letter at UNDERSCORE
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        protected virtual bool SpecialButton_Click(object sender, RoutedEventArgs e)
        {
            // Default: no layout-specific characters, so every unhandled click goes on to
            // StandardButton_Click.
            return false;
        }

        /// <summary>
        /// Each helper does nothing when its flag is already off, so captions are refreshed only
        /// for modifiers that were actually on. CapsLock is not touched.
        /// </summary>
        protected void Untoggle()
        {
            UntoggleShift();
            UntoggleAlt();
            UntoggleCtrl();
        }

        /// <summary>
        /// Toggle Left Shift button - Higlight buttons - AND change content of buttons to Uppercase
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void btlShift_Click(object sender, RoutedEventArgs e)
        {
            ToggleShift();
        }

        /// <summary>
        /// Toggle Left Shift button - Higlight buttons - AND change content of buttons to Uppercase
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void btrShift_Click(object sender, RoutedEventArgs e)
        {
            ToggleShift();
        }

        /// <summary>
        /// Toggle ALT key
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void btnrAlt_Click(object sender, RoutedEventArgs e)
        {
            ToggleAlt();
        }

        /// <summary>
        /// Handle Click on CAPS button - higlihgt pressed key and change font on buttons accordingly
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void btnCAPS_Click(object sender, RoutedEventArgs e)
        {
            ToggleCapsLock();
            keybd_event(0x14, 0, 0, UIntPtr.Zero);
            keybd_event(0x14, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
            // Marks the routed click handled so no later handler on the route reacts to it.
            e.Handled = true;
        }

        protected virtual void btnlCtrl_Click(object sender, RoutedEventArgs e)
        {
            ToggleCtrl();
        }

        #region Build Common Layout
        /// <summary>
        /// Buil basic grid layout - each cell - with grid column/row definitions
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="rowCount"></param>
        /// <param name="columnCount"></param>
        protected void BuildGridLayout(Grid grid, int rowCount, int columnCount)
        {
            // Every column and row gets one star unit, so the grid splits into equal cells. For
            // example, with 15 columns each column takes 1/15 of the width, and a button spanning
            // 2 gets 2/15. Calling this twice on one grid appends more definitions.
            for (int i = 0; i < columnCount; i++)
            {
                ColumnDefinition aColumn = new ColumnDefinition();
                aColumn.Width = new GridLength(1, GridUnitType.Star);
                grid.ColumnDefinitions.Add(aColumn);
            }
            for (int i = 0; i < rowCount; i++)
            {
                RowDefinition aRow = new RowDefinition();
                aRow.Height = new GridLength(1, GridUnitType.Star);
                grid.RowDefinitions.Add(aRow);
            }
        }

        /// <summary>
        /// Add Button to the specific row/column position on grid
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="name"></param>
        /// <param name="row"></param>
        /// <param name="column"></param>
        /// <param name="rowSpan"></param>
        /// <param name="columnSpan"></param>
        /// <param name="content"></param>
        /// <param name="clickMode"></param>
        /// <param name="shift_content"></param>
        /// <param name="alt_content"></param>
        /// <param name="shift_alt_content"></param>
        /// <param name="buttonClick"></param>
        protected void AddButton(Grid grid, string name, int row, int column, int rowSpan, int columnSpan,
            string content, ClickMode clickMode, EButtonClick buttonClick, string shift_content, 
            string alt_content, string shift_alt_content)
        {
            // Creates the button, stores its four captions, marks letter keys, wires the click
            // handler and places the button in the grid. The name must be unique: _buttonDict.Add
            // throws on a duplicate before the button reaches the grid.
            KeyBoardButton btn = new KeyBoardButton();
            btn.Name = name;
            btn.Content = content;
            btn.Content_Default = content;
            btn.Content_Shift = shift_content;
            btn.Content_Alt = alt_content;
            btn.Content_Shift_Alt = shift_alt_content;
            if (!_FunctionButtonList.Contains(btn.Name))
            {
                int digit;
                // Non-numeric captions get -1, so they fail the digit range test below.
                if(!int.TryParse(btn.Content_Default, out digit))////for buttons with letters
                {
                    digit = -1;
                }
                // Single digits 0 to 9 are never letters. A caption like "10" parses but falls
                // outside the range, so it takes the letter test.
                if (!(digit >= 0 && digit < 10))
                {
                    // A letter is a key whose Shift caption is its default caption upper-cased.
                    // "q"/"Q" gives IsLetter true, while "`"/"~" stays false because "`"
                    // upper-cased is still "`". The short overloads copy the default caption into
                    // Shift, so "Ctrl" fails ("CTRL" differs) but a caption with no letters passes
                    // unless its name is listed.
                    if (btn.Content_Default.ToUpper() == btn.Content_Shift)
                    {
                        btn.IsLetter = true;
                    }
                }
            }
            btn.ClickMode = clickMode;
            // Enum values not listed here attach no handler, leaving the button without a Click
            // action.
            switch (buttonClick)
            {
                case EButtonClick.CMD_NUM_CLICK:
                    btn.Click += cmdNumericButton_Click;
                    break;
                case EButtonClick.LEFT_SHIFT_CLICK:
                    btn.Click += btlShift_Click;
                    break;
                case EButtonClick.RIGHT_SHIFT_CLICK:
                    btn.Click += btrShift_Click;
                    break;
                case EButtonClick.LEFT_CTRL_CLICK:
                    btn.Click += btnlCtrl_Click;
                    break;
                case EButtonClick.RIGHT_ALT_CLICK:
                    btn.Click += btnrAlt_Click;
                    break;
                case EButtonClick.CAPS_CLICK:
                    btn.Click += btnCAPS_Click;
                    break;
            }
            _buttonDict.Add(name, btn);

            Grid.SetRow(btn, row);
            Grid.SetColumn(btn, column);
            // Spans of 0 or less are not set, so the grid's default span of 1 applies.
            if(rowSpan > 0)
                Grid.SetRowSpan(btn, rowSpan);
            if(columnSpan > 0)
                Grid.SetColumnSpan(btn, columnSpan);
            grid.Children.Add(btn);
        }

        protected void AddButton(Grid grid, string name, int row, int column, string content, 
            ClickMode clickMode, EButtonClick buttonClick)
        {
            // Passes spans of 0 and lands in the overload below, which copies content into all
            // three modifier captions.
            AddButton(grid, name, row, column, 0, 0, content, clickMode, buttonClick);
        }

        protected void AddButton(Grid grid, string name, int row, int column, string content, 
            ClickMode clickMode, EButtonClick buttonClick, string shift_content, string alt_content, string shift_alt_content)
        {
            AddButton(grid, name, row, column, 0, 0, content, clickMode, buttonClick,
                shift_content, alt_content, shift_alt_content);
        }

        protected void AddButton(Grid grid, string name, int row, int column, int rowSpan, int columnSpan,
            string content, ClickMode clickMode, EButtonClick buttonClick)
        {
            // Keys with a single label get the same caption for the Shift, Alt and Shift+Alt
            // states.
            AddButton(grid, name, row, column, rowSpan, columnSpan, content, clickMode, buttonClick, content, content, content);
        }

        protected void UntoggleSpecial()
        {
            // Resets only when an accent is pending, so plain key clicks leave the special
            // buttons' state untouched.
            if (SpecialPressed != ESpecialPressType.NONE)
            {
                SpecialPressed = ESpecialPressType.NONE;
                ToggleSpecialButtonState(KeyBoardButton.EButtonState.NORMAL);
            }
        }

        /// <summary>
        /// All four special keys are reset together because any of them may hold the PRESSED
        /// highlight. Names the layout lacks give null and are skipped by ChangeButtonState.
        /// </summary>
        private void ToggleSpecialButtonState(KeyBoardButton.EButtonState btnState)
        {
            KeyBoardButton btn = FindButton("btn_special_pol_1");
            ChangeButtonState(btn, btnState);
            KeyBoardButton btn2 = FindButton("btn_special_pta_1");
            ChangeButtonState(btn2, btnState);
            KeyBoardButton btn3 = FindButton("btn_special_pta_2");
            ChangeButtonState(btn3, btnState);
            KeyBoardButton btn4 = FindButton("btn_special_pta_3");
            ChangeButtonState(btn4, btnState);
        }

        protected void ToggleCtrl()
        {
            // Ctrl changes only its flag and highlight; there is no caption refresh, since
            // SetContent takes no Ctrl argument.
            if (CtrlPressed == false)
            {
                CtrlPressed = true;
                ToggleCtrlButtonState(KeyBoardButton.EButtonState.PRESSED);
            }
            else
            {
                UntoggleCtrl();
            }
        }

        protected void UntoggleCtrl()
        {
            if (CtrlPressed == true)
            {
                CtrlPressed = false;
                ToggleCtrlButtonState(KeyBoardButton.EButtonState.NORMAL);
            }
        }

        private void ToggleCtrlButtonState(KeyBoardButton.EButtonState btnState)
        {
            // Both Ctrl names are updated so either key shows the shared state.
            KeyBoardButton btn = FindButton("btnrCtrl");
            ChangeButtonState(btn, btnState);
            KeyBoardButton btn2 = FindButton("btnlCtrl");
            ChangeButtonState(btn2, btnState);
        }

        protected void ToggleShift()
        {
            if (ShiftPressed == false)
            {
                ShiftPressed = true;
                // The flag is set before the refresh because SetContentForAllButtons passes the
                // current flags to each button.
                SetContentForAllButtons();
                ToggleShiftButtonState(KeyBoardButton.EButtonState.PRESSED);
            }
            else
            {
                UntoggleShift();
            }
        }

        protected void UntoggleShift()
        {
            if (ShiftPressed == true)
            {
                ShiftPressed = false;
                SetContentForAllButtons();
                ToggleShiftButtonState(KeyBoardButton.EButtonState.NORMAL);
            }
        }

        private void ToggleShiftButtonState(KeyBoardButton.EButtonState btnState)
        {
            KeyBoardButton key = FindButton("btrShift");
            ChangeButtonState(key, btnState);
            KeyBoardButton key2 = FindButton("btlShift");
            ChangeButtonState(key2, btnState);
        }

        /// <summary>
        /// Keeps CapsLock and the system Caps Lock in step. The simulated press is sent only when
        /// the system state differs, so Init with Caps already on changes nothing outside the
        /// keyboard.
        /// </summary>
        public void ToggleCapsLock()
        {
            if(CapsLock == false)
            {
                CapsLock = true;
                if (Keyboard.IsKeyToggled(Key.Capital) == false)
                {
                    keybd_event(VK_CAPSLOCK, 0, 0, UIntPtr.Zero);
                    keybd_event(VK_CAPSLOCK, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
                }
                SetContentForAllButtons();
                ToggleCapsButtonState(KeyBoardButton.EButtonState.PRESSED);
            }
            else
            {
                UnToggleCapsLock();
            }
        }

        protected void UnToggleCapsLock()
        {
            if (CapsLock == true)
            {
                CapsLock = false;
                // Mirror of ToggleCapsLock: a press is sent only if the system Caps Lock is still
                // on.
                if (Keyboard.IsKeyToggled(Key.Capital) == true)
                {
                    keybd_event(VK_CAPSLOCK, 0, 0, UIntPtr.Zero);
                    keybd_event(VK_CAPSLOCK, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
                }
                SetContentForAllButtons();
                ToggleCapsButtonState(KeyBoardButton.EButtonState.NORMAL);
            }
        }

        private void ToggleCapsButtonState(KeyBoardButton.EButtonState btnState)
        {
            KeyBoardButton key = FindButton("btnCAPS");
            ChangeButtonState(key, btnState);
        }

        protected void ToggleAlt()
        {
            if (AltPressed == false)
            {
                AltPressed = true;
                // Same order as in ToggleShift: the flag is set first so the refresh sees it.
                SetContentForAllButtons();
                ToggleAltButtonState(KeyBoardButton.EButtonState.PRESSED);
            }
            else
            {
                UntoggleAlt();
            }
        }

        protected void UntoggleAlt()
        {
            if (AltPressed == true)
            {
                AltPressed = false;
                SetContentForAllButtons();
                ToggleAltButtonState(KeyBoardButton.EButtonState.NORMAL);
            }
        }

        private void ToggleAltButtonState(KeyBoardButton.EButtonState btnState)
        {
            KeyBoardButton key = FindButton("btnrAlt");
            ChangeButtonState(key, btnState);
            KeyBoardButton key2 = FindButton("btnlAlt");
            ChangeButtonState(key2, btnState);
        }

        private void SetContentForAllButtons()
        {
            foreach (KeyValuePair<string, KeyBoardButton> btn in _buttonDict)
            {
                // Each Shift, Alt or Caps change refreshes every registered button with all three
                // flags at once, so a caption can depend on their combination.
                btn.Value.SetContent(ShiftPressed, AltPressed, CapsLock);
            }
        }

        protected void ChangeButtonState(KeyBoardButton key, KeyBoardButton.EButtonState btnState)
        {
            // Null is ignored, so callers can pass FindButton results for names a layout never
            // added.
            if (key != null)
            {
                key.ChangeState(btnState);
            }
        }
        #endregion

    }
}
