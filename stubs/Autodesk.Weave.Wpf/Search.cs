// Stand-in for Autodesk Weave's Search box (Autodesk.Weave.Wpf is not published): a plain text box.
using System.Windows.Controls;

namespace Autodesk.Weave.Wpf.Controls
{
    public class Search : TextBox
    {
    }
}
