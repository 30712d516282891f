/*
 * Adds a result for every project system whose name, alias or location contains the search text,
 * ordered by name, to the collection passed in, and returns that same collection. The Or
 * conjunction lets a match in any one of the three columns select the row. Wrapping the text in %
 * lets it match anywhere, so "Rack" finds a location of "Rack 1".
 */
using System;

using AldaVio.ProjectFile.DAL;

using EntitySpaces.DynamicQuery;

using AldaVio;

namespace AldaVio.Search
{
    /// <summary>
    /// Searches the Project systems for names, aliases and locations.
    /// </summary>
    class SearchProjectSystems : IGetSearchResults
    {
        private Workspace workSpace;

        public SearchProjectSystems(Workspace ws)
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
                    newResult = new SearchResult();
                    newResult.Category = "Project Systems";
                    newResult.Guid = row.SysNameGUID.Value;
                    newResult.Handle = string.Empty;

                    // A system matched by its alias or location is still listed under its Sysname.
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
