/*
 * Builds the add-in tree from the manifests in one folder, then saves or restores each add-in's
 * load choice together with the disable-all flag as JSON. Each readable manifest becomes one row:
 * a single add-in becomes a leaf, and several add-ins sit under a parent named after the file.
 * Export and Load both work on the leaves that have an id, keyed by that id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Xml;
using System.Xml.Linq;
using AddInManagerDB.ViewModels;
using AdminManagerDB.Models;
using AdminManagerDB.Utilities;
using AdminManagerDB.ViewModel;

namespace AdminManagerDB.ViewModels
{
    public class AddInsAdminManagerViewModel : ViewModelBase
    {
        private ObservableCollection<AddInAdminItemViewModel> addinsDataManager;
        private bool expandAllItemsState;
        private bool disableAllUserAddIns;

        /// <summary>
        /// The default folder is the all-users Revit Addins folder for this Revit version.
        /// </summary>
        public AddInsAdminManagerViewModel()
            : this(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "Autodesk", "Revit", "Addins", RevitHelper.GetRevitVersion()))
        {
        }

        public AddInsAdminManagerViewModel(string addInsFolder)
        {
            // A missing folder gives an empty list instead of an exception from GetFiles.
            var manifests = Directory.Exists(addInsFolder)
                ? Directory.GetFiles(addInsFolder, "*" + Constants.AddInManifestExtension)
                : [];
            // Sorting the paths fixes the row order, so Single comes before Suite. Manifests that
            // ReadManifest turns into null are dropped.
            AddinsDataManager = new ObservableCollection<AddInAdminItemViewModel>(
                manifests.Order().Select(ReadManifest).Where(item => item is not null));
        }

        public ObservableCollection<AddInAdminItemViewModel> AddinsDataManager
        {
            get => addinsDataManager;
            set
            {
                addinsDataManager = value;
                OnPropertyChanged();
            }
        }

        public bool ExpandAllItemsState
        {
            get => expandAllItemsState;
            set
            {
                expandAllItemsState = value;
                foreach (var item in AddinsDataManager.Where(item => item.HasChildren))
                {
                    item.IsExpanded = value;
                }
                OnPropertyChanged();
            }
        }

        public bool DisableAllUserAddIns
        {
            get => disableAllUserAddIns;
            set
            {
                disableAllUserAddIns = value;
                OnPropertyChanged();
            }
        }

        public void Export(string path)
        {
            // DistinctBy keeps the first leaf for each id, so ToDictionary never meets a duplicate
            // key. LoadOption.Value cannot be null here because a leaf always has its own option.
            var settings = new AdminSettings
            {
                DisableAllUserAddIns = DisableAllUserAddIns,
                AddIns = AddInsWithId().DistinctBy(addIn => addIn.AddInId).ToDictionary(addIn => addIn.AddInId, addIn => addIn.LoadOption.Value)
            };
            File.WriteAllText(path, JsonSerializer.Serialize(settings));
        }

        public void Load(string path)
        {
            // A JSON literal null deserializes to null and is turned into a JsonException here. A
            // missing required property makes the serializer throw one itself.
            var settings = JsonSerializer.Deserialize<AdminSettings>(File.ReadAllText(path))
                ?? throw new JsonException($"{path} holds no admin settings.");
            DisableAllUserAddIns = settings.DisableAllUserAddIns;
            foreach (var addIn in AddInsWithId())
            {
                // Add-ins the file does not name are reset to UserDefined instead of keeping their
                // current choice.
                addIn.LoadOption = settings.AddIns.GetValueOrDefault(addIn.AddInId, LoadStatus.UserDefined);
            }
        }

        private IEnumerable<AddInAdminItemViewModel> AddInsWithId()
        {
            // Flattens the tree by one level: a parent contributes its children and a leaf
            // contributes itself. Leaves whose manifest gave neither AddInId nor ClientId are
            // skipped because they cannot be keyed.
            return AddinsDataManager.SelectMany(item => item.HasChildren ? item.Children : [item]).Where(addIn => addIn.AddInId is not null);
        }

        private static AddInAdminItemViewModel ReadManifest(string path)
        {
            // Malformed XML or a file that cannot be read returns null, so that manifest is
            // skipped.
            try
            {
                // For each AddIn element, the name is taken from Name, then Text, then
                // FullClassName. The id is taken from AddInId, then ClientId, and may remain null.
                var addIns = XDocument.Load(path).Descendants("AddIn").Select(addIn => new AddInAdminItemViewModel(
                    Value(addIn, "Name") ?? Value(addIn, "Text") ?? Value(addIn, "FullClassName") ?? string.Empty,
                    Value(addIn, "VendorDescription") ?? Value(addIn, "VendorId") ?? string.Empty,
                    Value(addIn, "AddInId") ?? Value(addIn, "ClientId"),
                    [])).ToList();
                // No add-ins gives null and one add-in gives a plain leaf. Two or more are placed
                // under a parent that has no vendor and no id.
                if (addIns.Count < 2) return addIns.FirstOrDefault();
                return new AddInAdminItemViewModel(Path.GetFileNameWithoutExtension(path), string.Empty, null, addIns);
            }
            catch (Exception ex) when (ex is XmlException or IOException or UnauthorizedAccessException)
            {
                return null;
            }
        }

        /// <summary>
        /// An element that is blank or only whitespace counts as absent, so the fallback chain
        /// moves on to the next name.
        /// </summary>
        private static string Value(XElement addIn, string name)
        {
            var value = addIn.Element(name)?.Value.Trim();
            return string.IsNullOrEmpty(value) ? null : value;
        }
    }
}
