/*
 * Lays out a US-style on-screen keyboard of five rows on a 15-column grid, with one AddButton call
 * per key; all behaviour comes from the base class handlers. Character keys give a default and a
 * Shift caption, and only the 5 key carries an Alt caption. Wide keys set a column span so that
 * each row fills all 15 columns.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Oracle.GDPR.Controls
{
    /// <summary>
    /// Build On Screen Keyboard That resembles 101 standard keyboard - with classification as in specification: 
    /// http://download.microsoft.com/download/0/8/d/08d22b40-e40f-4854-8583-a92d5593f34f/ms-keycode-scancode-map.doc
    /// NOTE: For standard characters 35/1/14 - for special buttons 62/1/25
    /// COLUMNS: rowSpan is always 1
    /// </summary>
    public class KeyboardLayout_International : KeyboardLayoutBase
    {
        /// <summary>
        /// Builds no buttons; they exist only after BuildKeyboardLayout runs, which must come
        /// before Init for the Caps state to show on the keyboard.
        /// </summary>
        public KeyboardLayout_International()
            : base()
        {
        }

        /// <summary>
        /// Rows 0 to 4 each cover columns 0 to 14 exactly; for example, row 4 is Ctrl at 0-2, Space
        /// at 3-10, the arrows at 11 and 12, and Alt Gr at 13-14. Adding a key means shifting or
        /// narrowing a neighbour, and its name must be new or the base Add throws.
        /// </summary>
        public override void BuildKeyboardLayout(Grid grid)
        {
            #region Build Common Layout
            // Must come before the AddButton calls, whose row and column indexes assume these 5
            // rows and 15 columns.
            BuildGridLayout(grid, 5, 15);
            // The Shift caption "~" is not the upper-case of "`", so this key is not marked
            // IsLetter; the two empty strings are its Alt and Shift+Alt captions.
            AddButton(grid, "btn_grave_acc", 0, 0, "`", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "~", "", "");
            AddButton(grid, "btn1", 0, 1, "1", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "!", "", "");
            AddButton(grid, "btn2", 0, 2, "2", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "@", "", "");
            AddButton(grid, "btn3", 0, 3, "3", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "#", "", "");
            AddButton(grid, "btn4", 0, 4, "4", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "$", "", "");
            // The only key here with an Alt caption, reachable after clicking Alt Gr.
            AddButton(grid, "btn5", 0, 5, "5", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "%", "€", "");
            AddButton(grid, "btn6", 0, 6, "6", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "^", "", "");
            AddButton(grid, "btn7", 0, 7, "7", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "&", "", "");
            AddButton(grid, "btn8", 0, 8, "8", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "*", "", "");
            AddButton(grid, "btn9", 0, 9, "9", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "(", "", "");
            AddButton(grid, "btn0", 0, 10, "0", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, ")", "", "");
            AddButton(grid, "bt_minus", 0, 11, "-", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "_", "", "");
            AddButton(grid, "bt_equals", 0, 12, "=", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "+", "", "");
            // Row span 0 leaves the default of 1, and column span 2 fills columns 13 and 14. The
            // name matches the backspace case in FunctionButton_Click, so the click sends a key
            // instead of typing "Bckspc".
            AddButton(grid, "btnbkspc", 0, 13, 0, 2, "Bckspc", ClickMode.Release, EButtonClick.CMD_NUM_CLICK);

            AddButton(grid, "btnTab", 1, 0, 0, 2, "TAB", ClickMode.Release, EButtonClick.CMD_NUM_CLICK);
            // Letter keys pair a lower-case default with an upper-case Shift caption, so AddButton
            // marks them IsLetter.
            AddButton(grid, "btQ", 1, 2, "q", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "Q", "", "");
            AddButton(grid, "btW", 1, 3, "w", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "W", "", "");
            AddButton(grid, "btE", 1, 4, "e", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "E", "", "");
            AddButton(grid, "btR", 1, 5, "r", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "R", "", "");
            AddButton(grid, "btT", 1, 6, "t", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "T", "", "");
            AddButton(grid, "btY", 1, 7, "y", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "Y", "", "");
            AddButton(grid, "btU", 1, 8, "u", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "U", "", "");
            AddButton(grid, "btI", 1, 9, "i", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "I", "", "");
            AddButton(grid, "btO", 1, 10, "o", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "O", "", "");
            AddButton(grid, "btP", 1, 11, "p", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "P", "", "");
            AddButton(grid, "bt_bkt_left", 1, 12, "[", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "{", "", "");
            AddButton(grid, "bt_bkt_right", 1, 13, "]", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "}", "", "");
            // Column 14 is the last column; this key has no span, so row 1 ends here.
            AddButton(grid, "btnTDL", 1, 14, @"\", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "|", "", "");

            // Wired to the Caps handler rather than the character path, and named btnCAPS so the
            // base highlight lookup finds it.
            AddButton(grid, "btnCAPS", 2, 0, 0, 2, "CpsLck", ClickMode.Release, EButtonClick.CAPS_CLICK);
            AddButton(grid, "btA", 2, 2, "a", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "A", "", "");
            AddButton(grid, "btS", 2, 3, "s", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "S", "", "");
            AddButton(grid, "btD", 2, 4, "d", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "D", "", "");
            AddButton(grid, "btF", 2, 5, "f", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "F", "", "");
            AddButton(grid, "btG", 2, 6, "g", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "G", "", "");
            AddButton(grid, "btH", 2, 7, "h", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "H", "", "");
            AddButton(grid, "btJ", 2, 8, "j", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "J", "", "");
            AddButton(grid, "btK", 2, 9, "k", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "K", "", "");
            AddButton(grid, "btL", 2, 10, "l", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "L", "", "");
            AddButton(grid, "bt_colon", 2, 11, ":", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, ";", "", "");
            AddButton(grid, "bt_s_quote", 2, 12, "'", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "\"", "", "");
            // Named for the Enter case in FunctionButton_Click, which marks the click handled
            // without sending a key.
            AddButton(grid, "btEnter", 2, 13, 0, 2, "Enter", ClickMode.Release, EButtonClick.CMD_NUM_CLICK);

            // btlShift and btrShift are the names the base Shift highlight looks up.
            AddButton(grid, "btlShift", 3, 0, 0, 3, "Shift", ClickMode.Release, EButtonClick.LEFT_SHIFT_CLICK);
            AddButton(grid, "btZ", 3, 3, "z", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "Z", "", "");
            AddButton(grid, "btX", 3, 4, "x", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "X", "", "");
            AddButton(grid, "btC", 3, 5, "c", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "C", "", "");
            AddButton(grid, "btV", 3, 6, "v", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "V", "", "");
            AddButton(grid, "btB", 3, 7, "b", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "B", "", "");
            AddButton(grid, "btN", 3, 8, "n", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "N", "", "");
            AddButton(grid, "btM", 3, 9, "m", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "M", "", "");
            AddButton(grid, "btcomma", 3, 10, ",", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "<", "", "");
            AddButton(grid, "btdot", 3, 11, ".", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, ">", "", "");
            AddButton(grid, "bt_fd_slash", 3, 12, "/", ClickMode.Release, EButtonClick.CMD_NUM_CLICK, "?", "", "");
            AddButton(grid, "btrShift", 3, 13, 0, 2, "Shift", ClickMode.Release, EButtonClick.RIGHT_SHIFT_CLICK);

            // The short overload gives both arrow keys no span and the same caption in every
            // state; their names route them to the arrow cases in FunctionButton_Click.
            AddButton(grid, "btnlArrL", 4, 11, "<-", ClickMode.Release, EButtonClick.CMD_NUM_CLICK);
            AddButton(grid, "btnlArrR", 4, 12, "->", ClickMode.Release, EButtonClick.CMD_NUM_CLICK);

            AddButton(grid, "btnlCtrl", 4, 0, 0, 3, "Ctrl", ClickMode.Release, EButtonClick.LEFT_CTRL_CLICK);
            // Spans columns 3 to 10; the space case sends it as a key rather than typing "Space".
            AddButton(grid, "btnlSpace", 4, 3, 0, 8, "Space", ClickMode.Release, EButtonClick.CMD_NUM_CLICK);
            // Named btnrAlt to match the base Alt highlight. This layout has no left Alt or right
            // Ctrl, so those lookups return null and are skipped.
            AddButton(grid, "btnrAlt", 4, 13, 0, 2, "Alt Gr", ClickMode.Release, EButtonClick.RIGHT_ALT_CLICK);
            #endregion

        }
    }
}
