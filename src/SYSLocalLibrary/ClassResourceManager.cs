using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace SYSLocalLibrary
{
    /// <summary>
    /// The texts of a resource table, by key and language, and its shortcut-key table: the
    /// string SHORTCUT_KEYS, entries "Control+D1=command" separated by ';'.
    /// </summary>
    public class ClassResourceManager
    {
        private readonly ResourceManager m_objResourceManager;

        /// <summary>(int)Keys to command name.</summary>
        public Dictionary<int, string> m_dictShortcutKeys = new Dictionary<int, string>();

        public ClassResourceManager(string p_strBaseName, Assembly p_objAssembly)
        {
            m_objResourceManager = new ResourceManager(p_strBaseName, p_objAssembly);
            string strShortcuts = m_objResourceManager.GetString("SHORTCUT_KEYS", CultureInfo.InvariantCulture);
            if (!string.IsNullOrEmpty(strShortcuts))
            {
                foreach (string strEntry in strShortcuts.Split(';'))
                {
                    string[] arrParts = strEntry.Split('=');
                    if (arrParts.Length != 2)
                    {
                        continue;
                    }
                    Keys keys = Keys.None;
                    foreach (string strKey in arrParts[0].Split('+'))
                    {
                        keys |= (Keys)Enum.Parse(typeof(Keys), strKey.Trim());
                    }
                    m_dictShortcutKeys[(int)keys] = arrParts[1].Trim();
                }
            }
        }

        /// <summary>The text of p_strKey in the language (a culture name; neutral when empty or unknown), or null.</summary>
        public string GetString(string p_strKey, string p_strLanguage)
        {
            CultureInfo objCulture = CultureInfo.InvariantCulture;
            try
            {
                if (!string.IsNullOrEmpty(p_strLanguage))
                {
                    objCulture = CultureInfo.GetCultureInfo(p_strLanguage);
                }
            }
            catch (ArgumentException)
            {
            }
            return m_objResourceManager.GetString(p_strKey, objCulture);
        }
    }
}
