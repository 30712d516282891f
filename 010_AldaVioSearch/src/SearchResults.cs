/*
 * Keeps SearchResult objects in a CollectionBase list, adding through Add and reading back by cast
 * in Item.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace AldaVio.Search
{
    class SearchResults : CollectionBase
    {
        public SearchResults()
            : base()
        {

        }

        public void Add(SearchResult res)
        {
            this.List.Add(res);
        }
        /// <summary>
        /// A bad index shows a message box instead of throwing.
        /// </summary>
        public void Remove(int index)
        {
            // Check to see if there is a result at the supplied index.
            if (index > Count - 1 || index < 0)
                DevExpress.XtraEditors.XtraMessageBox.Show("Index not valid!");
            else
                List.RemoveAt(index);
        }

        /// <summary>
        /// Unlike Remove, an out-of-range index is not checked here.
        /// </summary>
        public SearchResult Item(int Index)
        {
            return (SearchResult)List[Index];
        }
    }
}
