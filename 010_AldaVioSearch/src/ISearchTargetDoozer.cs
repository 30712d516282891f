/*
 * Internal contract that acts on a single SearchResult and returns nothing to the caller.
 */
namespace AldaVio.Search
{
    internal interface ISearchTargetDoozer
    {
        void SearchTarget(SearchResult res);
    }
}
