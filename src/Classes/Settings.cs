using System.Configuration;

namespace TORTEZA.FileSystemUIComponent.Classes
{
    /// <summary>Reads the program's settings from the appSettings of its config file.</summary>
    public static class Settings
    {
        /// <summary>The value of the key, or null when the key is missing.</summary>
        public static string GetSettingValue(string p_strKey)
        {
            return ConfigurationManager.AppSettings[p_strKey];
        }

        /// <summary>The extension with its dot ("a.TXT" gives ".TXT"), or empty when there is none.</summary>
        public static string GetExtension(string p_strFileName)
        {
            if (string.IsNullOrEmpty(p_strFileName) || p_strFileName.LastIndexOf('.') < 0)
            {
                return string.Empty;
            }
            return p_strFileName.Substring(p_strFileName.LastIndexOf('.'));
        }
    }
}
