using TORTEZA.FileSystemUIComponent.Classes;

namespace TORTEZA.FileSystemUIComponent
{
    /// <summary>Export settings of App.config.</summary>
    public static class ConfigurationSettings
    {
        /// <summary>Saved files keep their original dates.</summary>
        public static bool IsPastDateAllowedInExport { get { return Common.AppSettings.Flag("IsPastDateAllowedInExport"); } }

        /// <summary>Files that fail to save are listed in FailureReport.csv in the destination.</summary>
        public static bool IsExportReportGenerated { get { return Common.AppSettings.Flag("IsExportReportGenerated"); } }

        /// <summary>Name (without .csv) of the report of files saved under CDTPL because their path was too long.</summary>
        public static string LongPathExportItemsCSVName { get { return Settings.GetSettingValue("LongPathExportItemsCSVName"); } }
    }
}
