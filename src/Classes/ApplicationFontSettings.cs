using System.Drawing;
using System.Windows.Forms;

namespace TORTEZA.FileSystemUIComponent.Classes
{
    /// <summary>
    /// The program's font (Segoe UI 9), given to a form or control; its children inherit it
    /// unless they set their own.
    /// </summary>
    public class ApplicationFontSettings
    {
        private static ApplicationFontSettings s_objInstance;
        private readonly Font m_objFont = new Font("Segoe UI", 9F);

        public static ApplicationFontSettings Instance()
        {
            if (s_objInstance == null)
            {
                s_objInstance = new ApplicationFontSettings();
            }
            return s_objInstance;
        }

        public void ChangeFont(Control p_objControl)
        {
            p_objControl.Font = m_objFont;
        }
    }
}
