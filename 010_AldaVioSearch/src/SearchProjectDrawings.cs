/*
 * Adds a result for every project drawing whose name contains the search text, ordered by name, to
 * the collection passed in, and returns that same collection. Wrapping the text in % makes Like
 * match anywhere, so an empty search matches every named drawing. With a single condition, the Or
 * conjunction changes nothing.
 */
using System;

using AldaVio.ProjectFile.DAL;

using EntitySpaces.DynamicQuery;

using AldaVio;

namespace AldaVio.Search
{
    /// <summary>
    /// Searches the Project drawings for drawing names.
    /// </summary>
    class SearchProjectDrawings : IGetSearchResults
    {
        private Workspace workSpace;

        public SearchProjectDrawings(Workspace ws)
        {
            workSpace = ws;
        }

        public SearchResults GetSearchResults(string searchText, SearchResults resultsToAddTo)
        {
            SearchResults theResults = resultsToAddTo;

            SearchResult newResult = null;

            DrawingsCollection c = new DrawingsCollection(workSpace.CurrentProjectConnection);

            // add % char around.
            searchText = string.Format("%{0}%", searchText);

            #region Setup Query

            // setup where clause
            c.Query.es.DefaultConjunction = esConjunction.Or;
            c.Query.Where(c.Query.DrawingName.Like(searchText));

            // then setup the order by statement
            c.Query.OrderBy(c.Query.DrawingName, esOrderByDirection.Ascending);

            #endregion

            if (c.Query.Load())
            {
                foreach (Drawings row in c)
                {
                    newResult = new SearchResult();
                    newResult.Category = "Project Drawings";
                    newResult.Guid = row.DrawingGUID.Value;
                    newResult.Handle = string.Empty;

                    newResult.Name = row.DrawingName;

                    // Only this search fills DrawingName; the cable and system searches leave it
                    // empty.
                    newResult.DrawingName = row.DrawingName;

                    newResult.Obj = row;

                    theResults.Add(newResult);
                }
            }

            return theResults;
        }
    }
}
