/*
 * Window type with no behaviour beyond that of Window.
 */
namespace CyreLor.UI
{
    public class WindowWorkers : Window
    {
    }
}
