// Stand-in for UnityEngine.Assertions: only the namespace, which src/ imports (`using UnityEngine.Assertions;`)
// without calling anything of it.
namespace UnityEngine.Assertions
{
    // Keeps the namespace in existence for src/'s using directives.
    internal static class Assert
    {
    }
}
