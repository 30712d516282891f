/*
 * Finds global manufacturers whose name contains the search text and appends them, sorted by name,
 * to the list passed in, then returns that same list. Each result holds the manufacturer GUID and
 * record, with an empty handle and drawing name, under Global Manufacturers.
 */
using System;

using System.Windows.Forms;

using AldaVio.GlobalDataAccess;

using EntitySpaces.DynamicQuery;

using AldaVio;

namespace AldaVio.Search
{
    /// <summary>
    /// Searches the Global manufacturers by name.
    /// </summary>
    class SearchGlobalManufacturers : IGetSearchResults
    {
        private Workspace workSpace;

        public SearchGlobalManufacturers(Workspace ws)
        {
            workSpace = ws;
        }

        public SearchResults GetSearchResults(string searchText, SearchResults resultsToAddTo)
        {
            SearchResults theResults = resultsToAddTo;

            SearchResult newResult = null;

            ManufacturersCollection mfgc = new ManufacturersCollection(workSpace.GlobalEquipmentConnection);

            // add % char around.
            searchText = string.Format("%{0}%", searchText);

            #region Setup Query

            // setup where clause
            mfgc.Query.es.DefaultConjunction = esConjunction.Or;
            // There is only one condition here, so the OR conjunction changes nothing; the wrapped
            // text matches the name anywhere, so "ac" finds every name containing "ac".
            mfgc.Query.Where(mfgc.Query.ManufacturerName.Like(searchText)
                            );

            // then setup the order by statement
            mfgc.Query.OrderBy(mfgc.Query.ManufacturerName, EntitySpaces.DynamicQuery.esOrderByDirection.Ascending);

            #endregion

            // When no rows load, nothing is appended.
            if (mfgc.Query.Load())
            {
                foreach (Manufacturers mfg in mfgc)
                {
                    newResult = new SearchResult();
                    newResult.Category = "Global Manufacturers";
                    newResult.Guid = mfg.ManuGUID.Value;
                    newResult.Handle = string.Empty;

                    // A null manufacturer name becomes an empty string here.
                    newResult.Name = String.Format("{0}", mfg.ManufacturerName);

                    newResult.DrawingName = string.Empty;

                    newResult.Obj = mfg;

                    theResults.Add(newResult);
                }
            }

            return theResults;
        }
    }
}
