// Stand-in for TMPro.TMP_FontAsset: a font asset, a named placeholder (nothing is rendered).
namespace TMPro
{
    public abstract class TMP_Asset : UnityEngine.Object
    {
    }

    public class TMP_FontAsset : TMP_Asset
    {
    }
}
