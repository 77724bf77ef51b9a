namespace AdminManagerDB.Properties
{
    public static class Resources
    {
        private static readonly System.Resources.ResourceManager resourceManager =
            new System.Resources.ResourceManager("AdminManagerDB.Properties.Resources", typeof(Resources).Assembly);

        public static string AdminManagerTitle => resourceManager.GetString(nameof(AdminManagerTitle));

        public static string URLLanguageCode => resourceManager.GetString(nameof(URLLanguageCode));

        public static string MixedComboBoxItemText => resourceManager.GetString(nameof(MixedComboBoxItemText));
    }
}
