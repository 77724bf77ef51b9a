// Stand-in for Autodesk Weave's Utils (Autodesk.Weave.Wpf is not published): only the members that AdminManagerDB uses.
using System.Windows.Controls;
using System.Windows.Media;

namespace Autodesk.Weave.Wpf
{
    public static class Utils
    {
        public static void ApplyTheme(Control element, Theme theme)
        {
            element.Background = theme == Theme.Dark ? Brushes.DimGray : Brushes.White;
            element.Foreground = theme == Theme.Dark ? Brushes.WhiteSmoke : Brushes.Black;
        }
    }
}
