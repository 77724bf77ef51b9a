/*
 * Takes the Revit version as this assembly's major version, so version 25.1 gives "25".
 */
namespace AdminManagerDB.Utilities
{
    public static class RevitHelper
    {
        public static string GetRevitVersion()
        {
            return typeof(RevitHelper).Assembly.GetName().Version.Major.ToString();
        }
    }
}
