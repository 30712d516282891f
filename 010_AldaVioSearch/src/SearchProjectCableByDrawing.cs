/*
 * Searches the project's cable-by-drawing rows for text in the cable number or in either end's
 * system and pin. It appends one result per matching row to the list passed in and returns that
 * list. Results are ordered by cable number. Instead of a GUID they carry the figure handle and
 * drawing name, which locate the cable on a drawing.
 */
using System;

using System.Windows.Forms;

using AldaVio.ProjectFile.DAL;

using AldaVio.Translation;

using AldaVio;

namespace AldaVio.Search
{
    /// <summary>
    /// Searches the Project cables by drawing for cable numbers, systems and pins.
    /// </summary>
    class SearchProjectCableByDrawing : IGetSearchResults
    {
        private Workspace workSpace;

        public SearchProjectCableByDrawing(Workspace ws)
        {
            workSpace = ws;
        }

        public SearchResults GetSearchResults(string searchText, SearchResults resultsToAddTo)
        {
            SearchResults theResults = resultsToAddTo;

            SearchResult newResult = null;

            CablesDrawingsCablesCollection cdcc = new CablesDrawingsCablesCollection(workSpace.CurrentProjectConnection);
            cdcc.es.Connection.Name = workSpace.CurrentProjectConnection.Name;
            // add % char around.
            searchText = string.Format("%{0}%", searchText);

            #region Setup Query

            // setup where clause
            cdcc.Query.es.DefaultConjunction = EntitySpaces.DynamicQuery.esConjunction.Or;
            // Because the conjunction is OR, a match in any of the five columns is enough for the
            // row to be included.
            cdcc.Query.Where(cdcc.Query.CableNo.Like(searchText),
                             cdcc.Query.SrcSys.Like(searchText),
                             cdcc.Query.SrcPin.Like(searchText),
                             cdcc.Query.DestSys.Like(searchText),
                             cdcc.Query.DestPin.Like(searchText)
                            );

            // then setup the order by statement
            cdcc.Query.OrderBy(cdcc.Query.CableNo, EntitySpaces.DynamicQuery.esOrderByDirection.Ascending);

            #endregion

            if (cdcc.Query.Load())
            {
                foreach (CablesDrawingsCables cable in cdcc)
                {
                    newResult = new SearchResult();
                    newResult.Category = "Cables By Drawing";
                    newResult.Guid = Guid.Empty;
                    // A null handle is stored as an empty string, so Handle is never null for
                    // these results.
                    newResult.Handle = string.IsNullOrEmpty(cable.FigureHandle) ? string.Empty : cable.FigureHandle;

                    // The format string goes through translation, so every translation must keep
                    // {0} to {3}. For example, source AMP1 pin 3 to destination SPK pin 1 gives
                    // "S:AMP1>3 To D:SPK>1".
                    newResult.Name = String.Format(xlate.TR("S:{0}>{1} To D:{2}>{3}"), 
                                                            cable.SrcSys, cable.SrcPin, 
                                                            cable.DestSys, cable.DestPin);

                    // The drawing name is read through the cable's related drawing record, which
                    // is reached by its DrawingID.
                    newResult.DrawingName = cable.UpToDrawingsByDrawingID.DrawingName;

                    newResult.Obj = cable;

                    theResults.Add(newResult);
                }
            }

            return theResults;
        }
    }
}
