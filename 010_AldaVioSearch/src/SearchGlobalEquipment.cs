/*
 * Finds global equipment whose name, type or description contains the search text. It appends one
 * result per match to the list it is given and returns that same list. Each result carries the
 * equipment GUID and the record itself, with an empty handle and drawing name, under the Global
 * Equipment category.
 */
using System;

using System.Windows.Forms;

using AldaVio.GlobalDataAccess;

using EntitySpaces.DynamicQuery;

using AldaVio;

namespace AldaVio.Search
{
    /// <summary>
    /// Searches the Global equipment for names, types and descriptions.
    /// </summary>
    class SearchGlobalEquipment : IGetSearchResults
    {
        private Workspace workSpace;

        public SearchGlobalEquipment(Workspace ws)
        {
            workSpace = ws;
        }

        public SearchResults GetSearchResults(string searchText, SearchResults resultsToAddTo)
        {
            SearchResults theResults = resultsToAddTo;

            SearchResult newResult = null;

            EquipmentCollection eqsc = new EquipmentCollection(workSpace.GlobalEquipmentConnection);

            // add % char around.
            searchText = string.Format("%{0}%", searchText);

            #region Setup Query

            // setup where clause
            eqsc.Query.es.DefaultConjunction = esConjunction.Or;
            // With OR as the default conjunction, a row matches if any of the three columns
            // matches. For example, "pump" becomes "%pump%" and can sit anywhere in the value,
            // while empty text becomes "%%", which matches every non-null value.
            eqsc.Query.Where(eqsc.Query.EquipmentName.Like(searchText),
                             eqsc.Query.EquipmentType.Like(searchText),
                             eqsc.Query.EquipmentDescription.Like(searchText)
                            );

            // then setup the order by statement
            eqsc.Query.OrderBy(eqsc.Query.ManufacturerID, EntitySpaces.DynamicQuery.esOrderByDirection.Ascending);
            // Rows are sorted by manufacturer first and then by name within each manufacturer,
            // following the order of the OrderBy calls.
            eqsc.Query.OrderBy(eqsc.Query.EquipmentName, EntitySpaces.DynamicQuery.esOrderByDirection.Ascending);

            #endregion

            // If Load returns false, nothing is appended and the list comes back unchanged.
            if (eqsc.Query.Load())
            {
                foreach (Equipment eq in eqsc)
                {
                    newResult = new SearchResult();
                    newResult.Category = "Global Equipment";
                    newResult.Guid = eq.EquipmentGUID.Value;
                    newResult.Handle = string.Empty;

                    // A null FullName formats to an empty string rather than failing.
                    newResult.Name = String.Format("{0}", eq.FullName);

                    newResult.DrawingName = string.Empty;

                    newResult.Obj = eq;

                    theResults.Add(newResult);
                }
            }

            return theResults;
        }
    }
}
