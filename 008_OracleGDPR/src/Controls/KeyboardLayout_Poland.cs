/*
 * Builds the Polish on-screen keyboard on the same 5-by-15 grid and adds a handler that turns a
 * Latin letter into its Polish diacritic form. BuildKeyboardLayout places the keys and lists each
 * Polish letter in the second and third strings of its base letter. SpecialButton_Click reads the
 * shared ShiftPressed, CapsLock and SpecialPressed state. A pressed letter key sends a diacritic
 * character only when SpecialPressed is TILDE, and the method reports through e.Handled whether it
 * consumed the press.
 */
namespace Oracle.GDPR.Controls
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Unlike the Italian layout, this class overrides SpecialButton_Click as well as
    /// BuildKeyboardLayout.
    /// </summary>
    public class KeyboardLayout_Poland : KeyboardLayoutBase
    {
        public KeyboardLayout_Poland()
            : base()
        {
        }

        /// <summary>
        /// Buids the keyboard layout.
        /// </summary>
        /// <param name="grid">The grid.</param>
        public override void BuildKeyboardLayout(Grid grid)
        {
            // Has to run before any AddButton call, since every key below is placed by row and
            // column index within these 5 rows and 15 columns.
            BuildGridLayout(grid, 5, 15);

            //Row 0
            AddButton(grid, @"btn_special_pol_1", 0, 0, @"`", ClickMode.Release,
                      EButtonClick.CMD_NUM_CLICK, @"~", @"", @"");

            // Each digit shifts to the symbol in its first trailing string, for example 2 to @ and
            // 9 to (. None of the digits fills the other two strings.
            AddButton(grid, @"btn1", 0, 1, "1", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"!", @"", @"");
            AddButton(grid, @"btn2", 0, 2, "2", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"@", @"", @"");
            AddButton(grid, @"btn3", 0, 3, "3", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"#", "", "");
            AddButton(grid, @"btn4", 0, 4, "4", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"$", "", "");
            AddButton(grid, @"btn5", 0, 5, "5", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"%", "", "");
            AddButton(grid, @"btn6", 0, 6, "6", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"^", "", "");
            AddButton(grid, @"btn7", 0, 7, "7", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"&", "", "");
            AddButton(grid, @"btn8", 0, 8, "8", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"*", "", "");
            AddButton(grid, @"btn9", 0, 9, "9", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"(", "", "");
            AddButton(grid, @"btn0", 0, 10, "0", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @")", "", "");
            AddButton(grid, @"bt_minus", 0, 11, "-", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"_", "", "");
            // = at column 12 is the last single key, so Backspace at 13 with a width of 2 closes
            // the 15 columns.
            AddButton(grid, @"bt_equals", 0, 12, "=", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"+", "", "");
            AddButton(grid, @"btnbkspc", 0, 13, 0, 2, "Bckspc", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK);

            //Row 1
            AddButton(grid, @"btnTab", 1, 0, 0, 2, "TAB", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK);

            AddButton(grid, @"btQ", 1, 2, "q", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "Q", "", "");
            AddButton(grid, @"btW", 1, 3, "w", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "W", "", "");
            // For letters with a Polish form, the second string holds the lower-case diacritic and
            // the third holds its capital, so e carries ę and Ę. SpecialButton_Click sends the
            // same pairs when SpecialPressed is TILDE.
            AddButton(grid, @"btE", 1, 4, "e", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "E", "ę", "Ę");
            AddButton(grid, @"btR", 1, 5, "r", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "R", "", "");
            AddButton(grid, @"btT", 1, 6, "t", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "T", "", "");
            AddButton(grid, @"btY", 1, 7, "y", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "Y", "", "");
            // u is the only key whose second string is not a Polish letter: it carries € and
            // leaves the third string empty.
            AddButton(grid, @"btU", 1, 8, "u", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "U", "€", "");
            AddButton(grid, @"btI", 1, 9, "i", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "I", "", "");
            // The Content of this key is o, which is what the "O" case in SpecialButton_Click
            // matches after upper-casing.
            AddButton(grid, @"bt_o_acc", 1, 10, "o", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "O", "ó", "Ó");
            AddButton(grid, @"btP", 1, 11, "p", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "P", "", "");
            AddButton(grid, @"bt_bkt_left", 1, 12, @"[", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"{", "", "");
            AddButton(grid, @"bt_bkt_right", 1, 13, @"]", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"}", "", "");
            // The backslash takes column 14, ending row 1 without a wide key.
            AddButton(grid, @"btTDL", 1, 14, @"\", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"|", "", "");

            //Row 2
            AddButton(grid, @"btnCAPS", 2, 0, 0, 2, "CpsLck", ClickMode.Release,
                EButtonClick.CAPS_CLICK);

            AddButton(grid, @"btA", 2, 2, "a", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "A", "ą", "Ą");
            AddButton(grid, @"btS", 2, 3, "s", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "S", "ś", "Ś");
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
            // l carries ł and Ł, and the handler reaches the same pair through its "L" case.
            AddButton(grid, @"btL", 2, 10, "l", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "L", "ł", "Ł");
            AddButton(grid, @"bt_semi_colon", 2, 11, @";", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @":", "", "");
            // The shifted quote is written as a regular escaped string rather than a verbatim one;
            // both give a single double-quote character.
            AddButton(grid, @"bt_apostr", 2, 12, @"'", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "\"", "", "");
            AddButton(grid, @"btEnter", 2, 13, 0, 2, "Enter", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK);

            //Row 3
            AddButton(grid, @"btlShift", 3, 0, 0, 3, "Shift", ClickMode.Release,
                EButtonClick.LEFT_SHIFT_CLICK);

            // Left Shift takes three columns here, so z starts at column 3 and no key sits between
            // Shift and z, unlike the < key in the Italian layout.
            AddButton(grid, @"btZ", 3, 3, "z", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "Z", "ż", "Ż");
            // ź sits on x while ż stays on z, matching the "X" and "Z" cases in
            // SpecialButton_Click.
            AddButton(grid, @"btX", 3, 4, "x", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "X", "ź", "Ź");
            AddButton(grid, @"btC", 3, 5, "c", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "C", "ć", "Ć");
            AddButton(grid, @"btV", 3, 6, "v", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "V", "", "");
            AddButton(grid, @"btB", 3, 7, "b", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "B", "", "");
            AddButton(grid, @"btN", 3, 8, "n", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "N", "ń", "Ń");
            AddButton(grid, @"btM", 3, 9, "m", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "M", "", "");
            AddButton(grid, @"btcomma", 3, 10, ",", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "<", "", "");
            AddButton(grid, @"btdot", 3, 11, ".", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, ">", "", "");
            AddButton(grid, @"bt_fd_slash", 3, 12, "/", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "?", "", "");
            // / at column 12 leaves columns 13 and 14 for right Shift, which is given a width of
            // 2.
            AddButton(grid, @"btrShift", 3, 13, 0, 2, "Shift", ClickMode.Release,
                EButtonClick.RIGHT_SHIFT_CLICK);

            //Row 4
            AddButton(grid, @"btnlArrL", 4, 11, @"<-", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK);

            AddButton(grid, @"btnlArrR", 4, 12, @"->", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK);

            AddButton(grid, @"btnlCtrl", 4, 0, 0, 3, "Ctrl", ClickMode.Release,
                EButtonClick.LEFT_CTRL_CLICK);

            // Row 4 matches the Italian layout column for column: Ctrl 0 to 2, Space 3 to 10,
            // arrows 11 and 12, Alt Gr 13 and 14.
            AddButton(grid, @"btnlSpace", 4, 3, 0, 8, "Space", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK);

            AddButton(grid, @"btnrAlt", 4, 13, 0, 2, "Alt Gr", ClickMode.Release,
                EButtonClick.RIGHT_ALT_CLICK);
        }

        /// <summary>
        /// Sets e.Handled to true only when it sends a Polish letter. Every other path returns the
        /// value e.Handled already had: the default ~ branch, a state other than TILDE, empty
        /// content and a caught exception.
        /// </summary>
        protected override bool SpecialButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // If the sender is not a KeyBoardButton, the cast throws and the empty catch takes
                // over, so nothing is sent and e.Handled is returned as it was.
                KeyBoardButton button = (KeyBoardButton) sender;

                // Shift and Caps Lock are combined with OR, so pressing a with both active still
                // gives Ą rather than cancelling to ą.
                bool Shifted = (ShiftPressed || CapsLock);
                // Convert.ToString turns a null Content into an empty string, so the check below
                // also skips buttons with no content.
                string buttonText = Convert.ToString(button.Content);

                if (!String.IsNullOrEmpty(buttonText))
                {
                    // Only the TILDE state is handled; with any other SpecialPressed value this
                    // method sends nothing.
                    if (SpecialPressed == ESpecialPressType.TILDE)
                    {
                        // Upper-casing lets one label match a key whose content shows either case,
                        // so a and A both reach case "A". The case of the character sent comes
                        // from Shifted, not from the content.
                        switch (buttonText.ToUpper())
                        {
                            // Example: SpecialPressed is TILDE, Shift and Caps Lock are off and
                            // the a key is pressed. buttonText is a, the switch sees A and Shifted
                            // is false, so ą is sent, Handled becomes true and the method returns
                            // true.
                            case "A":
                                if (Shifted)
                                {
                                    SendUnicodeInput(@"Ą"); //A Ogonkiem
                                }
                                else
                                {
                                    SendUnicodeInput(@"ą"); //a Ogonkiem
                                }
                                // Marking the press as handled is also what makes the method
                                // return true.
                                e.Handled = true;
                                break;
                            case "E":
                                if (Shifted)
                                {
                                    SendUnicodeInput(@"Ę"); //E Ogonkiem
                                }
                                else
                                {
                                    SendUnicodeInput(@"ę"); //e Ogonkiem
                                }
                                e.Handled = true;
                                break;
                            case "C":
                                if (Shifted)
                                {
                                    SendUnicodeInput(@"Ć"); //C Kreska
                                }
                                else
                                {
                                    SendUnicodeInput(@"ć"); //c Kreska
                                }
                                e.Handled = true;
                                break;
                            case "N":
                                if (Shifted)
                                {
                                    SendUnicodeInput(@"Ń"); //N Kreska
                                }
                                else
                                {
                                    SendUnicodeInput(@"ń"); //n Kreska
                                }
                                e.Handled = true;
                                break;
                            case "O":
                                if (Shifted)
                                {
                                    SendUnicodeInput(@"Ó"); //O Kreska
                                }
                                else
                                {
                                    SendUnicodeInput(@"ó"); //o Kreska
                                }
                                e.Handled = true;
                                break;
                            case "S":
                                if (Shifted)
                                {
                                    SendUnicodeInput(@"Ś"); //S Kreska
                                }
                                else
                                {
                                    SendUnicodeInput(@"ś"); //s Kreska
                                }
                                e.Handled = true;
                                break;
                            case "L":
                                if (Shifted)
                                {
                                    SendUnicodeInput(@"Ł"); //L Kreska
                                }
                                else
                                {
                                    SendUnicodeInput(@"ł"); //l Kreska
                                }
                                e.Handled = true;
                                break;
                            case "Z":
                                if (Shifted)
                                {
                                    SendUnicodeInput(@"Ż");  //Z Kropka
                                }
                                else
                                {
                                    SendUnicodeInput(@"ż"); //z Kropka
                                }
                                e.Handled = true;
                                break;
                            // X, not Z, produces ź, which matches the layout, where the x key
                            // carries ź and Ź.
                            case "X":
                                if (Shifted)
                                {
                                    SendUnicodeInput(@"Ź"); //Z Kreska
                                }
                                else
                                {
                                    SendUnicodeInput(@"ź"); //z Kreska
                                }
                                e.Handled = true;
                                break;
                            // Any other key sends a plain ~ instead. Handled is left unchanged, so
                            // the returned value does not count this send as consuming the press.
                            default:
                                SendUnicodeInput(@"~");
                                break;
                        }
                    }                    
                }
            }
            catch
            {
            }

            // Reached the same way after a handled letter, the default branch, an empty or
            // non-TILDE press and a caught exception.
            return e.Handled;
        }
    }
}
