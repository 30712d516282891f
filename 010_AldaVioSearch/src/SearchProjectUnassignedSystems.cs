using System;

using AldaVio.ProjectFile.DAL;

using EntitySpaces.DynamicQuery;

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

        public SearchResults GetSearchResults(string searchText, SearchResults resultsToAddTo)
        {
            SearchResults theResults = resultsToAddTo;

            SearchResult newResult = null;

            SystemsCollection c = new SystemsCollection(workSpace.CurrentProjectConnection);

            // add % char around.
            searchText = string.Format("%{0}%", searchText);

            #region Setup Query

            // setup where clause
            c.Query.es.DefaultConjunction = esConjunction.Or;
            c.Query.Where(c.Query.Sysname.Like(searchText),
                            c.Query.Alias.Like(searchText),
                            c.Query.Location.Like(searchText));

            // then setup the order by statement
            c.Query.OrderBy(c.Query.Sysname, esOrderByDirection.Ascending);

            #endregion

            if (c.Query.Load())
            {
                foreach (Systems row in c)
                {
                    // A system placed on any drawing is assigned, so it is left out.
                    if (row.SysnamesDrawingsSysnamesCollectionBySysNameID.Count > 0) continue;

                    newResult = new SearchResult();
                    newResult.Category = "Unassigned Systems";
                    newResult.Guid = row.SysNameGUID.Value;
                    newResult.Handle = string.Empty;

                    newResult.Name = row.Sysname;

                    newResult.DrawingName = string.Empty;

                    newResult.Obj = row;

                    theResults.Add(newResult);
                }
            }

            return theResults;
        }
    }
}
