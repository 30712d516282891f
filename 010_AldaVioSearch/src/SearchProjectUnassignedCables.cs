using System;

using AldaVio.ProjectFile.DAL;

using EntitySpaces.DynamicQuery;

using AldaVio;

namespace AldaVio.Search
{
    /// <summary>
    /// Searches the Project cables that stand on no drawing for cable numbers.
    /// </summary>
    class SearchProjectUnassignedCables : IGetSearchResults
    {
        private Workspace workSpace;

        public SearchProjectUnassignedCables(Workspace ws)
        {
            workSpace = ws;
        }

        public SearchResults GetSearchResults(string searchText, SearchResults resultsToAddTo)
        {
            SearchResults theResults = resultsToAddTo;

            SearchResult newResult = null;

            CablesCollection c = new CablesCollection(workSpace.CurrentProjectConnection);

            // add % char around.
            searchText = string.Format("%{0}%", searchText);

            #region Setup Query

            // setup where clause
            c.Query.es.DefaultConjunction = esConjunction.Or;
            c.Query.Where(c.Query.CableNumber.Like(searchText));

            // then setup the order by statement
            c.Query.OrderBy(c.Query.CableNumber, esOrderByDirection.Ascending);

            #endregion

            if (c.Query.Load())
            {
                foreach (Cables row in c)
                {
                    // A cable placed on any drawing is assigned, so it is left out.
                    if (row.CablesDrawingsCablesCollectionByCableID.Count > 0) continue;

                    newResult = new SearchResult();
                    newResult.Category = "Unassigned Cables";
                    newResult.Guid = row.CableGUID.Value;
                    newResult.Handle = string.Empty;

                    newResult.Name = row.CableNumber;

                    newResult.DrawingName = string.Empty;

                    newResult.Obj = row;

                    theResults.Add(newResult);
                }
            }

            return theResults;
        }
    }
}
