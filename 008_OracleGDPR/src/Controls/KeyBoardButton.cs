/*
 * Defines a keyboard key that holds four captions (default, shift, alt and shift+alt) and picks
 * which one to show from the shift, alt and caps lock state. It also switches between a pressed
 * colour scheme and a normal one.
 */
namespace Oracle.GDPR.Controls
{
    public class KeyBoardButton : System.Windows.Controls.Button
    {

        public enum EButtonState
        {
            NORMAL,
            PRESSED,
        }

        /// <summary>
        /// Foreground is captured at construction and restored for NORMAL; the background for
        /// NORMAL is always White, not the button's original one.
        /// </summary>
        System.Windows.Media.Brush _foreground;
        System.Windows.Media.Brush _background;

        private string _Content_Default = string.Empty;
        private string _Content_Shift   = string.Empty;
        private string _Content_Alt   = string.Empty;
        private string _Content_Shift_Alt   = string.Empty;
        /// <summary>
        /// Only keys marked as letters react to caps lock in SetContent.
        /// </summary>
        private bool _IsLetter = false; 

        public string Content_Default
        {
            get { return _Content_Default; }
            set { _Content_Default = value; }
        }

        public string Content_Shift
        {
            get { return _Content_Shift; }
            set { _Content_Shift = value; }
        }

        public string Content_Alt
        {
            get { return _Content_Alt; }
            set { _Content_Alt = value; }
        }

        public string Content_Shift_Alt
        {
            get { return _Content_Shift_Alt; }
            set { _Content_Shift_Alt = value; }
        }

        public bool IsLetter
        {
            get { return _IsLetter; }
            set { _IsLetter = value; }
        }


        public KeyBoardButton() : base()
        {
            _foreground = this.Foreground;
            _background = System.Windows.Media.Brushes.White; 
        }



        /// <summary>
        /// The first matching branch wins. Caps lock acts like shift for letters only, and shift
        /// with caps lock still shows the shift caption, with no inversion. For example, a letter
        /// with caps lock and alt shows the shift+alt caption, while a non-letter with caps lock
        /// and alt shows the alt caption.
        /// </summary>
        public void SetContent( bool shiftPressed, bool altPressed, bool capsLock)
        {
            // capslock or shift and not alt 
            if ((capsLock && _IsLetter && ( !altPressed )) )
            {
                this.Content = this._Content_Shift;
            }
            else if (shiftPressed && (!altPressed))
            {
                this.Content = this._Content_Shift;
            }
            else if (shiftPressed && altPressed )
            {
                this.Content = this._Content_Shift_Alt;
            }
            else if (capsLock && altPressed && _IsLetter )
            {
                // For a key whose alt caption is € and which has no shift+alt caption, keeps
                // showing € instead of an empty caption.
                if (_Content_Alt == "€" && _Content_Shift_Alt == "")
                    this.Content = this._Content_Alt;
                else
                    this.Content = this._Content_Shift_Alt;
            }
            else if (altPressed)
            {
                this.Content = this._Content_Alt;
            }
            else
            {
                this.Content = this._Content_Default;
            }

        }

        public void ChangeState( EButtonState buttonState )
        {
            if (buttonState == EButtonState.PRESSED )
            {
                this.Foreground = System.Windows.Media.Brushes.White;
                // The pressed background is parsed from its hex string on each call.
                this.Background = (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom("#FF115FA0");
            }
            else
            {
                this.Foreground = this._foreground;
                this.Background = this._background;
            }

        }


    }


}
