using AldaVio.ProjectFile.DAL;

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

        /// <summary>
        /// The matches of SearchProjectCables, keeping those that stand on no drawing.
        /// </summary>
        public SearchResults GetSearchResults(string searchText, SearchResults resultsToAddTo)
        {
            foreach (SearchResult res in new SearchProjectCables(workSpace).GetSearchResults(searchText, new SearchResults()))
            {
                // A cable placed on any drawing is assigned, so it is left out.
                if (((Cables)res.Obj).CablesDrawingsCablesCollectionByCableID.Count > 0) continue;

                res.Category = "Unassigned Cables";
                resultsToAddTo.Add(res);
            }

            return resultsToAddTo;
        }
    }
}
