using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace AutoMate.Plugins.Ftp.UI.Controls
{
    /// <summary>
    /// A list view whose column-header click sorts the items by that column, folders kept before files
    /// </summary>
    public class SortableListView : ListView
    {
        private string sortProperty;
        private ListSortDirection sortDirection = ListSortDirection.Ascending;

        public SortableListView()
        {
            AddHandler(GridViewColumnHeader.ClickEvent, new RoutedEventHandler(ColumnHeader_Click));
        }

        /// <summary>
        /// Sorts by the clicked column's binding; a second click on the same column reverses the order
        /// </summary>
        private void ColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader header = e.OriginalSource as GridViewColumnHeader;
            if (header == null || header.Column == null)
            {
                return;
            }

            Binding binding = header.Column.DisplayMemberBinding as Binding;
            if (binding == null)
            {
                return;
            }

            string property = binding.Path.Path;
            if (property == sortProperty)
            {
                sortDirection = sortDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;
            }
            else
            {
                sortProperty = property;
                sortDirection = ListSortDirection.Ascending;
            }

            ICollectionView view = Items;
            using (view.DeferRefresh())
            {
                view.SortDescriptions.Clear();
                view.SortDescriptions.Add(new SortDescription("Type", ListSortDirection.Ascending));
                view.SortDescriptions.Add(new SortDescription(sortProperty, sortDirection));
            }
        }
    }
}
