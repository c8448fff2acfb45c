/*
 * Orders ListView items by the text of one subitem column, ascending or descending, for use as a
 * ListView sorter.
 */
namespace ThisPCTweaker
{
    using System;
    using System.Collections;
    using System.Windows.Forms;

    internal class ListViewItemComparer : IComparer
    {
        private int col;
        private SortOrder order;
        /// <summary>
        /// Column 0 is the item's own text.
        /// </summary>
        public ListViewItemComparer()
        {
            col = 0;
            order = SortOrder.Ascending;
        }

        public ListViewItemComparer(int column, SortOrder order)
        {
            col = column;
            this.order = order;
        }

        /// <summary>
        /// Uses culture-aware String.Compare; for "a" against "b" it returns a negative value,
        /// which Descending turns positive. A non-ListViewItem argument or an out-of-range column
        /// throws.
        /// </summary>
        public int Compare(object x, object y)
        {
            int returnVal = String.Compare(((ListViewItem)x).SubItems[col].Text,
                     ((ListViewItem)y).SubItems[col].Text);
            if (order == SortOrder.Descending)
            {
                returnVal *= -1;
            }
            return returnVal;
        }
    }
}
