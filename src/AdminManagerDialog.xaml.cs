/*
 * Runs the admin add-ins manager window. The constructor applies the Revit theme, installs an
 * AddInsAdminManagerViewModel as DataContext, and builds the title from a resource string plus the
 * Revit version. Help requests from F1 or the Help button go to the host-supplied OnLaunchHelpLink
 * callback. Export asks for a save path and passes it to the view model. Any exception is wrapped
 * with a message and sent to the static HandleException handler, and nothing happens if no handler
 * is set.
 */
using System;
using System.Windows;
using Autodesk.UI.Windows;
using System.Windows.Markup;
using System.Windows.Controls;
using AdminManagerDB.ViewModels;
using System.Windows.Controls.Primitives;
using AdminManagerDB.Utilities;
using AdminManagerDB.Models;
using AddInManagerDB.Utilities;
using AddInManagerDB.ViewModels;
using Autodesk.Weave.Wpf;

namespace AdminManagerDB
{
    public partial class AdminManagerDialog : ChildWindow
    {
        /// <summary>
        /// Takes the help link ID and the URL language code, and its return value becomes the
        /// result of OnContextHelp.
        /// </summary>
        public Func<string, string, bool> OnLaunchHelpLink { get; set; }
        /// <summary>
        /// Static, so one handler serves every dialog instance.
        /// </summary>
        public static Action<Exception> HandleException { get; set; }
        public AdminManagerDialog()
        {
            InitializeComponent();

            //Setup Theme
            var uiTheme = RevitIniUtilities.GetAppTheme();
            // Apply Revit Theme.
            Utils.ApplyTheme(this, uiTheme);

            // OnExportClick depends on DataContext being this type, so assigning a different type
            // makes Export do nothing.
            DataContext = new AddInsAdminManagerViewModel();

            Title = AdminManagerDB.Properties.Resources.AdminManagerTitle + " " + RevitHelper.GetRevitVersion();

            // Show or hide the window icon
            RemoveWindowIcon = false;
        }

        protected override bool OnContextHelp()
        {
            try
            {
                // If no callback is set, the null-conditional call yields null and ?? turns it
                // into false.
                return OnLaunchHelpLink?.Invoke(Constants.HelpLinkID, AdminManagerDB.Properties.Resources.URLLanguageCode) ?? false;
            }
            catch (Exception ex)
            {
                HandleException?.Invoke(
                 new Exception(
                     $"Error on loading (Admin) Add-Ins Manager help page.",ex)
                );

                return false;
            }
        }

        private void OnHelpClick(object sender, RoutedEventArgs e)
        {
            OnContextHelp();
        }

        private void OnExportClick(object sender, RoutedEventArgs e)
        {
            if (DataContext is not AddInsAdminManagerViewModel viewModel) return;
            try
            {
                var dialog = new Microsoft.Win32.SaveFileDialog { Filter = Constants.JsonFileDialogFilter, FileName = Constants.AdminSettingsFileName };
                // ShowDialog returns bool?, and only an explicit true (the user confirmed a file)
                // triggers the export, so cancelling exports nothing.
                if (dialog.ShowDialog(this) == true) viewModel.Export(dialog.FileName);
            }
            catch (Exception ex)
            {
                HandleException?.Invoke(new Exception("Failed to export the admin settings.", ex));
            }
        }

        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
