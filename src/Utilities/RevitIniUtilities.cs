/*
 * Reads the app theme from this Revit version's per-user Revit.ini. The result is Dark only when
 * the first Theme key inside the [AppFrame] section ends in "=1"; a missing file or key gives
 * Light.
 */
using System;
using System.IO;
using System.Linq;
using AdminManagerDB.Utilities;
using Autodesk.Weave.Wpf;

namespace AddInManagerDB.Utilities
{
    public static class RevitIniUtilities
    {
        public static Theme GetAppTheme()
        {
            var iniPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "Autodesk", "Revit", "Autodesk Revit " + RevitHelper.GetRevitVersion(), "Revit.ini");
            if (!File.Exists(iniPath)) return Theme.Light;

            var inAppFrame = false;
            // All spaces are stripped first, so "Theme = 1" matches the same way as "Theme=1".
            foreach (var line in File.ReadLines(iniPath).Select(line => line.Replace(" ", string.Empty)))
            {
                // Every section header resets the flag, so Theme keys in any other section are
                // ignored.
                if (line.StartsWith('[')) inAppFrame = line.Equals("[AppFrame]", StringComparison.OrdinalIgnoreCase);
                else if (inAppFrame && line.StartsWith("Theme=", StringComparison.OrdinalIgnoreCase)) return line.EndsWith("=1") ? Theme.Dark : Theme.Light;
            }
            return Theme.Light;
        }
    }
}
