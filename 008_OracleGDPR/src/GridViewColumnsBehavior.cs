/*
 * Provides an attached property that lets a GridView take its columns from an ObservableCollection
 * of GridViewColumn. Setting the property replaces the grid's columns with those in the
 * collection. A CollectionChanged handler then mirrors later adds, removes, moves, replaces and
 * resets onto the grid.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

namespace Oracle.GDPR
{
    public class GridViewColumnsBehavior
    {
        /// <summary>
        /// The default is null; setting the property through SetBindableColumns or a binding
        /// triggers BindableColumnsPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty BindableColumnsProperty =
            DependencyProperty.RegisterAttached(
                "BindableColumns",
                typeof(ObservableCollection<GridViewColumn>),
                typeof(GridViewColumnsBehavior),
                new UIPropertyMetadata(default(ObservableCollection<GridViewColumn>), BindableColumnsPropertyChanged));

        private static void BindableColumnsPropertyChanged(
            DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            // Only a GridView owner is handled here; the columns come from the new value, which
            // may be null.
            var dataGrid = source as GridView;
            var columns = e.NewValue as ObservableCollection<GridViewColumn>;

            //Remove all the columns first
            dataGrid.Columns.Clear();

            // Because the grid is cleared first, setting the property to null leaves the grid with
            // no columns.
            if (columns == null)
            {
                return;
            }

            //Add the new columns
            foreach (var column in columns)
            {
                dataGrid.Columns.Add(column);
            }

            // The handler captures this grid and this collection, so later changes to the
            // collection keep updating the same grid.
            columns.CollectionChanged += (sender, e2) =>
            {
                #region Switch
                var args = e2;
                switch (args.Action)
                {
                    // On Reset the whole collection is copied again; for example, after Clear() on
                    // the collection the grid ends with zero columns.
                    case NotifyCollectionChangedAction.Reset:
                        dataGrid.Columns.Clear();

                        foreach (GridViewColumn column in columns)
                        {
                            dataGrid.Columns.Add(column);
                        }
                        break;

                    case NotifyCollectionChangedAction.Add:
                        foreach (GridViewColumn column in args.NewItems)
                        {
                            dataGrid.Columns.Add(column);
                        }
                        break;

                    case NotifyCollectionChangedAction.Move:
                        // The indices carry over because both lists hold the same columns in the
                        // same order.
                        dataGrid.Columns.Move(args.OldStartingIndex, args.NewStartingIndex);
                        break;

                    case NotifyCollectionChangedAction.Remove:
                        foreach (GridViewColumn column in args.OldItems)
                        {
                            dataGrid.Columns.Remove(column);
                        }
                        break;

                    case NotifyCollectionChangedAction.Replace:
                        // Only the first new item is applied, at its index; the
                        // ObservableCollection indexer setter replaces one item at a time.
                        dataGrid.Columns[args.NewStartingIndex] = args.NewItems[0] as GridViewColumn;
                        break;
                } 
                #endregion
            };
        }

        public static void SetBindableColumns(
            DependencyObject element, ObservableCollection<GridViewColumn> value)
        {
            element.SetValue(BindableColumnsProperty, value);
        }

        public static ObservableCollection<GridViewColumn> GetBindableColumns(
            DependencyObject element)
        {
            return (ObservableCollection<GridViewColumn>)element.GetValue(BindableColumnsProperty);
        }
    }
}
