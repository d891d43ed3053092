// Stand-in for SuperScrollView: only its namespace, which src/ imports (`using SuperScrollView;`) but calls nothing
// from.
namespace SuperScrollView
{
    // Keeps the namespace in existence for src/'s using directives.
    internal static class LoopListView2
    {
    }
}
