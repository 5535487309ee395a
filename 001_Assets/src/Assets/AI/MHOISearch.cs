/*
 * Search contract: Search takes a root ZENMEZOBoard and returns the chosen ZENMEZOMove.
 */
namespace checker
{
    public interface MHOISearch
    {
        ZENMEZOMove Search(ZENMEZOBoard root);
    }
}
