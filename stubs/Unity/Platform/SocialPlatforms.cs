// Stand-in for UnityEngine.SocialPlatforms: only the namespace, which a file imports without calling anything of it.
namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
    }
}
