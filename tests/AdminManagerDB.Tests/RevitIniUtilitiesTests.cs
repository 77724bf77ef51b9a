/*
 * Checks that the theme defaults to Light when Revit.ini is missing and that only the Theme key in
 * the AppFrame section counts.
 */
using System;
using System.IO;
using AddInManagerDB.Utilities;
using AdminManagerDB.Utilities;
using Autodesk.Weave.Wpf;
using Xunit;

namespace AdminManagerDB.Tests
{
    public class RevitIniUtilitiesTests
    {
        [Fact]
        public void GetAppTheme_IsDarkOnlyWhenAppFrameThemeIsOne()
        {
            var configFolder = Directory.CreateTempSubdirectory().FullName;
            // On Unix-like systems .NET takes ApplicationData from XDG_CONFIG_HOME, so this points
            // the reader at an empty temporary folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configFolder);
            var iniFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "Autodesk", "Revit", "Autodesk Revit " + RevitHelper.GetRevitVersion());
            Assert.Equal(Theme.Light, RevitIniUtilities.GetAppTheme());

            Directory.CreateDirectory(iniFolder);
            var iniPath = Path.Combine(iniFolder, "Revit.ini");
            // Theme=1 under Colors must be ignored, because AppFrame says 0.
            File.WriteAllText(iniPath, "[Colors]\nTheme=1\n[AppFrame]\nTheme=0\n");
            Assert.Equal(Theme.Light, RevitIniUtilities.GetAppTheme());

            // Spaces around the equals sign must still be read as Dark.
            File.WriteAllText(iniPath, "[Colors]\nTheme=0\n[AppFrame]\nTheme = 1\n");
            Assert.Equal(Theme.Dark, RevitIniUtilities.GetAppTheme());
        }
    }
}
