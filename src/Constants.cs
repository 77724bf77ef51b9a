/*
 * Holds fixed values used across the add-in manager, including file names, the file-dialog filter,
 * the help topic ID and a load-time sentinel.
 */
namespace AdminManagerDB
{
    internal class Constants
    {
        internal static readonly string AddInManifestExtension = ".addin";
        internal static readonly string AdminSettingsFileName = "AdminSettings.json";
        internal static readonly string JsonFileDialogFilter = "JSON files (*.json)|*.json|All files (*.*)|*.*";
        internal static readonly string HelpLinkID = @"HOW_TO_USE_ADMIN_ADDINS_MANAGER";
        /// <summary>
        /// Sentinel load time that marks an add-in whose load time has not been estimated.
        /// </summary>
        internal static readonly int UnestimatedAddInLoadTime = -1;
    }
}
