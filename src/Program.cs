/*
 * Entry point that enables visual styles, shows a warning and exits when another process with the
 * same name is running, optionally runs a splash form, and then runs the main form.
 */
using System;
using System.Windows.Forms;
using SysFramework.Tools;

namespace TORTEZA.FileSystemUIComponent
{
    static class Program
    {
        static Logger.ExceptionLogger m_objExceptionLogger = new Logger.ExceptionLogger("");

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            if (CheckIfAppRunning())
            {
                SysUtil.ShowAlert(Common.Message.COMPANY_NAME + " " + Common.Message.PRODUCT_NAME, Common.Message.ANOTHER_APP_RUNNING, Choice.OK, IconType.WARNING);
                return;
            }

            Common commonobj = new Common();
            // Application.Run blocks until the splash form closes, so the main form starts only
            // after it.
            if (Common.AppSettings.IsViewerVHDXSplashShown)
                Application.Run(new View.Splash());
            Application.Run(new FileSystemUIComponent());

        }
        /// <summary>
        /// Counts processes sharing this process's name; more than one means another copy is
        /// running. Any exception counts as not running, so startup continues.
        /// </summary>
        private static bool CheckIfAppRunning()
        {
            try {

                if (System.Diagnostics.Process.GetProcessesByName(
                    System.Diagnostics.Process.GetCurrentProcess().ProcessName).Length > 1)
                {
                    return true;
                }
                return false;
            }catch(Exception) {
                return false;
            }
        }



    }
}
