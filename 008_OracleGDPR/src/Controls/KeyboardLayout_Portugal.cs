/*
 * Defines a Portuguese on-screen keyboard for WPF. BuildKeyboardLayout places every key on the
 * grid through the base class's AddButton, giving each character key its normal, Shift and AltGr
 * texts. SpecialButton_Click turns the key pressed after a dead key into its accented letter, or
 * into the bare accent. It reads shared state held by the base class (ShiftPressed, CapsLock and
 * the pending SpecialPressed) and sends text with SendUnicodeInput.
 */
namespace Oracle.GDPR.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Portuguese on-screen layout on the same 5-by-15 grid as the Italian one. The three dead keys
    /// (´ `, ~ ^ and AltGr ¨) are handled by the base class; the next letter key then gets its
    /// accented letter here.
    /// </summary>
    public class KeyboardLayout_Portugal : KeyboardLayoutBase
    {
        public KeyboardLayout_Portugal()
            : base()
        {
        }

        /// <summary>
        /// Buids the keyboard layout.
        /// </summary>
        /// <param name="grid">The grid.</param>
        public override void BuildKeyboardLayout(Grid grid)
        {
            // Five rows by fifteen columns; each key below sits at a row/column cell of this grid,
            // and wide keys add a span.
            BuildGridLayout(grid, 5, 15);

            //Row 0
            AddButton(grid, @"btnTDL", 0, 0, @"\", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"|", @"", @"");

            // Character keys take the normal text, then the Shift text, the AltGr text and a last
            // text that is empty on every key here. For example, 2 types 2, " with Shift and @
            // with AltGr.
            AddButton(grid, @"btn1", 0, 1, "1", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"!", @"", @"");
            AddButton(grid, @"btn2", 0, 2, "2", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"""", @"@", @"");
            AddButton(grid, @"btn3", 0, 3, "3", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"#", "£", "");
            AddButton(grid, @"btn4", 0, 4, "4", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"$", "§", "");
            AddButton(grid, @"btn5", 0, 5, "5", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"%", "€", "");
            AddButton(grid, @"btn6", 0, 6, "6", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"&", "", "");
            AddButton(grid, @"btn7", 0, 7, "7", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"/", "{", "");
            AddButton(grid, @"btn8", 0, 8, "8", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"(", "[", "");
            AddButton(grid, @"btn9", 0, 9, "9", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @")", "]", "");
            AddButton(grid, @"btn0", 0, 10, "0", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"=", "}", "");
            AddButton(grid, @"bt_apostr", 0, 11, "'", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"?", "", "");
            AddButton(grid, @"bt_guillemet", 0, 12, "«", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"»", "", "");
            // Backspace uses the spanning overload: after row and column come a row span of 0 and
            // a column span of 2, so it fills columns 13 and 14.
            AddButton(grid, @"btnbkspc", 0, 13, 0, 2, "Bckspc", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK);

            //Row 1
            AddButton(grid, @"btnTab", 1, 0, 0, 2, "TAB", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK);

            // Tab spans columns 0 and 1, so the letters of this row start at column 2.
            AddButton(grid, @"btQ", 1, 2, "q", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "Q", "", "");
            AddButton(grid, @"btW", 1, 3, "w", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "W", "", "");
            // E carries € on AltGr, as does the 5 key in row 0.
            AddButton(grid, @"btE", 1, 4, "e", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "E", "€", "");
            AddButton(grid, @"btR", 1, 5, "r", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "R", "", "");
            AddButton(grid, @"btT", 1, 6, "t", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "T", "", "");
            AddButton(grid, @"btY", 1, 7, "y", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "Y", "", "");
            AddButton(grid, @"btU", 1, 8, "u", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "U", "", "");
            AddButton(grid, @"btI", 1, 9, "i", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "I", "", "");
            AddButton(grid, @"btO", 1, 10, "o", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "O", "", "");
            AddButton(grid, @"btP", 1, 11, "p", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "P", "", "");
            // + gives the diaeresis dead key with Alt Gr, and ´ gives ` with Shift; both are dead
            // keys handled in the base class.
            AddButton(grid, @"btn_special_pta_3", 1, 12, @"+", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"*", @"¨", "");
            AddButton(grid, @"btn_special_pta_1", 1, 13, @"´", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"`", @"", "");
            // Enter spans rows 1 and 2 in the last column.
            AddButton(grid, @"btEnter", 1, 14, 2, 0, "Enter", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK);

            //Row 2
            AddButton(grid, @"btnCAPS", 2, 0, 0, 2, "Caps Lock", ClickMode.Release,
                EButtonClick.CAPS_CLICK);

            // Caps Lock also spans two columns, so this row's letters start at column 2. Column 14
            // is already taken by Enter from row 1.
            AddButton(grid, @"btA", 2, 2, "a", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "A", "", "");
            AddButton(grid, @"btS", 2, 3, "s", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "S", "", "");
            AddButton(grid, @"btD", 2, 4, "d", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "D", "", "");
            AddButton(grid, @"btF", 2, 5, "f", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "F", "", "");
            AddButton(grid, @"btG", 2, 6, "g", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "G", "", "");
            AddButton(grid, @"btH", 2, 7, "h", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "H", "", "");
            AddButton(grid, @"btJ", 2, 8, "j", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "J", "", "");
            AddButton(grid, @"btK", 2, 9, "k", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "K", "", "");
            AddButton(grid, @"btL", 2, 10, "l", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "L", "", "");
            // ç, º and ª are plain keys that type their character directly; only ~ in column 13 is
            // a dead key in this row.
            AddButton(grid, @"bt_c_ced", 2, 11, @"ç", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"Ç", @"", "");
            AddButton(grid, @"bt_ordinal", 2, 12, @"º", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"ª", @"", "");
            // Pressed with or without Shift, this key starts the tilde or circumflex accent that
            // SpecialButton_Click resolves.
            AddButton(grid, @"btn_special_pta_2", 2, 13, @"~", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"^", @"", "");

            //Row 3
            AddButton(grid, @"btlShift", 3, 0, 0, 2, "Shift", ClickMode.Release,
                EButtonClick.LEFT_SHIFT_CLICK);

            // The left Shift spans columns 0 and 1, < > takes column 2 left of z, and the right
            // Shift fills columns 13 and 14.
            AddButton(grid, @"btGL", 3, 2, "<", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, ">", "", "");
            AddButton(grid, @"btZ", 3, 3, "z", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "Z", "", "");
            AddButton(grid, @"btX", 3, 4, "x", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "X", "", "");
            AddButton(grid, @"btC", 3, 5, "c", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "C", "", "");
            AddButton(grid, @"btV", 3, 6, "v", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "V", "", "");
            AddButton(grid, @"btB", 3, 7, "b", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "B", "", "");
            AddButton(grid, @"btN", 3, 8, "n", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "N", "", "");
            AddButton(grid, @"btM", 3, 9, "m", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "M", "", "");
            AddButton(grid, @"btcomma", 3, 10, ",", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, ";", "", "");
            AddButton(grid, @"btdot", 3, 11, ".", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, ":", "", "");
            AddButton(grid, @"bt_minus", 3, 12, "-", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "_", "", "");
            AddButton(grid, @"btrShift", 3, 13, 0, 2, "Shift", ClickMode.Release,
                EButtonClick.RIGHT_SHIFT_CLICK);

            //Row 4
            AddButton(grid, @"btnlArrL", 4, 11, @"<-", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK);

            AddButton(grid, @"btnlArrR", 4, 12, @"->", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK);

            // Ctrl covers columns 0 to 2 and Space columns 3 to 10. With the arrows at 11 and 12
            // and Alt Gr at 13 and 14, all fifteen columns of the last row are filled.
            AddButton(grid, @"btnlCtrl", 4, 0, 0, 3, "Ctrl", ClickMode.Release,
                EButtonClick.LEFT_CTRL_CLICK);

            AddButton(grid, @"btnlSpace", 4, 3, 0, 8, "Space", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK);

            // Alt Gr selects each button's third text, such as @ on 2 or { on 7.
            AddButton(grid, @"btnrAlt", 4, 13, 0, 2, "Alt Gr", ClickMode.Release,
                EButtonClick.RIGHT_ALT_CLICK);
        }

        /// <summary>
        /// Handles a key press after a dead key. Returns true only when an accented letter was sent;
        /// any other key sends the accent itself and is then typed by the caller.
        /// </summary>
        protected override bool SpecialButton_Click(object sender, RoutedEventArgs e)
        {
            // Any exception, including a sender that is not a KeyBoardButton, is swallowed, and
            // the method then returns whatever e.Handled already holds.
            try
            {
                KeyBoardButton button = (KeyBoardButton)sender;

                // Caps Lock counts the same as Shift, as in the Polish layout.
                bool Shifted = (ShiftPressed || CapsLock);
                // Convert.ToString turns a null Content into an empty string, which skips the
                // accent handling below.
                string buttonText = Convert.ToString(button.Content);

                // Nothing happens unless a dead key is pending; with none, the method returns
                // e.Handled as it came in.
                if (!String.IsNullOrEmpty(buttonText) && SpecialPressed != ESpecialPressType.NONE)
                {
                    // Each accent lists the letters it takes and, at the same position, the
                    // accented capital letter.
                    string letters, accented, accent;
                    switch (SpecialPressed)
                    {
                        case ESpecialPressType.ACCUTE_ACCENT:
                            letters = "AEIOU"; accented = "ÁÉÍÓÚ"; accent = "´";
                            break;
                        case ESpecialPressType.GRAVE_ACCENT:
                            letters = "AEIOU"; accented = "ÀÈÌÒÙ"; accent = "`";
                            break;
                        case ESpecialPressType.TILDE:
                            letters = "AON"; accented = "ÃÕÑ"; accent = "~";
                            break;
                        case ESpecialPressType.CIRCUMFLEX_ACCENT:
                            letters = "AEIOU"; accented = "ÂÊÎÔÛ"; accent = "^";
                            break;
                        // Any pending value not named above, the diaeresis among them, uses the
                        // diaeresis table.
                        default:
                            letters = "AEIOU"; accented = "ÄËÏÖÜ"; accent = "¨";
                            break;
                    }

                    // Only a one-character key text is looked up, upper-cased so that a and A
                    // match; texts such as Bckspc or Space give -1. Example: after ~, the o key
                    // finds O at index 1 of AON and picks Õ.
                    int index = buttonText.Length == 1 ? letters.IndexOf(buttonText.ToUpper()) : -1;
                    if (index >= 0)
                    {
                        // The table holds capitals, so the letter is lowered unless Shift or Caps
                        // Lock is on; after ´ an unshifted e sends é.
                        string letter = accented[index].ToString();
                        SendUnicodeInput(Shifted ? letter : letter.ToLower());
                        // Setting Handled tells the caller the key press is used up, so the plain
                        // letter is not typed as well.
                        e.Handled = true;
                    }
                    else
                    {
                        // A key with no accented form sends the bare accent and leaves e.Handled
                        // as it was, so the caller then types the key; ~ followed by b gives ~b.
                        SendUnicodeInput(accent);
                    }
                }
            }
            catch
            {
            }

            return e.Handled;
        }
    }
}
