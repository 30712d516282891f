/*
 * Runs a set of searchers over project and global data and gathers their hits into one
 * SearchResults list. Search creates the list and hands it to each searcher in turn: project
 * tables first, then the relational by-drawing, by-system and unassigned tables, then global
 * tables. Each GetSearchResults appends to that same list and returns it. The three flags choose
 * which groups run. Project-based groups need a loaded project; without one, each of their
 * categories gets a placeholder entry saying no project is loaded.
 */
using System;

using System.Windows.Forms;

using AldaVio.Translation;
using AldaVio;

namespace AldaVio.Search
{
    /// <summary>
    /// Used to represent the items found in the search results
    /// gets populated by the different classes that implement 
    /// IGetSearchResults interface.
    /// </summary>
    public class SearchResult
    {
        /// <summary>
        /// Name is the text for the hit, and Category records which searcher produced it.
        /// </summary>
        public string Name { get; set; }
        public string Category { get; set; }
        /// <summary>
        /// The by-drawing project searchers fill Handle and leave Guid empty, while the global
        /// searchers fill Guid and leave Handle empty.
        /// </summary>
        public string Handle { get; set; }
        public Guid Guid { get; set; }
        public string DrawingName { get; set; }
        /// <summary>
        /// Obj keeps the matching record itself; placeholder entries leave it, Handle, Guid and
        /// DrawingName at their defaults.
        /// </summary>
        public object Obj { get; set; }

        public SearchResult()
        { }
    }

    /// <summary>
    /// Utility Class that initiates the search.
    /// </summary>
    internal class SearchUtility
    {
        private Workspace workSpace;

        public SearchUtility(Workspace ws)
		{
            workSpace = ws;
        }

        /// <summary>
        /// Searches the 3 data bases for text
        /// </summary>
        internal SearchResults Search(bool InProject, bool InGlobal, bool InRelationalTables, string searchText)
        {
            // One list is shared by all searchers, and each call returns it with its hits appended
            // in the order the searchers run.
            SearchResults searchResults = new SearchResults();
            SearchResult newResult = null;
            
            if (InProject)
            {
                // A null CurrentProjectLocation is taken to mean no project is loaded.
                if (workSpace.CurrentProjectLocation != null)
                {
                    SearchProjectCables spcs = new SearchProjectCables(workSpace);
                    if (spcs != null) { searchResults = spcs.GetSearchResults(searchText, searchResults); }
                    // DoEvents between queries lets the window process pending messages, so it
                    // stays responsive during a long search.
                    System.Windows.Forms.Application.DoEvents();

                    SearchProjectSystems spsys = new SearchProjectSystems(workSpace);
                    if (spsys != null) { searchResults = spsys.GetSearchResults(searchText, searchResults); }
                    System.Windows.Forms.Application.DoEvents();

                    SearchProjectDrawings spds = new SearchProjectDrawings(workSpace);
                    if (spds != null) { searchResults = spds.GetSearchResults(searchText, searchResults); }
                }
                else
                {
                    // One placeholder is added per project category, carrying only Name and
                    // Category.
                    newResult = new SearchResult();
                    newResult.Name = xlate.TR("{No Project Loaded}");
                    newResult.Category = "Project Cables";
                    searchResults.Add(newResult);

                    newResult = new SearchResult();
                    newResult.Name = xlate.TR("{No Project Loaded}");
                    newResult.Category = "Project Systems";
                    searchResults.Add(newResult);

                    newResult = new SearchResult();
                    newResult.Name = xlate.TR("{No Project Loaded}");
                    newResult.Category = "Project Drawings";
                    searchResults.Add(newResult);
                }
            }

            // This group depends only on its own flag, not on InProject, so both groups can add
            // results for the same text.
            if (InRelationalTables)
            {
                if (workSpace.CurrentProjectLocation != null)
                {
                    SearchProjectCableByDrawing spscds = new SearchProjectCableByDrawing(workSpace);
                    if (spscds != null) { searchResults = spscds.GetSearchResults(searchText, searchResults); }
                    System.Windows.Forms.Application.DoEvents();

                    SearchProjectCableBySystem spscs = new SearchProjectCableBySystem(workSpace);
                    if (spscs != null) { searchResults = spscs.GetSearchResults(searchText, searchResults); }
                    System.Windows.Forms.Application.DoEvents();

                    SearchProjectSystemsByDrawing spsds = new SearchProjectSystemsByDrawing(workSpace);
                    if (spsds != null) { searchResults = spsds.GetSearchResults(searchText, searchResults); }
                    System.Windows.Forms.Application.DoEvents();

                    SearchProjectUnassignedCables spuscs = new SearchProjectUnassignedCables(workSpace);
                    if (spuscs != null) { searchResults = spuscs.GetSearchResults(searchText, searchResults); }
                    System.Windows.Forms.Application.DoEvents();

                    SearchProjectUnassignedSystems spussys = new SearchProjectUnassignedSystems(workSpace);
                    if (spussys != null) { searchResults = spussys.GetSearchResults(searchText, searchResults); }
                }
                else
                {
                    // These five placeholders match the five relational searchers above, though
                    // they are listed in a different order.
                    newResult = new SearchResult();
                    newResult.Name = xlate.TR("{No Project Loaded}");
                    newResult.Category = "Unassigned Cables";
                    searchResults.Add(newResult);

                    newResult = new SearchResult();
                    newResult.Name = xlate.TR("{No Project Loaded}");
                    newResult.Category = "Unassigned Systems";
                    searchResults.Add(newResult);

                    newResult = new SearchResult();
                    newResult.Name = xlate.TR("{No Project Loaded}");
                    newResult.Category = "Cables By System";
                    searchResults.Add(newResult);

                    newResult = new SearchResult();
                    newResult.Name = xlate.TR("{No Project Loaded}");
                    newResult.Category = "Cables By Drawing";
                    searchResults.Add(newResult);

                    newResult = new SearchResult();
                    newResult.Name = xlate.TR("{No Project Loaded}");
                    newResult.Category = "Systems By Drawing";
                    searchResults.Add(newResult);

               }
            }


            // The global searchers use the global equipment connection rather than the project, so
            // they run even when no project is loaded.
            if (InGlobal)
            {
                SearchGlobalEquipment sgr = new SearchGlobalEquipment(workSpace);
                if (sgr != null) { searchResults = sgr.GetSearchResults(searchText, searchResults); }
                System.Windows.Forms.Application.DoEvents();

                SearchGlobalManufacturers sgm = new SearchGlobalManufacturers(workSpace);
                if (sgm != null) { searchResults = sgm.GetSearchResults(searchText, searchResults); }
            }

            // If all three flags are false, the list comes back empty.
            return searchResults;
        }
    }
}
