// Stand-in for Autodesk's ChildWindow (Autodesk.UI.Windows is not published): only the members that AdminManagerDB uses.
using System.Windows;
using System.Windows.Input;

namespace Autodesk.UI.Windows
{
    public class ChildWindow : Window
    {
        public ChildWindow()
        {
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Help, (sender, e) => OnContextHelp()));
        }

        public bool RemoveWindowIcon { get; set; }

        protected virtual bool OnContextHelp()
        {
            return false;
        }
    }
}
