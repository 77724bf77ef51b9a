/*
 * Tests the manager view model against a temporary folder of manifests that is written before each
 * test. The folder holds one single-add-in manifest, one with two add-ins, one with malformed XML
 * and one with no add-ins. The tests check how manifests become rows, how a parent's choice
 * follows its children, the Export and Load round trip, and the rejection of unrelated JSON.
 */
using System.IO;
using System.Linq;
using System.Text.Json;
using AdminManagerDB.Models;
using AdminManagerDB.ViewModels;
using Xunit;

namespace AdminManagerDB.Tests
{
    public class AddInsAdminManagerViewModelTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own fresh temporary
        /// folder.
        /// </summary>
        private readonly string folder = Directory.CreateTempSubdirectory().FullName;

        public AddInsAdminManagerViewModelTests()
        {
            WriteManifest("Single", "<AddIn><Name>Sheets</Name><VendorId>ACME</VendorId><AddInId>id-1</AddInId></AddIn>");
            // Rooms takes its name from Text and its id from ClientId. Suite.Doors has only
            // FullClassName and no vendor.
            WriteManifest("Suite",
                "<AddIn><Text>Rooms</Text><VendorDescription>Suite Ltd</VendorDescription><ClientId>id-2</ClientId></AddIn>"
                + "<AddIn><FullClassName>Suite.Doors</FullClassName><AddInId>id-3</AddInId></AddIn>");
            // Broken is malformed XML and Empty has no AddIn element, so both must be left out of
            // the rows.
            File.WriteAllText(Path.Combine(folder, "Broken.addin"), "<RevitAddIns><AddIn>");
            WriteManifest("Empty", string.Empty);
        }

        private void WriteManifest(string name, string addIns)
        {
            File.WriteAllText(Path.Combine(folder, name + ".addin"), $"<?xml version=\"1.0\"?><RevitAddIns>{addIns}</RevitAddIns>");
        }

        [Fact]
        public void Constructor_ListsReadableManifests_WithSeveralAddInsUnderTheirManifest()
        {
            var rows = new AddInsAdminManagerViewModel(folder).AddinsDataManager;

            // There are only two rows: Sheets as a leaf, and Suite as a parent named after its
            // file.
            Assert.Equal(["Sheets", "Suite"], rows.Select(row => row.AddInName));
            Assert.Equal("ACME", rows[0].VendorName);
            Assert.False(rows[0].HasChildren);
            Assert.Equal(["Rooms", "Suite.Doors"], rows[1].Children.Select(child => child.AddInName));
            Assert.Equal(["Suite Ltd", ""], rows[1].Children.Select(child => child.VendorName));
            Assert.Equal(["id-2", "id-3"], rows[1].Children.Select(child => child.AddInId));
            // A folder that does not exist gives no rows instead of throwing.
            Assert.Empty(new AddInsAdminManagerViewModel(Path.Combine(folder, "Missing")).AddinsDataManager);
        }

        [Fact]
        public void ParentLoadOption_IsMixedWhenChildrenDiffer_AndSetsEveryChild()
        {
            var parent = new AddInsAdminManagerViewModel(folder).AddinsDataManager[1];
            var parentChanges = 0;
            parent.PropertyChanged += (sender, e) => parentChanges += e.PropertyName == "LoadOption" ? 1 : 0;

            parent.Children[0].LoadOption = LoadStatus.DoNotLoad;
            Assert.Null(parent.LoadOption);
            // The single notification comes from the child's setter, which calls the parent.
            Assert.Equal(1, parentChanges);

            // Assigning the mixed value null must leave the children untouched.
            parent.LoadOption = null;
            Assert.Equal(LoadStatus.DoNotLoad, parent.Children[0].LoadOption);

            parent.LoadOption = LoadStatus.Load;
            Assert.All(parent.Children, child => Assert.Equal(LoadStatus.Load, child.LoadOption));
            Assert.Equal(LoadStatus.Load, parent.LoadOption);
        }

        [Fact]
        public void Export_ThenLoad_RestoresOptionsAndFlag_AndResetsAddInsTheFileDoesNotName()
        {
            var exported = new AddInsAdminManagerViewModel(folder) { DisableAllUserAddIns = true };
            exported.AddinsDataManager[0].LoadOption = LoadStatus.DoNotLoad;
            exported.AddinsDataManager[1].Children[1].LoadOption = LoadStatus.Load;
            var settingsPath = Path.Combine(folder, "AdminSettings.json");
            exported.Export(settingsPath);
            // Later sorts before Single, so in the second model it becomes row 0 and moves Sheets
            // and Suite down by one. The exported file does not name its id-4.
            WriteManifest("Later", "<AddIn><Name>Later</Name><AddInId>id-4</AddInId></AddIn>");

            var loaded = new AddInsAdminManagerViewModel(folder);
            // This is set beforehand to show that Load resets an add-in the file does not list.
            loaded.AddinsDataManager[0].LoadOption = LoadStatus.Load;
            loaded.Load(settingsPath);

            Assert.True(loaded.DisableAllUserAddIns);
            Assert.Equal(LoadStatus.UserDefined, loaded.AddinsDataManager[0].LoadOption);
            Assert.Equal(LoadStatus.DoNotLoad, loaded.AddinsDataManager[1].LoadOption);
            Assert.Equal([LoadStatus.UserDefined, LoadStatus.Load], loaded.AddinsDataManager[2].Children.Select(child => child.LoadOption.Value));
            // Choices are written by member name, not by number.
            Assert.Contains("\"id-3\":\"Load\"", File.ReadAllText(settingsPath));
        }

        [Fact]
        public void Load_ThrowsOnAFileWithoutAdminSettings()
        {
            var path = Path.Combine(folder, "Other.json");
            // Valid JSON that has neither required property.
            File.WriteAllText(path, "{\"Theme\": 1}");

            Assert.ThrowsAny<JsonException>(() => new AddInsAdminManagerViewModel(folder).Load(path));
        }
    }
}
