/*
 * A modal list-selection dialog built from a key/value dictionary: each pair becomes a list item,
 * the window binds to itself, and SelectedValue exposes the key of the chosen item. After
 * construction, a caller can preselect an entry by key with SetListBoxSelection. _selectedIndex
 * remembers the last selection so the arrow-key handler can restore it before moving the list's
 * current item. Ok, Return and Cancel only set DialogResult, which ends a dialog opened with
 * ShowDialog.
 */
using Oracle.GDPR;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Oracle.GDPR.Controls
{
    public interface IPopupListTranslation
    {
        string CancelButtonName { get; }
        string OkButtonName { get; }
    }

    public partial class PopupList : Window, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Last known selected index, updated by selection changes and SetListBoxSelection and
        /// restored before each arrow-key move; starts at 0.
        /// </summary>
        private int _selectedIndex;

        private Dictionary<string, string> _dictionary;

        private IPopupListTranslation _translation;
        public IPopupListTranslation Translation
        {
            get
            {
                if (_translation == null)
                {
                    // Default created lazily; a null set through the setter is replaced again on
                    // the next read.
                    _translation = new PopupListTranslation();
                }
                return _translation;
            }
            set
            {
                if (value != _translation)
                {
                    _translation = value;
                    RaisePropertyChanged("Translation");
                }
            }
        }

        private string _message;
        /// <summary>
        /// Read-only and set once in the constructor, so it raises no change notification; it is
        /// assigned before DataContext is set.
        /// </summary>
        public string Message
        {
            get
            {
                return _message;
            }
        }

        /// <summary>
        /// Starts empty, so pressing Ok with nothing selected leaves the caller an empty string;
        /// the setter neither changes the list nor notifies listeners.
        /// </summary>
        private string _selectedValue = "";
        public string SelectedValue
        {
            get
            {
                return _selectedValue;
            }
            set
            {
                _selectedValue = value;
            }
        }

        public PopupList(string title, string message, Dictionary<string, string> dictionary)
        {
            InitializeComponent();

            this.Title = title;
            _message = message;
            this._dictionary = dictionary;
            // The list is filled before DataContext is set, after the message and dictionary are
            // stored.
            FillListBox();
            this.DataContext = this;
        }

        private void FillListBox()
        {
            // A null or empty dictionary leaves the list empty and skips moving focus to Ok.
            if (this._dictionary != null && this._dictionary.Count > 0)
            {
                // Items appear in the dictionary's enumeration order, each keeping both key and
                // value.
                foreach (KeyValuePair<string, string> item in _dictionary)
                {
                    PopupListItem listItem = new PopupListItem();
                    listItem.Key = item.Key;
                    listItem.Value = item.Value;
                    this.listBox.Items.Add(listItem);
                }

                // Initial focus goes to the Ok button whenever the list has at least one item.
                this.Btn_Ok.Focus();
            }
        }

        /// <summary>
        /// Matches on Key, not Value; a null or empty key, or a key with no match, leaves the
        /// selection as it was.
        /// </summary>
        public void SetListBoxSelection(string selectedValue)
        {
            if (selectedValue != null && selectedValue.Length > 0 && this.listBox.Items != null && this.listBox.Items.Count > 0)
            {
                for (int index = 0; index < this.listBox.Items.Count; index++)
                {
                    if (this.listBox.Items[index] is PopupListItem && ((PopupListItem)this.listBox.Items[index]).Key == selectedValue)
                    {
                        this.listBox.SelectedIndex = index;
                        // Set directly so that keyboard navigation starts from the preselected
                        // entry.
                        this._selectedIndex = index;
                    }
                }
            }
        }

        private void Btn_Click(object sender, RoutedEventArgs e)
        {
            // The cast requires the sender to be a Button; the choice is made by the button's
            // Name, and any other name does nothing.
            Button btn = (Button)sender;
            switch (btn.Name)
            {
                case "Btn_Ok":
                    BtnAction_Ok();
                    break;
                case "Btn_Cancel":
                    BtnAction_Cancel();
                    break;
            }
        }

        private void BtnAction_Ok()
        {
            // The key of the last selected item is already in _selectedValue for the caller to
            // read.
            this.DialogResult = true;
        }

        private void BtnAction_Cancel()
        {
            this.DialogResult = false;
        }

        protected virtual void RaisePropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void listBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            object selectedobject = this.listBox.SelectedItem;
            // When the selection is cleared, SelectedItem is null and _selectedValue keeps the
            // previous key.
            if (selectedobject != null && selectedobject is PopupListItem)
            {
                PopupListItem selectedItem = (PopupListItem)selectedobject;
                this._selectedValue = selectedItem.Key;
                this._selectedIndex = this.listBox.SelectedIndex;
            }
        }

        private void listBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Left:
                case Key.Up:
                    // Restores the last known selection, then steps back; at the first item
                    // MoveCurrentToPrevious moves before the start and returns false, so
                    // MoveCurrentToFirst keeps the current item on index 0.
                    this.listBox.SelectedIndex = this._selectedIndex;//Solve a Glitch in Select
                    if (!this.listBox.Items.MoveCurrentToPrevious())
                    {
                        this.listBox.Items.MoveCurrentToFirst();
                    }
                    break;
                case Key.Right:
                case Key.Down:
                    // Same as Up, mirrored: past the last item MoveCurrentToNext returns false,
                    // and MoveCurrentToLast pins the current item to the end.
                    this.listBox.SelectedIndex = this._selectedIndex;//Solve a Glitch in Select
                    if (!this.listBox.Items.MoveCurrentToNext())
                    {
                        this.listBox.Items.MoveCurrentToLast();
                    }
                    break;
                case Key.Tab:
                    // Tab moves focus onward only when an item is selected; otherwise the key is
                    // swallowed.
                    if (this.listBox.SelectedItem != null)
                    {
                        (Keyboard.FocusedElement as UIElement).MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    }
                    break;
                case Key.Return:
                    this.DialogResult = true;
                    break;
            }
            // Every key is marked handled, including keys not listed, so the list box's own key
            // handling never runs.
            e.Handled = true;
        }
    }
}
