// Stand-in for Autodesk Weave's theme type (Autodesk.Weave.Wpf is not published).
namespace Autodesk.Weave.Wpf
{
    public enum Theme
    {
        Light,
        Dark
    }
}
