/*
 * Writes error text, or an exception's message and stack trace, as one time-stamped line appended
 * to a log file fixed at construction; any failure to write is caught and dropped, so logging
 * never throws to its caller.
 */
using System;
using System.IO;

namespace TORTEZA.Logger
{
    /// <summary>
    /// Appends time-stamped lines to &lt;name&gt;.log beside the running program ("ErrorLog.log"
    /// for an empty name).
    /// </summary>
    public class ExceptionLogger
    {
        /// <summary>
        /// Static, so every logger in the process takes turns appending, even loggers that write
        /// different files.
        /// </summary>
        private static readonly object s_objLock = new object();
        private readonly string m_strLogPath;

        public ExceptionLogger(string p_strLogName)
        {
            string strName = string.IsNullOrEmpty(p_strLogName) ? "ErrorLog" : p_strLogName;
            m_strLogPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, strName + ".log");
        }

        public void Error(string p_strMessage)
        {
            try
            {
                lock (s_objLock)
                {
                    File.AppendAllText(m_strLogPath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + p_strMessage + Environment.NewLine);
                }
            }
            catch (Exception)
            {
            }
        }

        public void Error(Exception p_objExc)
        {
            // A null exception writes nothing.
            if (p_objExc != null)
            {
                Error(p_objExc.Message + Environment.NewLine + p_objExc.StackTrace);
            }
        }
    }
}
