/*
 * Builds the Italian on-screen keyboard by placing each key into a 5-row, 15-column grid through
 * the BuildGridLayout and AddButton helpers. BuildGridLayout runs first so the grid has its rows
 * and columns before any key is placed at a row and column index. Character keys pass their base
 * character plus three further strings. Backspace, Tab, Enter, Space and the arrows use the
 * shorter overload, and the modifier keys differ only in the EButtonClick value they pass, such as
 * CAPS_CLICK or RIGHT_ALT_CLICK.
 */
namespace Oracle.GDPR.Controls
{
    using System.Windows.Controls;

    /// <summary>
    /// Holds no state of its own; it only decides which keys go where, and everything else comes
    /// from KeyboardLayoutBase.
    /// </summary>
    public class KeyboardLayout_Italy : KeyboardLayoutBase
    {
        /// <summary>
        /// Does nothing beyond the base constructor, so all key placement happens later inside
        /// BuildKeyboardLayout.
        /// </summary>
        public KeyboardLayout_Italy()
            : base()
        {
        }

        /// <summary>
        /// Buids the keyboard layout.
        /// </summary>
        /// <param name="grid">The grid.</param>
        public override void BuildKeyboardLayout(Grid grid)
        {
            // Must come before the AddButton calls, because the row and column indices below, up
            // to row 4 and column 14, assume these 5 rows and 15 columns.
            BuildGridLayout(grid, 5, 15);

            //Row 0
            AddButton(grid, @"btnTDL", 0, 0, @"\", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"|", @"", @"");

            // In every character key the first trailing string is the shifted form, here 1 with !.
            // The second and third strings are empty for most keys and are filled only where the
            // layout carries extra characters, such as € on 5 and on e.
            AddButton(grid, @"btn1", 0, 1, "1", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"!", @"", @"");
            AddButton(grid, @"btn2", 0, 2, "2", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"""", @"", @"");
            AddButton(grid, @"btn3", 0, 3, "3", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"£", "", "");
            AddButton(grid, @"btn4", 0, 4, "4", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"$", "", "");
            AddButton(grid, @"btn5", 0, 5, "5", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"%", "€", "");
            AddButton(grid, @"btn6", 0, 6, "6", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"&", "", "");
            AddButton(grid, @"btn7", 0, 7, "7", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"/", "", "");
            AddButton(grid, @"btn8", 0, 8, "8", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"(", "", "");
            AddButton(grid, @"btn9", 0, 9, "9", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @")", "", "");
            AddButton(grid, @"btn0", 0, 10, "0", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"=", "", "");
            AddButton(grid, @"bt_apostr", 0, 11, "'", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"?", "", "");
            // ì sits at column 12, which leaves columns 13 and 14 free for Backspace.
            AddButton(grid, @"bt_i_acc", 0, 12, "ì", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"^", "", "");
            // Uses the overload with the extra 0, 2 pair and no trailing strings. Row 0 ends at
            // column 12 and the grid has 15 columns, so the 2 acts as a width that makes Backspace
            // cover columns 13 and 14.
            AddButton(grid, @"btnbkspc", 0, 13, 0, 2, "Bckspc", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK);

            //Row 1
            AddButton(grid, @"btnTab", 1, 0, 0, 2, "TAB", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK);

            // q starts at column 2 because Tab, placed at column 0 with a width of 2, covers
            // columns 0 and 1.
            AddButton(grid, @"btQ", 1, 2, "q", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "Q", "", "");
            AddButton(grid, @"btW", 1, 3, "w", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, "W", "", "");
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
            // This key and the + key are the only ones in this layout that fill all three trailing
            // strings, adding [ { and ] } beside é and *.
            AddButton(grid, @"bt_e_acc", 1, 12, @"è", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"é", @"[", "{");
            AddButton(grid, @"bt_plus", 1, 13, @"+", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"*", @"]", "}");
            // ù takes the last column, 14, so row 1 has no wide key on its right end, unlike rows
            // 0, 2 and 3.
            AddButton(grid, @"bt_u_acc", 1, 14, @"ù", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"§", "", "");

            //Row 2
            AddButton(grid, @"btnCAPS", 2, 0, 0, 2, "B. Maiusc", ClickMode.Release,
                EButtonClick.CAPS_CLICK);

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
            // @ and # appear only as the second string of ò and à, so no other key in this layout
            // places them.
            AddButton(grid, @"bt_o_acc", 2, 11, @"ò", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"ç", @"@", "");
            AddButton(grid, @"bt_a_acc", 2, 12, @"à", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK, @"°", @"#", "");
            // Enter mirrors Backspace: it is placed at column 13 with a width of 2, so it closes
            // the row at column 14.
            AddButton(grid, @"btEnter", 2, 13, 0, 2, "Enter", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK);

            //Row 3
            AddButton(grid, @"btlShift", 3, 0, 0, 2, "Maiusc", ClickMode.Release,
                EButtonClick.LEFT_SHIFT_CLICK);

            // The < key, with > as its shifted form, sits at column 2, between the two-column left
            // Shift and z.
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
            AddButton(grid, @"btrShift", 3, 13, 0, 2, "Maiusc", ClickMode.Release,
                EButtonClick.RIGHT_SHIFT_CLICK);

            //Row 4
            AddButton(grid, @"btnlArrL", 4, 11, @"<-", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK);

            AddButton(grid, @"btnlArrR", 4, 12, @"->", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK);

            AddButton(grid, @"btnlCtrl", 4, 0, 0, 3, "Ctrl", ClickMode.Release,
                EButtonClick.LEFT_CTRL_CLICK);

            // Row 4 leaves no gaps: Ctrl covers columns 0 to 2 and Space starts at 3, where its
            // width of 8 runs to column 10. The arrows take 11 and 12, and Alt Gr covers 13 and
            // 14.
            AddButton(grid, @"btnlSpace", 4, 3, 0, 8, "Space", ClickMode.Release,
                EButtonClick.CMD_NUM_CLICK);

            // This is the only key given RIGHT_ALT_CLICK; the layout has no left Alt.
            AddButton(grid, @"btnrAlt", 4, 13, 0, 2, "Alt Gr", ClickMode.Release,
                EButtonClick.RIGHT_ALT_CLICK);
        }
    }
}
