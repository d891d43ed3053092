/*
 * Camera modes: two orthographic variants and a perspective one.
 */
namespace CyreLor
{
    public enum CameraMode
    {
        Ortographic45,
        Ortographic90,
        Perspective
    }
}
