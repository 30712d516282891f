/*
 * Internal contract that takes search text and an existing SearchResults, and returns a
 * SearchResults.
 */
namespace AldaVio.Search
{
    internal interface IGetSearchResults
    {
        SearchResults GetSearchResults(string searchText, SearchResults resultsToAddTo);
    }
}
