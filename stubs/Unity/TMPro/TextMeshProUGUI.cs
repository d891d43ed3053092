// Stand-in for TMPro.TextMeshProUGUI and TextMeshPro: the UI text and the 3D text, both a TMP_Text.
namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
