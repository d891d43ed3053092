// Stand-in for UnityEngine.Cursor: the lock state is kept; there is no pointer to confine headless.
namespace UnityEngine
{
    public enum CursorLockMode
    {
        None = 0,
        Locked = 1,
        Confined = 2
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
    }
}
