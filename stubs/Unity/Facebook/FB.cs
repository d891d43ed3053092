// Stand-in for the Facebook SDK (Facebook.Unity): only its namespace, which src/ imports (`using Facebook.Unity;`)
// but calls nothing from.
namespace Facebook.Unity
{
    // Keeps the namespace in existence for src/'s using directives.
    internal static class FB
    {
    }
}
