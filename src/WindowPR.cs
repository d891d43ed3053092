/*
 * Window type that adds nothing to the base Window.
 */
namespace CyreLor.UI
{
    public class WindowPR : Window
    {
    }
}
