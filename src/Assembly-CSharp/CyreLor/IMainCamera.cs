using UnityEngine;

namespace CyreLor
{
    public interface IMainCamera
    {
        Camera Camera { get; }

        ICameraEffecter Effecter { get; }
    }
}
