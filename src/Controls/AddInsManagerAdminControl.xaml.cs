/*
 * Code-behind for a WPF user control that shows add-in items, each possibly with children, in a
 * data grid driven by the AddInsAdminManagerViewModel found in DataContext. Sorting is done by
 * hand: the handler picks the next direction, rebuilds the view model's AddinsDataManager
 * collection from a recursive sort, and re-expands the top-level rows that were expanded before.
 * Filtering accepts an item when the search box is blank, or when the text appears in its name,
 * vendor or load option text, or in any descendant. Failures in sorting, filtering, refreshing and
 * loading are wrapped and passed to AdminManagerDialog.HandleException when it is set.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using AdminManagerDB.Converters;
using AdminManagerDB.Properties;
using AdminManagerDB.ViewModel;
using AdminManagerDB.ViewModels;
using Autodesk.Weave.Wpf.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Collections.Generic;
using System.Linq;

namespace AdminManagerDB.Controls
{
    public partial class AddInsManagerAdminControl : UserControl
    {
        public AddInsManagerAdminControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clearing SelectedItem on each selection change keeps any row from staying selected.
        /// </summary>
        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is DataGrid dataGrid)
                dataGrid.SelectedItem = null;
        }

        /// <summary>
        /// Sorting event handler for Add-ins DataGrid
        /// </summary>
        private void SortDataGrid(object sender, DataGridSortingEventArgs e)
        {
            if (DataContext is not AddInsAdminManagerViewModel viewModel) return;
            try
            {
                var datagridColumn = e.Column;
                // Any state other than Ascending, including null for an unsorted column, becomes
                // Ascending. So the first click sorts ascending, and each later click toggles
                // between the two directions.
                var direction = datagridColumn.SortDirection != ListSortDirection.Ascending
                    ? ListSortDirection.Ascending : ListSortDirection.Descending;
                Sort(viewModel, datagridColumn.SortMemberPath, direction);
                // Marking the event handled stops the grid's built-in sort, because the order now
                // comes from the rebuilt collection.
                e.Handled = true;

                // The direction is stored on the column so the next click toggles from it.
                datagridColumn.SortDirection = direction;
            }
            catch (Exception e1)
            {
                AdminManagerDialog.HandleException?.Invoke(new Exception("Failed to sort the Add-ins list.", e1));
            }
        }

        internal static void Sort(AddInsAdminManagerViewModel viewModel, string sortMemberPath, ListSortDirection direction)
        {
            if (viewModel is null) return;

            // get list of expanded items from the root of tree
            var expandedItems = viewModel.AddinsDataManager.Where(item => item.IsExpanded).ToList();
            // Expanded top-level items are captured before the expand-all state is cleared. Only
            // these are re-expanded afterwards, so the expanded state of child rows is not
            // recorded here.
            viewModel.ExpandAllItemsState = false;

            // sort
            var sortedItems = Sort(viewModel.AddinsDataManager.ToList(), sortMemberPath, direction);
            // The collection is replaced rather than reordered, but it holds the same item
            // objects. Setting IsExpanded on the captured references therefore reaches the rows in
            // the new collection.
            viewModel.AddinsDataManager = new ObservableCollection<AddInAdminItemViewModel>(sortedItems);

            // restore expanded state
            expandedItems.ForEach(item => item.IsExpanded = true);
        }
        /// <summary>
        /// Sorts one level by the reflected property, then replaces each parent's Children with its
        /// own sorted list, using the same key and direction at every depth. OrderBy is stable, so
        /// items with equal keys keep their previous relative order.
        /// </summary>
        private static List<AddInAdminItemViewModel> Sort(List<AddInAdminItemViewModel> items, string sortMemberPath, ListSortDirection direction)
        {
            List<AddInAdminItemViewModel> sortedItems = null;
            if (direction == ListSortDirection.Descending)
            {
                sortedItems = items.OrderByDescending(item =>
                    GetValue(item, sortMemberPath)).ToList();
            }
            else
            {
                sortedItems = items.OrderBy(item =>
                    GetValue(item, sortMemberPath)).ToList();
            }

            // perform sorting of children items
            foreach (var sortedItem in sortedItems)
            {
                if (sortedItem.HasChildren)
                {
                    sortedItem.Children = Sort(sortedItem.Children, sortMemberPath, direction);

                }
            }
            return sortedItems;
        }

        private static object GetValue(object obj, string sortMemberPath)
        {
            // Returns null when the object is null or has no public property of that name. With
            // the default comparer, nulls sort first when ascending. The values must be comparable
            // with one another, otherwise the sort throws and SortDataGrid reports it.
            return obj?.GetType()?.GetProperty(sortMemberPath)?.GetValue(obj, null);
        }
        private void FilterDataGrid(object sender, FilterEventArgs e)
        {
            try
            {
                // Entries that are not add-in items are left with their default Accepted value.
                if (e.Item is not AddInAdminItemViewModel item) return;

                Search search = textBox_Search;
                bool isEmpty = string.IsNullOrWhiteSpace(search.Text);

                if (isEmpty)
                {
                    e.Accepted = true;
                    return;
                }

                e.Accepted = ContainsText(item, search.Text);
            }
            catch (Exception e1)
            {
                AdminManagerDialog.HandleException?.Invoke(new Exception("Failed to filter the Add-ins list.", e1));
            }
        }

        /// <summary>
        /// Returns a value indicating whether the loadOption's enum description contains the searchText.
        /// </summary>
        private static bool LoadOptionMatchesSearchText(AddInAdminItemViewModel item, string searchText)
        {
            //when loadOption is null - it is editable ComboBox and the search text is the same as mixed item text 
            if(item.LoadOption is null && Properties.Resources.MixedComboBoxItemText.Contains(searchText, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            // Any other case, including a null option whose mixed text did not match, is turned
            // into display text by the converter and matched as a case-insensitive substring.
            var convertor = new LoadStatusEnumDescriptionConverter();
            var loadOptionString = convertor.Convert(item.LoadOption, null, null, System.Globalization.CultureInfo.CurrentCulture).ToString();
            return loadOptionString.Contains(searchText, StringComparison.OrdinalIgnoreCase);
        }

        private static bool ContainsText(AddInAdminItemViewModel item, string text)
        {
            // Checks the item's own fields first, then searches its descendants depth-first. A
            // parent is therefore accepted when any child at any depth matches, which keeps the
            // path to a match visible.
            var contains = item.AddInName.Contains(text, StringComparison.OrdinalIgnoreCase)
                || item.VendorName.Contains(text, StringComparison.OrdinalIgnoreCase)
                || LoadOptionMatchesSearchText(item, text);

            if (contains) return contains;

            foreach (var childItem in item.Children)
            {
                if (ContainsText(childItem, text)) return true;
            }
            return false;
        }

        private void OnFilterApplied(object sender, RoutedEventArgs e)
        {
            if (DataContext is not AddInsAdminManagerViewModel viewModel) return;

            // Expand-all is switched on before the refresh so that child rows that matched are
            // shown opened.
            viewModel.ExpandAllItemsState = true;
            RefreshAddInsList();             
        }

        private void RefreshDataGrid(object sender, RoutedEventArgs e)
        {
            RefreshAddInsList();
        }

        private void RefreshAddInsList()
        {
            try
            {
                // Refresh re-runs FilterDataGrid over the view. If nothing passes the filter,
                // expand-all is turned back off.
                if (DataContext is not AddInsAdminManagerViewModel viewModel) return;
                (ExpandableDataGrid.ItemsSource as ListCollectionView)?.Refresh();
                //if no records found - set Expand all to false.
                if (ExpandableDataGrid.ItemsSource is ListCollectionView view && view.Count == 0) viewModel.ExpandAllItemsState = false;
            }
            catch (Exception e)
            {
                AdminManagerDialog.HandleException?.Invoke(new Exception("Failed to refresh the Add-ins list.", e));
            }
        }

        private void OnLoadFromFileClick(object sender, RoutedEventArgs e)
        {
            if (DataContext is not AddInsAdminManagerViewModel viewModel) return;
            try
            {
                var dialog = new Microsoft.Win32.OpenFileDialog { Filter = Constants.JsonFileDialogFilter };
                // ShowDialog returns a nullable bool, so loading only happens when the user
                // confirms a file.
                if (dialog.ShowDialog() == true) viewModel.Load(dialog.FileName);
            }
            catch (Exception e1)
            {
                AdminManagerDialog.HandleException?.Invoke(new Exception("Failed to load the admin settings.", e1));
            }
        }

        private void ComboBox_SelectionChanged(object sender, EventArgs e)
        {
            if (sender is not ComboBox comboBox) return;
            if (comboBox.DataContext is not AddInAdminItemViewModel addIn) return;

            // if this is a parent row, make sure the combobox always has a selection
            var loadOption = addIn.LoadOption;
            // Selecting index 0 gives an empty parent combo box something to show. LoadOption is
            // then set back to null, so the parent keeps its mixed state whatever the new
            // selection wrote to it.
            if (loadOption == null && addIn.HasChildren && comboBox.SelectedIndex == -1)
            {
                comboBox.SelectedIndex = 0;
                addIn.LoadOption = null;
            }
        }
    }
}
