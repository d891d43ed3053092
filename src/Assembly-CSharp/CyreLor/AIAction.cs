/*
 * AI action kinds, with None as the default zero value.
 */
namespace CyreLor
{
    public enum AIAction
    {
        None,
        Follow,
        Movement,
        Patrol,
        Rest,
        Search
    }
}
