/*
 * Adds one result for each row of the current project's SysnamesCablesSysnames table whose system
 * name or cable number contains the search text, sorted by system name. The text is wrapped in %
 * so that Like matches it anywhere, and the Or conjunction makes a match in either column enough.
 * Results go into the collection passed in, and that same collection is returned, so several
 * searches can fill one list.
 */
using System;

using AldaVio.ProjectFile.DAL;

using EntitySpaces.DynamicQuery;

using AldaVio;

namespace AldaVio.Search
{
    /// <summary>
    /// Searches the Project cables by system for system names and cable numbers.
    /// </summary>
    class SearchProjectCableBySystem : IGetSearchResults
    {
        private Workspace workSpace;

        public SearchProjectCableBySystem(Workspace ws)
        {
            workSpace = ws;
        }

        public SearchResults GetSearchResults(string searchText, SearchResults resultsToAddTo)
        {
            SearchResults theResults = resultsToAddTo;

            SearchResult newResult = null;

            SysnamesCablesSysnamesCollection c = new SysnamesCablesSysnamesCollection(workSpace.CurrentProjectConnection);

            // add % char around.
            searchText = string.Format("%{0}%", searchText);

            #region Setup Query

            // setup where clause
            c.Query.es.DefaultConjunction = esConjunction.Or;
            c.Query.Where(c.Query.SysName.Like(searchText),
                            c.Query.CableNumber.Like(searchText));

            // then setup the order by statement
            c.Query.OrderBy(c.Query.SysName, esOrderByDirection.Ascending);

            #endregion

            if (c.Query.Load())
            {
                foreach (SysnamesCablesSysnames row in c)
                {
                    newResult = new SearchResult();
                    newResult.Category = "Cables By System";
                    // Unlike the other project searches, these results carry no GUID; they keep
                    // only the row in Obj and both values in Name.
                    newResult.Guid = Guid.Empty;
                    newResult.Handle = string.Empty;

                    newResult.Name = String.Format("SysName: {0} Cable: {1}", row.SysName, row.CableNumber);

                    newResult.DrawingName = string.Empty;

                    newResult.Obj = row;

                    theResults.Add(newResult);
                }
            }

            return theResults;
        }
    }
}
