/*
 * UI instantiation modes. None is 0 and is the default value.
 */
namespace CyreLor.UI
{
    public enum UIInstantiateMode
    {
        None,
        SceneLoading,
        PageChanging
    }
}
