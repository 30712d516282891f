using AldaVio.ProjectFile.DAL;

using AldaVio;

namespace AldaVio.Search
{
    /// <summary>
    /// Searches the Project systems that stand on no drawing for names, aliases and locations.
    /// </summary>
    class SearchProjectUnassignedSystems : IGetSearchResults
    {
        private Workspace workSpace;

        public SearchProjectUnassignedSystems(Workspace ws)
        {
            workSpace = ws;
        }

        /// <summary>
        /// The matches of SearchProjectSystems, keeping those that stand on no drawing.
        /// </summary>
        public SearchResults GetSearchResults(string searchText, SearchResults resultsToAddTo)
        {
            foreach (SearchResult res in new SearchProjectSystems(workSpace).GetSearchResults(searchText, new SearchResults()))
            {
                // A system placed on any drawing is assigned, so it is left out.
                if (((Systems)res.Obj).SysnamesDrawingsSysnamesCollectionBySysNameID.Count > 0) continue;

                res.Category = "Unassigned Systems";
                resultsToAddTo.Add(res);
            }

            return resultsToAddTo;
        }
    }
}
