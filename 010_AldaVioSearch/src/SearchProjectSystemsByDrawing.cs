/*
 * Searches the project's system-by-drawing rows for text in the drawing name or the system name,
 * appends one result per row to the list passed in and returns that list. Rows are sorted by
 * drawing name and then by system name. Each result carries the figure handle and drawing name,
 * with an empty GUID.
 */
using System;

using System.Windows.Forms;

using AldaVio.ProjectFile.DAL;

using AldaVio.Translation;

using AldaVio;

namespace AldaVio.Search
{
    /// <summary>
    /// Searches the Project systems by drawing for drawing and system names.
    /// </summary>
    class SearchProjectSystemsByDrawing : IGetSearchResults
    {
        private Workspace workSpace;

        public SearchProjectSystemsByDrawing(Workspace ws)
        {
            workSpace = ws;
        }

        public SearchResults GetSearchResults(string searchText, SearchResults resultsToAddTo)
        {
            SearchResults theResults = resultsToAddTo;

            SearchResult newResult = null;

            SysnamesDrawingsSysnamesCollection sdscoll = new SysnamesDrawingsSysnamesCollection(workSpace.CurrentProjectConnection);
            sdscoll.es.Connection.Name = workSpace.CurrentProjectConnection.Name;
            // add % char around.
            searchText = string.Format("%{0}%", searchText);

            #region Setup Query

            // setup where clause
            sdscoll.Query.es.DefaultConjunction = EntitySpaces.DynamicQuery.esConjunction.Or;
            // Under the OR conjunction, a row matches when either name contains the text, so a hit
            // on a drawing name lists every system row on that drawing.
            sdscoll.Query.Where(sdscoll.Query.DrawingName.Like(searchText),
                                sdscoll.Query.SysName.Like(searchText)
                               );

            // then setup the order by statement
            sdscoll.Query.OrderBy(sdscoll.Query.DrawingName, EntitySpaces.DynamicQuery.esOrderByDirection.Ascending);
            sdscoll.Query.OrderBy(sdscoll.Query.SysName, EntitySpaces.DynamicQuery.esOrderByDirection.Ascending);

            #endregion

            if (sdscoll.Query.Load())
            {
                foreach (SysnamesDrawingsSysnames sd in sdscoll)
                {
                    newResult = new SearchResult();
                    newResult.Category = "Systems By Drawing";
                    newResult.Guid = Guid.Empty;
                    // An empty string replaces a null handle, so Handle is never null for these
                    // results.
                    newResult.Handle = string.IsNullOrEmpty(sd.FigureHandle) ? string.Empty : sd.FigureHandle;

                    // The translated text must keep {0}; a system named AMP1 gives "SysName:
                    // AMP1".
                    newResult.Name = String.Format(xlate.TR("SysName: {0}"), sd.SysName);

                    // The drawing name comes through the row's related drawing record, found by
                    // DrawingID.
                    newResult.DrawingName = sd.UpToDrawingsByDrawingID.DrawingName;

                    newResult.Obj = sd;

                    theResults.Add(newResult);
                }
            }

            return theResults;
        }
    }
}
